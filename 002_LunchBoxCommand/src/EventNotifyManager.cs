/*
 * Loads an event page prefab from the event's asset bundle and puts it under the main camera's 2D
 * node. It fills the start, end and reward dates into labels, then marks itself standby. Update
 * then waits half a second in FADEIN_WAIT before moving to EXEC.
 */
using UnityEngine;

public class EventNotifyManager : GMonoBehaviour
{

	public enum eState
	{
		IDLE,
		FADEIN_WAIT,
		EXEC
	}

	/// <summary>
	/// Stays false if Init receives null, because Init returns before setting it.
	/// </summary>
	private bool mIsStandby = false;
	public bool IsStandby
	{
		get { return mIsStandby; }
	}

	private DataEvent.Data mEventInfo = null;
	// アセットバンドル名
	private string mAbName = string.Empty;
	// プレハブ実体のオブジェクトの参照
	private GameObject mGoTop = null;

	private eState mState = eState.IDLE;

	private float mPassedTime = 0f;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="event_info">イベント情報</param>
	public void Init(DataEvent.Data event_info)
	{
		// パラメータ破損
		if (event_info == null)
        {
			return;
		}

		// For example, mId 7 gives the bundle name "Event/Event0007" through the D4 format.
		mEventInfo = event_info;
		// アセットバンドル名
		mAbName = string.Format("Event/Event{0:D4}", mEventInfo.mId);

		// プレハブ実体取得
		mGoTop = ABLoader.Load<GameObject>(mAbName, "Event_EventPage");

		// ツリーにセットアップ
		if(mGoTop)
		{

			// If the prefab did not load, the date labels are skipped, but the state still moves
			// to FADEIN_WAIT and standby is still set.
			Common.GoSetParent(
				  mGoTop
				, Common.GoFindChild(gameObject, "Camera(00)Main/2DOpacity")
			);

			// 開始日時を埋め込み
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/YearValue"), mEventInfo.mFromDate.Year.ToString("D4"));
			// D2 pads to two digits, so March is written as "03"; the year uses D4.
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/MonthValue"), mEventInfo.mFromDate.Month.ToString("D2"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/DayValue"), mEventInfo.mFromDate.Day.ToString("D2"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/HourValue"), mEventInfo.mFromDate.Hour.ToString("D2"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/StartTime/MinuteValue"), mEventInfo.mFromDate.Minute.ToString("D2"));

			// 終了日時を埋め込み
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/YearValue"), mEventInfo.mToDate.Year.ToString("D4"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/MonthValue"), mEventInfo.mToDate.Month.ToString("D2"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/DayValue"), mEventInfo.mToDate.Day.ToString("D2"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/HourValue"), mEventInfo.mToDate.Hour.ToString("D2"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/EndTime/MinuteValue"), mEventInfo.mToDate.Minute.ToString("D2"));

			// 景品受取日時を埋め込み
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/YearValue"), mEventInfo.mRewardDate.Year.ToString("D4"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/MonthValue"), mEventInfo.mRewardDate.Month.ToString("D2"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/DayValue"), mEventInfo.mRewardDate.Day.ToString("D2"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/HourValue"), mEventInfo.mRewardDate.Hour.ToString("D2"));
			Common.GoSetLabelText(Common.GoFindChild(mGoTop, "Period/GettingTime/MinuteValue"), mEventInfo.mRewardDate.Minute.ToString("D2"));

		}

		// フェードイン完了待ち状態へ
		mPassedTime = 0f;
		mState = eState.FADEIN_WAIT;

		// 待機状態完了
		mIsStandby = true;

	}


	/// <summary>
	/// Uses unscaled time, so the 0.5 second wait is not affected by Time.timeScale.
	/// </summary>
	private void fadeinWait()
    {
		mPassedTime += Time.unscaledDeltaTime;
        if (mPassedTime >= 0.5f)
        {
			mState = eState.EXEC;
        }
    }



	private void Update()
	{
		if (!mIsStandby)
        {
			return;
        }

		// Only FADEIN_WAIT has work here; EXEC and IDLE do nothing in Update.
		switch (mState)
        {
			case eState.FADEIN_WAIT: { fadeinWait(); } break;
        }
	}

}
