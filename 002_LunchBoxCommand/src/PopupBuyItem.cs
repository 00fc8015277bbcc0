/*
 * A buy popup for one shop entry. Init fills the icon, title and explanation from DataShop.Data,
 * and Refresh chooses between the purchased, locked, affordable and unaffordable layouts. Pressing
 * buy only sets REQ. Run then sends ShopServer.RequestBuyShopItem and waits in SERVER_WAIT, and
 * the response callback reserves announcements, runs any registered OnBuySuccess and returns to
 * IDLE. Closing is refused while a request is pending. DestroySelf resets the ShopManager to IDLE,
 * may pass on a reform request and asks the parent ButtonShopItem to refresh the list.
 */
using UnityEngine;

public class PopupBuyItem : PopupController
{
	private enum eState
	{
		IDLE,			// 通常
		REQ,			// リクエスト判定
		SERVER_WAIT,	// サーバー通信中
		BUY_SUCCESS_CLOSE,		// 購入成功終了
	}

	/// <summary>
	/// Optional callback set through EntryOnBuySuccess; when one is set, a successful purchase
	/// closes the popup only if mIsReqClose is true.
	/// </summary>
	public delegate void OnBuySuccess();
	private OnBuySuccess mOnBuySuccess = null;
	private bool mIsReqClose = false;

	private eState	m_eState;		// 内部ステート
	
	private GameObject mStatePurchasedObject;
	private GameObject statePurchasedObject{
		get{
			if(mStatePurchasedObject == null)
				mStatePurchasedObject = transform.FindChild("TransformObject/Purchased").gameObject;
			return mStatePurchasedObject;
		}
	}
	
	private GameObject mStateLockObject;
	private GameObject stateLockObject{
		get{
			if(mStateLockObject == null)
				mStateLockObject = transform.FindChild("TransformObject/Lock").gameObject;
			return mStateLockObject;
		}
	}

	/// <summary>
	/// The getter reads mShopData, so it must not be used before Init sets it. The child it caches
	/// is fixed on first use: ReformItem for REFORM entries, Item otherwise.
	/// </summary>
	private UISprite mItemSprite;
	private UISprite itemSprite {
		get {
			if(mItemSprite == null) {
				if(mShopData.mCategory == (int)DataShop.eCATEGORY.REFORM) {
					mItemSprite = Common.ComponentFindChild<UISprite>(gameObject,"TransformObject/ReformItem");
				} else {
					mItemSprite = Common.ComponentFindChild<UISprite>(gameObject,"TransformObject/Item");
				}
			}
			return mItemSprite;
		}
	}

	private GameObject mShopButton;
	private GameObject shopButton{
		get{
			if(mShopButton == null)
				mShopButton = transform.FindChild("TransformObject/Purchaseable/ButtonPurchase").gameObject;
			return mShopButton;
		}
	}
	
	private UILabel mLabelPriceGP;
	private UILabel labelPriceGP{
		get{
			if(mLabelPriceGP == null)
				mLabelPriceGP = transform.FindChild ( "TransformObject/Price/LabelGP" ).GetComponent<UILabel>();
			return mLabelPriceGP;
		}
	}
	
	private UILabel mLabelPriceGold;
	private UILabel labelPriceGold{
		get{
			if(mLabelPriceGold == null)
				mLabelPriceGold = transform.FindChild ( "TransformObject/Price/LabelGold" ).GetComponent<UILabel>();
			return mLabelPriceGold;
		}
	}
	
	private UILabel mLabelTitle;
	private UILabel labeltitle{
		get{
			if(mLabelTitle == null)
				mLabelTitle = transform.FindChild( "TransformObject/LabelName" ).GetComponent<UILabel>();
			return mLabelTitle;
		}
	}
	
	private UILabel mLabelExplain;
	private UILabel labelExplain{
		get{
			if(mLabelExplain == null)
				mLabelExplain = transform.FindChild( "TransformObject/LabelExplain" ).GetComponent<UILabel>();
			return mLabelExplain;
		}
	}
	
	private UILabel mLabelCondition;
	private UILabel labelCondition{
		get{
			if(mLabelCondition == null)
				mLabelCondition = transform.FindChild( "TransformObject/Lock/LabelCondition"  ).GetComponent<UILabel>();
			return mLabelCondition;
		}
	}
	
