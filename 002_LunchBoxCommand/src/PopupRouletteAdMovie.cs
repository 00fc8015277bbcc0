/*
 * Offers a free cooking retry after the roulette in exchange for watching a video ad. Init
 * disables the play button, fills the texts, attaches the ad animation and registers ClosePopup as
 * the back handler. Run then polls until the ad zone is playable, enables the button and moves to
 * IDLE. Tapping play logs the choice and starts the ad; if ads are unavailable or fail to start,
 * it falls back to showing the roulette result and closing. A fully watched ad records the retry
 * and resets the cooking flow, a stopped ad shows a stop message, and Close tells the roulette
 * whether the video finished.
 */
using UnityEngine;

// 動画を見るとエッタッタ！ポップアップ
public class PopupRouletteAdMovie : PopupController
{
	// 状態
	enum eState
	{
		INIT,	// 初期化
		IDLE,	// UI操作受付中
		PLAY,	// 動画再生中
		CLOSE,	// 戻るボタンを押した
	}

	// 状態
	private eState m_eState = eState.INIT;

	UIButton mPlayBtn = null;						// 動画を見るボタン

	private bool isInit = false;                    // 動画の再生準備が完了したかどうか

	HomeStateCooking mHomeStateCooking;			// ルーレット実行オブジェクト
	Roulette mRoullete;							    // ルーレットオブジェクト

	CookWareKitchenData mActiveCookWareData;		// 現在調理中の調理器具

	/// <summary>
	/// Becomes true only when OnMovieAdFinished reports a full view. Close passes it to the
	/// roulette, and ClosePopup uses it to decide whether to log a decline.
	/// </summary>
	bool mIsMovieFinish;                            // ムービーが最後まで再生できたかどうか

	/// <summary>
	/// Looks the button up once and caches it in mPlayBtn.
	/// </summary>
	private UIButton playBtn {
		get {
			if (mPlayBtn == null)
			{
				mPlayBtn = Common.ComponentFindChild<UIButton>(gameObject, "TransformObject/BtnPlayMovie");
			}
			return mPlayBtn;
		}
	}

	///-------------------------
	///　初期化
	///-------------------------
	public void Init(HomeStateCooking _homeStateCooking)
	{
		mHomeStateCooking = _homeStateCooking;

		// 動画再生の準備ができていないから初期化してない
		isInit = false;
		m_eState = eState.INIT;

		// Stays disabled until Run sees that the ad is playable.
		playBtn.isEnabled = false;

		// 固定文言初期化
		UILabel label_title = Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelTitle");
		UILabel label_explain = Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/ExplainBG/LabelExPlain");
		UILabel label_stop = Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/ExplainBGMovieStop/LabelExPlain");
		label_title.text	= StaticDataLoader.GetCommonTextByKey("movie_ad_roulette_title");
		label_explain.text	= StaticDataLoader.GetCommonTextByKey("movie_ad_roulette_explain");
		label_stop.text	= StaticDataLoader.GetCommonTextByKey("movie_ad_roulette_stop_explain");
		Common.GoFindChild(gameObject, "TransformObject/ExplainBG").SetActive(true);
		Common.GoFindChild(gameObject, "TransformObject/ExplainBGMovieStop").SetActive(false);

		// 広告アニメ画像ロード
		GameObject admovie_prefab = ABLoader.Load<GameObject>("Common/admovie", "RouletteAdMovie");

		// アニメをAnimParentの下に付ける
		GameObject parent_node = Common.GoFindChild(gameObject, "TransformObject/AnimParent");
		Common.GoSetParent(admovie_prefab, parent_node);

		// Androidの戻るボタンを抑制
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
		// Close clears the temporary flag set here, and so does each other closing path in this
		// class.
		BackButtonDispatcher.Add(ClosePopup);

		//---　TapJoy用イベントログ
		TapJoyHelper.TrackEvent("RouletteAdMovie", "Open", string.Empty, string.Empty);
		//---　TapJoy用イベントログ
	}


	///-------------------------
	///　動画を見る
	///-------------------------
	public void OnclickPlayMovie()
	{
		// UI操作受付中でない時に押しても何も起きない
		if	(m_eState != eState.IDLE)
		{
			return;
		}

		//ムービーログを送信を開始する
		if (1 <=	GameCtrl.GetData().mAdMovieLog)
		{
			AdServer.MovieLogRequest(AdServer.eMOVIE_PALCE.ROULETTE,AdServer.eSELECT_STATE.SELECT_YES,null);
		}

		// 広告が再生できない場合は、ルーレットの結果を表示して閉じる
		if(!AdMovieSelector.IsAdEnable())
		{
			// Both fallbacks set the roulette to RESULT before closing. Close then reports an
			// unfinished video, because mIsMovieFinish is still false.
			BackButtonDispatcher.bTempoTemporarilyEffective = false;
			mHomeStateCooking.roulette.SetState(Roulette.eState.RESULT);
			BackButtonDispatcher.Pop();
			m_eState = eState.CLOSE;
			Close();
			return;
		}


		// ムービー再生
		if(!AdMovieSelector.Play(AdMovieSelector.eZone.ROULETTE, OnMovieAdFinished, OnAdResumed))
		{
			BackButtonDispatcher.bTempoTemporarilyEffective = false;
			mHomeStateCooking.roulette.SetState(Roulette.eState.RESULT);
			BackButtonDispatcher.Pop();
			m_eState = eState.CLOSE;
			Close();
			return;
		}

		// While in PLAY, the play button and back-button closing are ignored until an ad callback
		// returns the state to IDLE.
		m_eState = eState.PLAY;

		// ボリューム下げる
		globalObject.soundManager.SetVolumes(0.0f, 0.0f, 0.0f);

		//---　TapJoy用イベントログ
		TapJoyHelper.TrackEvent("RouletteAdMovie", "Play", string.Empty, string.Empty);
		//---　TapJoy用イベントログ
	}

