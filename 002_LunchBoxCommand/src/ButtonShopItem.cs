/*
 * A shop list entry that Init fills from one DataShop.Data with a name, price, pay-type
 * background, icon and title. SetShopDataState then derives the owned count, the purchased mark,
 * the buyable lock and the New badge. OnClick opens the buy popup only while the ShopManager is
 * IDLE, and sets the manager to OPEN_POP first. The popup later calls RefreshShopList on this item
 * so the manager can update its children. The New badge is read from and written to
 * globalObject.cacheSave.
 */
using UnityEngine;

public class ButtonShopItem : GMonoBehaviour {

	private GameObject mNewIcon;

	protected GameObject newIcon {
		get {
			if( mNewIcon == null )
				mNewIcon = transform.FindChild ( "NewIcon" ).gameObject;
			return mNewIcon;
		}
	}

	private UILabel mGpLabel;
	protected UILabel gpLabel {
		get {
			if( mGpLabel == null )
				mGpLabel = transform.FindChild ( "LabelGp" ).GetComponent<UILabel>();
			return mGpLabel;
		}
	}

	private UILabel mHaveCount;
	protected UILabel haveCount {
		get {
			if( mHaveCount == null )
				mHaveCount = transform.FindChild ( "ItemCount/Label" ).GetComponent<UILabel>();
			return mHaveCount;
		}
	}

	private ShopManager mShopManager = null;
	private DataShop.Data mShopData = null;
	private UISprite mObjSprite;
	private Animator mPurchasedAnim;
	private GameObject mPurchasedIcon;
	private bool mIsBuyable;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public virtual void Init( DataShop.Data shop_data, ShopManager manager )
	{
		mShopData = shop_data;
		mShopManager = manager;

		// Builds the object name from the category enum name and a three-digit id, e.g. category
		// OKAZU with id 7 becomes "OKAZU_007"; SetIconColor later adds a prefix to it.
		gameObject.name = ( DataShop.eCATEGORY ) mShopData.mCategory + "_" + mShopData.mId.ToString("D3");
		
		transform.FindChild ( "LabelGp" ).GetComponent<UILabel>().text = GDUtillity.IntToCommaString(mShopData.mPrice);
		// Only the background matching the pay type is shown; a pay type other than GP or GOLD_EGG
		// hides both.
		Common.GoSetActive( Common.GoFindChild( gameObject, "GPBack" ), mShopData.mPayType == (int)DataShop.ePAY_TYPE.GP );
		Common.GoSetActive( Common.GoFindChild( gameObject, "GoldBack" ), mShopData.mPayType == (int)DataShop.ePAY_TYPE.GOLD_EGG );
		
		// アイテムのスプライトをセット
		if( mShopData.mCategory == (int)DataShop.eCATEGORY.REFORM )
		{
			// Reform items use the separate ReformImage sprite and get no category background
			// colour. mObjSprite points at whichever image is active, and the purchased icon and
			// lock lookups later hang off it.
			Common.GoFindChild( gameObject, "ItemImage" ).SetActive( false );
			Common.GoFindChild( gameObject, "ReformImage" ).SetActive( true );
			mObjSprite = Common.ComponentFindChild<UISprite>( gameObject, "ReformImage");
		}
		else
		{
			Common.GoFindChild( gameObject, "ItemImage" ).SetActive( true );
			Common.GoFindChild( gameObject, "ReformImage" ).SetActive( false );
			mObjSprite = Common.ComponentFindChild<UISprite>( gameObject, "ItemImage");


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
				Common.GoSetColorWidget (Common.GoFindChild(gameObject,"ItemImage/IconBack/Back"), icon_bg_color, false, true);
			}
		}

		switch ((DataShop.eCATEGORY)mShopData.mCategory)
		{
			case DataShop.eCATEGORY.OKAZU:
				// OKAZU entries use mImageId as a lunch box open id; if no lunch box matches, the
				// sprite is left as it was.
				var lb_data = DataLunchBox.GetLunchBoxObjectByOpenId(mShopData.mImageId);
				if (lb_data != null) {
					globalObject.atlases.SetLunchboxSprite(mObjSprite, Atlases.eLunchBoxAtlasType.ICON, lb_data.mSpData.mIconName);
				}
				break;
			
			default:
				globalObject.atlases.SetItemIconSprite ( mObjSprite, mShopData.mImageId );
				break;
		}
		
		if (mShopData.mCategory == (int)DataShop.eCATEGORY.CUTLERY_ITEM)
		{
			Common.GoFindChild( gameObject,"ItemImage/Back" ).SetActive(false);
		}

		Common.ComponentFindChild<UILabel>(gameObject,"Name").text = mShopData.mTitle;

		mPurchasedIcon = Common.GoFindChild( mObjSprite.gameObject, "PurchasedIcon" );
		mPurchasedAnim = Common.ComponentFindChild<Animator> ( mObjSprite.gameObject, "PurchasedIcon/Icon/Sprite" );

