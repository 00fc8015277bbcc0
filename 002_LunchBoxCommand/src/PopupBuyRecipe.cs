/*
 * Shows a popup for unlocking one recipe, priced in gold eggs or in GP, and greys out buying when
 * the player's balance is too low. Init fills the name, text and price from the recipe data and
 * swaps button art from a loaded atlas. It also sets up the offer wall and gold egg shop buttons
 * and pushes BackButton onto the back-button dispatcher. A buy tap sends one server request at a
 * time, guarded by m_eState. Success closes the popup through the dispatcher, unlocks the recipe
 * and refreshes the cooking recipe list, while failure offers retry or close. Visiting the shop
 * hides this popup and rechecks affordability on return.
 */
using UnityEngine;
using TapjoyUnity;

public class PopupBuyRecipe : PopupController
{
	/// <summary>
	/// Buy taps and closing are accepted only in IDLE; SERVER_WAIT covers an in-flight request and
	/// CLOSE is set just before Close().
	/// </summary>
	enum  eState
	{
		IDLE,
		SERVER_WAIT,
		OFFER_WALL_PLAY,
		CLOSE,
	}
	eState m_eState = eState.IDLE;

	DataRecipe.Data mRecipe;
	LockingRecipeObject mLockingRecipeObject;

	//画像
	[SerializeField]
    UISprite mItemSprite = null;
    /// <summary>
    /// Each accessor like this returns the inspector-assigned reference if there is one; otherwise
    /// it finds the child by path on first use and caches it.
    /// </summary>
    UISprite itemSprite {
        get {
            if (mItemSprite == null)
                mItemSprite = transform.FindChild("TransformObject/Item").GetComponent<UISprite>();
            return mItemSprite;
        }
    }
	
    [SerializeField]
    GameObject mStatePurchaseableObject = null;
    protected GameObject statePurchaseableObject {
        get {
            if (mStatePurchaseableObject == null)
                mStatePurchaseableObject = transform.FindChild("TransformObject/Purchaseable").gameObject;

            return mStatePurchaseableObject;
        }
    }

    [SerializeField]
    GameObject mPurchaseButton = null;
    GameObject purchaseButton {
        get {
            if (mPurchaseButton == null)
                mPurchaseButton = statePurchaseableObject.transform.FindChild("ButtonPurchase").gameObject;

            return mPurchaseButton;
        }
    }

    [SerializeField]
    GameObject mLock = null;
    GameObject lockObject {
        get {
            if (mLock == null)
                mLock = itemSprite.transform.FindChild("Lock").gameObject;

            return mLock;
        }
    }

    [SerializeField] UILabel mLabelPriceGP = null;
    UILabel labelPriceGP 
    {
        get 
        {
            if( mLabelPriceGP == null)
                mLabelPriceGP = transform.FindChild("TransformObject/Price/LabelGP").GetComponent<UILabel>();
            return mLabelPriceGP;
        }
    }

    [SerializeField] UILabel mLabelPriceGold = null;
    UILabel labelPriceGold 
    {
        get 
        {
            if( mLabelPriceGold == null)
                mLabelPriceGold = transform.FindChild("TransformObject/Price/LabelGold").GetComponent<UILabel>();
            return mLabelPriceGold;
        }
    }

    [SerializeField] UILabel mNameLabel = null;
    protected UILabel nameLabel 
    {
        get 
        {
            if( mNameLabel == null)
                mNameLabel = transform.FindChild( "TransformObject/LabelName" ).GetComponent<UILabel>();
            return mNameLabel;
        }
    }

	[SerializeField]
	UILabel mLabelExplain = null;
	protected UILabel labelExplain {
		get {
			if ( mLabelExplain == null )
                mLabelExplain = transform.FindChild("TransformObject/Purchaseable/LabelExplain").GetComponent<UILabel>();

			return mLabelExplain;
		}
	}

	[SerializeField] UISprite mAttention = null;
	protected UISprite attention {
		get {
			if(mAttention == null )
                mAttention = transform.FindChild("TransformObject/Attention").GetComponent<UISprite>();
			return mAttention;
		}
	}

