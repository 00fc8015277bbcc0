/*
 * Shows the result of a finished cooking: the discovered egg's sprite, name, explanation and GP
 * reward, with the GP counting up from zero through a state machine stepped by Run. Init must be
 * called first with the cooking manager and egg id. It works out the target GP, queues
 * announcements for a first discovery and clears the cookware's retry count. Once the count ends,
 * the close button either opens queued announcements or shows the on-table question. Answering
 * that question sends a cooking state update, and the server callback resets the cookware and then
 * either pushes a back-button event or closes the popup and returns to recipe selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupDiscover : PopupController
{

	/// <summary>
	/// States in the order they are used. FinishOpen moves OPEN_WAIT to GP_OPEN. Run then steps
	/// GP_OPEN to GP_DRUMROLL to FINISH_DRUMROLL to IDLE. ClickCloseButton moves IDLE through
	/// CHECK_POPUP to OPEN_POPUP or QUESTION_ON_TABLE, and the table buttons move QUESTION_ON_TABLE
	/// to SERVER_WAIT.
	/// </summary>
	public enum eState
	{
		OPEN_WAIT,
		GP_OPEN,
		GP_DRUMROLL,
		FINISH_DRUMROLL,
		CHECK_POPUP,
		OPEN_POPUP,
		QUESTION_ON_TABLE,
		SERVER_WAIT,
		IDLE,
	};

	/// <summary>
	/// This and the child-accessor properties below look up their object by a fixed hierarchy path
	/// on first access and cache it. Moving or renaming that child in the prefab breaks the lookup.
	/// </summary>
	private DiscoverSnsButton discoverSnsButton
	{
		get
		{
			if ( mDiscoverSnsButton == null )
			{
				mDiscoverSnsButton = transform.FindChild( "TransformObject/DiscoverSnsButton" ).GetComponent<DiscoverSnsButton>();
			}
			return mDiscoverSnsButton;
		}
	}

	private const string POPUP_INGUIRY_ON_TABLE_PATH = "Panels/PopupInquiryOnTable";
	/// <summary>
	/// Serialized, so the prefab can preset it; left unset it starts at OPEN_WAIT, the first enum
	/// member.
	/// </summary>
	[SerializeField]
	private eState state;

	[SerializeField]
	PopupRecipeComplete completePopup;

	private DiscoverSnsButton mDiscoverSnsButton;
	private bool isClosed = false;
	public bool IsClosed
	{
		get
		{
			return this.isClosed;
		}
	}

	//見つけたたまごの画像
	UISprite mEggSprite = null;
	private UISprite eggSprite
	{
		get
		{
			if ( mEggSprite == null )
			{
				mEggSprite = transform.FindChild( "TransformObject/NewGetGudetama/Gudetama/Anim/Chara_1" ).GetComponent<UISprite>();
			}
			return mEggSprite;
		}
	}

	UILabel mNameLabel = null;
	private UILabel nameLabel
	{
		get
		{
			if ( mNameLabel == null )
			{
				mNameLabel = transform.FindChild( "TransformObject/NewGetGudetama/Name/LabelName" ).GetComponent<UILabel>();
			}
			return mNameLabel;
		}
	}

	UILabel mLabelGpNum = null;
	private UILabel LabelGpNum
	{
		get
		{
			if ( mLabelGpNum == null )
			{
				mLabelGpNum = transform.FindChild( "TransformObject/NewGetGudetama/GP/LabelGPNum" ).GetComponent<UILabel>();
			}
			return mLabelGpNum;
		}
	}


	UILabel mLabelGet = null;
	private UILabel labelGet
	{
		get
		{
			if ( mLabelGet == null )
			{
				mLabelGet = transform.FindChild( "TransformObject/NewGetGudetama/GP/LabelGet" ).GetComponent<UILabel>();
			}
			return mLabelGet;
		}
	}

	UILabel mLabelGP = null;
	private UILabel labelGP
	{
		get
		{
			if ( mLabelGP == null )
			{
				mLabelGP = transform.FindChild( "TransformObject/NewGetGudetama/GP/LabelGP" ).GetComponent<UILabel>();
			}
			return mLabelGP;
		}
	}

	UILabel mGpLabelShadow = null;
	private UILabel gpLabelShadow
	{
		get
		{
			if ( mGpLabelShadow == null )
			{
				mGpLabelShadow = transform.FindChild( "TransformObject/NewGetGudetama/GP/LabelGPShadow" ).GetComponent<UILabel>();
			}
			return mGpLabelShadow;
		}
	}

	UILabel mExplanLabel = null;
	private UILabel explanLabel
	{
		get
		{
			if ( mExplanLabel == null )
			{
				mExplanLabel = transform.FindChild( "TransformObject/NewGetGudetama/Explain/LabelExplain" ).GetComponent<UILabel>();
			}
			return mExplanLabel;
		}
	}

	//あたらしくみつけたときのしちゅえーしょん
	GameObject mNewIcon = null;
	private GameObject newIcon
	{
		get
		{
			if ( mNewIcon == null )
			{
				mNewIcon = transform.FindChild( "TransformObject/NewGetGudetama/NewIcon" ).gameObject;
			}
			return mNewIcon;
		}
	}

	Animator mAnimObjectGP = null;
	private Animator animObjectGP
	{
		get
		{
			if ( mAnimObjectGP == null )
			{
				mAnimObjectGP = transform.FindChild( "TransformObject/NewGetGudetama/GP" ).GetComponent<Animator>();
			}
			return mAnimObjectGP;
		}
	}



	private HomeStateCooking homeStateCooking;

	public DataEgg.Data mEgg;
	private DataRecipeEgg.Data mRecipeEgg;

	/// <summary>
	/// 1 when the player picked the on-table button, 0 otherwise. It is sent to the server and, on
	/// success, selects between pushing a back event and closing.
	/// </summary>
	private int bOnTableYes = 0;
	/// <summary>
	/// GP reward after any doubleup rate is applied; the drumroll counts mCurrentGP up to this
	/// value.
	/// </summary>
	private int mTargetGP = 0;
	//げんざいのGP
	private int mCurrentGP = 0;
	/// <summary>
	/// While true, the server callback skips the FIRST_COOKING_SELF flag and pushes a back event
	/// instead of closing.
	/// </summary>
	private bool mTutorial = false;


	/// <summary>
	/// Captured when the request is sent, so the response checks the version only if that request
	/// asked for it.
	/// </summary>
	private bool mIsNeedVersion = false;

	/// <summary>
	/// Plays the sound and turns on the animation matching the recipe's roulette result. Without a
	/// cooking manager (Init not called) only the discover sound plays.
	/// </summary>
	public override void StartOpenAnimation()
	{
		base.StartOpenAnimation();
		if( this.homeStateCooking == null ) {
			this.globalObject.soundManager.PlaySE( SoundManager.eSEName.discover.ToString() , false );
			return;
		}

		switch ( (DataRecipeEgg.eROULLETE_TYPE)this.mRecipeEgg.mRouletteType ) {
			case DataRecipeEgg.eROULLETE_TYPE.FAILURE:
				this.globalObject.soundManager.PlaySE( SoundManager.eSEName.failed_gudetama.ToString() , false );
				transform.FindChild( "TransformObject/NewGetGudetama/FailureAnim" ).gameObject.SetActive( true );
				break;
			case DataRecipeEgg.eROULLETE_TYPE.HAPPENING:
				this.globalObject.soundManager.PlaySE( SoundManager.eSEName.discover.ToString() , false );
				transform.FindChild( "TransformObject/NewGetGudetama/SurpriseAnim" ).gameObject.SetActive( true );
				break;
			// Every roulette type other than FAILURE and HAPPENING shows the success animation.
			default:
				transform.FindChild( "TransformObject/NewGetGudetama/SuccessAnim" ).gameObject.SetActive( true );
				this.globalObject.soundManager.PlaySE( SoundManager.eSEName.discover.ToString() , false );
				break;
		}
	}

	public void Init( HomeStateCooking managerObject, int eggId )
	{
		this.isClosed = false;
		this.homeStateCooking = managerObject;
		this.mEgg = DataEgg.GetEggDataById(eggId);
		this.mRecipeEgg = DataRecipeEgg.GetRecipeEggDataById(eggId);
		this.nameLabel.text = mEgg.mName;
		this.explanLabel.text = StaticDataLoader.GetEggExplainById(mEgg.mId);

		// Clears the cookware's complete flag as soon as the result is shown.
		this.homeStateCooking.currentCookWare.is_complete_flag = false;

		this.labelGP.text = StaticDataLoader.GetCommonTextByKey( "gp" );
		this.labelGet.text = StaticDataLoader.GetCommonTextByKey( "gp_get" );

		// The rate stays 1.0 unless roulette doubleup is on and the cookware carries a doubleup
		// panel id above zero. Example: mGPRate 150 gives 1.5, and mGetGp 101 gives 151.5, which
		// the cast truncates to 151.
		float gpRate = 1.0f;
		UserCookware.Data cookware = UserCookware.GetUserCookWareDataById(managerObject.CurrentCookWareId);
		if ( GameCtrl.GetData().mIsRouletteDoubleup && cookware.mDoubleupPanelId > 0)
		{
			DataDoubleup.Data doubleup = DataDoubleup.GetDoubleupDataByDoubleupPanelId(cookware.mDoubleupPanelId);
			gpRate = doubleup.mGPRate / 100.0f;
		}

		mTargetGP = (int)(mRecipeEgg.mGetGp * gpRate);
		//げんざいGPはゼロ
		mCurrentGP = 0;
		LabelGpNum.text = "0";

		SetSprite();

		//あたらしくみつけたら出現するやつ
		if ( UserEgg.GetMadeCount( eggId ) == 1 )
		{
			// A made count of exactly 1 counts as a first discovery. It shows the new icon and
			// queues announcements for shops opened by LEVEL_CLEAR at the user's current level and
			// for owned link items.
			newIcon.SetActive( true );

			List<DataShop.Data> shopList = DataShop.GetShopDataByOpenId( DataShop.eOPEN_TYPE.LEVEL_CLEAR, g2User.GetUserData().mLevel );
			foreach ( DataShop.Data shopData in shopList )
			{
				this.globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.SHOP_OPEN, shopData.mId, 1 );
			}

			List<DataItem.Data> linkList = DataItem.GetItemDatas( DataItem.eITEM_CATEGORY.OPEN_LINK_ITEM );
			foreach ( DataItem.Data item in linkList )
			{
				if ( UserItem.IsHave( item.mId ) )
				{
					this.globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.CLEAR_LINK_FOUNDATION, item.mId, 1 );
				}
			}

		}
		else
		{
			newIcon.SetActive( false );
		}

		discoverSnsButton.Init( eggId );

		// Tutorial mode at open time already forces the back-event path in the server callback.
		mTutorial = SceneManager.Search().IsTutorialMode();

		// Clears the retry count for this cookware and saves the cache locally right away.
		this.globalObject.cacheSave.ClearCookingRetryCount(this.homeStateCooking.currentCookWare.cookWareId);
		this.globalObject.cacheSave.ReqSaveLocal();
	}

	/// <summary>
	/// MakePixelPerfect resizes the sprite to the native size of the newly set frame.
	/// </summary>
	private void SetSprite()
	{
		this.globalObject.atlases.SetSpriteByEggId( this.eggSprite, this.mEgg.mId, Atlases.eCharaSpriteType.NORMAL );
		this.eggSprite.MakePixelPerfect();
	}

	/// <summary>
	/// Registered by ClickCloseButton and run when the announcement popups close. Returning to IDLE
	/// lets the close button be pressed again. A pending challenge-induction tutorial opens its
	/// scene, and a pending daily-challenge tutorial only sets mTutorial.
	/// </summary>
	private void OnClosePopupAnnounce()
	{
		state = eState.IDLE;

		if ( this.globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.CHALLENGE_FIRST_CLEAR )) == 1
				 && this.globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_CHALLENGE_INDUCTION_START_END ) ) != 1 )
		{
			this.mTutorial = true;
			SceneManager.Search().OpenTScene( "TSceneChallengeInductionStart" );
			return;
		}
		else if ( this.globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.UNLOCK_DAILY_CHALLENGE ) ) == 1
				 && this.globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_DAILY_CHALLENGE_END ) ) != 1 )
		{
			this.mTutorial = true;
			return;
		}
	}

	/// <summary>
	/// Jumps the counter straight to the target. It runs when counting completes or when the player
	/// skips it during the drumroll. With "#,0", 12345 shows as "12,345".
	/// </summary>
	private void FinishDrumroll()
	{
		this.mCurrentGP = this.mTargetGP;
		if ( this.mCurrentGP == 0) {
			this.LabelGpNum.text = "0";
		} else {
			this.LabelGpNum.text = mTargetGP.ToString( "#,0" );
		}

		this.animObjectGP.Play( "Close" );

		HeaderAccessor.header.ReflectGP(0.0f, 0.5f, false);
	}

	/// <summary>
	/// During the drumroll, a click skips to the final value. In IDLE, the announcement callback is
	/// registered before checking so it is in place if a popup opens. If nothing opens, the
	/// callback is cleared and the table question appears. Clicks in any other state are ignored.
	/// </summary>
	public void ClickCloseButton()
	{
		switch ( this.state ) {
			case eState.GP_DRUMROLL:
				this.state = eState.FINISH_DRUMROLL;
				break;

			case eState.IDLE:
				this.state = eState.CHECK_POPUP;

				this.globalObject.userAnnounce.SetOnClosePopupAnnounce( this.OnClosePopupAnnounce );
				if ( this.globalObject.userAnnounce.CheckPopupAnnounce( UserAnnounce.eAnnouncePlace.DISCOVER ) ) {
					this.state = eState.OPEN_POPUP;
				} else {
					this.globalObject.userAnnounce.SetOnClosePopupAnnounce( null );
					this.state = eState.QUESTION_ON_TABLE;
					this.DisplayWhitchGudetama();
				}
				break;
		}
	}

	private void DisplayWhitchGudetama()
	{
		Common.GoFindChild( this.gameObject, "TransformObject/OnTable" ).SetActive( true );
	}

	public override void FinishOpen()
	{
		base.FinishOpen();
		this.state = eState.GP_OPEN;
	}

	/// <summary>
	/// GP_OPEN lasts one frame. In GP_DRUMROLL, UpdateHeaderValue moves mCurrentGP toward the
	/// target and updates the label each frame. With a target of 0, the first drumroll frame goes
	/// straight to FINISH_DRUMROLL.
	/// </summary>
	protected override void Run()
	{
		base.Run();
		switch ( state ) {
			case eState.OPEN_WAIT:

				break;
			case eState.GP_OPEN:
				HeaderAccessor.header.ReflectGP(0.0f, 0.5f, false);
				this.state = eState.GP_DRUMROLL;
				break;
			case eState.GP_DRUMROLL:
				if ( mTargetGP > mCurrentGP ) {
					mCurrentGP = Header.UpdateHeaderValue( mCurrentGP, this.mTargetGP, this.LabelGpNum );
				}
				if ( mTargetGP == mCurrentGP ) {
					if (mCurrentGP == 0) {
						this.LabelGpNum.text = "0";
					} else {
						this.LabelGpNum.text = mCurrentGP.ToString( "#,0" );
					}
					this.state = eState.FINISH_DRUMROLL;
				}
				break;
			case eState.FINISH_DRUMROLL:
				FinishDrumroll();
				this.state = eState.IDLE;
				break;
		}
	}

	/// <summary>
	/// The SNS button collider is turned off before the state check. Moving to SERVER_WAIT makes
	/// repeated clicks do nothing until the popup is dealt with.
	/// </summary>
	public void OnClickButtonOnTable()
	{
		this.discoverSnsButton.OffCollider();
		if ( this.state != eState.QUESTION_ON_TABLE ) {
			return;
		}
		this.state = eState.SERVER_WAIT;
		this.bOnTableYes = 1;

		this.requestCookingStateUpdate();
		// Only the on-table choice records the current time as the user's last smoke time.
		this.globalObject.cacheSave.SetUserSmokeLastTime( GameCtrl.GetNowDateTime() );
	}

	public void OnClickButtonOffTable()
	{
		this.discoverSnsButton.OffCollider();
		if ( this.state != eState.QUESTION_ON_TABLE ) {
			return;
		}
		this.state = eState.SERVER_WAIT;
		this.bOnTableYes = 0;

		this.requestCookingStateUpdate();
	}

	/// <summary>
	/// Also used as the retry action of the connection-error popup, resending the same cookware id
	/// and bOnTableYes.
	/// </summary>
	private void requestCookingStateUpdate()
	{
		ConnectionPanel.PlayRequest();
		this.mIsNeedVersion = GameVersion.IsNeedCheck();
		CookingServer.RequestCookingStateUpdate(this.homeStateCooking.currentCookWare.cookWareId, this.bOnTableYes, this.DelegateServerRequestFinish, this.mIsNeedVersion);
	}

	/// <summary>
	/// On success, a required data update shows an OK popup that restarts the app and stops here.
	/// Otherwise the cookware is reset and tutorial flags are checked. The popup then pushes a back
	/// event (on-table choice or tutorial) or closes and returns to recipe selection. On failure, a
	/// retry popup resends the request.
	/// </summary>
	private void DelegateServerRequestFinish( string res_str )
	{
		ConnectionPanel.PlayFinish();

		if ( BaseServer.IsSuccess( res_str ) ) {
			if ( this.mIsNeedVersion && GameVersion.IsNeedUpdate() ) {
				PopupCommon.Open( PopupCommon.eType.OK, StaticDataLoader.GetSystemTextByKey("data_version_up_title"), StaticDataLoader.GetSystemTextByKey("data_version_up_desc"),
					()=>{this.globalObject.AppRestart();}, null);
				return;
			}

			this.InitActiveCookWare();

			if (!this.mTutorial){
				this.globalObject.cacheSave.SetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.FIRST_COOKING_SELF ), 1 );
			}

			// An item-trade tutorial that is not finished, together with ownership of the item
			// that opens trading, forces the back-event path.
			if( this.globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_ITEM_TRADE_END ) ) != 1 ) {
				DataItem.Data itemData = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.OPEN_ITEM_TRADE);
				if( itemData != null && UserItem.IsHave(itemData.mId)) {
					this.mTutorial = true;
				}
			}


			if ( this.bOnTableYes == 1 || this.mTutorial )
			{
				homeStateCooking.PushEventBackButton();
			}
			else
			{
				this.Close();
				homeStateCooking.BackToSelectRecipe();
			}
		}
		else {
			PopupConnectionError.Open(
			                          PopupConnectionError.eType.RETRY
				, res_str
				, ( PopupConnectionError.eResult a, PopupConnectionError b ) => {this.requestCookingStateUpdate();}
				, true
			);
		}
	}

	/// <summary>
	/// Returns the current cookware to recipe selection with no egg in progress; -1 marks both egg
	/// ids as empty.
	/// </summary>
	private void InitActiveCookWare()
	{
		this.homeStateCooking.currentCookWare.cooking_state = HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE;

		this.homeStateCooking.currentCookWare.cookingEggId = -1;
		this.homeStateCooking.currentCookWare.completeEggId = -1;
		this.homeStateCooking.currentCookWare.failure_item_id = 0;
		this.homeStateCooking.currentCookWare.cooking_result = DataRecipeEgg.eROULLETE_TYPE.FAILURE;
		this.homeStateCooking.currentCookWare.is_ad_retry_flag = false;
	}
}
