using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// イベント ヨーロッパ料理大会 メイン管理
/// </summary>
public class EventCookingPartyManager : GMonoBehaviour
{
	/// <summary>
	/// 状態
	/// </summary>
	public enum eState
	{
		/// <summary>
		/// IDLE and EXEC have no case in Update, so the machine rests in them. IDLE lasts until the
		/// server callback runs setupEventData, and EXEC is the end state once nothing is left to
		/// claim.
		/// </summary>
		IDLE = 0,               //!< 開始待ち
		FADEIN_WAIT,            //!< フェードイン待ち
		/// <summary>
		/// Entered only when the shown track has crossed at least one step since the cached state;
		/// it fills the old step's gauge before the level-up popup opens.
		/// </summary>
		STATE_CHANGE_GUAGE_ANM, //!< ステート変更ゲージアニメ
		STATE_CHANGE_WAIT,      //!< ステートチェンジウエイト
		/// <summary>
		/// REWARD_STATE_CHECK and REWARD_STATE_WAIT form a loop: the check may open an announce
		/// popup and move to the wait, and the wait returns to the check once the popup is gone,
		/// until the cached progress catches up with the points.
		/// </summary>
		REWARD_STATE_CHECK,     //!< ご褒美倍速チェック
		REWARD_STATE_WAIT,      //!< ご褒美報酬ウエイト
		/// <summary>
		/// Fills the gauge from the start point to the current point within the current step, then
		/// saves the point to the cache.
		/// </summary>
		GUAGE_ANM,              //!< ゲージアニメ
		REWARD_RECIEVE_CHECK,   //!< 報酬受け取りチェック
		EXEC,                   //!< 実行
	}
	/// <summary>
	/// Number of Update calls a gauge animation spans; the fill is counted in frames, not seconds,
	/// so its duration follows the frame rate.
	/// </summary>
	private const int ANM_COUNTER_MAX = 20;             //!< アニメカウンタ最大

	/// <summary>
	/// Set by Init as soon as the request is sent, so Update runs from then on but stays in IDLE
	/// until the response has been handled.
	/// </summary>
	private bool mIsStandby = false;                    //!< true:待機中
	private DataEvent.Data mEventInfo = null;           //!< イベント情報
	/// <summary>
	/// Null until the server response arrives; setupEventData, OnTapDetail and the point fields all
	/// read from it.
	/// </summary>
	private EventCookingPartyServer.Data mEventData = null; //!<イベント情報
	/// <summary>
	/// Built in setupEventData from the event id; every prefab loaded afterwards, including all
	/// popups, comes from this bundle.
	/// </summary>
	private string mAbName = string.Empty;              //!< AssetBundle名
	/// <summary>
	/// Root of the loaded page prefab; every child path in this class is looked up under it.
	/// </summary>
	private GameObject mGoTop = null;                   //!< GameObject TOP
	private eState mState = eState.IDLE;                //!< 状態

	// OverAll
	private List<EventCookingPartyServer.RewardData> mOverAllRewardDataList = new List<EventCookingPartyServer.RewardData>();  //!< OverAll 報酬情報リスト
	// 過去情報
	private long mLastTimeOverAllPoint = 0;                             //!< 過去情報 OverAll ポイント
	/// <summary>
	/// Zero-based count of OverAll steps already shown, read from the cache; setupEventData may
	/// move it forward to one below the current state.
	/// </summary>
	private int mLastTimeOverAllState = 0;                              //!< 過去情報 OverAll ステート
	/// <summary>
	/// Entry at index mLastTimeOverAllState, or null when that index is past the end of the list.
	/// </summary>
	private EventCookingPartyServer.RewardData mLastTimeOverAllRewardData = null;   //!< 過去情報 OverAll 報酬情報
	/// <summary>
	/// Need point of the step before the last-time step, or 0 at state 0; the gauge measures from
	/// it.
	/// </summary>
	private long mLastTimeOverAllBeforePoint = 0;                       //!< 過去情報 OverAll 前回ポイント
	// 現在情報
	private long mCurrentOverAllPointStart = 0;                             //!< 現在情報 OverAll ポイント開始
	/// <summary>
	/// Server total point; it is the target of every OverAll gauge fill and the threshold in every
	/// OverAll check.
	/// </summary>
	private long mCurrentOverAllPoint = 0;                              //!< 現在情報 OverAll ポイント
	/// <summary>
	/// Number of leading OverAll entries whose need point is reached; it equals the list count when
	/// every step is reached.
	/// </summary>
	private int mCurrentOverAllState = 0;                               //!< 現在情報 OverAll ステート
	/// <summary>
	/// First OverAll entry not yet reached, or null once every step is reached, which switches the
	/// page to the max display.
	/// </summary>
	private EventCookingPartyServer.RewardData mCurrentOverAllRewardData = null;    //!< 現在情報 OverAll 報酬情報
	/// <summary>
	/// Need point of the last reached OverAll entry, or 0 when none is reached; the baseline of the
	/// current gauge.
	/// </summary>
	private long mCurrentOverAllBeforePoint = 0;                        //!< 現在情報 OverAll 前回ポイント
	/// <summary>
	/// Gacha course of the last reached OverAll entry that has one, or 0; it picks which tree
	/// pattern the page shows.
	/// </summary>
	private int mCurrentGachaCourse = 0;                                //!< 現在情報 OverAll ガチャコース
	// Solo
	private List<EventCookingPartyServer.RewardData> mSoloRewardDataList = new List<EventCookingPartyServer.RewardData>();        //!< Solo 報酬情報リスト
	// 過去情報
	private long mLastTimeSoloPoint = 0;                                //!< 過去情報 Solo ポイント
	/// <summary>
	/// Solo fields mirror the OverAll ones above but follow mMyPoint and keep no gacha course.
	/// </summary>
	private int mLastTimeSoloState = 0;                                 //!< 過去情報 Solo ステート
	private EventCookingPartyServer.RewardData mLastTimeSoloRewardData = null;      //!< 過去情報 Solo 報酬情報
	private long mLastTimeSoloBeforePoint = 0;                          //!< 過去情報 Solo 前回ポイント
	// 現在情報
	private long mCurrentSoloPointStart = 0;                            //!< 現在情報 Solo ポイント開始
	/// <summary>
	/// Server value mMyPoint; the target of Solo gauge fills and the threshold in every Solo check.
	/// </summary>
	private long mCurrentSoloPoint = 0;                                 //!< 現在情報 Solo ポイント
	private int mCurrentSoloState = 0;                                  //!< 現在情報 Solo ステート
	/// <summary>
	/// First Solo entry not yet reached, or null when every Solo step is reached.
	/// </summary>
	private EventCookingPartyServer.RewardData mCurrentSoloRewardData = null;       //!< 現在情報 Solo 報酬情報
	private long mCurrentSoloBeforePoint = 0;                           //!< 現在情報 Solo 前回ポイント

	/// <summary>
	/// Track currently visible; every per-track method switches on this value, so changing it
	/// redirects animations and the reward list.
	/// </summary>
	private EventCookingPartyServer.eREWARD_TYPE mCurrentRewardType = EventCookingPartyServer.eREWARD_TYPE.OVERALL;    //!< 現在の報酬表示タイプ
	
	/// <summary>
	/// Unscaled seconds spent in FADEIN_WAIT; it is reset only in setupEventData.
	/// </summary>
	private float mPassedTime = 0.0f;
	/// <summary>
	/// Frame counter for both gauge animations, set to 0 before each one starts and counted up to
	/// ANM_COUNTER_MAX.
	/// </summary>
	private int mAnmCounter = 0;                                        //!< アニメーションカウンタ
	/// <summary>
	/// Held so fadeinWait can keep waiting while the synopsis popup still exists.
	/// </summary>
	private GameObject mGoSynopsisPopup = null;                         //!< シノプシスポップアップ
	/// <summary>
	/// Held so stateChangeWait can poll until the level-up popup is gone.
	/// </summary>
	private GameObject mGoLevelUpPopup = null;                          //!< レベルアップポップアップ
	/// <summary>
	/// Held so rewardStateWait can poll until the announce popup is gone.
	/// </summary>
	private GameObject mGoRewardPopup = null;                           //!< ご褒美報酬ポップアップ

	/// <summary>
	/// 開始中状態
	/// </summary>
	public bool IsStandby {
		// True once Init accepted a non-null event, even if the server data has not arrived yet.
		get {
			return( mIsStandby );
		}
	}

	/// <summary>
	/// イベントのステート設定
	/// アンロード時はImageの設定ができないのでクローンで代用
	/// </summary>
	/// <param name="reward_type">報酬種別</param>
	/// <param name="state">状態</param>
	private void setEventPageState( EventCookingPartyServer.eREWARD_TYPE reward_type, int state )
	{
		// The stored state is zero-based and the label is one-based, so state 2 shows "3"; other
		// reward types leave both labels untouched.
		switch( reward_type ) {
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			Common.GoSetLabelText( Common.GoFindChild( mGoTop, "Infomation/TransformObject/OverAll/StepCount/StepValue" ), (state + 1).ToString() );
			break;
		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			Common.GoSetLabelText( Common.GoFindChild( mGoTop, "Infomation/TransformObject/Solo/StepCount/StepValue" ), (state + 1).ToString() );
			break;
		}
	}
	