	[SerializeField] GameObject mButtonBuyGoldEgg = null;
	protected GameObject buttonBuyGoldEgg 
	{
		get 
		{
			if( mButtonBuyGoldEgg == null )
			{
				mButtonBuyGoldEgg = transform.FindChild("TransformObject/ButtonBuyGoldEgg").gameObject;
			}
			return mButtonBuyGoldEgg;
		}
	}






	/// <summary>
	/// Not serialized, so it is always resolved by path on first access.
	/// </summary>
	ButtonTapjoyOfferWall mButtonTapjoyOfferWall = null;
	ButtonTapjoyOfferWall buttonTapjoyOfferWall {
		get {
			if( mButtonTapjoyOfferWall == null )
				mButtonTapjoyOfferWall = Common.ComponentFindChild<ButtonTapjoyOfferWall>( gameObject, "TransformObject/Buttons/OfferWall" );

			return mButtonTapjoyOfferWall;
		}
	}


    public void Init( LockingRecipeObject _lockingRecipeObject, DataRecipe.Data _recipe )
    {
        mRecipe = _recipe;
        mLockingRecipeObject = _lockingRecipeObject;
		s_recipe_text.Record recipeTextData = StaticDataLoader.GetRecipeTextDataById( _recipe.mId );

		labelExplain.text = recipeTextData.text;


		UISprite sprite_offer_wall = Common.ComponentFindChild<UISprite> ( gameObject, "TransformObject/Buttons/OfferWall/Sprite" );
		UISprite sprite_buy_gold_egg = Common.ComponentFindChild<UISprite> ( gameObject, "TransformObject/Buttons/ButtonBuyGoldEgg/Sprite" );
		// オファーウォールとボタン冠条件によらず画像変更
		UIAtlas atlas = ABLoader.Load<UIAtlas>("Atlases/addbuttons","AddButtonAtlas");
		if ( atlas != null )
		{
			if ( sprite_offer_wall != null )
			{
				sprite_offer_wall.atlas = atlas;
				sprite_offer_wall.spriteName = "ButtonGetFreeGoldEgg";
				sprite_offer_wall.MakePixelPerfect();
			}

			if ( sprite_buy_gold_egg != null )
			{
				sprite_buy_gold_egg.atlas = atlas;
				sprite_buy_gold_egg.spriteName = "ButtonBuyGoldEgg";
				sprite_buy_gold_egg.MakePixelPerfect();
			}


			UISprite sprite = null;

			// The ButtonBuyGoldEgg root carries its own sprite, set separately from its child
			// Sprite above.
			sprite = Common.ComponentFindChild<UISprite> ( gameObject, "TransformObject/ButtonBuyGoldEgg" );
			if ( sprite != null )
			{
				sprite.atlas = atlas;
				sprite.spriteName = "ButtonBuyGoldEgg";
				sprite.MakePixelPerfect ();
			}
		}


		buttonTapjoyOfferWall.Init (
			Common.GoFindChild( gameObject, "TransformObject/Buttons" ),
			buttonBuyGoldEgg,
			TapJoyHelper.eOFFER_WALL_PLACE.BUY_RECIPE,
			"BuyRecipe" );

		bool isPurchaseable = false;

		nameLabel.text = mRecipe.mName;

		// Both price labels are hidden first and only the one matching the condition is shown; an
		// unknown condition leaves both hidden and isPurchaseable false.
		labelPriceGold.gameObject.SetActive( false );
		labelPriceGP.gameObject.SetActive( false );

        switch( mRecipe.mCondition.mCookingCondition )
        {
        case (int)DataRecipe.eCOOKING_CONDITION.NEED_JEWEL:
			// A gold egg price reuses the GPCoin sprite object, switching its image to IconGold.
			Common.ComponentFindChild<UISprite>( gameObject, "TransformObject/Price/GPCoin" ).spriteName = "IconGold";
			labelPriceGold.text = GDUtillity.IntToCommaString(mRecipe.mCondition.mCookingConditionValue);
			labelPriceGold.gameObject.SetActive( true );
			// The comparison is inclusive: with a price of 300, a balance of 300 can buy and 299
			// cannot.
			isPurchaseable = ( g2User.GetUserData().mGoldEgg >= mRecipe.mCondition.mCookingConditionValue );
            break;
        case (int)DataRecipe.eCOOKING_CONDITION.NEED_COIN:
			labelPriceGP.text = GDUtillity.IntToCommaString(mRecipe.mCondition.mCookingConditionValue);
			labelPriceGP.gameObject.SetActive( true );
			isPurchaseable = ( globalObject.cacheSave.GetNowTotalGP() >= mRecipe.mCondition.mCookingConditionValue );
            break;
        default:
            Debug.LogError("予期せぬ調理条件がきた = " + mRecipe.mCondition.mCookingCondition);
            break;
        }
		Purchasable( isPurchaseable );

        // The delegate is bound by method name, so renaming OnClickBuyButton breaks the click
        // without a compile error.
        purchaseButton.GetComponent<UIButton>().onClick.Add( new EventDelegate( this, "OnClickBuyButton" ) );

        // OnCloseButton and SuccessPurchase later pop and run this entry to close the popup.
        BackButtonDispatcher.Add(BackButton);

        m_eState = eState.IDLE;
    }




