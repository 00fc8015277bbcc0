using UnityEngine;

/// <summary>
/// お問い合わせ。メールボタンは Mailer が開く
/// </summary>
public class PopupOptionSupport : PopupController
{
	public void Init()
	{
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( this.Close ) );
	}
}