	private UISprite mAttention;
	protected UISprite attention {
		get {
			if (mAttention == null) {
				mAttention = transform.FindChild ("TransformObject/Attention").GetComponent<UISprite> ();
			}
			return mAttention;
		}
	}

	private GameObject mButtonBuyGoldEgg;
	protected GameObject buttonBuyGoldEgg {
		get {
			if (mButtonBuyGoldEgg == null) {
				mButtonBuyGoldEgg = transform.FindChild ("TransformObject/ButtonBuyGoldEgg").gameObject;
			}
			return mButtonBuyGoldEgg;
		}
	}

	private ShopManager mShopManager = null;
	private ShopManager shopManager{
		get{
			if(!mShopManager)
			{
				mShopManager = GameObject.Find("ShopManager").GetComponent<ShopManager>();
			}
			return mShopManager;
		}
	}
	
	private DataShop.Data mShopData = null;
	private ButtonShopItem mParentShopItem = null;
	private UIButton mCurrentBtn = null;
	/// <summary>
	/// Id of the reform content to pass to the ShopManager when the popup is destroyed; 0 means no
	/// request.
	/// </summary>
	private int mRequestOpenPopupToReformItemId = 0;
	
	/// <summary>
	/// iconSprite and _parentShopItem are null when the popup is opened without a list button. In
	/// that case the icon is looked up from the shop data and DestroySelf requests no list refresh.
	/// </summary>
	public void Init(DataShop.Data shopData, UISprite iconSprite = null, ButtonShopItem _parentShopItem = null)
	{
		mShopData = shopData;
		mParentShopItem = _parentShopItem;

		mRequestOpenPopupToReformItemId = 0;

		// 内装アイテムならアイコンセットは外で行う
		if(mShopData.mCategory == (int)DataShop.eCATEGORY.REFORM) {
			Common.GoSetActive(Common.GoFindChild(gameObject,"TransformObject/ReformItem"),true);
			Common.GoSetActive(Common.GoFindChild(gameObject,"TransformObject/Item"),false);
		} else {
			Common.GoSetActive(Common.GoFindChild(gameObject,"TransformObject/Item"),true);
			Common.GoSetActive(Common.GoFindChild(gameObject,"TransformObject/ReformItem"),false);

			var is_set_bg = false;
			var icon_bg_color = Color.clear;
			switch ((DataShop.eCATEGORY)mShopData.mCategory) {
			case DataShop.eCATEGORY.COOK_ITEM:
				is_set_bg = true;
				icon_bg_color = Constants.COLOR_BG_KITCHEN_WARE;
				break;
				
			case DataShop.eCATEGORY.COOK_GRADEUP:
				is_set_bg = true;
				icon_bg_color = Constants.COLOR_BG_COOK_WARE;
				break;
				
			case DataShop.eCATEGORY.USEFUL_ITEM:
				is_set_bg = true;
				icon_bg_color = Constants.COLOR_BG_USEFUL_ITEM;
				break;
				
			case DataShop.eCATEGORY.OKAZU:
				is_set_bg = true;
				icon_bg_color = Constants.COLOR_BG_LUNCH_BOX;
				break;
			}
			
			if (is_set_bg == true) {
				Common.GoSetColorWidget (Common.GoFindChild(gameObject,"TransformObject/Item/IconBack/Back"), icon_bg_color, false, true);
			}
		}

		// アイテムのスプライトをセット
		if( iconSprite != null ) {
			itemSprite.spriteName = iconSprite.spriteName;
			itemSprite.atlas = iconSprite.atlas;
		} else {
			switch ((DataShop.eCATEGORY)mShopData.mCategory) {
			case DataShop.eCATEGORY.OKAZU:
				var lb_data = DataLunchBox.GetLunchBoxObjectByOpenId(mShopData.mImageId);
				if (lb_data != null) {
					globalObject.atlases.SetLunchboxSprite(itemSprite, Atlases.eLunchBoxAtlasType.ICON, lb_data.mSpData.mIconName);
				}
				break;
			
			default:
				//アイテムのスプライトをセット
				globalObject.atlases.SetItemIconSprite(itemSprite, mShopData.mImageId);
				break;
			}
		}

		//テキストフォーマット
		labeltitle.text = mShopData.mTitle;
		
		labelExplain.text = StaticDataLoader.GetShopTextDataById (mShopData.mId).text;

		Refresh ();
		
		// ポップアップ登録
		if( SceneManager.Search().IsTutorialMode () == false )
		{
			// Outside the tutorial the back button closes the popup through OnClose. In the
			// tutorial the Close collider is disabled and nothing is registered, which is why
			// OnButtonClose calls Close directly there.
			BackButtonDispatcher.Add ( OnClose );
		}
		else
		{
			Common.ComponentFindChild<Collider>(gameObject,"TransformObject/Close").enabled = false;
		}
	}
	
