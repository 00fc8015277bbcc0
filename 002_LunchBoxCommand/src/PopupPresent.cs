using UnityEngine;

/// <summary>
/// プレゼントを受け取ったことを知らせるポップアップ。閉じ終わったら渡された処理を呼ぶ
/// </summary>
public class PopupPresent : PopupController
{
	public delegate void OnClosed();

	private OnClosed	mOnClosed;
	private bool		is_click;

	public void Init(OnClosed on_closed)
	{
		mOnClosed	= on_closed;
		is_click	= false;
		BackButtonDispatcher.Add(Close, false);
	}

	public void OnClickClose()
	{
		// 連打で二つ閉じないように
		if (is_click) return;
		is_click = true;
		BackButtonDispatcher.PopAndExecute();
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
