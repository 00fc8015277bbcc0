/*
 * Schedules device-local notifications for cookware through ELANNotification: a cooking-finished
 * notice and an egg-rot notice for each cookware. Refresh and AllNotificationClear do nothing
 * until globalObject reports it is initialized, or while the local-notification setting is off.
 * IDs go two per cookware in list order, so the k-th cookware (from 0) owns IDs 2k+1 and 2k+2.
 * Clearing relies on that layout: it pushes those IDs to DateTime.MaxValue and then cancels all
 * notifications.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 暫定
public class LocalNotificationHelper : GMonoBehaviour {
	private int noticeUniqueId = 0;

	private class MyLocalNotification {
		public int id;
		public string title;
		public string message;
		public DateTime fireDate;
		public int badgeNum;
	}
	private List<MyLocalNotification> myLocalNotices = new List<MyLocalNotification> ();
	
	public void Refresh() {

		// globalObjectが確保できていない場合はなにもしない
		if( !globalObject.IsInitialized() )
		{
			return;
		}

		if (!globalObject.cacheSave.GetConfig().mIsLocalNotification) {
			return;
		}

		string title = StaticDataLoader.GetCommonTextByKey ("application_name");
		int id = 1;
		int badgeNum = 1;

		List<UserCookware.Data> userCookWares = UserCookware.GetUserCookWareDatas ( );
		foreach ( UserCookware.Data userCookWare in userCookWares ) {
			
			// Skipped entries still use up both of their IDs, keeping every later cookware on the
			// same pair it gets in SetDistantFutureAllNotification. The third cookware uses 5 and
			// 6 whatever the state of the first two.
			if (userCookWare.mStatus != (int)UserCookware.eCOOKWARE_STATE.COOKING) {	// eCOOKWARE_STATE.COOKING=2 : 調理中でないなら計算しない
				id++;
				id++;
				continue;
			}

			// The finish notice is scheduled only while the finish time is still ahead of the game
			// clock.
			if (Common.GetDateTime (userCookWare.mFinishTime) > GameCtrl.GetNowDateTime ()) {	// 料理完成

				TimeSpan residueTime = Common.GetDateTime (userCookWare.mFinishTime) - GameCtrl.GetNowDateTime (); // 残り時間

				s_notification_text.Record notificationText = StaticDataLoader.GetNotificationTextByCookWareId(userCookWare.mCookwareId, Constants.eNotificationType.COOKING_FINISH); // NotificationTextTable

				MyLocalNotification notice = new MyLocalNotification ();
				notice.id = id;
				notice.title = title;
				notice.message = notificationText.Text;
				// The remaining time is measured on the game clock but added to DateTime.Now, so
				// the notice fires after that same span counted from the device clock.
				notice.fireDate = DateTime.Now + residueTime;
				notice.badgeNum = badgeNum;
				SetLocalNotification (notice);

				// Only finish notices raise the badge count; a rot notice takes the current value.
				badgeNum++;
			}
			
			id++;
			
			// Rot time is the finish time plus the leave limit minus one hour. With mLeaveLimitSec
			// 10800 and a finish 3 h from now, the rot notice fires 5 h from now. It is scheduled
			// even after cooking has finished, as long as that moment is still ahead.
			int limit_sec = GameCtrl.GetData ( ).mLeaveLimitSec - (60*60);
			DateTime rotTime = Common.GetDateTime (userCookWare.mFinishTime).AddSeconds (limit_sec);
			if ( rotTime > GameCtrl.GetNowDateTime ()) {	// 腐るまで

				TimeSpan residueTime = rotTime - GameCtrl.GetNowDateTime (); // 残り時間

				s_notification_text.Record notificationText = StaticDataLoader.GetNotificationTextByCookWareId(userCookWare.mCookwareId, Constants.eNotificationType.EGG_ROT); // NotificationTextTable

				MyLocalNotification notice = new MyLocalNotification ();
				notice.id = id;
				notice.title = title;
				notice.message = notificationText.Text;
				notice.fireDate = DateTime.Now + residueTime;
				notice.badgeNum = badgeNum;
				SetLocalNotification (notice);
			}
			
			id++;
		}
	}

	private int BadgeNum( UserCookware.Data cookWare, Constants.eNotificationType NotificationType ) {
		int badgeNum = 1;
		return badgeNum;
	}

	public void AllNotificationClear() {
		// globalObjectが確保できていない場合はなにもしない
		if( !globalObject.IsInitialized() )
		{
			return;
		}

		if (!globalObject.cacheSave.GetConfig().mIsLocalNotification) {
			return;
		}

		ClearLocalNotification ();
	}

	private void SetNotification() {

		// globalObjectが確保できていない場合はなにもしない
		if( !globalObject.IsInitialized() )
		{
			return;
		}

		if (!globalObject.cacheSave.GetConfig().mIsLocalNotification) {
			return;
		}

		foreach( MyLocalNotification notice in myLocalNotices ) {
			
			if (GameCtrl.GetNowDateTime() >= notice.fireDate) {
				continue;
			}
			
			SetLocalNotification( notice );
		}
	}

	private void SetLocalNotification(MyLocalNotification notice) {
		// Copies the id, title, message and fire date; sound is always off for these notices.
		ELANNotification lanNotification = new ELANNotification ();
		lanNotification.ID = notice.id;
		lanNotification.title = notice.title;
		lanNotification.message = notice.message;
		lanNotification.useSound = false;
		lanNotification.setFireDate (notice.fireDate);
		lanNotification.send ();
	}

	
	private void ClearLocalNotification() {
		//通知を一旦すべて無効化
		SetDistantFutureAllNotification();

		//再度すべて削除.
		ELANManager.CancelAllNotifications();
	}

	/// <summary>
	/// Covers every cookware regardless of state, using the same ID numbering as Refresh. Each ID
	/// Refresh could have used gets a notice with a fire date of DateTime.MaxValue.
	/// </summary>
	private void SetDistantFutureAllNotification() {
		int id = 1;
		string title = StaticDataLoader.GetCommonTextByKey ("application_name");
		List<UserCookware.Data> userCookWares = UserCookware.GetUserCookWareDatas ( );
		foreach ( UserCookware.Data userCookWare in userCookWares ) {
			
			s_notification_text.Record finishText = StaticDataLoader.GetNotificationTextByCookWareId(userCookWare.mCookwareId, Constants.eNotificationType.COOKING_FINISH);
			s_notification_text.Record rotText = StaticDataLoader.GetNotificationTextByCookWareId(userCookWare.mCookwareId, Constants.eNotificationType.EGG_ROT);

			MyLocalNotification notice = new MyLocalNotification ();
			notice.id = id;
			notice.title = title;
			notice.message = finishText.Text;
			notice.fireDate = DateTime.MaxValue;
			SetLocalNotification( notice );
			id++;
			
			notice = new MyLocalNotification ();
			notice.id = id;
			notice.title = title;
			notice.message = rotText.Text;
			notice.fireDate = DateTime.MaxValue;
			SetLocalNotification( notice );
			id++;
		}
	}
}