	protected override void Run()
	{
		base.Run ();

		switch( m_eState )
		{
		case eState.IDLE:
			break;

		// The request is sent in the Run that sees REQ, and the state moves to SERVER_WAIT right
		// after the call. Later Runs send nothing until the callback sets IDLE again.
		case eState.REQ:
			// リクエスト開始
			ConnectionPanel.PlayRequest();
			
			// 購入リクエスト送信
			ShopServer.RequestBuyShopItem( mShopData.mId, delegate(string res_str) {
				ConnectionPanel.PlayFinish();
				
				// On success, each content item id is treated as an ITEM_HAVE open condition, and
				// every shop entry it opens gets a SHOP_OPEN announcement reserved.
				if (BaseServer.IsSuccess(res_str)) {
					// お知らせに新規開放を反映する
					foreach(var content in mShopData.mContentData) {
						var announce_shops = DataShop.GetShopDataByOpenId(DataShop.eOPEN_TYPE.ITEM_HAVE, content.mContentId);
						foreach(var shop_data in announce_shops) {
							globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.SHOP_OPEN, shop_data.mId);
						}
						
						// レシピ開放の場合はレシピのお知らせ状態を更新
						var content_item = DataItem.GetItemDataById(content.mContentId);
						// For cookware contents, mEffParam1 is the cookware id. COOKWARE_ADD also
						// announces the cookware itself, and for both effects each recipe of that
						// cookware for which IsBuyRecipe is true gets a GET_RECIPE announcement.
						if (content_item.mEffect.mEffId == (int)DataItem.eEFF_TYPE.COOKWARE_ADD || content_item.mEffect.mEffId == (int)DataItem.eEFF_TYPE.COOKWARE_GRADEUP) {
							// 106 : 調理器具開放
							if (content_item.mEffect.mEffId == (int)DataItem.eEFF_TYPE.COOKWARE_ADD) {
								globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.COOK_WARE, content.mContentId);
							}
							
							var cookwareId = content_item.mEffect.mEffParam1;
							var recipes = DataRecipe.GetRecipeDatasByCookwareId(cookwareId);
							foreach(var recipe in recipes) {
								if (UserRecipe.IsBuyRecipe(recipe.mId) == true) {
									globalObject.userAnnounce.ReserveAnnounce (CacheSave.eAnnounceType.GET_RECIPE, recipe.mId);
								}
							} 
						}
					}

					// リフォームの場合は目的のアイテムを率先して作る
					if (mShopData.mCategory == (int)DataShop.eCATEGORY.REFORM) {
						// Only the first content id is kept because the loop breaks after one
						// element; an empty list leaves the request at 0.
						foreach(var content in mShopData.mContentData) {
							mRequestOpenPopupToReformItemId = content.mContentId;
							break;
						}
					}

					
					
					// With a registered callback the popup stays open unless EntryOnBuySuccess
					// asked for a close; without one it closes after every success.
					if( mOnBuySuccess != null ){
						mOnBuySuccess();
						
						// 外部から閉じられたらステートを変更する
						m_eState = eState.IDLE;
						if( mIsReqClose == true )
						{
							OnButtonClose();
							mIsReqClose = false;
						}
					}
					else{
						m_eState = eState.IDLE;
						OnButtonClose();
					}

				} else {
					// On failure the popup stays open and returns to IDLE once the error popup's
					// callback runs, so buy can be pressed again.
					PopupConnectionError.Open(PopupConnectionError.eType.OK, res_str , delegate(PopupConnectionError.eResult a, PopupConnectionError b) {
						m_eState = eState.IDLE;
					}, true);
				}
			});
			m_eState = eState.SERVER_WAIT;			
			break;
			
		case eState.SERVER_WAIT:
			break;
		
