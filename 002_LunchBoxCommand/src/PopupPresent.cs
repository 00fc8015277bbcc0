using UnityEngine;

/// <summary>
/// プレゼントを受け取ったことを知らせるポップアップ。閉じ終わったら渡された処理を呼ぶ
/// </summary>
public class PopupPresent : PopupController
{
	public delegate void OnClosed();

	private OnClosed	mOnClosed;

	public void Init(OnClosed on_closed)
	{
		mOnClosed	= on_closed;
		BackButtonDispatcher.Add(Close, false);
	}

	public override void DestroySelf()
	{
		base.DestroySelf();

		if (mOnClosed != null)
		{
			mOnClosed();
		}
	}
}
