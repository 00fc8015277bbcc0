/*
 * Asks at the end of a tutorial step whether to turn on local notifications. Yes, no and the back
 * key each store the choice in config, then call ClosePop. ClosePop restores the back-key flag,
 * closes, records two timestamps and two tutorial flags, requests a local save, reboots the scene
 * root and sends a tutorial-finish event.
 */
using UnityEngine;

public class PopupAgreeNotification : PopupController
{
	bool bBackKeyEnable = false;

	void Awake()
	{
		// Keeps the previous value so ClosePop can restore it after this popup forces the back key
		// on.
		bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;

		BackButtonDispatcher.Add(PushBackKey, false);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;

		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelTitle").text = StaticDataLoader.GetCommonTextByKey("popup_agreement_notification_title");
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelExplain").text = StaticDataLoader.GetCommonTextByKey("popup_agreement_notification_question");
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/ExplainBG/LabelExplain").text = StaticDataLoader.GetCommonTextByKey("popup_agreement_notification_text");
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelPS").text = StaticDataLoader.GetCommonTextByKey("popup_agreement_notification_ps");
	}

	// 閉じる
	void ClosePop()
	{
		BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;

		Close();

		// チュートリアルコールバック用
        globalObject.cacheSave.SetLastInterstitialTime(GameCtrl.GetNowDateTime());
        globalObject.cacheSave.SetUserSmokeLastTime(GameCtrl.GetNowDateTime());

        // Setting both flags to 1 marks the egg-tap tutorial finished and the smoke soy sauce step
        // unlocked before the reboot.
        globalObject.cacheSave.SetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_EGG_TAP_END), 1);
        globalObject.cacheSave.SetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.UNLOCK_SMOKE_SOYSAUCE), 1);
		globalObject.cacheSave.ReqSaveLocal();

		// The reboot comes after the flags and setting are written and the save is requested.
		SceneManager.Search().sceneRoot.ReBoot();

		MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_TUTORIAL_FINISH);
	}

	// 「はい」クリック時
	public void NotificationON()
	{
		// Removes the back-key handler registered in Awake, so it cannot fire after a button
		// answer.
		BackButtonDispatcher.Pop();

		globalObject.cacheSave.GetConfig().mIsLocalNotification = true;
		ClosePop();
	}

	// 「いいえ」クリック時
	public void NotificationOFF()
	{
		BackButtonDispatcher.Pop();

		globalObject.cacheSave.GetConfig().mIsLocalNotification = false;
		ClosePop();
	}

	/// <summary>
	/// バックキーを押された時
	/// </summary>
	void PushBackKey()
	{
		// 保存している通知設定を書き換える
		globalObject.cacheSave.GetConfig().mIsLocalNotification = false;

		ClosePop();
	}
}
