/*
 * Drives the home TV, which plays rewarded ad movies. Start refills the play count if the cooldown
 * has passed, shows the screen as on or off, and wires the button. A tap while IDLE opens
 * PopupAdMovie. Its callback either logs a refusal and returns to IDLE, or starts an ad through
 * AdMovieSelector with sound muted and input blocked. When the ad ends, a watched ad spends one
 * play and requests the reward; the reward popup, or an unfinished ad, reopens the confirmation.
 * mState blocks new taps until the flow returns to IDLE.
 */
using UnityEngine;

public class TelevisionController : GMonoBehaviour {
	private enum eState
	{
		UNKNOWN,
		IDLE,									// ポップアップ無し
		POPUP_WAIT,								// ポップアップ表示中
		AD_MOVIE_PLAY,							// 動画再生中
	}

	private eState mState;
	private bool mIsPlayAdMovie;	// 動画広告の再生可否

	private void normalizePlayTV() {
		// 動画広告の再生は行わない
		if (!mIsPlayAdMovie) {
			return;
		}
		// PlayTVViewingTime is set only here, at refill, so the cooldown runs from the last refill
		// and not from the last ad watched.
		if (GameCtrl.GetNowDateTime() >= globalObject.cacheSave.PlayTVViewingTime.AddSeconds(GameCtrl.GetData().mTvCoolTime)) {
			// クーリングタイムを超えた。再生可能回数が最大になる。
			globalObject.cacheSave.PlayTVRestNum = GameCtrl.GetData().mTvCountMax;
			globalObject.cacheSave.PlayTVViewingTime = GameCtrl.GetNowDateTime();
			globalObject.cacheSave.ReqSaveLocal();
		}
	}
	
	private void reflectMonitor() {
		GameObject parent = this.gameObject;
		// The screen looks on only while ads are allowed and at least one play is left.
		bool is_active = mIsPlayAdMovie && globalObject.cacheSave.PlayTVRestNum != 0;
		Common.GoSetActive(Common.GoFindChild(parent, "TransformObject/Button/DisplayOn"), is_active);
		Common.GoSetActive(Common.GoFindChild(parent, "TransformObject/Button/DisplayOff"), !is_active);
	}

	private void finishedPlayAdMovie(bool is_finished, bool is_play_failed = false) {

		// 再生終了
		if (is_finished) {

			// 再生可能回数を減らす。
			if (globalObject.cacheSave.PlayTVRestNum > 0) {
				globalObject.cacheSave.PlayTVRestNum -= 1;
				globalObject.cacheSave.ReqSaveLocal();

				// クリーニングタイム調整
				normalizePlayTV();

				// 表示の反映
				reflectMonitor();
			}

			// 報酬の取得
			getAdReward(is_play_failed);
		}
		else {
			// 連続再生の確認ポップアップ
			openPopupConfirm();
		}
	}