	/// <summary>
	/// イベントのポイント設定
	/// </summary>
	/// <param name="reward_type">報酬種別</param>
	/// <param name="now_point">現在ポイント</param>
	/// <param name="need_point">必要ポイント</param>
	/// <param name="before_point">前回ポイント</param>
	private void setEventPagePoint( EventCookingPartyServer.eREWARD_TYPE reward_type, long now_point, long need_point, long before_point )
	{
		// Both figures are measured from the previous step's need point. For example, need 600,
		// before 300 and now 400 give a next value of "300", a current value of "100" and a gauge
		// x scale of about 0.333. The results are cast to int.
		int need = (int)(need_point - before_point);
		int current = (int)(now_point - before_point);
		GameObject goGage = null;

		switch( reward_type ){
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll/NextGage/Points/NextValue"), need.ToString("#,0") );
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll/NextGage/Points/CurrentValue"), current.ToString("#,0") );
			goGage = Common.GoFindChild( mGoTop, "Infomation/TransformObject/OverAll/NextGage/ProgressBar/GageValue" );
			break;
		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo/NextGage/Points/NextValue"), need.ToString("#,0") );
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo/NextGage/Points/CurrentValue"), current.ToString("#,0") );
			goGage = Common.GoFindChild( mGoTop, "Infomation/TransformObject/Solo/NextGage/ProgressBar/GageValue" );
			break;
		}
		// goGage stays null for a type other than the two tracks; only the x scale is changed, so
		// the bar keeps its other axes.
		if (goGage != null){
		    Vector3 scale = Common.GoGetLocalScale( goGage );
		    scale.x = ((float)(current) / need );
		    Common.GoSetLocalScale( goGage, scale );
		}
	}

