/*
 * Shows or hides an offer-wall button and plays the offer wall when it is tapped.
 * EnableTapjoyOfferWall decides visibility from the player level, per-place flags in the game
 * data, and whether the wall is ready. OnClickOfferWall starts playback, logs the click, blocks
 * input and mutes sound. Either ad callback then runs the finish callback, unblocks input,
 * restores volumes from the saved config and requests user data again. Init must run first so that
 * the place, objects and callback are set.
 */
using UnityEngine;

public class ButtonTapjoyOfferWall : GMonoBehaviour
{
	public delegate void OnFinish();
	/// <summary>
	/// Optional callback that is run by both OnAdFinish and OnAdPause; a null value is skipped.
	/// </summary>
	private OnFinish mOnFinish = null;
	/// <summary>
	/// Only IDLE accepts a tap. OnClickOfferWall sets PLAY, and the ad callbacks set it back to
	/// IDLE.
	/// </summary>
	private eState m_eState;
	private enum eState
	{
		IDLE,
		PLAY,
		CLOSE,
	};
	/// <summary>
	/// ActiveCtrl always gives these two objects opposite visibility: the offer-wall object is
	/// shown when enabled, and the switch object is shown when disabled. Either may be null.
	/// </summary>
	private GameObject mActiveOfferWallObject = null;
	private GameObject mActiveSwitchObject = null;

	private TapJoyHelper.eOFFER_WALL_PLACE mPlace;

	private string mTrackEventPlace = string.Empty;


	/// <summary>
	/// Resets the state to IDLE and hides the offer-wall object. The switch object keeps its
	/// current visibility until EnableTapjoyOfferWall or ActiveCtrl runs.
	/// </summary>
	public void Init(GameObject activeCtrlObject, GameObject activeSwitchObject, TapJoyHelper.eOFFER_WALL_PLACE place, string trackEventPlace, OnFinish onFinish = null)
	{
		mPlace = place;
		mTrackEventPlace = trackEventPlace;
		mActiveOfferWallObject = activeCtrlObject;
		mActiveSwitchObject = activeSwitchObject;
		mOnFinish = onFinish;

		m_eState = eState.IDLE;

		if (mActiveOfferWallObject != null)
			mActiveOfferWallObject.SetActive(false);
	}

	/// <summary>
	/// Returns whether the button ended up shown. For example, on the GACHA place at user level 10
	/// with mOpenOfferWallGachaLv 12, the result is false whatever mIsOfferWallGacha holds. A place
	/// value matching no case also stays false.
	/// </summary>
	public bool EnableTapjoyOfferWall(bool is_enable, int place)
	{
		bool is_active = false;
		if (is_enable)
		{
			GameCtrl.Data gameCtrlData = GameCtrl.GetData();

			switch (place)
			{
				case (int)TapJoyHelper.eOFFER_WALL_PLACE.BUY_RECIPE:
					if (g2User.GetUserData().mLevel >= gameCtrlData.mOpenOfferWallRecipeLv)
					{
						is_active = gameCtrlData.mIsOfferWallBuyRecipe;
					}
					break;

				case (int)TapJoyHelper.eOFFER_WALL_PLACE.GACHA:
					if (g2User.GetUserData().mLevel >= gameCtrlData.mOpenOfferWallGachaLv)
					{
						is_active = gameCtrlData.mIsOfferWallGacha;
					}
					break;

				case (int)TapJoyHelper.eOFFER_WALL_PLACE.PURCHASE_POP:
					if (g2User.GetUserData().mLevel >= gameCtrlData.mOpenOfferWallPurchaseLv)
					{
						is_active = gameCtrlData.mIsOfferWallPurchasePop;
					}
					break;
			}

			// 利用可能な状態でなければ表示は消しておく
			if (!TapJoyHelper.IsOfferWallReady((int)mPlace))
			{
				is_active = false;
			}


			ActiveCtrl(is_active);
		}
		else
		{
			ActiveCtrl(false);
		}


		return is_active;
	}

	private void ActiveCtrl(bool is_enable)
	{
		if (mActiveOfferWallObject != null)
		{
			mActiveOfferWallObject.SetActive(is_enable);
		}

		if (mActiveSwitchObject != null)
		{
			mActiveSwitchObject.SetActive(!is_enable);
		}
	}

	/// <summary>
	/// 表示クリック
	/// </summary>
	public void OnClickOfferWall()
	{
		if (m_eState != eState.IDLE)
		{
			return;
		}

		if (!TapJoyHelper.IsOfferWallReady((int)mPlace))
		{
			return;
		}


		// If playback does not start, nothing is logged, input stays open and the state remains
		// IDLE.
		if (!TapJoyHelper.OfferWallPlay((int)mPlace, OnAdFinish, OnAdPause))
		{
			return;
		}

		// ログ送信
		switch ((int)mPlace)
		{
			case (int)TapJoyHelper.eOFFER_WALL_PLACE.GACHA:
				MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_WALL_GACHA);
				break;
			case (int)TapJoyHelper.eOFFER_WALL_PLACE.BUY_RECIPE:
				MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_WALL_RECIPE);
				break;
			case (int)TapJoyHelper.eOFFER_WALL_PLACE.PURCHASE_POP:
				MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_WALL_PURCHASE_POP);
				break;
		}

		// Input stays blocked and all volumes stay at zero until OnAdFinish or OnAdPause runs.
		globalObject.blinderPanel.inputStealer.SetActive(true);

		m_eState = eState.PLAY;
		globalObject.soundManager.SetVolumes(0, 0, 0);

		TapJoyHelper.TrackEvent("TapjoyOfferWall", "Click", mTrackEventPlace, string.Empty);
	}

	/// <summary>
	/// 広告を正常に見終わった
	/// </summary>
	/// <param name="placement"></param>
	private void OnAdFinish(TapjoyUnity.TJPlacement placement)
	{
		if (mOnFinish != null)
		{
			mOnFinish();
		}

		globalObject.blinderPanel.inputStealer.SetActive(false);

		m_eState = eState.IDLE;


		globalObject.soundManager.SetVolumes(
				globalObject.cacheSave.GetConfig().mSoundVolumeBgm,
				globalObject.cacheSave.GetConfig().mSoundVolumeSE,
				globalObject.cacheSave.GetConfig().mSoundVolumeVoice);

		// エラー処理はUserServerの中で行っているので、ここでは何もしない
		UserServer.ReqGetUserData(delegate (string res_str) { });
	}

	/// <summary>
	/// 広告を中断したときに呼ばれる
	/// </summary>
	/// <param name="isPaused">広告が中断 => true / 広告が再開 =>false </param>
	private void OnAdPause(bool isPaused)
	{
		// Performs the same restore as OnAdFinish whatever isPaused holds.
		if (mOnFinish != null)
		{
			mOnFinish();
		}

		globalObject.blinderPanel.inputStealer.SetActive(false);

		m_eState = eState.IDLE;


		globalObject.soundManager.SetVolumes(
				globalObject.cacheSave.GetConfig().mSoundVolumeBgm,
				globalObject.cacheSave.GetConfig().mSoundVolumeSE,
				globalObject.cacheSave.GetConfig().mSoundVolumeVoice);

		// エラー処理はUserServerの中で行っているので、ここでは何もしない
		UserServer.ReqGetUserData(delegate (string res_str) { });
	}
}
