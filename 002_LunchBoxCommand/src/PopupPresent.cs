/*
 * Init registers Close on the back button and takes the held received present only to empty the
 * holder, discarding its value. The optional callback runs after the base destroy.
 */
using UnityEngine;

/// <summary>
/// プレゼントを受け取ったことを知らせるポップアップ。開くときに受け取ったプレゼントを取り出し、閉じ終わったら渡された処理を呼ぶ
/// </summary>
public class PopupPresent : PopupController
{
	public delegate void OnClosed();

	private OnClosed	mOnClosed;

	public void Init(OnClosed on_closed)
	{
		mOnClosed	= on_closed;
		// 知らせたプレゼントは取り出して空にする（残すと後のかくれんぼ発見で再び出る）
		UserPresent.GetReceivePresentData();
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
