using UnityEngine;
using System.IO;

/// <summary>
/// ダウンロードしたデータ(アセットバンドル)の削除確認。削除したらアプリを再起動して取り直す
/// </summary>
public class PopupOptionAssetBundleDel : PopupOption
{
	public void Init()
	{
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( this.Close ) );
	}

	public void OnClickYes()
	{
		BackButtonDispatcher.PopAndExecute();
		if( Directory.Exists( Constants.AbDataPath ) )
		{
			Directory.Delete( Constants.AbDataPath, true );
		}
		Directory.CreateDirectory( Constants.AbDataPath );
		globalObject.AppRestart();
	}

	public void OnClickNo()
	{
		BackButtonDispatcher.PopAndExecute();
	}
}
