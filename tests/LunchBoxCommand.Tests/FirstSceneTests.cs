/*
 * Each test clears the device data with GameStart.NewDevice, runs the first scene until the title
 * is asked for with GameStart.Start, and then checks one behaviour that every screen shares. Each
 * wait goes through GameStart.RunUntil, which runs frames up to a cap and then reports whether its
 * condition holds. A condition that is never met therefore fails its assertion instead of hanging
 * the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The first scene's objects that stay for the whole game, and the host's part that every screen
/// relies on, from the running start.
/// </summary>
public class FirstSceneTests
{
	[Fact]
	public void StartHandsUserToCrashReportingAndGameEventsReachTheAnalyticsBinding()
	{
		GameStart.NewDevice();
		GameStart.Start();

		Assert.Equal(g2User.mGuid, SmartBeat.SmartBeat.userId);

		// The objects are cleared here so that the checks below only see what this one event
		// creates.
		AndroidJavaObject.Clear();
		MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_TV_ADMV_FINISH);

		// The TV-ad finish goes to Java as a view-product event whose item carries the event's name.
		Assert.Contains(AndroidJavaObject.created, o => o.className == "jp.co.yahoo.android.mobileinsight.defaultevent.MIViewProductEvent" && o.returnedBy == null);
		// The event name only has to appear somewhere inside setId's first argument.
		Assert.Contains(AndroidJavaObject.created, o => o.calls.Any(c => c.methodName == "setId" && ((string)c.args[0]).Contains("テレビ用動画視聴完了")));
	}

	[Fact]
	public void ReplyThatRaisesGpRunsItsCallbackAndTheHeaderCountsUpToIt()
	{
		GameStart.NewDevice();
		GameStart.Start();
		int gp = g2User.GetUserData().mGp;
		UILabel label = GameObject.FindGameObjectWithTag("HeaderPanel").transform.Find("Header/HeaderUI/GP/LabelValue").GetComponent<UILabel>();

		// The request's callback runs (the reply) only once the header has taken the new GP.
		Assert.True(BaseServer.IsSuccess(GameStart.ReceivePresent((int)UserPresent.eCONTENT_TYPE.GP, 0, 120)));
		// The expected text is the GP read before the present plus 120, so 300 becomes "420".
		// Frames keep running until the header's count-up reaches that value.
		Assert.True(GameStart.RunUntil(() => label.text == (gp + 120).ToString()));
	}

	[Fact]
	public void PausingSchedulesTheCookingNotificationsAndResumingClearsThem()
	{
		GameStart.NewDevice();
		GameStart.Start();
		// mFinishTime is given in Unix seconds, and cooking ends 600 seconds from now.
		int finish = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 600;
		UserCookware.SetUserCookWareData(new List<UserCookware.Data> {
			new UserCookware.Data { mCookwareId = 1, mGrade = 1, mStatus = 2, mRecipeId = 1, mEggId = 1, mFinishTime = finish },
		});
		// The list is emptied so that the count below holds only what the pause schedules.
		ELANManager.scheduled.Clear();

		Engine.Pause(true);

		Assert.Equal(2, ELANManager.scheduled.Count);
		DateTime cooked = DateTime.Now.AddSeconds(600);
		// The rot notice falls mLeaveLimitSec minus one hour after cooking ends. For example, a
		// limit of 7200 gives 3600 seconds after the finish.
		DateTime rot = cooked.AddSeconds(GameCtrl.GetData().mLeaveLimitSec - 60 * 60);
		// Five seconds either way covers the time that passes between computing finish and the
		// pause.
		Assert.InRange(ELANManager.scheduled[0].fireDate, cooked.AddSeconds(-5), cooked.AddSeconds(5));
		Assert.Equal(StaticDataLoader.GetNotificationTextByCookWareId(1, Constants.eNotificationType.COOKING_FINISH).Text, ELANManager.scheduled[0].message);
		Assert.InRange(ELANManager.scheduled[1].fireDate, rot.AddSeconds(-5), rot.AddSeconds(5));
		Assert.Equal(StaticDataLoader.GetNotificationTextByCookWareId(1, Constants.eNotificationType.EGG_ROT).Text, ELANManager.scheduled[1].message);

		Engine.Pause(false);

		Assert.Empty(ELANManager.scheduled);
	}

	[Fact]
	public void ChildPopupOpenedWhileItsParentClosesStaysOpen()
	{
		GameStart.NewDevice();
		GameStart.Start();
		PopupController prefab = Resources.Load<PopupController>("Panels/PopupCommon");
		PopupController parent = prefab.OpenAndGetInstance().GetComponent<PopupController>();
		SceneRoot scene_root = parent.scene;

		// The parent's close is only requested here and completes over later frames. The child
		// opened meanwhile must survive it.
		parent.Close();
		GameObject child = prefab.OpenByChildAndGetInstance();
		Assert.True(GameStart.RunUntil(() => parent == null));

		Assert.True(child != null);
		Assert.True(scene_root.IsOpenPopup());

		child.GetComponent<PopupController>().Close();
		Assert.True(GameStart.RunUntil(() => child == null));
		Assert.False(scene_root.IsOpenPopup());
	}
}