    /// <summary>
    /// When affordable, the buy button is live and white, and the shop and offer wall are off. When
    /// not, the item and button turn grey. A GP price keeps the grey button visible, while a gold
    /// egg price swaps it for the shop button and enables the offer wall.
    /// </summary>
    void Purchasable( bool flag )
    {
        //購入可能かどうか
        if ( flag )
        {
            purchaseButton.GetComponent<Collider>().enabled = true;
            purchaseButton.GetComponent<UISprite>().color = Color.white;
            itemSprite.color = Color.white;

            attention.gameObject.SetActive( false );

			buttonTapjoyOfferWall.EnableTapjoyOfferWall( false, 0 );
			buttonBuyGoldEgg.SetActive( false );
			purchaseButton.gameObject.SetActive( true );
        }
        else
        {
			//まずボタンは共通して非アクティブ
            purchaseButton.GetComponent<Collider>().enabled = false;
            purchaseButton.GetComponent<UISprite>().color = Color.gray;
            itemSprite.color = Color.gray;

			//それぞれにあったアイコン
            attention.gameObject.SetActive( true );

			switch ( mRecipe.mCondition.mCookingCondition )
			{
			case (int)DataRecipe.eCOOKING_CONDITION.NEED_COIN:
				attention.spriteName = "GPAttention";
				buttonBuyGoldEgg.SetActive( false );
				purchaseButton.gameObject.SetActive( true );
				break;
			case (int)DataRecipe.eCOOKING_CONDITION.NEED_JEWEL:
				attention.spriteName = "GoldEggAttention";
				buttonBuyGoldEgg.SetActive( true );
				purchaseButton.gameObject.SetActive( false );
				buttonTapjoyOfferWall.EnableTapjoyOfferWall( true, 0 );
				break;
			}
            attention.MakePixelPerfect();
        }
    }




    public void OnClickBuyButton()
    {
        // Drops taps while a request is pending or after closing has begun.
        if( m_eState != eState.IDLE )
            return;

		BuyRequest ();
    }



	void BuyRequest()
	{
		// The state is set before sending so a second tap during the wait is ignored; PlayRequest
		// and PlayFinish bracket the request.
		m_eState = eState.SERVER_WAIT;
		ConnectionPanel.PlayRequest();
		CookingServer.RequestBuyRecipe(mRecipe.mId, (string res_str) => {
			ConnectionPanel.PlayFinish();
			bool is_success = BaseServer.IsSuccess(res_str);
			if( is_success == true )
			{
				// Must be IDLE before SuccessPurchase, because the BackButton it triggers would
				// otherwise re-register itself instead of closing.
				m_eState = eState.IDLE;
				SuccessPurchase();
			}
			else
			{
				// The popup stays open in IDLE behind the error popup; a retry goes back through
				// BuyRequest and sets SERVER_WAIT again.
				m_eState = eState.IDLE;
				PopupConnectionError.Open( PopupConnectionError.eType.RETRY_CLOSE, res_str, OnChoice );
			}
		} );
	}


