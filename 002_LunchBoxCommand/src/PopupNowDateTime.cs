/*
 * Places a label with the current date and time at the given position and refreshes it on every
 * Run. A close request made while the popup is not idle is remembered and carried out in
 * FinishOpen. On destroy, the clock is told to drop its popup.
 */
using UnityEngine;

/// <summary>
/// 時計を押している間だけ、今の日時を時計の位置に出すポップアップ。
/// 離したとき(CloseOrder)に開いている途中なら、開き終わってから閉じる
/// </summary>
public class PopupNowDateTime : PopupController
{
	private ClockBack	mClock;
	private bool		mIsCloseOrder;

	private UILabel mLabel;
	private UILabel label
	{
		get {
			if( mLabel == null ){
				mLabel = transform.FindChild ("TransformObject/Label").GetComponent<UILabel>();
			}
			return mLabel;
		}
	}

	public void Init( ClockBack clock, Vector3 position )
	{
		mClock			= clock;
		mIsCloseOrder	= false;
		transform.position = position;
		label.text = GameCtrl.GetNowDateTime().ToString("yyyy/MM/dd HH:mm");
	}

	/// <summary>
	/// 閉じる予約
	/// </summary>
	public void CloseOrder()
	{
		// Repeated requests are ignored, so only the first one counts.
		if( mIsCloseOrder ) return;
		mIsCloseOrder = true;
		if( IsIdle() ) Close();
	}

	public override void FinishOpen()
	{
		base.FinishOpen();
		if( mIsCloseOrder ) Close();
	}

	protected override void Run()
	{
		label.text = GameCtrl.GetNowDateTime().ToString("yyyy/MM/dd HH:mm");
	}

	public override void DestroySelf()
	{
		base.DestroySelf();
		if( mClock != null ) mClock.RemovePopup();
	}
}