	/// <summary>
	/// イベント次の報酬設定
	/// </summary>
	/// <param name="reward_type">報酬種別</param>
	/// <param name="reward_data">次の報酬データ</param>
	private void setEventPageNextReward( EventCookingPartyServer.eREWARD_TYPE reward_type, EventCookingPartyServer.RewardData reward_data )
	{
		string resource_path;
		string path = string.Empty;
		
		// path stays empty for any other type, and the child lookups below then start at the root
		// of mGoTop.
		switch( reward_type ){
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			path = "Infomation/TransformObject/OverAll/NextReward/Reward/";
			break;
		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			path = "Infomation/TransformObject/Solo/NextReward/Reward/";
			break;
		default:
			break;
		}

		GameObject goTitleValue = Common.GoFindChild(mGoTop, path + "TitleValue");
		// The title is hidden for UNKNOWN content and its text is set only otherwise, so a hidden
		// title keeps whatever text it had before.
		Common.GoSetActive( goTitleValue, (reward_data.mContentType != UserPresent.eCONTENT_TYPE.UNKNOWN) );

		if (reward_data.mContentType != UserPresent.eCONTENT_TYPE.UNKNOWN) {
			Common.GoSetLabelText( goTitleValue, GDUtillity.GetContentName(reward_data.mContentId,reward_data.mContentType, false) );
		}

		// The count is hidden when it is zero, but the label text is still written every time.
		Common.GoSetActive(Common.GoFindChild(mGoTop, path + "NumValue"), (reward_data.mContentNum != 0) );
		Common.GoSetLabelText( Common.GoFindChild(mGoTop, path + "NumValue"), reward_data.mContentNum.ToString() );

		resource_path = path + "GameResource";
		string item_path = path + "Item";
		string chara_path = path + "Chara";
		
		// ガチャ
		string gacha_path = path + "Gacha";

		// All four icon groups are hidden first so an icon from an earlier reward does not stay
		// visible when the next reward is of another kind.
		Common.GoSetActive( Common.GoFindChild(mGoTop, resource_path),  false );
		Common.GoSetActive( Common.GoFindChild(mGoTop, item_path), false );
		Common.GoSetActive( Common.GoFindChild(mGoTop, chara_path), false );
		Common.GoSetActive( Common.GoFindChild(mGoTop, gacha_path), false );

		// A nonzero gacha course takes precedence over the content type; the type-based icons are
		// used only when the course is 0.
		if (reward_data.mGachaCourse == 0) {
			switch( reward_data.mContentType ){
			case UserPresent.eCONTENT_TYPE.GP:
			case UserPresent.eCONTENT_TYPE.GOLD_EGG:
			case UserPresent.eCONTENT_TYPE.SILVER_EGG:
				Common.GoSetActive( Common.GoFindChild(mGoTop, resource_path), true );
				Common.GoSetActive( Common.GoFindChild(mGoTop, resource_path+"/GP"),          		reward_data.mContentType == UserPresent.eCONTENT_TYPE.GP);
				Common.GoSetActive( Common.GoFindChild(mGoTop, resource_path+"/GoldEgg"),   		reward_data.mContentType == UserPresent.eCONTENT_TYPE.GOLD_EGG);
				Common.GoSetActive( Common.GoFindChild(mGoTop, resource_path+"/SilverEgg"), 		reward_data.mContentType == UserPresent.eCONTENT_TYPE.SILVER_EGG);
				break;

			case UserPresent.eCONTENT_TYPE.ITEM:
				DataItem.Data item_data = null;
				item_data = DataItem.GetItemDataById(reward_data.mContentId);
				// Items in these two categories show the character icon of the egg named by the
				// item's effect id; if no egg data is found, no icon group is shown.
				switch(item_data.mCategory) {
				case (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA:case (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA:
					DataEgg.Data egg_data = DataEgg.GetEggDataById(item_data.mEffect.mEffId);
					if (egg_data != null) {
						UISprite icon_image = Common.ComponentFindChild<UISprite>( mGoTop, chara_path + "/Icon");
						globalObject.atlases.SetSpriteByEggId( icon_image, egg_data.mId, Atlases.eCharaSpriteType.ICON );
						Common.GoSetActive( Common.GoFindChild(mGoTop, chara_path), true );
					}
					break;
				default:
					Common.GoSetActive( Common.GoFindChild(mGoTop, item_path), true );
					UISprite icon_image2 = Common.ComponentFindChild<UISprite>( mGoTop, item_path + "/Icon");
					globalObject.atlases.SetItemIconSprite( icon_image2, reward_data.mContentId);
					break;
				}
				break;
			case UserPresent.eCONTENT_TYPE.GUDETAMA:
				DataEgg.Data egg_data2 = DataEgg.GetEggDataById(reward_data.mContentId);
				if (egg_data2 != null) {
					UISprite icon_image = Common.ComponentFindChild<UISprite>( mGoTop, chara_path + "/Icon");
					globalObject.atlases.SetSpriteByEggId( icon_image, egg_data2.mId, Atlases.eCharaSpriteType.ICON );
					Common.GoSetActive( Common.GoFindChild(mGoTop, chara_path), true );
				}
				break;
			}
		} else {
			// ガチャ
			Common.GoSetActive( Common.GoFindChild(mGoTop, gacha_path), true );
			// The child name is padded to two digits, so course 3 turns on "Icon03"; the other
			// IconNN children are not touched here.
			Common.GoSetActive( Common.GoFindChild(mGoTop, string.Format(gacha_path+"/Icon{0:D2}",reward_data.mGachaCourse)), true );
		}
	}

	
	/// <summary>
	/// イベントページの情報設定
	/// </summary>
	/// <param name="reward_type">報酬種別</param>
	/// <param name="reward_data">報酬データ</param>
	/// <param name="state">進行状態</param>
	/// <param name="now_point">ポイント</param>
	/// <param name="before_point">前回ポイント</param>
	private void setEventPageInfo( EventCookingPartyServer.eREWARD_TYPE reward_type, EventCookingPartyServer.RewardData reward_data, int state, long now_point, long before_point )
	{
		// A null entry means every step of this track is reached, so the step, gauge and
		// next-reward parts give way to the Max and dummy objects.
		if(reward_data != null){
			setEventPageState( reward_type, state );
			setEventPagePoint( reward_type, now_point, reward_data.mNeedPoint, before_point );
			setEventPageNextReward( reward_type, reward_data );
		}
		else {
			switch( reward_type ){
			case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
				// Only the track's own objects change, so the other track keeps its display.
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll/NextReward"), false );
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll/DammyNextReward"), true );
				Common.GoSetActive( Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll/Max"), true );
				Common.GoSetActive( Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll/StepCount"), false );
				Common.GoSetActive( Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll/NextGage"), false );
				break;
			case EventCookingPartyServer.eREWARD_TYPE.SOLO:
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo/NextReward"), false );
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo/DammyNextReward"), true );
				Common.GoSetActive( Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo/Max"), true );
				Common.GoSetActive( Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo/StepCount"), false );
				Common.GoSetActive( Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo/NextGage"), false );
				break;
			default:
				break;

			}
		}

	}

	/// <summary>
	/// イベント終了の情報設定
	/// イベント終了に伴う専用処理
	/// </summary>
	private void EndEventInfo( )
	{
		// Hides the gauge and next-reward parts of both tracks and a StepCount at the prefab root,
		// then shows the EndEvent object.
		Common.GoSetActive( Common.GoFindChild(mGoTop, "StepCount"), false);
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll/NextGage"), false );
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll/NextReward"), false );
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo/NextGage"), false );
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo/NextReward"), false );
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/EndEvent"), true );			
	}
	
	/// <summary>
	/// データセットアップ
	/// </summary>
	private void setupEventData( ){

		//==================================================================
		// OverAll
		//==================================================================
		// OverAll報酬情報を取得
		mOverAllRewardDataList = EventCookingPartyServer.GetRewardDataByRewardType( mEventData, EventCookingPartyServer.eREWARD_TYPE.OVERALL );
		// Solo報酬情報を取得
		mSoloRewardDataList = EventCookingPartyServer.GetRewardDataByRewardType( mEventData, EventCookingPartyServer.eREWARD_TYPE.SOLO );
		//==================================================================
		// 過去情報の読込
		// ポイント
		mLastTimeOverAllPoint = globalObject.cacheSave.GetEventPoint( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.OVERALL );
		// 現在のステート
		mLastTimeOverAllState = globalObject.cacheSave.GetEventProgress( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.OVERALL );

		// Reset first so a cached state past the list end leaves the entry null, which means max
		// display, and state 0 keeps a baseline of 0.
		mLastTimeOverAllRewardData = null;
		mLastTimeOverAllBeforePoint = 0;

		// A cached state equal to the list count means every step was already shown, so the entry
		// stays null.
		if( mLastTimeOverAllState < mOverAllRewardDataList.Count) {
			mLastTimeOverAllRewardData = mOverAllRewardDataList[mLastTimeOverAllState];
		}
		
		// The baseline is the need point of the step just before the cached one.
		if (mLastTimeOverAllState > 0) {
			mLastTimeOverAllBeforePoint = mOverAllRewardDataList[mLastTimeOverAllState-1].mNeedPoint;
		}
		
		//==================================================================
		// 今回情報の読み込み
		mCurrentOverAllPointStart = mLastTimeOverAllPoint;
		// The current state is rebuilt from scratch each time by walking the list from the start.
		mCurrentOverAllPoint = mEventData.mTotalPoint;
		mCurrentOverAllState = 0;
		mCurrentOverAllBeforePoint = 0;
		mCurrentGachaCourse = 0;

		// The walk stops at the first entry whose need point is above the total. With needs 100,
		// 300, 600 and a total of 400, it passes 100 and 300, stops at 600, and leaves state 2,
		// before point 300 and entry 600.
		while( mCurrentOverAllState < mOverAllRewardDataList.Count ) {
			EventCookingPartyServer.RewardData reward_data = mOverAllRewardDataList[mCurrentOverAllState];
			mCurrentOverAllRewardData = reward_data;			
			if (mEventData.mTotalPoint < reward_data.mNeedPoint ){
				break;	// 低い場合は再設定しない
			}
			//状態を進める
			mCurrentOverAllBeforePoint = reward_data.mNeedPoint;
			if (reward_data.mGachaCourse != 0) {
				mCurrentGachaCourse = reward_data.mGachaCourse;
			}
			mCurrentOverAllState++;
		}
		// TOPまで回ってしまったら NULLを設定する
		if ( mCurrentOverAllRewardData.mNeedPoint <= mEventData.mTotalPoint) {
			mCurrentOverAllRewardData = null;
		}


		//==================================================================
		// 比較して大きければ演出準備
		if (mCurrentOverAllState > mLastTimeOverAllState) {
			// 必要なポイントを取得していたために2つ以上Stateが上がっていたら１つ下げる
			if (mCurrentOverAllState > (mLastTimeOverAllState+1)) {
				// With needs 100, 300, 600, a cached state of 1 and a total of 700, the current
				// state is 3, so last-time becomes state 2 with point 300, entry 600 and before
				// point 300. Only the final crossed step is animated.
				mLastTimeOverAllPoint = mOverAllRewardDataList[(mCurrentOverAllState-2)].mNeedPoint;
				mLastTimeOverAllState = (mCurrentOverAllState-1);
				mLastTimeOverAllRewardData = mOverAllRewardDataList[(mLastTimeOverAllState)];
				mLastTimeOverAllBeforePoint = mOverAllRewardDataList[mLastTimeOverAllState-1].mNeedPoint;
			}
		
			// The later gauge fill starts at the need point of the step that was just crossed; in
			// the 400-point example that is 300.
			mCurrentOverAllPointStart = mOverAllRewardDataList[(mLastTimeOverAllState)].mNeedPoint;
		}

		//==================================================================
		// Solo
		//==================================================================
		// 過去情報の読込
		// ポイント
		mLastTimeSoloPoint = globalObject.cacheSave.GetEventPoint( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.SOLO );
		// 現在のステート
		mLastTimeSoloState = globalObject.cacheSave.GetEventProgress( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.SOLO );

		mLastTimeSoloRewardData = null;
		mLastTimeSoloBeforePoint = 0;

		if( mLastTimeSoloState < mSoloRewardDataList.Count) {
			mLastTimeSoloRewardData = mSoloRewardDataList[mLastTimeSoloState];
		}
		
		if (mLastTimeSoloState > 0) {
			mLastTimeSoloBeforePoint = mSoloRewardDataList[mLastTimeSoloState-1].mNeedPoint;
		}
		
		//==================================================================
		// 今回情報の読み込み
		mCurrentSoloPointStart = mLastTimeSoloPoint;
		// Same steps as OverAll, driven by mMyPoint; no gacha course is recorded for Solo.
		mCurrentSoloPoint = mEventData.mMyPoint;
		mCurrentSoloState = 0;
		mCurrentSoloBeforePoint = 0;
		// The walk stops at the first Solo entry above mMyPoint, leaving the state, entry and
		// before point as in the OverAll walk.
		while( mCurrentSoloState < mSoloRewardDataList.Count ) {
			EventCookingPartyServer.RewardData reward_data = mSoloRewardDataList[mCurrentSoloState];
			mCurrentSoloRewardData = reward_data;			
			if (mEventData.mMyPoint < reward_data.mNeedPoint ){
				break;	// 低い場合は再設定しない
			}
			//状態を進める
			mCurrentSoloBeforePoint = reward_data.mNeedPoint;
			mCurrentSoloState++;
		}
		// TOPまで回ってしまったら NULLを設定する
		if ( mCurrentSoloRewardData.mNeedPoint <= mEventData.mMyPoint) {
			mCurrentSoloRewardData = null;
		}


		//==================================================================
		// 比較して大きければ演出準備
		if (mCurrentSoloState > mLastTimeSoloState) {
			// 必要なポイントを取得していたために2つ以上Stateが上がっていたら１つ下げる
			if (mCurrentSoloState > (mLastTimeSoloState+1)) {
				// As for OverAll, a jump of two or more steps is reduced so that only the last
				// crossed step is animated.
				mLastTimeSoloPoint = mSoloRewardDataList[(mCurrentSoloState-2)].mNeedPoint;
				mLastTimeSoloState = (mCurrentSoloState-1);
				mLastTimeSoloRewardData = mSoloRewardDataList[(mLastTimeSoloState)];
				mLastTimeSoloBeforePoint = mSoloRewardDataList[mLastTimeSoloState-1].mNeedPoint;
			}
		
			mCurrentSoloPointStart = mSoloRewardDataList[(mLastTimeSoloState)].mNeedPoint;
		}

		
		// アセットバンドル名取得
		mAbName =  String.Format( "Event/Event{0:D4}", mEventInfo.mId );
		
		// プレハブ読込(ABから)
		mGoTop = ABLoader.Load<GameObject>( mAbName, "Event_EventPage" );
		
		// 読み込み成功
		if (mGoTop != null) {
			// 親設定
			Common.GoSetParent( mGoTop, Common.GoFindChild(base.gameObject, "Camera(00)Main/2DOpacity"));
			
			//==================================================================
			//==================================================================
			//==================================================================

			// 下部
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/StartTime/YearValue"), string.Format("{0:D4}",mEventInfo.mFromDate.Year));
			// Year is padded to four digits and the other parts to two, so month 3 shows "03".
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/StartTime/MonthValue"), string.Format("{0:D2}",mEventInfo.mFromDate.Month));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/StartTime/DayValue"), string.Format("{0:D2}",mEventInfo.mFromDate.Day));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/StartTime/HourValue"), string.Format("{0:D2}",mEventInfo.mFromDate.Hour));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/StartTime/MinuteValue"), string.Format("{0:D2}",mEventInfo.mFromDate.Minute));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/EndTime/YearValue"), string.Format("{0:D4}",mEventInfo.mToDate.Year));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/EndTime/MonthValue"), string.Format("{0:D2}",mEventInfo.mToDate.Month));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/EndTime/DayValue"), string.Format("{0:D2}",mEventInfo.mToDate.Day));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/EndTime/HourValue"), string.Format("{0:D2}",mEventInfo.mToDate.Hour));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/EndTime/MinuteValue"), string.Format("{0:D2}",mEventInfo.mToDate.Minute));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/GettingTime/YearValue"), string.Format("{0:D4}",mEventInfo.mRewardDate.Year));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/GettingTime/MonthValue"), string.Format("{0:D2}",mEventInfo.mRewardDate.Month));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/GettingTime/DayValue"), string.Format("{0:D2}",mEventInfo.mRewardDate.Day));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/GettingTime/HourValue"), string.Format("{0:D2}",mEventInfo.mRewardDate.Hour));
			Common.GoSetLabelText( Common.GoFindChild(mGoTop, "Period/GettingTime/MinuteValue"), string.Format("{0:D2}",mEventInfo.mRewardDate.Minute));
			
			//期間外チェック
			if(DataEvent.IsWithinHoldingPeriod( mEventInfo )){
				// OverAll
				setEventPageInfo( EventCookingPartyServer.eREWARD_TYPE.OVERALL, mLastTimeOverAllRewardData, mLastTimeOverAllState, mLastTimeOverAllPoint, mLastTimeOverAllBeforePoint );
				// Solo
				setEventPageInfo( EventCookingPartyServer.eREWARD_TYPE.SOLO, mLastTimeSoloRewardData, mLastTimeSoloState, mLastTimeSoloPoint, mLastTimeSoloBeforePoint );
			}
			else {
				// イベントバナーがロードするまで残っていた場合の対策
				Common.GoSetActive(Common.GoFindChild(mGoTop, "StepCount"), false);
				// Outside the holding period, both tracks, the tree and the root StepCount are
				// hidden and only the receive-period notice is shown.
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll"), false );
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo"), false );
				Common.GoSetActive(Common.GoFindChild(mGoTop, "TreeParent/TransformObject"), false );
				Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/ReceivePeriod"), true );
			}

			// ガチャ状態の表示
			if(mCurrentGachaCourse != 0) {
				// Pattern01 is hidden and the pattern for the course is shown, so course 2 turns
				// on "Gacha_Pattern02".
				Common.GoSetActive( Common.GoFindChild(mGoTop, "TreeParent/TransformObject/Gacha_Pattern01"), false);
				Common.GoSetActive( Common.GoFindChild(mGoTop, string.Format("TreeParent/TransformObject/Gacha_Pattern{0:D2}", mCurrentGachaCourse)), true);
			}

			// ボタンイベント設定
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop,"ButtonEventCheck"),this,"OnTapDetail");
			// Handlers are given by name as strings, so these strings must match the method names
			// below. Both switch buttons lead to the same toggle.
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop,"ButtonScenarioCheck"),this,"OnTapSynopsis");
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop,"Infomation/TransformObject/ButtonRewardCheck"),this,"OnTapRewardList");
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop,"Infomation/TransformObject/Solo/ButtonSwitchRewardType"),this,"OnTapSwitchRewardType");
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop,"Infomation/TransformObject/OverAll/ButtonSwitchRewardType"),this,"OnTapSwitchRewardType");
		}

		// 最初に表示する
		if ((mCurrentOverAllState <= mLastTimeOverAllState) && (mCurrentSoloState > mLastTimeSoloState)) {
			// Solo is shown first only when OverAll did not advance and Solo did; in every other
			// case OverAll comes first, so an OverAll level-up always takes priority.
			mCurrentRewardType = EventCookingPartyServer.eREWARD_TYPE.SOLO;
		}
		else {
			mCurrentRewardType = EventCookingPartyServer.eREWARD_TYPE.OVERALL;
		}

		//期間外チェック
		if(DataEvent.IsWithinHoldingPeriod( mEventInfo )){
			// Applies the chosen track before any animation, since the animations only update the
			// visible track's objects.
			switchActiveObject();

			// シノプシス表示
			if (globalObject.cacheSave.GetEventPoint( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.OVERALL ) == 0) {
				// The synopsis opens when the cached OverAll point is 0. The cache is read again
				// here because mLastTimeOverAllPoint may have been moved forward above.
				mGoSynopsisPopup = openSynopsisPopup();
			}
			else {
				// Input is blocked only when no synopsis is open; checkRewardUpdate clears or
				// keeps the block once the fade-in wait ends.
				globalObject.blinderPanel.inputStealer.SetActive( true );
			}
			
			// フェードイン待ち
			mPassedTime = 0.0f;
			// Outside the period, the animations are skipped and the machine goes straight to the
			// receivable-reward check.
			mState = eState.FADEIN_WAIT;
		}
		else {
			// 期間外は通過
			mState = eState.REWARD_RECIEVE_CHECK;
		}
	}

	/// <summary>
	/// 切り替えボタンイベント
	/// </summary>
	public void OnTapSwitchRewardType()
	{
		// 切り替え
		switch( mCurrentRewardType ){
		// Toggles between the two tracks; any other value is left as it is.
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			mCurrentRewardType = EventCookingPartyServer.eREWARD_TYPE.SOLO;
			break;
		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			mCurrentRewardType = EventCookingPartyServer.eREWARD_TYPE.OVERALL;
			break;
		}
		// Re-entering FADEIN_WAIT re-runs checkRewardUpdate for the newly shown track. mPassedTime
		// is not reset here, so once the first 0.5 s have passed, the check runs on the next
		// frame.
		switchActiveObject();
		
		// フェードイン待ち
		mState = eState.FADEIN_WAIT;

	}

	/// <summary>
	/// Activeの切り替え
	/// </summary>
	private void switchActiveObject()
	{
		// Exactly one track object is active for each of the two track values.
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/OverAll"), (mCurrentRewardType == EventCookingPartyServer.eREWARD_TYPE.OVERALL) );
		Common.GoSetActive(Common.GoFindChild(mGoTop, "Infomation/TransformObject/Solo"), (mCurrentRewardType == EventCookingPartyServer.eREWARD_TYPE.SOLO) );
	}
	
	/// <summary>
	/// イベント番号
	/// </summary>
	/// <param name="event_info"></param>
	public void Init( DataEvent.Data event_info )
	{
		// A null event leaves mIsStandby false, so Update never runs the state machine.
		if (event_info == null) {
			return;
		}

		// イベント情報は整形済み
		mEventInfo = event_info;

		// サーバから情報を取得
		EventCookingPartyServer.RequestGetData( mEventInfo.mId, delegate(string res_str) {

			// Cleared first so a failed request leads to the error branch below.
			mEventData = null;
			if (BaseServer.IsSuccess( res_str )) {
				mEventData = EventCookingPartyServer.GetData();
				if (mEventData == null) {
					// A successful response with no parsed data is turned into a DATA_ERROR result
					// so the error popup below has a result to show.
					res_str = "{\"result\":\"DATA_ERROR\"}";
				}
			}


			// 情報あり
			if (mEventData != null) {
				// データのセットアップ
				setupEventData();
			}
			else {		// 情報なしはイベントページ閉じる
				// エラーメッセージ
				PopupConnectionError.Open( PopupConnectionError.eType.CLOSE, res_str, delegate(PopupConnectionError.eResult result, PopupConnectionError ce){
					// イベント系は戻るだと復帰しないのでポップアップ閉じる
					BackButtonDispatcher.PopAndExecute();
				}, true );
			}

		});

		// Set before the response arrives; mState is still IDLE, so Update does nothing until
		// setupEventData runs.
		mIsStandby = true;
	}

	
	/// <summary>
	/// フェードイン待ち
	/// </summary>
	private void fadeinWait()
	{
		// Unscaled time keeps the 0.5 s wait independent of Time.timeScale.
		mPassedTime += Time.unscaledDeltaTime;
		if (mPassedTime >= 0.5f) {
			// シノプシス表示中は待機
			if (mGoSynopsisPopup != null) {
				return;
			}
			mGoSynopsisPopup = null;
			
			// チェック
			checkRewardUpdate();
		}
	}
	
	/// <summary>
	/// ご褒美ステート処理判定
	/// </summary>
	private void checkRewardUpdate()
	{

		// A crossed step leads to the level-up animation. Otherwise, the gauge is filled only when
		// the track is not complete and the points changed since the cached value.
		switch (mCurrentRewardType) {
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			//==================================================================
			// 前回時点から見て次に進んでいたらレベルアップ
			if (mCurrentOverAllState > mLastTimeOverAllState) {
				// Input stays blocked during the level-up gauge fill; stateChangeGuageAnm releases
				// it on the last frame.
				globalObject.blinderPanel.inputStealer.SetActive( true );
				mAnmCounter = 0;
				mState = eState.STATE_CHANGE_GUAGE_ANM;
			}
			else {
				globalObject.blinderPanel.inputStealer.SetActive( false );
				// 報酬があればゲージのみ変化
				if (mCurrentOverAllRewardData != null) {
					// スタートポイントとオールラストのポイントが一致している場合はアニメ無し
					if( mCurrentOverAllPoint != mCurrentOverAllPointStart ) {
						// The start differs from the current point, so there is ground to cover;
						// equal values would give a zero-length fill.
						mAnmCounter = 0;
						mState = eState.GUAGE_ANM;
					}
					else {
						mState = eState.REWARD_RECIEVE_CHECK;
					}
				}
				else {
					mState = eState.REWARD_RECIEVE_CHECK;
				}
			}
			break;

		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			//==================================================================
			// 前回時点から見て次に進んでいたらレベルアップ
			if (mCurrentSoloState > mLastTimeSoloState) {
				globalObject.blinderPanel.inputStealer.SetActive( true );
				mAnmCounter = 0;
				mState = eState.STATE_CHANGE_GUAGE_ANM;
			}
			else {
				globalObject.blinderPanel.inputStealer.SetActive( false );
				// 報酬があればゲージのみ変化
				if (mCurrentSoloRewardData != null) {
					// スタートポイントとラストのポイントが一致している場合はアニメ無し
					if( mCurrentSoloPoint != mCurrentSoloPointStart ) {
						mAnmCounter = 0;
						mState = eState.GUAGE_ANM;
					}
					else {
						mState = eState.REWARD_RECIEVE_CHECK;		// 受取可能報酬の確認へ
					}
				}
				else {
					mState = eState.REWARD_RECIEVE_CHECK;
				}
			}
			break;
		}

	}
	
	/// <summary>
	/// ご褒美レベルアップ用ポップアップ表示
	/// </summary>
	/// <returns></returns>
	private GameObject openLevelUp( EventCookingPartyServer.eREWARD_TYPE rewardType )
	{
		GameObject go = null;
		

			// プレハブ読込(AB)
		if (rewardType == EventCookingPartyServer.eREWARD_TYPE.OVERALL) {
			// OverAll and Solo use different level-up prefabs from the same bundle.
			go = ABLoader.Load<GameObject>( mAbName, "Event_PopupLevelUp" );
		}
		else {
			go = ABLoader.Load<GameObject>( mAbName, "Event_PopupLevelUpSolo" );
		}
		if (go == null) {
			return( null );
		}

		// The sound plays only when the prefab loaded; a failed load returns null, and
		// stateChangeWait then proceeds on its next frame.
		globalObject.soundManager.PlaySE(SoundManager.eSEName.MaxComboSuccess.ToString(), false);

		// ポップアップを開く
		PopupController controller = go.GetComponent<PopupController>();
		if (controller != null) {
			controller.OpenByChild( go );
			// Registering the popup's Close with the back-button dispatcher lets the back key
			// close this popup.
			BackButtonDispatcher.Add( controller.Close, false );
		}

		return( go );
	}
	
	/// <summary>
	/// ステート変更ゲージアニメ
	/// </summary>
	private void stateChangeGuageAnm()
	{
		// The counter is raised before use, so the first frame already shows 1/20 of the distance
		// and frame 20 reaches the full need point.
		mAnmCounter ++;
		long current = 0;
		switch (mCurrentRewardType) {
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			// The fill goes from the cached point to the old step's need point. With a need of 300
			// and a cached point of 150, frame 1 adds 150*1/20 = 7 and frame 20 adds 150; the long
			// division truncates.
			current = ( (mLastTimeOverAllRewardData.mNeedPoint - mLastTimeOverAllPoint) * mAnmCounter) / ANM_COUNTER_MAX;

			// ゲージ変更
			setEventPagePoint( mCurrentRewardType, (mLastTimeOverAllPoint+current), mLastTimeOverAllRewardData.mNeedPoint, mLastTimeOverAllBeforePoint );

			// アニメ終了
			if (mAnmCounter >= ANM_COUNTER_MAX) {
				// Input is released before the popup opens so the player can close it.
				globalObject.blinderPanel.inputStealer.SetActive( false );			// 入力ブロック解除

				// レベルアップポップアップ表示
				mGoLevelUpPopup = openLevelUp( mCurrentRewardType );
				// stateChangeWait polls mGoLevelUpPopup from the next frame on.
				mState = eState.STATE_CHANGE_WAIT;
			}
			break;

		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			current = ( (mLastTimeSoloRewardData.mNeedPoint - mLastTimeSoloPoint) * mAnmCounter) / ANM_COUNTER_MAX;

			// ゲージ変更
			setEventPagePoint( mCurrentRewardType, (mLastTimeSoloPoint+current), mLastTimeSoloRewardData.mNeedPoint, mLastTimeSoloBeforePoint );
			
			// アニメ終了
			if (mAnmCounter >= ANM_COUNTER_MAX) {
				globalObject.blinderPanel.inputStealer.SetActive( false );			// 入力ブロック解除
				
				// レベルアップポップアップ表示
				mGoLevelUpPopup = openLevelUp( mCurrentRewardType );
				mState = eState.STATE_CHANGE_WAIT;
			}
			break;
		}
	}

	/// <summary>
	/// ステートチェンジウエイト
	/// </summary>
	private void stateChangeWait()
	{
		// ポップアップクローズ待ち
		if (mGoLevelUpPopup == null) {
			// Runs once the level-up popup has been destroyed, or right away if it failed to load.
			mGoLevelUpPopup = null;

			// 現在の状態で表示を更新
			switch (mCurrentRewardType) {
			case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
				// The start point passed here is the crossed step's need point, which equals the
				// before point after a one-step advance, so the gauge redraws empty for the new
				// step (start 300, before 300 gives current 0).
				setEventPageInfo( mCurrentRewardType, mCurrentOverAllRewardData, mCurrentOverAllState, mCurrentOverAllPointStart, mCurrentOverAllBeforePoint );
				break;
			case EventCookingPartyServer.eREWARD_TYPE.SOLO:
				setEventPageInfo( mCurrentRewardType, mCurrentSoloRewardData, mCurrentSoloState, mCurrentSoloPointStart, mCurrentSoloBeforePoint );
				break;
			}

			// ステートチェンジがあれば報酬を見る
			mState = eState.REWARD_STATE_CHECK;
		}
	}

	/// <summary>
	/// ご褒美報酬表示用ポップアップ
	/// </summary>
	/// <param name="reward_data"></param>
	private GameObject openRewardAnnounce( EventCookingPartyServer.RewardData reward_data )
	{
		// ガチャなら表示する
		if (reward_data.mGachaCourse <= 0) {
			// Only entries with a positive gacha course get a popup; null tells the callers there
			// is nothing to wait for.
			return( null );
		}
		
		// プレハブ読込(ABから)
		GameObject go = ABLoader.Load<GameObject>( mAbName, "Event_PopupAnnounce" );
		if (go == null ) {
			return( null );
		}
		//==================================================================
		// ポップアップ設定
		
		globalObject.soundManager.PlaySE(SoundManager.eSEName.MaxComboSuccess.ToString(), false);

		// Label設定
		if (reward_data.mContentType != UserPresent.eCONTENT_TYPE.UNKNOWN) {
			// The subtitle is set only for known content types; the explanation text comes from
			// the entry's own description.
			Common.GoSetLabelText( Common.GoFindChild(go, "TransformObject/LabelSubTitle"), GDUtillity.GetContentName(reward_data.mContentId, reward_data.mContentType, false) );
		}

		// Sets the explanation label from the entry's description field.
		Common.GoSetLabelText( Common.GoFindChild(go, "TransformObject/Explain/LabelExplain"), reward_data.mDescription);
	
		// 非表示に設定
		Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/GameResource"), false);
		Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/Item"), false);
		Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/CHARA"), false);
		Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/Gacha"), false);
		
		// 有効なもののみ設定
		if (reward_data.mGachaCourse == 0) {
			switch( reward_data.mContentType ){
			case UserPresent.eCONTENT_TYPE.GP:
			case UserPresent.eCONTENT_TYPE.GOLD_EGG:
			case UserPresent.eCONTENT_TYPE.SILVER_EGG:
				Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/GameResource"), true );
				Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/GameResource/GP"),          		reward_data.mContentType == UserPresent.eCONTENT_TYPE.GP);
				Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/GameResource/GoldEgg"),   		reward_data.mContentType == UserPresent.eCONTENT_TYPE.GOLD_EGG);
				Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/GameResource/SilverEgg"), 		reward_data.mContentType == UserPresent.eCONTENT_TYPE.SILVER_EGG);
				break;

			case UserPresent.eCONTENT_TYPE.ITEM:
				DataItem.Data item_data = null;
				item_data = DataItem.GetItemDataById(reward_data.mContentId);
				switch(item_data.mCategory) {
				case (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA:case (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA:
					DataEgg.Data egg_data = DataEgg.GetEggDataById(item_data.mEffect.mEffId);
					if (egg_data != null) {
						UISprite icon_image = Common.ComponentFindChild<UISprite>( go, "TransformObject/Icons/CHARA"+ "/Icon");
						globalObject.atlases.SetSpriteByEggId( icon_image, egg_data.mId, Atlases.eCharaSpriteType.ICON );
						Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/CHARA"), true );
					}
					break;
				default:
					Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/Item"), true );
					UISprite icon_image2 = Common.ComponentFindChild<UISprite>( go, "TransformObject/Icons/Item" + "/Icon");
					globalObject.atlases.SetItemIconSprite( icon_image2, reward_data.mContentId);
						break;
					}
				break;
			case UserPresent.eCONTENT_TYPE.GUDETAMA:
				DataEgg.Data egg_data2 = DataEgg.GetEggDataById(reward_data.mContentId);
				if (egg_data2 != null) {
					UISprite icon_image = Common.ComponentFindChild<UISprite>( go, "TransformObject/Icons/CHARA"+ "/Icon");
					globalObject.atlases.SetSpriteByEggId( icon_image, egg_data2.mId, Atlases.eCharaSpriteType.ICON );
					Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/CHARA"), true );
				}
				break;
			}
		} else {
			// ガチャ
			Common.GoSetActive( Common.GoFindChild(go, "TransformObject/Icons/Gacha"), true );
			// Turns on the icon for this course, padded to two digits, such as "Icon04".
			Common.GoSetActive( Common.GoFindChild(go, string.Format("TransformObject/Icons/Gacha/Icon{0:D2}",reward_data.mGachaCourse)), true );
		}

		// ポップアップを開く
		PopupController controller = go.GetComponent<PopupController>();
		if (controller != null) {
			controller.OpenByChild( go );
			// Same back-button registration as the other popups, so closing the popup ends
			// REWARD_STATE_WAIT.
			BackButtonDispatcher.Add( controller.Close, false );
		}

		return( go );
	}

	/// <summary>
	/// ご褒美倍速チェック次へ処理チェック
	/// </summary>
	private void rewardStateCheckToNext()
	{
		// 報酬があればゲージのみ変化
		switch (mCurrentRewardType) {
		// After the level-up and announce steps, the gauge is filled if a next step remains; a
		// complete track goes straight to the receivable-reward check.
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			if (mCurrentOverAllRewardData != null) {
				mAnmCounter = 0;
				mState = eState.GUAGE_ANM;
			}
			else {
				mState = eState.REWARD_RECIEVE_CHECK;
			}
			break;

		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			if (mCurrentSoloRewardData != null) {
				mAnmCounter = 0;
				mState = eState.GUAGE_ANM;
			}
			else {
				mState = eState.REWARD_RECIEVE_CHECK;		// 受取可能報酬の確認へ
			}
			break;
		}
	}

	/// <summary>
	/// ご褒美報酬ステートチェック
	/// </summary>
	private void rewardStateCheck()
	{
		switch (mCurrentRewardType) {
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			overAllRewardStateCheck();
			break;

		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			soloRewardStateCheck();
			break;

		}
	}
	private void overAllRewardStateCheck()
	{
		// Cached progress is the number of steps already processed here; each pass below writes
		// its new value back, so a repeat pass resumes where the last one stopped.
		int recieve_state = globalObject.cacheSave.GetEventProgress( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.OVERALL );
		int secure_state = 0;
		// 獲得可能なステートを調べる
		for (secure_state = 0; secure_state < mOverAllRewardDataList.Count; secure_state ++) {
			EventCookingPartyServer.RewardData reward_data = mOverAllRewardDataList[secure_state];
			//最大よりポイントオーバ終了
			if (mCurrentOverAllPoint < reward_data.mNeedPoint) {
				break;
			}
		}
		
		// 今回のポイントを見て演出する必要がなければそのまま通過
		if( recieve_state >= secure_state ) {
		
			// Nothing to announce, so the machine moves on at once; the cache correction below
			// runs in the same frame.
			rewardStateCheckToNext();

			// 取得数とセキュア値が違う場合は補正して保存（OverAll, Solo両方に設定してしまうので前回までに１以上の差はないだろうという想定）
			if( recieve_state > secure_state ) {
				// A cached progress above the reachable count is lowered to it and kept in both
				// state fields; -1L and -1 are passed for the point and gacha arguments.
				if (globalObject.cacheSave.SetEventProgress( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.OVERALL, secure_state, -1L, -1 )){
					mCurrentOverAllState = secure_state;
					mLastTimeOverAllState = secure_state;
					globalObject.cacheSave.ReqSaveLocal();
				}
			}
			return;
		}
		


		//==================================================================
		// ポイント値にしよう
		long secure_point = -1;
		int secure_gacha = -1;

		//お知らせ演出する必要あり
		mGoRewardPopup = null;
		// 今回ポイントを超えた分を演出する
		while( recieve_state < secure_state ) {
			// Entries are taken one at a time from the cached progress upward.
			EventCookingPartyServer.RewardData reward_data = mOverAllRewardDataList[recieve_state];

			// 演出数をカウント
			recieve_state ++;
			// When this entry is the last one in the list, the current total is recorded as the
			// point to save.
			if( recieve_state >= mOverAllRewardDataList.Count ) {	// 最終は今回のポイントを入力
				secure_point = mCurrentOverAllPoint;
			}
			
			// ガチャ以外はおしらせする必要なし
			if (reward_data.mGachaCourse == 0) {
				// Non-gacha steps are passed over silently; they only add to the progress count.
				continue;
			}

			// The first gacha step ends this pass; its need point and course are saved with the
			// progress, and its popup is awaited. For example, with a gacha step at index 1,
			// progress 0 and secure 3, the first pass saves 2 and the second saves 3.
			secure_point = reward_data.mNeedPoint;	// ガチャの場合、ポイントセーブが必要
			secure_gacha = reward_data.mGachaCourse;

			mGoRewardPopup = openRewardAnnounce( reward_data );
			break;
		}

		// The progress is saved even when no popup opened, so the loop is not repeated on the next
		// visit.
		if (globalObject.cacheSave.SetEventProgress( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.OVERALL, recieve_state, secure_point, secure_gacha )){
			mCurrentOverAllState = recieve_state;
			mLastTimeOverAllState = recieve_state;
			globalObject.cacheSave.ReqSaveLocal();
		}


		//==================================================================
		// 1つ目にアニメした場合はウエイト、そうし以外はチェックへ
		if (mGoRewardPopup != null) {
			// rewardStateWait returns to REWARD_STATE_CHECK after the popup closes, which re-runs
			// this method for any remaining steps.
			mState = eState.REWARD_STATE_WAIT;
		}
		else {
			rewardStateCheckToNext();
		}

	}

	private void soloRewardStateCheck()
	{
		// Solo follows the same progress-and-correction rules as OverAll, reading and writing the
		// Solo progress.
		int recieve_state = globalObject.cacheSave.GetEventProgress( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.SOLO );
		int secure_state = 0;
		// 獲得可能なステートを調べる
		for (secure_state = 0; secure_state < mSoloRewardDataList.Count; secure_state ++) {
			EventCookingPartyServer.RewardData reward_data = mSoloRewardDataList[secure_state];
			//最大よりポイントオーバ終了
			if (mCurrentSoloPoint < reward_data.mNeedPoint) {
				break;
			}
		}
		
		// 今回のポイントを見て演出する必要がなければそのまま通過
		if( recieve_state >= secure_state ) {
		
			rewardStateCheckToNext();

			// 取得数とセキュア値が違う場合は補正して保存（OverAll, Solo両方に設定してしまうので前回までに１以上の差はないだろうという想定）
			if( recieve_state > secure_state ) {
				// Lowers a cached Solo progress that is above the reachable count, passing -1L and
				// -1 as in the OverAll branch.
				if (globalObject.cacheSave.SetEventProgress( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.SOLO, secure_state, -1L, -1)){
					mCurrentSoloState = secure_state;
					mLastTimeSoloState = secure_state;
					globalObject.cacheSave.ReqSaveLocal();
				}
			}
			return;
		}
		
		//==================================================================
		// ポイント値にしよう
		long secure_point = -1;

		//お知らせ演出する必要あり
		mGoRewardPopup = null;
		// 今回ポイントを超えた分を演出する
		while( recieve_state < secure_state ) {
			// Unlike OverAll, this loop does not stop at a gacha step; it walks every remaining
			// entry in one pass and calls openRewardAnnounce for each.
			EventCookingPartyServer.RewardData reward_data = mSoloRewardDataList[recieve_state];

			// 演出数をカウント
			recieve_state ++;
			if( recieve_state >= mSoloRewardDataList.Count ) {	// 最終は今回のポイントを入力
				secure_point = mCurrentSoloPoint;
			}
			
			secure_point = reward_data.mNeedPoint;
			// mGoRewardPopup ends up holding the result for the final entry walked, so the wait
			// state below depends on that entry alone.
			mGoRewardPopup = openRewardAnnounce( reward_data );
		}

		// The gacha argument is always -1 for Solo.
		if (globalObject.cacheSave.SetEventProgress( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.SOLO, recieve_state, secure_point, -1 )){
			mCurrentSoloState = recieve_state;
			mLastTimeSoloState = recieve_state;
			globalObject.cacheSave.ReqSaveLocal();
		}


		//==================================================================
		// 1つ目にアニメした場合はウエイト、そうし以外はチェックへ
		if (mGoRewardPopup != null) {
			mState = eState.REWARD_STATE_WAIT;
		}
		else {
			rewardStateCheckToNext();
		}

	}

	/// <summary>
	/// ご褒美報酬ステートウエイト
	/// </summary>
	private void rewardStateWait()
	{
		// ご褒美報酬ポップアップ待機
		if (mGoRewardPopup == null) {
			// Runs once the announce popup object is destroyed, then goes back to the check for
			// further steps.
			mGoRewardPopup = null;

			// ステート処理
			mState = eState.REWARD_STATE_CHECK;
		}
	}
	
	/// <summary>
	/// ゲージアニメ
	/// </summary>
	private void guageAnm() {
		// Shares mAnmCounter with the level-up fill; callers set it to 0 before entering
		// GUAGE_ANM.
		mAnmCounter ++;

		long current = 0;

		switch (mCurrentRewardType) {
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			if( mCurrentOverAllRewardData != null ) {
				// Linear fill from the start to the current point, for example start 150, current
				// 250 and frame 10 give 150 + 100*10/20 = 200. The gauge measures it against the
				// next step's need and the last reached step's baseline.
				current = ( (mCurrentOverAllPoint - mCurrentOverAllPointStart) * mAnmCounter) / ANM_COUNTER_MAX;

				// ゲージ変更
				setEventPagePoint( mCurrentRewardType, (mCurrentOverAllPointStart+current), mCurrentOverAllRewardData.mNeedPoint, mCurrentOverAllBeforePoint );

				// アニメ終了
				if (mAnmCounter >= ANM_COUNTER_MAX) {
					// 前回を最新状態に更新する
					if (globalObject.cacheSave.SetEventPoint( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.OVERALL, mCurrentOverAllPoint )) {
						// After a successful save, start and cached point both equal the current
						// point, so a later check sees no difference and skips the fill.
						mCurrentOverAllPointStart = mCurrentOverAllPoint;
						mLastTimeOverAllPoint = mCurrentOverAllPoint;
						globalObject.cacheSave.ReqSaveLocal();
					}

					// ご褒美状態の取得処理
					mState = eState.REWARD_RECIEVE_CHECK;
				}
			}
			// With a null entry, the counter rises but the state stays; rewardStateCheckToNext and
			// checkRewardUpdate only enter GUAGE_ANM with a non-null entry.
			break;
		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			if( mCurrentSoloRewardData != null ) {
				current = ( (mCurrentSoloPoint - mCurrentSoloPointStart) * mAnmCounter) / ANM_COUNTER_MAX;

				// ゲージ変更
				setEventPagePoint( mCurrentRewardType, (mCurrentSoloPointStart+current), mCurrentSoloRewardData.mNeedPoint, mCurrentSoloBeforePoint );

				// アニメ終了
				if (mAnmCounter >= ANM_COUNTER_MAX) {
					// 前回を最新状態に更新する
					if (globalObject.cacheSave.SetEventPoint( mEventInfo.mId, EventCookingPartyServer.eREWARD_TYPE.SOLO, mCurrentSoloPoint )) {
						mCurrentSoloPointStart = mCurrentSoloPoint;
						mLastTimeSoloPoint = mCurrentSoloPoint;
						globalObject.cacheSave.ReqSaveLocal();
					}

					// ご褒美状態の取得処理
					mState = eState.REWARD_RECIEVE_CHECK;
				}
			}
			break;
		}

	}


	/// <summary>
	/// Counts Solo entries with a known content type whose need point is reached and that are still
	/// flagged receivable.
	/// </summary>
	private int getRecieveCtrRewardSolo( )
	{
		// 報酬数チェック
		int recieve_ctr = 0;
		foreach( EventCookingPartyServer.RewardData reward_data in mSoloRewardDataList){
			if(reward_data.mContentType != UserPresent.eCONTENT_TYPE.UNKNOWN
				&& mCurrentSoloPoint >= reward_data.mNeedPoint
				&& reward_data.mIsCanRecieve ){

				recieve_ctr ++;
			}
		}
		return( recieve_ctr );
	}
	/// <summary>
	/// Counts OverAll entries by the same three conditions, against the total point.
	/// </summary>
	private int getRecieveCtrRewardOverAll( )
	{
		// 報酬数チェック
		int recieve_ctr = 0;
		foreach( EventCookingPartyServer.RewardData reward_data in mOverAllRewardDataList){
			if(reward_data.mContentType != UserPresent.eCONTENT_TYPE.UNKNOWN
				&& mCurrentOverAllPoint >= reward_data.mNeedPoint
				&& reward_data.mIsCanRecieve ){

				recieve_ctr ++;
			}
		}
		return( recieve_ctr );
	}
	/// <summary>
	/// Total receivable count over both tracks; the claim button and OnTapRewardGet use it,
	/// whichever track is shown.
	/// </summary>
	private int getRecieveCtrReward( )
	{
		// 報酬数チェック
		int recieve_ctr = 0;
		recieve_ctr += getRecieveCtrRewardOverAll();
		recieve_ctr += getRecieveCtrRewardSolo();
		return( recieve_ctr );
	}

	/// <summary>
	/// 受取可能なご褒美報酬の取得処理
	/// </summary>
	private void rewardRecieveCheck() {
		// The count is taken afresh on every call, so clearing the receivable flags after a claim
		// drops it to 0.
		int recieve_ctr = getRecieveCtrReward();
		if (recieve_ctr == 0) {
			// With nothing to claim, the machine rests in EXEC.
			mState = eState.EXEC;
			return;
		}

		// mState stays REWARD_RECIEVE_CHECK, so this runs every frame while rewards are receivable
		// and moves to EXEC on the first frame after a successful claim clears them.
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(mGoTop,"RewardGet/TransformObject/ButtonRewardGet"),this,"OnTapRewardGet");
		Common.GoSetActive( Common.GoFindChild(mGoTop,"RewardGet"), true );

		// サーバデータの更新はユーザがボタン押過ぎる事を防ぐため
	}
	

	// ----------------------------------------------------
	private void Update()
	{
		// False until Init has accepted an event.
		if (!mIsStandby) {
			return;
		}

		// 状態別に処理
		switch (mState) {
		// Each handler may change mState; the new state takes effect from the next frame.
		case eState.FADEIN_WAIT:			// フェードイン
			fadeinWait();
			break;

		case eState.STATE_CHANGE_GUAGE_ANM:	// ステートゲージ演出
			stateChangeGuageAnm();
			break;

		case eState.STATE_CHANGE_WAIT:		// ステートゲージ演出
			stateChangeWait();
			break;

		case eState.REWARD_STATE_CHECK:		// ご褒美報酬ステートチェック
			rewardStateCheck();
			break;
		
		case eState.REWARD_STATE_WAIT:		// ご褒美報酬ステートウエイト
			rewardStateWait();
			break;

		case eState.GUAGE_ANM:				// ゲージアニメ
			guageAnm();
			break;

		case eState.REWARD_RECIEVE_CHECK:				// 受け取りご褒美報酬チェック
			rewardRecieveCheck();
			break;

		default:
			// 何もしない
			break;
		}
	}

	/// <summary>
	/// Opens a popup with the server's title and description; it needs mEventData, which exists
	/// once setup has run.
	/// </summary>
	private void OnTapDetail()
	{
		GameObject go = null;
		
		// プレハブ読込(AB)
		go = ABLoader.Load<GameObject>( mAbName, "Event_PopupEventCheck" );
		if (go == null) {
			return;
		}

		//==================================================================

		Common.GoSetLabelText( Common.GoFindChild(go,"TransformObject/LabelTitle"), mEventData.mTitle);


		// The description goes into a label inside a scroll view, so long text can be scrolled.
		Common.GoSetLabelText( Common.GoFindChild(go,"TransformObject/Scroll/ScrollView/Label"), mEventData.mDescription);

		// ポップアップを開く
		PopupController controller = go.GetComponent<PopupController>();
		if (controller != null) {
			controller.OpenByChild( go );
			BackButtonDispatcher.Add( controller.Close, false );
		}

	}

	/// <summary>
	/// Returns the popup object so setupEventData can keep it and fadeinWait can wait for it to
	/// close; it returns null when the prefab fails to load.
	/// </summary>
	private GameObject openSynopsisPopup()
	{
		GameObject go = null;

		// Loads the scenario popup prefab from the event bundle.
		go = ABLoader.Load<GameObject>( mAbName, "Event_PopupScenarioCheck" );
		if (go == null) {
			return( null );
		}

		// ポップアップを開く
		PopupController controller = go.GetComponent<PopupController>();
		if (controller != null) {
			controller.OpenByChild( go );
			BackButtonDispatcher.Add( controller.Close, false );
		}

		return( go );
	}
	
	/// <summary>
	/// The tap handler discards the returned object, so a synopsis opened here does not hold up the
	/// state machine.
	/// </summary>
	private void OnTapSynopsis()
	{
		// プレハブ読込(AB)
		openSynopsisPopup();
	}

	/// <summary>
	/// Fills the reward list popup for the visible track: not-yet-reached or still-claimable
	/// entries first, then entries already claimed, each group in list order.
	/// </summary>
	private void setupRewardLists( GameObject go )
	{
		GameObject goGrid = Common.GoFindChild( go, "TransformObject/Scroll/ScrollView/Grid");
		// Old rows are removed first so the grid holds only the rows built in this call.
		Common.GoKillChild( goGrid );

		long current_point = 0;
		List<EventCookingPartyServer.RewardData> list = new List<EventCookingPartyServer.RewardData>();
		switch (mCurrentRewardType) {
		case EventCookingPartyServer.eREWARD_TYPE.OVERALL:
			list = mOverAllRewardDataList;
			current_point = mCurrentOverAllPoint;
			break;
		case EventCookingPartyServer.eREWARD_TYPE.SOLO:
			list = mSoloRewardDataList;
			current_point = mCurrentSoloPoint;
			break;
		}
		List<EventCookingPartyServer.RewardData> work = new List<EventCookingPartyServer.RewardData>();
		foreach (EventCookingPartyServer.RewardData reward_data in list ) {
			// First group: steps not reached yet, plus reached steps that are still receivable.
			if (reward_data.mNeedPoint > current_point || reward_data.mIsCanRecieve ) {
				work.Add( reward_data );
			}
		}

		// 獲得済みを追加
		foreach (EventCookingPartyServer.RewardData reward_data in list ) {
			// Second group: steps that are reached and no longer receivable; together with the
			// first group, every entry appears exactly once.
			if (reward_data.mNeedPoint <= current_point && !reward_data.mIsCanRecieve ) {
				work.Add( reward_data );
			}
		}

		
		// 報酬表示
		foreach (EventCookingPartyServer.RewardData reward_data in work ) {
			
			// プレハブ読込(ABから)
			GameObject goItem = ABLoader.Load<GameObject>( mAbName, "Event_RewardItem" );

			// Each row is a new instance of the row prefab placed under the grid.
			Common.GoSetParent( goItem, goGrid );
			
			Common.GoSetLabelText( Common.GoFindChild(goItem, "TitleValue"), reward_data.mTitle);

			if (reward_data.mContentType != UserPresent.eCONTENT_TYPE.UNKNOWN) {
				Common.GoSetLabelText( Common.GoFindChild(goItem, "NameValue"), GDUtillity.GetContentName(reward_data.mContentId, reward_data.mContentType, false) );
			}

			Common.GoSetActive(Common.GoFindChild(goItem, "NumTitle"), (reward_data.mContentNum != 0) );
			Common.GoSetLabelText( Common.GoFindChild(goItem, "NumTitle/NumValue"), reward_data.mContentNum.ToString() );
	
			// 非表示に設定
			Common.GoSetActive( Common.GoFindChild(goItem, "Icons/GameResource"), false);
			Common.GoSetActive( Common.GoFindChild(goItem, "Icons/Item"), false);
			Common.GoSetActive( Common.GoFindChild(goItem, "Icons/Chara"), false);
			Common.GoSetActive( Common.GoFindChild(goItem, "Icons/Gacha"), false);

			// 有効なもののみ設定
			if (reward_data.mGachaCourse == 0) {
				switch( reward_data.mContentType ){
				case UserPresent.eCONTENT_TYPE.GP:
				case UserPresent.eCONTENT_TYPE.GOLD_EGG:
				case UserPresent.eCONTENT_TYPE.SILVER_EGG:
					Common.GoSetActive( Common.GoFindChild(goItem, "Icons/GameResource"), true );
					Common.GoSetActive( Common.GoFindChild(goItem, "Icons/GameResource/GP"),          		reward_data.mContentType == UserPresent.eCONTENT_TYPE.GP);
					Common.GoSetActive( Common.GoFindChild(goItem, "Icons/GameResource/GoldEgg"),   		reward_data.mContentType == UserPresent.eCONTENT_TYPE.GOLD_EGG);
					Common.GoSetActive( Common.GoFindChild(goItem, "Icons/GameResource/SilverEgg"), 		reward_data.mContentType == UserPresent.eCONTENT_TYPE.SILVER_EGG);
					break;

				case UserPresent.eCONTENT_TYPE.ITEM:
					DataItem.Data item_data = null;
					item_data = DataItem.GetItemDataById(reward_data.mContentId);
					// In this list, the egg-category items take the character icon straight from
					// the item's effect id, without looking up egg data first.
					switch(item_data.mCategory) {
					case (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA:case (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA:
						Common.GoSetActive( Common.GoFindChild(goItem, "Icons/Chara"), true );
						UISprite icon_image = Common.ComponentFindChild<UISprite>( goItem, "Icons/Chara/Icon");
						globalObject.atlases.SetSpriteByEggId( icon_image, item_data.mEffect.mEffId, Atlases.eCharaSpriteType.ICON );
						break;
					default:
						Common.GoSetActive( Common.GoFindChild(goItem, "Icons/Item"), true );
						UISprite icon_image2 = Common.ComponentFindChild<UISprite>( goItem, "Icons/Item" + "/Icon");
						globalObject.atlases.SetItemIconSprite( icon_image2, reward_data.mContentId);
						break;
					}
					break;
				case UserPresent.eCONTENT_TYPE.GUDETAMA:
					DataEgg.Data egg_data2 = DataEgg.GetEggDataById(reward_data.mContentId);
					if (egg_data2 != null) {
						UISprite icon_image = Common.ComponentFindChild<UISprite>( goItem, "Icons/Chara/Icon");
						globalObject.atlases.SetSpriteByEggId( icon_image, egg_data2.mId, Atlases.eCharaSpriteType.ICON );
						Common.GoSetActive( Common.GoFindChild(goItem, "Icons/Chara"), true );
					}
					break;
				}
			} else {
				// ガチャ
				Common.GoSetActive( Common.GoFindChild(goItem, "Icons/Gacha"), true );
				Common.GoSetActive( Common.GoFindChild(goItem, string.Format("Icons/Gacha/Icon{0:D2}",reward_data.mGachaCourse)), true );
			}

			// Achievement marks any reached step; NotGet and ReceiptEnd split reached steps by the
			// receivable flag, so at most one of the two is shown.
			Common.GoSetActive( Common.GoFindChild(goItem, "Achievement"), (reward_data.mNeedPoint <= current_point) );
			Common.GoSetActive( Common.GoFindChild(goItem, "NotGet"), (reward_data.mNeedPoint <= current_point && reward_data.mIsCanRecieve) );
			Common.GoSetActive( Common.GoFindChild(goItem, "ReceiptEnd"), (reward_data.mNeedPoint <= current_point && !reward_data.mIsCanRecieve) );
			
		}

		// リポジション
		Common.GoGridReset(goGrid);
	}
	
	/// <summary>
	/// The list shows the track visible at tap time; the list is built before the popup opens.
	/// </summary>
	private void OnTapRewardList()
	{
		GameObject go = null;
		
		// プレハブ読込(AB)
		go = ABLoader.Load<GameObject>( mAbName, "Event_PopupRewardCheck" );
		if (go == null) {
			return;
		}
		// Builds the rows for the visible track before the popup opens.
		setupRewardLists( go );
		//==================================================================
		

		// ポップアップを開く
		PopupController controller = go.GetComponent<PopupController>();
		if (controller != null) {
			controller.OpenByChild( go );
			BackButtonDispatcher.Add( controller.Close, false );
		}

	}

	/// <summary>
	/// The count is taken before the request and is the number shown in the result popup.
	/// </summary>
	private void OnTapRewardGet()
	{
		// 報酬数チェック
		int recieve_ctr = getRecieveCtrReward();
		// Nothing receivable, so no request is sent.
		if (recieve_ctr == 0) {
			return;
		}
		
		// ネットワークコネクション再生
		ConnectionPanel.PlayRequest();

		// 報酬取得通信
		EventCookingPartyServer.RequestGetRewardPresent( mEventInfo.mId, delegate(string res_str){
			// ネットワークコネクション終了
			ConnectionPanel.PlayFinish();

			// 通信成功チェック
			if (BaseServer.IsSuccess( res_str ) == true) {
				//可能状態をいじるだけのため、キャッシュ更新はなし
				clearCanRecieveReward();

				// 受取可能なご褒美報酬の取得処理
				Common.GoSetActive( Common.GoFindChild(mGoTop,"RewardGet"), false );
				// Hides the claim panel and reports the count taken before the request; the next
				// Update then finds no receivable entries and moves to EXEC.
				openRewardGet( recieve_ctr );

			} else {
				// 失敗時はエラー表示
				PopupConnectionError.Open( PopupConnectionError.eType.CLOSE, res_str, null, true );
			}
		} );


	}
	/// <summary>
	/// Clears the receivable flag on exactly the entries the two counters count, changing only this
	/// class's list entries and leaving the cache as it is.
	/// </summary>
	private void clearCanRecieveReward( )
	{
		// 受取可能にする
		foreach( EventCookingPartyServer.RewardData reward_data in mOverAllRewardDataList){
			// 割り込みイベントとは違い、現在のポイントを参照
			if(reward_data.mContentType != UserPresent.eCONTENT_TYPE.UNKNOWN
				&& mCurrentOverAllPoint >= reward_data.mNeedPoint
				&& reward_data.mIsCanRecieve ){

				// Once cleared, the entry counts as claimed in the reward list popup.
				reward_data.mIsCanRecieve = false;
			}
		}
		foreach( EventCookingPartyServer.RewardData reward_data in mSoloRewardDataList){
			// 割り込みイベントとは違い、現在のポイントを参照
			if(reward_data.mContentType != UserPresent.eCONTENT_TYPE.UNKNOWN
				&& mCurrentSoloPoint >= reward_data.mNeedPoint
				&& reward_data.mIsCanRecieve ){

				reward_data.mIsCanRecieve = false;
			}
		}

	}
	/// <summary>
	/// Shows how many rewards were claimed; returns quietly when the prefab fails to load.
	/// </summary>
	private void openRewardGet( int recieve_ctr )
	{
		
		GameObject go = null;
		
		// プレハブ読込(AB)
		go = ABLoader.Load<GameObject>( mAbName, "Event_PopupRewardGet" );
		// If the prefab fails to load, no result popup is shown, although the flags are already
		// cleared and the panel hidden.
		if (go == null) {
			return;
		}

		//==================================================================

		// 報酬のLabel設定
		Common.GoSetLabelText( Common.GoFindChild(go, "TransformObject/Explain/RewardValue"), recieve_ctr.ToString());
		

		// ポップアップを開く
		PopupController controller = go.GetComponent<PopupController>();
		if (controller != null) {
			controller.OpenByChild( go );
			BackButtonDispatcher.Add( controller.Close, false );
		}

		return;
	}
}