		case eState.BUY_SUCCESS_CLOSE:
			break;
		
		default:			
			Debug.LogWarning("予期せぬステートが来ました = " + m_eState);
			break;
		}
	}

	public override void Refresh() {
		base.Refresh();

		// ※システム実装について※：一応Gold, 生卵、2個以上の金卵の支払い
		if (mShopData.mPayType == (int)DataShop.ePAY_TYPE.GOLD_EGG) {
			transform.FindChild ( "TransformObject/Price/GPCoin" ).GetComponent<UISprite>().spriteName = "IconGold";
			labelPriceGold.text = GDUtillity.IntToCommaString(mShopData.mPrice);
		} else {
			labelPriceGP.text = GDUtillity.IntToCommaString(mShopData.mPrice);
		}
		labelPriceGold.gameObject.SetActive(mShopData.mPayType == (int)DataShop.ePAY_TYPE.GOLD_EGG);
		labelPriceGP.gameObject.SetActive(mShopData.mPayType == (int)DataShop.ePAY_TYPE.GP);
		
		// 購入済みかどうか
		if (DataShop.IsHaveShopItemById(mShopData.mId) == true)
		{
			shopButton.SetActive (false);
			statePurchasedObject.SetActive (true);
			statePurchasedObject.transform.FindChild("EggProcessor_State").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey("purchased_button");
			attention.gameObject.SetActive(false);
			buttonBuyGoldEgg.SetActive(false);
			
		}else{
			// 商品が購入可能かどうか
			if (DataShop.IsBuyableShopDataById(mShopData.mId) == true)
			{
				g2User.Data user = g2User.GetUserData();
				
				var is_pay = false;
				// Affordability compares the price with the total GP or with the user's gold eggs.
				// Any other pay type leaves is_pay false, which gives the unaffordable layout.
				switch (mShopData.mPayType)
				{
					case (int)DataShop.ePAY_TYPE.GP:
						is_pay = (globalObject.cacheSave.GetNowTotalGP () >= mShopData.mPrice);
						break;
						
					case (int)DataShop.ePAY_TYPE.GOLD_EGG:
						is_pay = (user.mGoldEgg >= mShopData.mPrice);
						break;
				}
				
				UIButton cButton = shopButton.GetComponent<UIButton>();
				cButton.onClick.Add( new EventDelegate( OnClickBuyButton ) );
				
				Purchasable( is_pay );
			}
			else
			{
				shopButton.SetActive (false);
				stateLockObject.SetActive(true);
				itemSprite.GetComponent<UISprite>().color = new Color(0.3f, 0.3f, 0.3f);
				Purchasable ( false, false );
				labelCondition.text = StaticDataLoader.GetShopTextDataById (mShopData.mId).lock_text;
			}
		}
	}
	
	/// <summary>
	/// 購入可能かどうか
	/// </summary>
	private void Purchasable( bool flag, bool is_open = true )
	{
		// 開放条件は満たしていないとき
		if (is_open == false)
		{
			shopButton.GetComponent<Collider>().enabled = false;
			shopButton.GetComponent<UISprite>().color = Color.gray;
			attention.gameObject.SetActive(false);
			buttonBuyGoldEgg.SetActive(false);
			Common.GoSetActive ( Common.GoFindChild( itemSprite.gameObject, "Lock" ), true );
			
		}
		else
		{
			Common.GoSetActive ( Common.GoFindChild( itemSprite.gameObject, "Lock" ), false );
			// Affordable: the button is enabled and white. Unaffordable: the button stays visible
			// but disabled, except for GOLD_EGG prices, where it is hidden and the gold egg
			// purchase button is shown with a GoldEggAttention badge.
			if (flag == true) {
				shopButton.GetComponent<Collider>().enabled = true;
				shopButton.GetComponent<UISprite>().color = Color.white;
				itemSprite.color = Color.white;
				attention.gameObject.SetActive(false);
				buttonBuyGoldEgg.SetActive(false);
				shopButton.gameObject.SetActive(true);
			} else {
				shopButton.GetComponent<Collider>().enabled = false;
				shopButton.GetComponent<UISprite>().color = Color.gray;
				itemSprite.color = Color.gray;
				attention.gameObject.SetActive(true);
				switch (mShopData.mPayType) {
				case (int)DataShop.ePAY_TYPE.GP:
					attention.spriteName = "GPAttention";
					buttonBuyGoldEgg.SetActive(false);
					shopButton.gameObject.SetActive(true);
					break;
					
				case (int)DataShop.ePAY_TYPE.GOLD_EGG:
					attention.spriteName = "GoldEggAttention";
					buttonBuyGoldEgg.SetActive(true);
					shopButton.gameObject.SetActive(false);
					break;
				}
				attention.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// 新たにOnBuySuccess呼び出しを登録
	/// </summary>
	public void EntryOnBuySuccess( OnBuySuccess on_buy_success, bool is_req_close = false)
	{
		mOnBuySuccess = on_buy_success;
		mIsReqClose = is_req_close;
	}

	/**
	 * 購入ボタンを押したとき
	 */
	public void OnClickBuyButton()
	{
		// Presses are ignored while a request is pending or once the popup state is CLOSE; the
		// request itself starts on the next Run.
		if( m_eState != eState.IDLE || popupState == ePopupState.CLOSE  )
		{
			return;
		}
		
		m_eState = eState.REQ;
	}

	// 金卵かうぼたん送信
	public void OnClickButtonBuyGoldEgg() {
		var purchasePopupObj = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance();
		var purchasePopupSc = purchasePopupObj.GetComponent<PopupPurchase>();
		// Passes this popup's Refresh, by name, as the purchase popup's delegate, so it can re-run
		// the price and affordability checks.
		purchasePopupSc.Init(null, new EventDelegate(this, "Refresh"));
	}
	
	/**
	 * 閉じるボタン
	 */
	public void OnButtonClose()
	{
		
		// In tutorial mode no back handler was registered, so the popup closes itself. Otherwise
		// the close goes through BackButtonDispatcher, where Init registered OnClose.
		if (SceneManager.Search().IsTutorialMode () == true )
		{
			Close ();
			return;
		}
		
		// ポップアップ削除登録
		BackButtonDispatcher.PopAndExecute ();
	}

	/**
	 * ポップアップの外部から閉じるボタンを押された場合の処理
	 * (selfの判定が行われないため)
	 */
	public void OnClose()
	{
		if( SceneManager.Search().IsTutorialMode () == true )
		{
			return;
		}
		
		// 購入処理中は閉じれない
		if( m_eState != eState.IDLE )
		{
			// While the state is not IDLE, OnClose registers itself again and leaves the popup
			// open, so it cannot close during a purchase.
			BackButtonDispatcher.Add ( OnClose );
			return;
		}
		
		m_eState = eState.BUY_SUCCESS_CLOSE;
		Close();
	}
	
	public override void Close()
	{
		base.Close();
	}

	/**
	 * ポップアップが閉じて破棄されるとき 
	 */
	public override void DestroySelf()
	{
		base.DestroySelf ();
		
		// ショップマネージャーのステートを元に戻す
		GameObject shop_manager = GameObject.Find ( "ShopManager" );
		// ShopManager is found by object name. When it is absent, only the HOME announcements are
		// checked, and only if a Home object exists.
		if( shop_manager != null )
		{
			var script = shop_manager.GetComponent<ShopManager>();
			// Undoes the OPEN_POP set by ButtonShopItem.OnClick, so list items take clicks again.
			script.SetState( ShopManager.eState.IDLE );
			// チュートリアルの最初じゃなかったら
			if( SceneManager.Search().IsTutorialMode () == false )
			{
				if( globalObject.userAnnounce.CheckPopupAnnounce( UserAnnounce.eAnnouncePlace.SHOP ) == true )
				{
					script.CheckNewIcon();
				}

				// The reform id saved after a successful REFORM purchase is passed on once and
				// then cleared; it is not passed on in tutorial mode.
				if( mRequestOpenPopupToReformItemId != 0 ) {
					script.RequestOpenPopupToReform( mRequestOpenPopupToReformItemId );
					mRequestOpenPopupToReformItemId = 0;
				}
			}
		}
		else {
			GameObject home = GameObject.Find("Home");
			if (home) {
				globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
			}
		}
		
		// A null parent means the popup was opened without a list button, so no list refresh is
		// requested.
		if( mParentShopItem != null )
		{
			mParentShopItem.RefreshShopList( mShopData );
		}
	}
}