	///-------------------------
	///　閉じる
	///-------------------------
	public void OnClickClose()
	{
		// Runs ClosePopup through the back-button dispatcher, so the same state check applies to
		// the close button.
		BackButtonDispatcher.PopAndExecute();
	}

	///-------------------------
	///　PopupControllerのClose関数立ち代わり
	///-------------------------
	void ClosePopup()
	{
		// 待機状態でないならなにもしない
		if	(m_eState != eState.IDLE && m_eState != eState.INIT)
		{
			// INIT is accepted too, so the user can close before the ad becomes playable; during
			// PLAY or after CLOSE the request is ignored.
			return;
		}

		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		m_eState = eState.CLOSE;
		Close();

		//ムービーログを送信する
		if (!mIsMovieFinish)
		{
			if (2 <= GameCtrl.GetData().mAdMovieLog)
			{
				AdServer.MovieLogRequest(AdServer.eMOVIE_PALCE.ROULETTE,AdServer.eSELECT_STATE.SELECT_NO,null);
			}

			//---　TapJoy用イベントログ
			TapJoyHelper.TrackEvent("RouletteAdMovie", "Close", string.Empty, string.Empty);
			//---　TapJoy用イベントログ
		}
	}

	///-------------------------
	///　ムービー広告終了イベントコールバック
	///-------------------------
	public void OnMovieAdFinished(bool isFinished)
	{
		MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_ROULETTE_ADMV_FINISH);
		if (isFinished)
		{
			// mIsMovieFinish is set before RouletteInit, so the Close that RouletteInit calls
			// reports a finished video to the roulette.
			mIsMovieFinish = true;

			RouletteInit();
		}
		else
		{
			// A stopped ad swaps the explanation for the stop message, leaving the user free to
			// play again or close.
			m_eState = eState.IDLE;
			Common.GoFindChild(gameObject, "TransformObject/ExplainBG").SetActive(false);
			Common.GoFindChild(gameObject, "TransformObject/ExplainBGMovieStop").SetActive(true);
		}

		// ボリューム上げる
		globalObject.soundManager.SetVolumes(globalObject.cacheSave.GetConfig().mSoundVolumeBgm, globalObject.cacheSave.GetConfig().mSoundVolumeSE, globalObject.cacheSave.GetConfig().mSoundVolumeVoice);
		// バナー処理
		BannerManager.Instance.OnMoviePlay(false);

		m_eState = eState.IDLE;
	}
	/// <summary>
	/// 動画がポーズされたり、再開された時に呼び出される
	/// </summary>
	/// <param name="isPause">Is pause.</param>
	public void OnAdResumed(bool isPause)
	{
		if (!isPause)
		{
			// Resuming returns the state to IDLE; a pause leaves it unchanged.
			m_eState = eState.IDLE;
		}
	}

	///-------------------------
	///　ルーレットの初期化処理
	///-------------------------
	void RouletteInit()
	{
		// CLOSE is set first so that ClosePopup and the play button ignore input while the state
		// is reset.
		m_eState = eState.CLOSE;

		// 調理器具を更新
		mHomeStateCooking.currentCookWare.is_ad_retry_flag = true;
		// リトライ回数を更新（１回加算）
		globalObject.cacheSave.SetCookingRetryCount(mHomeStateCooking.currentCookWare.cookWareId, 1);
		// 即保存
		globalObject.cacheSave.ReqSaveLocal();

		globalObject.cacheSave.SetRouletteAdMovieTime(GameCtrl.GetNowDateTime());

		mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.COOKED_CHECK_EFFECT);
		// The roulette goes back to INIT and the cookware is marked CURTAIN_IN with completeEggId
		// -1 before the cooking state itself moves to CURTAIN_IN.
		mHomeStateCooking.roulette.SetState( Roulette.eState.INIT );
		mHomeStateCooking.currentCookWare.cooking_state = HomeStateCooking.eCOOKING_STATE.CURTAIN_IN;
		mHomeStateCooking.currentCookWare.completeEggId = -1;
		mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.CURTAIN_IN);
		mHomeStateCooking.PushEventBackButton();

		//戻るボタンハンドラを削除して閉じる
		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		// Replaces the ClosePopup handler from Init with the cooking screen's back handler.
		BackButtonDispatcher.Pop();
		BackButtonDispatcher.Add(mHomeStateCooking.PushEventBackButton);

		// ウィンドウを閉じる
		Close();
	}

	///-------------------------
	///　動画の再生準備完了を検知
	///-------------------------
	override protected void Run()
	{
		base.Run();

		// 初期化が終わったか
		if	(isInit == true)
		{
			// Once isInit is set, this check stops further work, so the button is enabled and IDLE
			// is set only once; until then the state stays INIT.
			return;
		}

		// 再生可能になるまで待つ
		if(!AdMovieSelector.IsAdPlayable(AdMovieSelector.eZone.ROULETTE))
		{
			return;
		}

		isInit = true;

		// ボタン押せるようにする
		playBtn.isEnabled = true;

		m_eState = eState.IDLE;
	}

	///-------------------------
	///　ポップアップ閉じる
	///-------------------------
	public override void Close ()
	{
		base.Close ();

		// mHomeStateCooking is null only if Close runs before Init.
		if(mHomeStateCooking != null)
		{
			mHomeStateCooking.roulette.CloseRetryPopup(mIsMovieFinish);
		}
		BackButtonDispatcher.bTempoTemporarilyEffective = false;

	}
}