	private void getAdReward(bool is_play_failed) {
		ConnectionPanel.PlayRequest();
		// After the decrement this is the count before the play, e.g. 3 left, one watched, 2
		// stored, 3 sent.
		AdServer.AdRewardRequest(globalObject.cacheSave.PlayTVRestNum + 1, is_play_failed, (string res_str) => {
			ConnectionPanel.PlayFinish();
			if (BaseServer.IsSuccess(res_str)) {
				// 報酬プレゼント表示
				GameObject target = Resources.Load<PopupController>("Panels/PopupPresent").OpenByChildAndGetInstance();
				target.GetComponent<PopupPresent>().Init(popupPresentComplete);
			}
			else {
				// リトライ画面へ
				PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, (a,b) => {
					// リトライ
					getAdReward(is_play_failed);
				}, true);
			}
		});
	}

	private void popupPresentComplete() {
		// 連続再生の確認ポップアップ
		openPopupConfirm(true);
	}

	private void openPopupConfirm(bool is_continued = false) {
		if (!is_continued) {
			// The tracking event is sent only for a first opening, not for the repeat prompt after
			// a reward.
			TapJoyHelper.TrackEvent("TvAdMovie", "Open", "", "");
		}
		GameObject popup = Resources.Load<PopupController>("Panels/PopupAdMovie").OpenByChildAndGetInstance();
		if (popup) {
			PopupAdMovie target = popup.GetComponent<PopupAdMovie>();
			if (!target) {
				target = popup.AddComponent<PopupAdMovie>();
			}
			if (target) {
				// POPUP_WAIT is set before Init, so taps on the TV are ignored while the popup is
				// up.
				mState = eState.POPUP_WAIT;
				target.Init(is_continued, closePopup);
			}
		}
	}

	private void closePopup(bool is_played) {
		// 動画広告を再生しない
		if (!is_played) {
			// ログ出力
			if (2 <= GameCtrl.GetData().mAdMovieLog) {
				AdServer.MovieLogRequest(AdServer.eMOVIE_PALCE.TV, AdServer.eSELECT_STATE.SELECT_NO);
			}
			TapJoyHelper.TrackEvent("TvAdMovie", "Close", "", "");
			mState = eState.IDLE;
			return;
		}
		if (1 <= GameCtrl.GetData().mAdMovieLog) {
			AdServer.MovieLogRequest(AdServer.eMOVIE_PALCE.TV, AdServer.eSELECT_STATE.SELECT_YES);
		}

		// 再生出来ないなら報酬取得
		if (!AdMovieSelector.Play(AdMovieSelector.eZone.TV, onMovieAdFinished, onAdResumed)) {
			finishedPlayAdMovie(true, true);
			return;
		}

		// 動画再生
		globalObject.blinderPanel.inputStealer.SetActive(true);
		mState = eState.AD_MOVIE_PLAY;
		// All volumes are muted during the ad; onMovieAdFinished restores them from the saved
		// config.
		globalObject.soundManager.SetVolumes(0f, 0f, 0f);
		TapJoyHelper.TrackEvent("TvAdMovie", "Play", "", "");
	}

	// 動画広告再生終了
	private void onMovieAdFinished(bool is_finished) {
		MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_TV_ADMV_FINISH);

		// ボリックを戻す。
		globalObject.soundManager.SetVolumes(globalObject.cacheSave.GetConfig().mSoundVolumeBgm, globalObject.cacheSave.GetConfig().mSoundVolumeSE, globalObject.cacheSave.GetConfig().mSoundVolumeVoice);
		globalObject.blinderPanel.inputStealer.SetActive(false);
		
		// 報酬取得
		finishedPlayAdMovie(is_finished);

		BannerManager.Instance.OnMoviePlay(false);
	}

	private void onAdResumed(bool is_pause) {
		// Only a resume without pause puts the TV back to IDLE.
		if (!is_pause) {
			mState = eState.IDLE;
		}
	}

	void Start () {
		// 情報取得
		GameObject parent = this.gameObject;

		// 動画広告の対応可否
		mIsPlayAdMovie = true;

		// クリーニングタイム調整
		normalizePlayTV();

		// 表示の反映
		reflectMonitor();

		// ボタン
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(parent, "TransformObject/Button"), this, "onTapTV");

		// 状態をアイドルに
		mState = eState.IDLE;
	}

	// テレビをタップ
	private void onTapTV() {
		// Taps count only in IDLE, so a popup or a running ad cannot be started twice.
		if (mState != eState.IDLE) {
			return;
		}

		if (!mIsPlayAdMovie) {
			// キットでは対応不可処理
			PopupCommon.Open(PopupCommon.eType.OK,
				StaticDataLoader.GetSystemTextByKey("tv_ad_movie_error_title"),
				StaticDataLoader.GetSystemTextByKey("tv_ad_movie_error_text"));
			return;
		}

		// クリーニングタイム調整
		normalizePlayTV();

		// おねだり表示
		openPopupConfirm();
	}
}