	public void OnChoice(PopupConnectionError.eResult result, PopupConnectionError pce)
	{
		switch (result)
		{
		case PopupConnectionError.eResult.RETRY:
			{
				BuyRequest ();
				break;
			}
		case PopupConnectionError.eResult.CLOSE:
			{
				// Choosing close only dismisses the error; this popup stays open and can be tapped
				// again.
				m_eState = eState.IDLE;
				break;
			}
		}
	}






	void FinishRequest()
	{
		globalObject.soundManager.PlaySE( SoundManager.eSEName.Use_usefullItem.ToString() );
	}




    public void OnCloseButton()
    {
        // Closing is ignored unless the base popup reports its IDLE state.
        if( popupState != PopupController.ePopupState.IDLE )
            return;

        // Pops the top dispatcher entry, which is expected to be this popup's BackButton.
        BackButtonDispatcher.PopAndExecute();
    }


    public void BackButton()
    {
        // The dispatcher has already removed this entry, so it adds itself back to remain
        // registered while the request finishes.
        if( m_eState != eState.IDLE )
        {
            BackButtonDispatcher.Add( BackButton );
            return;
        }

		m_eState = eState.CLOSE;
        Close();
    }

    //購入に成功したら
    public void SuccessPurchase()
    {
        BackButtonDispatcher.PopAndExecute();
		// Queues an announcement that one recipe with this id was obtained.
		globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.GET_RECIPE, mRecipe.mId, 1);
        mLockingRecipeObject.OpenRecipe();

        //調理画面のレシピ一覧更新
        eHOME_STATE eHomeState = HomeStateManagement.GetHomeStateManagement().GetCurrentState();

        if (eHomeState == eHOME_STATE.COOKING_SCENE)
        {
            // The cast relies on the cooking scene's state object being a HomeStateCooking; the
            // list reloads only while recipe selection is showing.
            HomeStateCooking stateObject = (HomeStateCooking)HomeStateManagement.GetHomeStateManagement().GetCurrentStateObject();

            //一覧表示状態だったら一覧更新
            if (stateObject.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE)
            {
                stateObject.ReloadRecipeList();
            }
        }
    }


	public void OnClickButtonBuyGoldEgg()
	{
		// This popup is hidden, not closed, while the shop is open; PurchaseClose is bound by name
		// as the shop's return callback.
		gameObject.SetActive( false );
		GameObject popup_object = Resources.Load<PopupController>( "Panels/PopupPurchase" ).OpenByChildAndGetInstance();
		EventDelegate callBack = new EventDelegate( this, "PurchaseClose" );
		PopupPurchase script = popup_object.GetComponent<PopupPurchase>();
		script.Init( null, callBack );
	}

	// 課金画面を開いて戻ってきた時の処理
	void PurchaseClose()
	{
		// The balance may have changed in the shop, so affordability is recomputed with the same
		// rules as Init; price labels are left as they were.
		gameObject.SetActive( true );
		bool isPurchaseable = false;
		switch( mRecipe.mCondition.mCookingCondition )
		{
		case (int)DataRecipe.eCOOKING_CONDITION.NEED_JEWEL:
			isPurchaseable = ( g2User.GetUserData().mGoldEgg >= mRecipe.mCondition.mCookingConditionValue );
			break;
		case (int)DataRecipe.eCOOKING_CONDITION.NEED_COIN:
			isPurchaseable = ( globalObject.cacheSave.GetNowTotalGP() >= mRecipe.mCondition.mCookingConditionValue );
			break;
		default:
			Debug.LogError("予期せぬ調理条件がきた = " + mRecipe.mCondition.mCookingCondition);
			break;
		}
		Purchasable( isPurchaseable );
	}
}