		SetShopDataState();
	}

	public virtual void OnClick()
	{
		// During the tutorial, clicks on locked items are ignored.
		if( SceneManager.Search ().IsTutorialMode () == true )
		{
			if( mIsBuyable == false )
				return;
		}

		// ポップアップが開かれている or 表示中はボタン入力を無視する
		if (mShopManager.GetStete() != ShopManager.eState.IDLE)
		{
			return;
		}
		
		// ポップアップが開いている場合も弾く
		if ( SceneManager.Search ().sceneRoot.IsOpenPopup() == true )
		{
			return;
		}
		
		// OPEN_POP blocks clicks on other items until PopupBuyItem.DestroySelf sets the manager
		// back to IDLE.
		mShopManager.SetState (ShopManager.eState.OPEN_POP);
		PushNewIcon ();
		
		var popupObj = Resources.Load<PopupController> ("Panels/BuyPopup_Item").OpenByChildAndGetInstance();
		PopupBuyItem popupScript = popupObj.GetComponent<PopupBuyItem>();
		// Passing mObjSprite lets the popup copy this icon's sprite name and atlas. Passing this
		// lets it call RefreshShopList when it is destroyed.
		popupScript.Init(mShopData, mObjSprite, this);
		mShopManager.mPopupBuyItem = popupScript;
	}

	/**
	 * 購入判定を更新する
	 */
	public void SetShopDataState( DataShop.Data shop_data = null )
	{
		// The owned count is shown only for USEFUL_ITEM and CUTLERY_ITEM entries with at most one
		// content, using the first content's item id.
		if( mShopData.mContentData.Count <= 1 && ( mShopData.mCategory == (int) DataShop.eCATEGORY.USEFUL_ITEM || mShopData.mCategory == (int) DataShop.eCATEGORY.CUTLERY_ITEM ) )
		{
			haveCount.transform.parent.gameObject.SetActive( true );
			haveCount.text = UserItem.GetItemHaveCountById ( mShopData.mContentData[0].mContentId ).ToString();
		}
		else
		{
			haveCount.transform.parent.gameObject.SetActive ( false );
		}
		
		var is_have = DataShop.IsHaveShopItemById ( mShopData.mId );
		var last_have = mPurchasedIcon.activeSelf;
		mPurchasedIcon.SetActive( is_have );
		
		// The animation plays only for the item named by shop_data, and only on the change from
		// not owned to owned; other entries just toggle the icon.
		if ((   shop_data != null )
				&&  ( shop_data.mId == mShopData.mId   )
				&&  ( last_have == false               )
				&&  ( is_have   == true                ))
		{
			mPurchasedAnim.Play ("PurchasedIcon");
		}
		
		// mIsBuyable must be set before SetIconColor, which reads it; OnClick also uses it in
		// tutorial mode.
		mIsBuyable = DataShop.IsBuyableShopData ( mShopData );
		
		SetIconColor ();
		
		SetNewIcon ();
	}

	/**
	 * アイコンカラーを更新
	 */
	public void SetIconColor()
	{
		// Locked items show the Lock child under the icon and get the name prefix "01_non_", and
		// buyable ones get "00_able_", e.g. "OKAZU_007" becomes "00_able_OKAZU_007".
		if( !mIsBuyable)
		{
			Common.GoFindChild( mObjSprite.gameObject, "Lock" ).SetActive( true );
			name = "01_non_"+name;
		}
		else
		{
			Common.GoFindChild( mObjSprite.gameObject, "Lock" ).SetActive( false );
			name = "00_able_"+name;
		}
	}

	// 更新を行うカテゴリかどうか

	private bool isNewDispCategory() {
		switch ((DataShop.eCATEGORY)mShopData.mCategory) {
		case DataShop.eCATEGORY.COOK_ITEM:
		case DataShop.eCATEGORY.COOK_GRADEUP:
		case DataShop.eCATEGORY.REFORM:
			return true;

		default:
			return false;
		}
	}

	public void SetNewIcon() {
		bool is_dispNew = false;
		// The New badge is shown only for COOK_ITEM, COOK_GRADEUP and REFORM entries that are not
		// owned, are buyable and are not yet marked read in cacheSave.
		if (isNewDispCategory () == true &&										// 対象カテゴリか
		    DataShop.IsHaveShopItemById(mShopData.mId) == false && 		// すでに購入済みか
		    DataShop.IsBuyableShopData(mShopData) == true) {				// かえるか
			is_dispNew = globalObject.cacheSave.IsNewShopRead (mShopData.mId) == false;
		}
		newIcon.SetActive (is_dispNew);
	}
	
	protected void PushNewIcon() {
		bool is_Update = false;
		if (isNewDispCategory () == true &&										// 対象カテゴリか
		    DataShop.IsHaveShopItemById(mShopData.mId) == false && 		// すでに購入済みか
		    DataShop.IsBuyableShopData(mShopData) == true) {				// かえるか
			// The local save is requested, and the badge hidden and recounted, only when
			// SetNewShopRead returns true.
			is_Update = globalObject.cacheSave.SetNewShopRead (mShopData.mId);
			if( is_Update == true ) {
				globalObject.cacheSave.ReqSaveLocal ();
			}
        } 
		if( is_Update == true ) {
			newIcon.SetActive( false );
			RefreshNewIcon();
		}
	}

	/**
	 * ショップの商品リスト更新
	 */
	public void RefreshShopList( DataShop.Data purchased )
	{
		// PopupBuyItem.DestroySelf calls this with the data it showed.
		mShopManager.RefreshShopChild ( purchased );
	}

	/**
	 * Newアイコン表示を更新
	 */
	protected virtual void RefreshNewIcon()
	{
		mShopManager.CheckNewIcon();
	}
}
