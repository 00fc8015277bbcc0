/*
 * Runs a panel-flip mini game as a frame-driven state machine: Update dispatches on mState, and
 * each init handler swaps in one asset-bundle screen (title, main game, result) under a shared
 * parent and then moves to the next state. Each server request (info, start, finish) first sets a
 * waiting state that Update has no case for, so nothing runs until its callback picks the next
 * state or opens an error popup. During play, the public IsCanFlip and FlipFinished methods,
 * reachable from each panel because Init is handed this controller, update the score, remaining
 * flips, a per-panel multiplier list and the flip order. FlipFinished also saves a continue
 * snapshot after every flip, which initGame reapplies when the server's panel sequence still
 * matches. The result screen rebuilds the flipped panels in flip order and can capture the screen
 * and open a share popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelFlipController : MiniGameController
{
	// 状態.
	private enum eState
	{
		/// <summary>
		/// States that Update has no case for (IDLE, TITLE, the SERVER_*_WAIT ones,
		/// GAME_START_WAIT, GAME_FINISH_WAIT, RESULT) do nothing per frame; they are left only by a
		/// button tap or a server or popup callback.
		/// </summary>
		IDLE = 0,
		SERVER_GET_INFO_REQ,
		SERVER_GET_INFO_WAIT,
		TITLE_INIT,
		TITLE,
		TITLE_POPUP_BUY_GOLD_EGG,
		SERVER_GAME_START_WAIT,
		GAME_INIT,
		GAME_START,
		GAME_START_WAIT,
		GAME,
		GAME_POPUP_REWARD,
		SERVER_GAME_FINISH_WAIT,
		GAME_FINISH,
		GAME_FINISH_WAIT,
		RESULT_INIT,
		RESULT,
	}

	// 特殊効果.
	private enum eFuncType
	{
		/// <summary>
		/// Values come from casting the panel data's integer func types in FlipFinished; any other
		/// number matches no case in setFuncData and has no effect.
		/// </summary>
		NONE = 0,
		ADD_FLIP_COUNT,
		NEXT_PANEL_SCORE_MULTI,
	}

	// プレイタイプ.
	private enum ePlayType
	{
		FREE = 0,
		TICKET,
		GOLD_EGG,
	}

	/// <summary>
	/// Serves both as a locally raised marker for inconsistent start data and as a result string
	/// compared against what the server returns.
	/// </summary>
	public const string SERVER_DATA_MISS_MATCH = "MINI_GAME_MISMATCH";
	public const int ADD_SCORE_MULTI_DEFAULT = 1;
	private const string AB_NAME = "MiniGamePanelFlip";
	private const string GO_RESULT_BUTTON = "Buttons";

	private eState mState = eState.IDLE;
	private GameObject mGoActiveScene = null;
	private int mFlipCountMax = 0;
	private int mFlipCountNow = 0;
	private int mGameScore = 0;
	/// <summary>
	/// Multiplier for the next flipped panel only; FlipFinished resets it to this default after
	/// each flip, before the flipped panel's own effects can raise it again.
	/// </summary>
	private int mAddScoreMulti = ADD_SCORE_MULTI_DEFAULT;
	/// <summary>
	/// Panels in sequence order, so index i holds panel number i + 1 and matches index i of
	/// mGameResultLists and of the server sequence list.
	/// </summary>
	private List<GameObject> mGoPanelLists = new List<GameObject>();
	/// <summary>
	/// One entry per sequence slot: 0 while the panel is face down, otherwise the multiplier that
	/// applied when it was flipped. restoreContinueData treats non-zero as already flipped.
	/// </summary>
	private List<int> mGameResultLists = new List<int>();
	/// <summary>
	/// Sequence values (panel ids) in the order they were flipped, used to lay out the result
	/// screen.
	/// </summary>
	private List<int> mGameFlipLists = new List<int>();

	// Component.
	GameObject goParent { get { if (!mGoParent) { mGoParent = Common.GoFindChild(gameObject, "Camera(00)Main/2DOpacity/Panel(00)back/ObjectParent"); } return(mGoParent); } }
	/// <summary>
	/// The `!` check is also true for a destroyed Unity object, so after the scene is replaced this
	/// lookup runs again against the current mGoActiveScene.
	/// </summary>
	GameObject goMainGameScore { get { if (!mGoMainGameScore) { mGoMainGameScore = Common.GoFindChild(mGoActiveScene, "CurrentPoint/LabelValue"); } return(mGoMainGameScore); } }
	GameObject goMainFlipCount { get { if (!mGoMainFlipCount) { mGoMainFlipCount = Common.GoFindChild(mGoActiveScene, "RemainingNum/LabelValue"); } return(mGoMainFlipCount); } }
	private GameObject mGoParent = null;
	private GameObject mGoMainGameScore = null;
	private GameObject mGoMainFlipCount = null;
	private GameObject mGoPopupBuyGoldEgg = null;
	private GameObject mGoPopupRewardDetail = null;
	private CaptureScreen mCaptureScreen = null;
	private GameObject mGoCaputureDeco = null;
	private GameObject mGoPopupDiscoverShare = null;


	//====================================.
	// 初期化.
	//====================================.
	// 初回.
	private void init()
	{
		// Set before the request so later frames hit no Update case and the request is not sent
		// again each frame.
		mState = eState.SERVER_GET_INFO_WAIT;

		ConnectionPanel.PlayRequest();
		MiniGameServer.RequestGetInfoPanelFlip
		(
			delegate( string res_str )
			{
				ConnectionPanel.PlayFinish();
				// Set on both success and failure, as soon as the server answers.
				IsInitialized = true;

				if( BaseServer.IsSuccess(res_str) )
				{
					mState = eState.TITLE_INIT;
				}
				else
				{
					PopupConnectionError.eType e_type = PopupConnectionError.eType.OK;
					PopupConnectionError.Open(e_type, res_str, delegate(PopupConnectionError.eResult a, PopupConnectionError b) {
						// On failure the state stays at SERVER_GET_INFO_WAIT; dismissing the popup
						// only runs the top back-button action.
						BackButtonDispatcher.PopAndExecute();
					}, true);
				}
			}
		);
	}


	//====================================.
	// [タイトル]初期化.
	//====================================.
	// [タイトル]初期化.
	private void initTitle()
	{
		HeaderAccessor.footerObject_HomeButton.SetActive( true );
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive( false );
		HeaderAccessor.footerObject.SetActive( true );

		// Clears whatever screen was shown before; if the load below fails the state stays
		// TITLE_INIT and the load is retried next frame.
		Common.GoKillChild( goParent );
		mGoActiveScene = ABLoader.Load<GameObject>(AB_NAME, "GameTitle");
		if( !mGoActiveScene ) return;
		Common.GoSetParent( mGoActiveScene, goParent );

		// All three play buttons start hidden and exactly one is shown below: free if free plays
		// remain, otherwise ticket if any are held, otherwise gold egg.
		Common.GoSetActive( Common.GoFindChild( mGoActiveScene, "Buttons/ButtonPlayFree" ), false );
		Common.GoSetActive( Common.GoFindChild( mGoActiveScene, "Buttons/ButtonPlayTicket" ), false );
		Common.GoSetActive( Common.GoFindChild( mGoActiveScene, "Buttons/ButtonPlayGoldEgg" ), false );

		MiniGameServer.PanalFlipInfo panel_flip_info = MiniGameServer.GetPanalFlipInfo();
		if( panel_flip_info.mFreePlayCount > 0 )
		{
			GameObject GoButtonPlay = Common.GoFindChild( mGoActiveScene, "Buttons/ButtonPlayFree" );
			Common.GoSetActive( GoButtonPlay, true );
			Common.GoSetCallBackButtonOnClickEvent( GoButtonPlay, this, "onTapPlayFree" );

			// The restart branch only logs; no saved state is applied on the title screen.
			if( panel_flip_info.mIsRestart == true )
			{
				// 初期化前にアプリを落としたが、リスタートされた時の処理は必要なし.
				if( globalObject.cacheSave.IsValidPanelFlip() == true )
				{
					Debug.Log( "PanelFlipController/initTitle restart." );
				}
			}
		}
		else
		{
			int ticket_num = 0;
			DataItem.Data item_data = DataItem.GetItemDataByEffType( (int)DataItem.eEFF_TYPE.PANEL_FLIP_PLAY );
			if( item_data != null )
			{
				ticket_num = UserItem.GetItemHaveCountById( item_data.mId );
			}

			if( ticket_num > 0 )
			{
				GameObject GoButtonPlay = Common.GoFindChild( mGoActiveScene, "Buttons/ButtonPlayTicket" );
				Common.GoSetActive( GoButtonPlay, true );
				Common.GoSetCallBackButtonOnClickEvent( GoButtonPlay, this, "onTapPlayTicket" );
				Common.GoSetLabelText( Common.GoFindChild( mGoActiveScene, "Buttons/ButtonPlayTicket/LabelPriceValue" ), ticket_num.ToString() );
			}
			else
			{
				GameObject GoButtonPlay = Common.GoFindChild( mGoActiveScene, "Buttons/ButtonPlayGoldEgg" );
				Common.GoSetActive( GoButtonPlay, true );
				Common.GoSetCallBackButtonOnClickEvent( GoButtonPlay, this, "onTapPlayGoldEgg" );
				Common.GoSetLabelText( Common.GoFindChild( mGoActiveScene, "Buttons/ButtonPlayGoldEgg/LabelPriceValue" ), panel_flip_info.mUseGoldEggCount.ToString() );
			}
		}
		mState = eState.TITLE;
	}

	// [タイトル]プレイ開始.
	private void playGame( ePlayType play_type )
	{
		MiniGameServer.PanalFlipInfo panel_flip_info = MiniGameServer.GetPanalFlipInfo();

		MiniGameServer.eCostType cost_type = MiniGameServer.eCostType.UNKNOWN;
		int cost = 0;
		switch( play_type )
		{
		case ePlayType.FREE:
			// プレイ無料.
			if( panel_flip_info.mFreePlayCount == 0 ) return;
			cost_type = MiniGameServer.eCostType.FREE_PLAY;
			break;
		case ePlayType.TICKET:
			// チケットあり.
			int ticket_num = 0;
			DataItem.Data item_data = DataItem.GetItemDataByEffType( (int)DataItem.eEFF_TYPE.PANEL_FLIP_PLAY );
			if( item_data != null )
			{
				ticket_num = UserItem.GetItemHaveCountById( item_data.mId );
			}
			if( ticket_num == 0 ) return;
			cost_type = MiniGameServer.eCostType.TICKET_PLAY;
			cost = 1;
			break;
		case ePlayType.GOLD_EGG:
			// 金の卵が足りない.
			if( g2User.GetUserData().mGoldEgg < panel_flip_info.mUseGoldEggCount )
			{
				// Not enough eggs opens the purchase popup instead of starting; the state only
				// changes if the popup was created, so a failed open leaves the title active.
				mGoPopupBuyGoldEgg = Resources.Load<PopupController>("Panels/PopupLackGoldEgg").OpenByChildAndGetInstance();
				if( mGoPopupBuyGoldEgg )
				{
					mGoPopupBuyGoldEgg.GetComponent<PopupLackGoldEgg>().Init( panel_flip_info.mUseGoldEggCount );
					mState = eState.TITLE_POPUP_BUY_GOLD_EGG;
				}
				return;
			}
			cost_type = MiniGameServer.eCostType.GOLD_EGG_PLAY;
			cost = panel_flip_info.mUseGoldEggCount;
			break;
		default:
			return;
		}

		// The footer is hidden only once a request is actually about to be sent.
		HeaderAccessor.footerObject.SetActive( false );
		playStartReqServer( cost_type, cost );
	}

	// [タイトル]購入ポップアップ可視待ち.
	private void waitTitlePopupBuyGoldEgg()
	{
		if( mGoPopupBuyGoldEgg )
		{
			return;
		}
		mGoPopupBuyGoldEgg = null;
		mState = eState.TITLE;
	}

	// [タイトル]ゲームサーバデータ不整合チェック.
	private bool isAbnormalityServerData()
	{
		MiniGameServer.PanalFlipData panel_data = MiniGameServer.GetPanalFlipData();
		if( panel_data.mPanelCountWidth == 0 ) return( true);
		if( panel_data.mSequenceDataLists.Count < panel_data.mFlipCount ) return( true );
		return( false );
	}

	// [タイトル]ゲーム開始リクエスト送信.
	private void playStartReqServer( MiniGameServer.eCostType cost_type, int cost_num )
	{
		// As with init, the wait state keeps Update from resending while the request is pending.
		mState = eState.SERVER_GAME_START_WAIT;

		ConnectionPanel.PlayRequest();
		MiniGameServer.RequestStartPanelFlip
		(
			cost_type, cost_num,
			delegate( string res_str )
			{
				ConnectionPanel.PlayFinish();

				string err_str = null;
				if( BaseServer.IsSuccess(res_str) )
				{
					if( isAbnormalityServerData() == true )
					{
						err_str = SERVER_DATA_MISS_MATCH;
					}
					else
					{
						mState = eState.GAME_INIT;
					}
				}
				else
				{
					err_str = BaseServer.GetResult( res_str );
				}

				if( err_str != null )
				{
					// Inconsistent data, whether found locally or reported by the server, goes
					// back to SERVER_GET_INFO_REQ after OK, which refetches info and rebuilds the
					// title.
					if( err_str == SERVER_DATA_MISS_MATCH )
					{
						PopupCommon.Open
						(
							PopupCommon.eType.OK,
							StaticDataLoader.GetSystemTextByKey("error_data_integrity_panel_flip_title"),
							StaticDataLoader.GetSystemTextByKey("error_data_integrity_panel_flip_text"),
							delegate() {
								mState = eState.SERVER_GET_INFO_REQ;
							},
							null
						);
					}
					else
					{
						PopupConnectionError.eType e_type = PopupConnectionError.eType.RETRY_CLOSE;
						PopupConnectionError.Open(e_type, res_str, delegate( PopupConnectionError.eResult pce_result, PopupConnectionError pce ){
							if( pce_result == PopupConnectionError.eResult.RETRY )
							{
								// Retry resends with the same cost type and amount; closing
								// instead returns to the info request.
								playStartReqServer( cost_type, cost_num );
							}
							else
							{
								mState = eState.SERVER_GET_INFO_REQ;
							}
							return;
						}, true);
					}
				}
			}
		);
	}


	//====================================.
	// [ゲーム]初期化.
	//====================================.
	// [ゲーム]コンティニュー情報復帰.
	private void restoreContinueData()
	{
		MiniGameServer.PanalFlipData panel_data = MiniGameServer.GetPanalFlipData();
		// タイトルで「続きから」を選択した時のみ適応.
		if( panel_data.mPlayCondition != MiniGameServer.ePlayCondition.CONTINUE ) return;

		CacheSave.Data.PanelFlip cachePanelFlip = globalObject.cacheSave.GetPanelFlip();
		// 前回ゲーム途中で強制終了した時のみ適応.
		if( cachePanelFlip.mIsValid == false ) return;

		// ゲーム配置が変わったらNG.
		string sequence_before = MiniGameServer.IntListToJson( panel_data.mSequenceDataLists );
		string sequence_after = MiniGameServer.IntListToJson( cachePanelFlip.mSequenceDataLists );
		if( sequence_before != sequence_after ) return;

		mFlipCountMax = cachePanelFlip.mFlipCountMax;
		mFlipCountNow = cachePanelFlip.mFlipCountNow;
		mGameScore = cachePanelFlip.mGameScore;
		mAddScoreMulti = cachePanelFlip.mAddScoreMulti;
		mGameResultLists = cachePanelFlip.mGameResultLists;
		mGameFlipLists = cachePanelFlip.mGameFlipLists;

		for( int i = 0; i < mGameResultLists.Count; i++ )
		{
			int result = mGameResultLists[i];
			// Skips face-down slots and stops once the index passes the number of panels actually
			// built.
			if( result == 0 ) continue;
			if( i >= mGoPanelLists.Count ) break;
			GameObject go_panel = mGoPanelLists[i];
			if( !go_panel ) continue;
			PanelFlipPanel panel_flip_panel = go_panel.GetComponent<PanelFlipPanel>();
			if( !panel_flip_panel ) continue;
			panel_flip_panel.ForceFlip();
		}
	}

	// メインゲーム画面反映.
	private void reflectMainDisp()
	{
		Common.GoSetLabelText( goMainGameScore, mGameScore.ToString() );
		// Shows remaining flips, e.g. max 5 with 2 flipped shows "3"; the max can grow during play
		// through ADD_FLIP_COUNT.
		Common.GoSetLabelText( goMainFlipCount, (mFlipCountMax-mFlipCountNow).ToString() );
	}

	// パネルカードデータを取得.
	private MiniGameServer.PanalFlipPanelData getPanelData( int panel_id )
	{
		MiniGameServer.PanalFlipData panel_data = MiniGameServer.GetPanalFlipData();
		foreach( MiniGameServer.PanalFlipPanelData panel_panel_data in panel_data.mPanelDataLists )
		{
			if( panel_panel_data.mPanelId == panel_id ) return( panel_panel_data );
		}
		return( null );
	}

	// [ゲーム]初期化.
	private void initGame()
	{
		Common.GoKillChild( goParent );
		mGoActiveScene = ABLoader.Load<GameObject>(AB_NAME, "GameMain");
		if( !mGoActiveScene ) return;
		Common.GoSetParent( mGoActiveScene, goParent );

		MiniGameServer.PanalFlipData panel_flip_data = MiniGameServer.GetPanalFlipData();
		// Counters and lists are reset to a fresh game here; restoreContinueData may overwrite
		// them afterwards.
		mFlipCountMax = panel_flip_data.mFlipCount;
		mFlipCountNow = 0;
		mGameScore = 0;
		mAddScoreMulti = ADD_SCORE_MULTI_DEFAULT;

		// ゲーム結果リスト作成.
		mGameResultLists = new List<int>();
		for( int i = 0; i < panel_flip_data.mSequenceDataLists.Count; i++ )
		{
			mGameResultLists.Add( 0 );
		}

		// ゲームカードめくりリスト作成（リザルト時カード並び順変更用）.
		mGameFlipLists = new List<int>();

		// パネル生成.
		mGoPanelLists = new List<GameObject>();
		if( panel_flip_data.mPanelCountWidth > 0 )
		{
			GameObject goGridV = Common.GoFindChild( mGoActiveScene, "PanelsParent/Grid_V" );
			// Row count is a ceiling division, e.g. 10 panels at width 4 gives 9/4+1 = 3 rows with
			// 4, 4 and 2 panels. With 0 entries, integer division gives 0+1 = 1 empty row.
			int created_grid_h_num = ( panel_flip_data.mSequenceDataLists.Count - 1 ) / panel_flip_data.mPanelCountWidth + 1;
			for( int i = 0; i < created_grid_h_num; i++ )
			{
				GameObject goGridH = ABLoader.Load<GameObject>(AB_NAME, "Grid_H");
				if( !goGridH ) continue;
				Common.GoSetParent( goGridH, goGridV );

				for( int j = 0; j < panel_flip_data.mPanelCountWidth; j++ )
				{
					// Stops filling the last row once every sequence entry has a panel.
					if( mGoPanelLists.Count >= panel_flip_data.mSequenceDataLists.Count ) break;
					GameObject goPanelFlip = ABLoader.Load<GameObject>(AB_NAME, "PanelFlipObject");
					if( !goPanelFlip ) continue;
					Common.GoSetParent( goPanelFlip, goGridH );

					// 汎用/パネルフリップ初期化.
					PanelFlipPanel panel_flip_panel = goPanelFlip.GetComponent<PanelFlipPanel>();
					if( !panel_flip_panel )
					{
						panel_flip_panel = goPanelFlip.AddComponent<PanelFlipPanel>();
					}
					if( !panel_flip_panel )
					{
						Common.GoKill( goPanelFlip );
						continue;
					}
					// The sequence index is the number of panels built so far, so when a slot is
					// discarded the next column retries the same sequence entry.
					MiniGameServer.PanalFlipPanelData panel_panel_data = getPanelData( panel_flip_data.mSequenceDataLists[mGoPanelLists.Count] );
					if( panel_panel_data == null )
					{
						Common.GoKill( goPanelFlip );
						continue;
					}
					int panel_no = mGoPanelLists.Count + 1;
					panel_flip_panel.Init( this, panel_no, panel_panel_data );
					// Prefixes a zero-padded panel number, e.g. panel 7 gets "007", so names sort
					// in sequence order.
					goPanelFlip.name = string.Format( "{0:D3}", panel_no ) + goPanelFlip.name;
					mGoPanelLists.Add( goPanelFlip );
				}
			}
		}
		// Restore runs before the display refresh so a resumed score and remaining count show at
		// once.
		restoreContinueData();
		reflectMainDisp();

		Common.GoSetCallBackButtonOnClickEvent( Common.GoFindChild( mGoActiveScene, "Buttons/ButtonRewardDetail/Sprite" ), this, "onTapMainRewardDetail" );

		// 生成済みパネルのカード数反映.
		if( panel_flip_data.mSequenceDataLists.Count == 0 || panel_flip_data.mSequenceDataLists.Count != mGoPanelLists.Count )
		{
			// サーバのデータが壊れているので先頭に戻す.
			mGoPanelLists.Clear();
			mState = eState.TITLE_INIT;
		}
		else
		{
			mState = eState.GAME_START;
		}
	}

	// [ゲーム]ゲーム開始.
	private void startGame()
	{
		// Passes through GAME_START_WAIT and lands in GAME within the same call, so play begins on
		// the next frame.
		mState = eState.GAME_START_WAIT;

		mState = eState.GAME;
	}

	// [ゲーム]ゲーム実行中.
	private void execGame()
	{
		// Runs every frame in GAME, keeping the labels in step with flips reported through
		// FlipFinished.
		reflectMainDisp();
		// Reaching the limit, or flipping every panel, ends the round on the next Update; otherwise
		// a flip that added more flips keeps the round going.
		if( mFlipCountNow >= mFlipCountMax || mFlipCountNow >= mGoPanelLists.Count ) mState = eState.GAME_FINISH;
	}

	// [ゲーム]カードプレゼント詳細可視待ち.
	private void waitGamePopupReward()
	{
		// Stays here while the reward popup object still exists, which also keeps IsCanFlip false;
		// play resumes once Unity has destroyed it.
		if( checkPopupRewardDetail() ) return;
		mState = eState.GAME;
	}

	// [ゲーム]ゲーム終了.
	private void finishGame()
	{
		// GAME_FINISH is only seen once, because this and the request below immediately move to
		// states Update ignores.
		mState = eState.GAME_FINISH_WAIT;
		playFinishReqServer();
	}


	//====================================.
	// ゲーム終了リクエスト送信.
	//====================================.
	// ゲーム終了リクエスト送信.
	private void playFinishReqServer()
	{
		mState = eState.SERVER_GAME_FINISH_WAIT;

		ConnectionPanel.PlayRequest();
		MiniGameServer.RequestFinishPanelFlip
		(
			mGameScore,
			mGameResultLists,
			delegate( string res_str )
			{
				ConnectionPanel.PlayFinish();
				if( BaseServer.IsSuccess(res_str) )
				{
					// Once the server accepts the finish the continue snapshot is invalidated, and
					// it is written locally only when that call reports a change.
					if( globalObject.cacheSave.SetInvalidPanelFlip() )
					{
						globalObject.cacheSave.ReqSaveLocal();
					}
					mState = eState.RESULT_INIT;
				}
				else
				{
					string err_str = BaseServer.GetResult( res_str );
					if( err_str == SERVER_DATA_MISS_MATCH )
					{
						PopupCommon.Open
						(
							PopupCommon.eType.OK,
							StaticDataLoader.GetSystemTextByKey("error_data_integrity_panel_flip_title"),
							StaticDataLoader.GetSystemTextByKey("error_data_integrity_panel_flip_text"),
							delegate() {
								mState = eState.SERVER_GET_INFO_REQ;
							},
							null
						);
					}
					else
					{
						PopupConnectionError.eType e_type = PopupConnectionError.eType.RETRY;
						// The popup offers only retry, and the callback resends whatever result it
						// gets, so finishing repeats until it succeeds or the data is flagged
						// inconsistent.
						PopupConnectionError.Open(e_type, res_str, delegate( PopupConnectionError.eResult pce_result, PopupConnectionError pce ){
							playFinishReqServer();
							return;
						}, true);
					}
				}
			}
		);
	}


	//====================================.
	// [リザルト]初期化.
	//====================================.
	// プレゼント名文字列指定.
	private void setRewardString( GameObject go_name, MiniGameServer.PanalFlipRewardData reward_data )
	{
		if( !go_name ) return;

		string reward_text = string.Empty;
		switch( reward_data.mContentType )
		{
		case UserPresent.eCONTENT_TYPE.GP:		reward_text = reward_data.mContentNum.ToString() + " " + GDUtillity.GetContentName( reward_data.mContentId, reward_data.mContentType, false );	break;
		case UserPresent.eCONTENT_TYPE.GOLD_EGG:
		case UserPresent.eCONTENT_TYPE.SILVER_EGG:		reward_text = GDUtillity.GetContentName( reward_data.mContentId, reward_data.mContentType, false ) + " " + reward_data.mContentNum.ToString() + "個";	break;
		case UserPresent.eCONTENT_TYPE.ITEM:		reward_text = GDUtillity.GetContentName( reward_data.mContentId, reward_data.mContentType, false );	break;
		case UserPresent.eCONTENT_TYPE.GUDETAMA:	reward_text = GDUtillity.GetContentName( reward_data.mContentId, reward_data.mContentType, false );	break;
		}

		Common.GoSetLabelText( go_name, reward_text );
	}

	// プレゼントアイコン指定.
	private void setRewardIcon( GameObject go_icon, MiniGameServer.PanalFlipRewardData reward_data )
	{
		if( !go_icon ) return;
		Common.GoSetActive( Common.GoFindChild(go_icon, "Icon/Item"), false );
		Common.GoSetActive( Common.GoFindChild(go_icon, "Icon/Gudetama"), false );

		switch( reward_data.mContentType )
		{
		case UserPresent.eCONTENT_TYPE.GUDETAMA:
			{
				DataEgg.Data egg_data = DataEgg.GetEggDataById( reward_data.mContentId );
				if( egg_data != null )
				{
					UISprite spr_point = Common.ComponentFindChild<UISprite>( go_icon, "Icon/Gudetama/IconSprite" );
					globalObject.atlases.SetSpriteByEggId( spr_point, egg_data.mId, Atlases.eCharaSpriteType.ICON );
					Common.GoSetActive( Common.GoFindChild(go_icon, "Icon/Gudetama"), true );
				}
			}
			break;
		default:
			int item_id = reward_data.mContentId;
			switch( reward_data.mContentType )
			{
			case UserPresent.eCONTENT_TYPE.GP:				item_id = DataItem.ITEM_ID_GP;			break;
			case UserPresent.eCONTENT_TYPE.GOLD_EGG:		item_id = DataItem.ITEM_ID_GOLD_EGG;	break;
			case UserPresent.eCONTENT_TYPE.SILVER_EGG:		item_id = DataItem.ITEM_ID_SILVER_EGG;	break;
			}
			Common.GoSetActive( Common.GoFindChild(go_icon, "Icon/Item"), true );
			UISprite spr_item = Common.ComponentFindChild<UISprite>( go_icon, "Icon/Item/IconSprite" );
			globalObject.atlases.SetItemIconSprite( spr_item, item_id );
			break;
		}
	}

	// [リザルト]初期化.
	private void initResult()
	{
		Common.GoKillChild( goParent );
		// If loading fails the state stays RESULT_INIT and the build is retried next frame.
		mGoActiveScene = ABLoader.Load<GameObject>(AB_NAME, "GameResult");
		if( !mGoActiveScene ) return;
		Common.GoSetParent( mGoActiveScene, goParent );

		Common.GoSetLabelText( Common.GoFindChild( mGoActiveScene, "ResultPoint/LabelValue" ), mGameScore.ToString() );

		MiniGameServer.PanalFlipRewardData reward_data = MiniGameServer.GetPanalFlipPresentData();
		setRewardString( Common.GoFindChild( mGoActiveScene, "RewardItem/Name/Label" ), reward_data );
		GameObject goRewardIconPrefab = ABLoader.Load<GameObject>(AB_NAME, "RewardItemIcon");
		if( goRewardIconPrefab )
		{
			GameObject goIconParent = Common.GoFindChild( mGoActiveScene, "RewardItem/IconParent" );
			Common.GoKillChild( goIconParent );
			Common.GoSetParent( goRewardIconPrefab, goIconParent );
			setRewardIcon( goRewardIconPrefab, reward_data );
		}

		// ゲーム終了時に表が上を向いているカードを、めくった順番に並び替える.
		GameObject goScrollGrid = Common.GoFindChild( mGoActiveScene, "FlippedPanel/Scroll/ScrollView/Grid" );
		Common.GoKillChild( goScrollGrid );
		int panelNo = 0;
		// Rebuilds face-up copies of the flipped panels in flip order, numbered from 1; entries
		// whose panel data is missing are skipped without using a number.
		foreach( int map_id in mGameFlipLists )
		{
			GameObject goPanelFlip = ABLoader.Load<GameObject>(AB_NAME, "PanelFlipObject");
			if( !goPanelFlip ) continue;
			Common.GoSetParent( goPanelFlip, goScrollGrid );

			// 汎用/パネルフリップ初期化.
			PanelFlipPanel panel_flip_panel = goPanelFlip.GetComponent<PanelFlipPanel>();
			if( !panel_flip_panel )
			{
				panel_flip_panel = goPanelFlip.AddComponent<PanelFlipPanel>();
			}
			if( !panel_flip_panel )
			{
				Common.GoKill( goPanelFlip );
				continue;
			}
			MiniGameServer.PanalFlipPanelData panel_panel_data = getPanelData( map_id );
			if( panel_panel_data == null )
			{
				Common.GoKill( goPanelFlip );
				continue;
			}
			panel_flip_panel.Init( this, ++panelNo, panel_panel_data );
			panel_flip_panel.ForceFlip();
		}
		// Lays out the grid after all children are added.
		Common.GoGridReset( goScrollGrid );

		Common.GoSetCallBackButtonOnClickEvent( Common.GoFindChild( mGoActiveScene, "Buttons/ButtonOK/Sprite" ), this, "onTapResultOK" );
		Common.GoSetCallBackButtonOnClickEvent( Common.GoFindChild( mGoActiveScene, "Buttons/ButtonShare/Sprite" ), this, "onTapResultShare" );

		mState = eState.RESULT;
	}


	//====================================.
	// イベント：[タイトル].
	//====================================.
	// 無料ボタンタップ.
	private void onTapPlayFree()
	{
		// Each title button is ignored outside TITLE, e.g. while a start request or the purchase
		// popup is pending.
		if( mState != eState.TITLE ) return;
		playGame( ePlayType.FREE );
	}

	// チケットボタンタップ.
	private void onTapPlayTicket()
	{
		if( mState != eState.TITLE ) return;
		playGame( ePlayType.TICKET );
	}

	// 金の卵ボタンタップ.
	private void onTapPlayGoldEgg()
	{
		if( mState != eState.TITLE ) return;
		playGame( ePlayType.GOLD_EGG );
	}


	//====================================.
	// イベント：[ゲーム].
	//====================================.
	// プレゼント確認ボタンタップ.
	private void onTapMainRewardDetail()
	{
		// Only accepted mid-game; the state change pauses flipping until the popup is gone.
		if( mState != eState.GAME ) return;
		openPopupRewardDetail();
		mState = eState.GAME_POPUP_REWARD;
	}

	// プレゼント確認ポップアップ表示.
	private void openPopupRewardDetail()
	{
		GameObject goPopupPrefab = ABLoader.Load<GameObject>(AB_NAME, "MiniGame_PopupRewardCheck");
		if( !goPopupPrefab ) return;

		GameObject goGrid = Common.GoFindChild( goPopupPrefab, "TransformObject/Scroll/ScrollView/Grid" );
		Common.GoKillChild( goGrid );

		MiniGameServer.PanalFlipData panel_data = MiniGameServer.GetPanalFlipData();
		foreach( MiniGameServer.PanalFlipRewardData reward_data in panel_data.mRewardDataLists )
		{
			GameObject goPresent = ABLoader.Load<GameObject>(AB_NAME, "RewardItemDetail");
			if( !goPresent ) continue;
			Common.GoSetParent( goPresent, goGrid );

			setRewardString( Common.GoFindChild( goPresent, "ItemName/Label" ), reward_data );

			string limit_score_str = string.Empty;
			// A bound of 0 is left out, e.g. min 100 and max 0 gives "100 ～", min 0 and max 500
			// gives "～ 500".
			if( reward_data.mScoreRangeMin != 0 ) limit_score_str += reward_data.mScoreRangeMin.ToString() + " ";
			limit_score_str += "～";
			if( reward_data.mScoreRangeMax != 0) limit_score_str += " " + reward_data.mScoreRangeMax.ToString();
			Common.GoSetLabelText( Common.GoFindChild( goPresent, "NeedPoint/LabelValue" ), limit_score_str );

			GameObject goRewardIconPrefab = ABLoader.Load<GameObject>(AB_NAME, "RewardItemIcon");
			if( !goRewardIconPrefab ) continue;
			GameObject goIconParent = Common.GoFindChild( goPresent, "IconParent" );
			Common.GoKillChild( goIconParent );
			Common.GoSetParent( goRewardIconPrefab, goIconParent );
			setRewardIcon( goRewardIconPrefab, reward_data );
		}
		Common.GoGridReset( goGrid );

		PopupController controller = goPopupPrefab.GetComponent<PopupController>();
		if( controller )
		{
			controller.OpenByChild( goPopupPrefab );
			// Registers the close handler with the back-button dispatcher and swaps the footer
			// buttons while the popup is open.
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( closePopupRewardDetail ), false );
			HeaderAccessor.footerObject_HomeButton.SetActive( false );
			HeaderAccessor.footerObject_ReloadHomeButton.SetActive( false );
			HeaderAccessor.footerObject.SetActive( true );
		}
		mGoPopupRewardDetail = goPopupPrefab;
	}

	// プレゼント確認ポップアップ閉じる.
	private void closePopupRewardDetail()
	{
		// Does nothing if the popup is already gone; the field is cleared later by
		// checkPopupRewardDetail.
		if( !mGoPopupRewardDetail ) return;
		HeaderAccessor.footerObject_HomeButton.SetActive( true );
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive( false );
		HeaderAccessor.footerObject.SetActive( false );

		PopupController controller = mGoPopupRewardDetail.GetComponent<PopupController>();
		controller.Close();
	}

	// プレゼント確認ポップアップの表示チェック.
	private bool checkPopupRewardDetail()
	{
		// Unity's truthiness turns false once the popup object is destroyed, which is how closing
		// is detected.
		if( mGoPopupRewardDetail ) return( true );
		mGoPopupRewardDetail = null;
		return( false );
	}


	//====================================.
	// イベント：[リザルト].
	//====================================.
	// OKボタン.
	private void onTapResultOK()
	{
		if( mState != eState.RESULT ) return;
		// Returning to TITLE_INIT rebuilds the title with current free, ticket and egg counts.
		mState = eState.TITLE_INIT;
	}

	// シェアボタン.
	private void onTapResultShare()
	{
		// The result buttons are hidden so they stay out of the capture; closeShareScreen shows
		// them again.
		Common.GoSetActive( Common.GoFindChild( mGoActiveScene, GO_RESULT_BUTTON ), false );
		startCaptureScreen();
	}

	private void startCaptureScreen()
	{
		// Input is blocked, and tap effects, the footer banner and the PR bar are removed, before
		// capturing; the input block is only lifted in openPopupDiscoverShare.
		globalObject.blinderPanel.inputStealer.SetActive(true);
		globalObject.blinderPanel.DeleteTapEffectAll();
		BannerManager.Instance.SetFooterBannerActive(false, BannerManager.eAD_TYPE.UNKNOWN);
		HeaderAccessor.bottom_PR.SetActive (false);

		// スクリーンショット時にヘッダー横に表示するオブジェクト
		GameObject captureDecoObjParent = Common.GoFindChild(HeaderAccessor.header.gameObject,"CaptureDecoObjParent");
		GameObject captureDecoPref = Resources.Load<GameObject>("Share/CaptureDeco");

		mGoCaputureDeco = (GameObject)Instantiate( captureDecoPref );
		Common.GoSetParent(mGoCaputureDeco, captureDecoObjParent);

		// The capture component is added per share and its finish callback starts the cleanup
		// below.
		mCaptureScreen = gameObject.AddComponent<CaptureScreen> ();
		mCaptureScreen.ScreenShot (Constants.panelFlipCapturePath, new EventDelegate (), new EventDelegate (finishCaptureScreen));
	}

	private void finishCaptureScreen()
	{
		// Started by name, so the coroutine method must keep exactly this name.
		StartCoroutine( "finishCaptureScreenDelay" );
	}

	IEnumerator finishCaptureScreenDelay()
	{
		// Waits half a second before tearing down the capture component and decoration and
		// restoring the banner and PR bar.
		yield return new WaitForSeconds(0.5f);
		Destroy(mCaptureScreen);
		mCaptureScreen = null;

		Common.GoKill(mGoCaputureDeco);
		mGoCaputureDeco = null;

		BannerManager.Instance.SetFooterBannerActive(true, BannerManager.eAD_TYPE.UNKNOWN);
		HeaderAccessor.bottom_PR.SetActive (true);

		openPopupDiscoverShare();
	}

	public void openPopupDiscoverShare()
	{
		// Does not open a second share popup while this field holds one.
		if( mGoPopupDiscoverShare != null ) return;
		mGoPopupDiscoverShare = Resources.Load<PopupDiscoverShare>("Panels/PopupDiscoverShare").OpenByChildAndGetInstance();
		mGoPopupDiscoverShare.GetComponent<PopupDiscoverShare>().Init(string.Empty, Constants.panelFlipCapturePath, new EventDelegate(this, "closeShareScreen"), GDSns.ePlace.PANEL_FLIP, true );
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}

	public void closeShareScreen()
	{
		Common.GoSetActive( Common.GoFindChild( mGoActiveScene, GO_RESULT_BUTTON ), true );
		// Restores the result buttons and records an SNS share event tagged with the panel_flip
		// place.
		MobileInsightHelper.SendEventWithParam( MobileInsightHelper.EVENT_TYPE.EV_SNS_SHARE, "sns_place", "panel_flip" );	// MobileInsight
	}


	//====================================.
	// [共通].
	//====================================.
	// Use this for initialization.
	void Start()
	{
		// Only sets the first state; the info request itself is sent from the first Update.
		mState = eState.SERVER_GET_INFO_REQ;
	}

	// Update is called once per frame.
	void Update()
	{
		// Each handled state runs its handler once per frame until the handler, or a callback it
		// starts, changes mState.
		switch( mState )
		{
		case eState.SERVER_GET_INFO_REQ:	init();						break;
		case eState.TITLE_INIT:				initTitle();				break;
		case eState.TITLE_POPUP_BUY_GOLD_EGG: waitTitlePopupBuyGoldEgg();	break;
		case eState.GAME_INIT:				initGame();					break;
		case eState.GAME_START:				startGame();				break;
		case eState.GAME:					execGame();					break;
		case eState.GAME_POPUP_REWARD:	waitGamePopupReward();	break;
		case eState.GAME_FINISH:			finishGame();				break;
		case eState.RESULT_INIT:			initResult();				break;
		}
	}

	public bool IsCanFlip()
	{
		// Flipping is refused outside GAME (including while the reward popup is open), while any
		// panel is still animating, or once the flip limit is reached.
		if( mState != eState.GAME ) return( false );

		// めくり中がいたらNG.
		foreach( GameObject go_panel in mGoPanelLists )
		{
			PanelFlipPanel panel_flip_panel = go_panel.GetComponent<PanelFlipPanel>();
			if( !panel_flip_panel ) continue;
			if( panel_flip_panel.IsFlipNow() ) return( false );
		}

		if( mFlipCountNow >= mFlipCountMax ) return( false );

		return( true );
	}

	// コンティニュー情報保存.
	private void saveContinueData()
	{
		// Writes a full snapshot after every flip, including the server sequence so
		// restoreContinueData can detect a changed layout, and marks it valid before saving
		// locally.
		MiniGameServer.PanalFlipData panel_data = MiniGameServer.GetPanalFlipData();
		CacheSave.Data.PanelFlip cachePanelFlip = globalObject.cacheSave.GetPanelFlip();
		cachePanelFlip.mSequenceDataLists = panel_data.mSequenceDataLists;
		cachePanelFlip.mFlipCountMax = mFlipCountMax;
		cachePanelFlip.mFlipCountNow = mFlipCountNow;
		cachePanelFlip.mGameScore = mGameScore;
		cachePanelFlip.mAddScoreMulti = mAddScoreMulti;
		cachePanelFlip.mGameResultLists = mGameResultLists;
		cachePanelFlip.mGameFlipLists = mGameFlipLists;
		cachePanelFlip.mIsValid = true;
		globalObject.cacheSave.ReqSaveLocal();
	}

	// 効果データを設定.
	private void setFuncData( eFuncType func_type, int func_data )
	{
		// Non-positive data is ignored. ADD_FLIP_COUNT adds to the limit, e.g. 5 + 2 gives 7
		// flips. NEXT_PANEL_SCORE_MULTI replaces rather than multiplies the multiplier, so if both
		// effects of a panel set it, the second wins.
		if( func_data > 0 )
		{
			switch( func_type )
			{
			case eFuncType.ADD_FLIP_COUNT:			mFlipCountMax += func_data;		break;
			case eFuncType.NEXT_PANEL_SCORE_MULTI:	mAddScoreMulti = func_data;		break;
			}
		}
	}

	// カードがめくられた時のコールバック.
	public bool FlipFinished( int no, MiniGameServer.PanalFlipPanelData panel_data )
	{
		// The panel number is 1-based; null data or a number outside the sequence returns false
		// and changes nothing.
		if( panel_data == null ) return( false );
		MiniGameServer.PanalFlipData panel_flip_data = MiniGameServer.GetPanalFlipData();
		int result_index = no - 1;
		if( result_index < 0 || result_index >= panel_flip_data.mSequenceDataLists.Count ) return( false );

		// ゲーム進行にかかわる情報を更新.
		mGameScore += ( panel_data.mScore * mAddScoreMulti );
		mFlipCountNow++;
		mGameResultLists[result_index] = mAddScoreMulti;
		mGameFlipLists.Add( panel_flip_data.mSequenceDataLists[result_index] );
		mAddScoreMulti = ADD_SCORE_MULTI_DEFAULT;

		// めくったカードの特殊効果.
		setFuncData( (eFuncType)panel_data.mFuncType1, panel_data.mFuncData1 );
		setFuncData( (eFuncType)panel_data.mFuncType2, panel_data.mFuncData2 );

		// コンティニュー情報保存.
		saveContinueData();
		return( true );
	}
}
