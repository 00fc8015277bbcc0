/*
 * Drives the shop screen, switching between a category index and a scrolling grid of item buttons
 * built from shop or trade data. Init wires each category tab to this manager, shows the index and
 * may open a category stored earlier through the static SetAdvanceState. ChangeTab calls
 * CreateList, which clears the grid, instantiates one button for each entry valid at the current
 * time and hides the index; for item categories a pushed back handler, ChangeCategoryList, returns
 * to the index. The PURCHASE category opens a popup instead and sets the state to OPEN_POP, which
 * blocks ChangeTab until SetState resets it. Update does nothing until Init has run, then shows a
 * queued reform prompt once no announcement is showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ショップマネージャー
/// </summary>
public class ShopManager : GMonoBehaviour
{
	// GameObject名
	private const string GO_INDEX_PARENT			= "ShopIndex/ShopIndexList";
	/// <summary>
	/// Child paths below this object, and Init and SetActiveParentObject find the tab objects
	/// through them.
	/// </summary>
	private const string GO_NAME_PURCHASE			= "ShopIndex/ShopIndexList/Purchase";
	private const string GO_NAME_COOKITEM			= "ShopIndex/ShopIndexList/CookItem";
	private const string GO_NAME_USEFUL_ITEM		= "ShopIndex/ShopIndexList/UsefulItem"; 
	private const string GO_NAME_REFORM				= "ShopIndex/ShopIndexList/Reform";
	private const string GO_NAME_COOK_GRADEUP		= "ShopIndex/ShopIndexList/CookGradeUp";
	private const string GO_NAME_OKAZU				= "ShopIndex/ShopIndexList/Okazu";
	private const string GO_NAME_ITEM_CHANGE		= "ShopIndex/ShopIndexList/ItemChange";
	private const string GO_NAME_ITEM_CHANGE_NOT_OPEN = "ShopIndex/ShopIndexList/ItemChangeNotOpen";

	// Prefab名
	private const string PREFAB_NAME_POPUP_PURCHASE		= "Panels/PopupPurchase";
	/// <summary>
	/// Resources paths, and if a button prefab is missing CreateList returns false and the index
	/// stays shown.
	/// </summary>
	private const string PREFAB_NAME_BUTTON_SHOP_ITEM	= "Scenes/Shop/ButtonShopItem";
	private const string PREFAB_NAME_BUTTON_TRADE		= "Scenes/Shop/ButtonItemTrade";

	/// <summary>
	/// CATEGORY_LIST shows the tab index and ITEM_LIST shows the grid for mCurrentCategory, and
	/// ChangeTab acts only in CATEGORY_LIST.
	/// </summary>
	public enum eDisplayType
	{
		CATEGORY_LIST,
		ITEM_LIST,
	}

	public enum eState
	{
		IDLE,
		OPEN_POP,
	}
	/// <summary>
	/// OPEN_POP is set while the purchase popup is open, and ChangeTab returns at once until
	/// SetState brings it back to IDLE.
	/// </summary>
	private eState m_eState = new eState();
	
	[SerializeField]
	private eDisplayType			m_eDispType = new eDisplayType();
	[SerializeField]
	private DataShop.eCATEGORY		mCurrentCategory;

	private UIScrollView			mScrollView;
	private UIGrid					mGrid;
	/// <summary>
	/// Static, so it outlives this instance: SetAdvanceState stores a category, and the next Init
	/// that is not in tutorial mode opens it and then resets it to UNKNOWN.
	/// </summary>
	private static DataShop.eCATEGORY mAdvanceCategory = new DataShop.eCATEGORY();

	private bool isInitialized = false;

	/// <summary>
	/// Item id queued by RequestOpenPopupToReform, where 0 means nothing is pending, and Update
	/// clears it after handling.
	/// </summary>
	private int mOpenPopupToReformItemId;
	
	public static DataShop.eCATEGORY GetAdvanceCategory()
	{
		return mAdvanceCategory;
	}
	
	public PopupBuyItem mPopupBuyItem;
	public PopupItemTrade mPopupItemTrade;


	/// <summary>
	/// 現在のショップアイコンアトラス
	/// </summary>
	private List<UIAtlas> mShopIconAtlasses;
	private List<UIAtlas> shopIconAtlasses
	{
		get
		{
			if (this.mShopIconAtlasses == null)
			{
				// AssetBundleのアトラス
				List<s_ab_atlases.Record> abAtlases = StaticDataLoader.GetABAtlasNamesById(Atlases.eAssetBundleAtlas.AB_ATLAS_ID_SHOP_ICON);
				List<UIAtlas> _shopIconAtlasses = Atlases.LoadAtlases(abAtlases);
				abAtlases = null;
				// Resourcesのアトラス
				UIAtlas[]	atlases	= Resources.LoadAll<UIAtlas>("Atlas/Shop");
				_shopIconAtlasses.AddRange(atlases);
				this.mShopIconAtlasses = _shopIconAtlasses;
			}
			return this.mShopIconAtlasses;
		}
	}

	#region Unity標準

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// スクロールビュー
		string	list_path		= "ShopList/Panel(03)List";
		// Both are found relative to this object, and CreateList and ResetPostion need them, so
		// Init must run before any tab is opened.
		mScrollView				= Common.ComponentFindChild<UIScrollView>( gameObject, list_path );
		mGrid					= Common.ComponentFindChild<UIGrid>( gameObject, list_path + "/Grid" );

		// カテゴリボタン
		Common.ComponentFindChild<ButtonShopTab>( this.gameObject, GO_NAME_PURCHASE ).Init			( this, DataShop.eCATEGORY.PURCHASE );
		Common.ComponentFindChild<ButtonShopTab>( this.gameObject, GO_NAME_COOKITEM ).Init			( this, DataShop.eCATEGORY.COOK_ITEM );
		Common.ComponentFindChild<ButtonShopTab>( this.gameObject, GO_NAME_USEFUL_ITEM ).Init		( this, DataShop.eCATEGORY.USEFUL_ITEM );
		Common.ComponentFindChild<ButtonShopTab>( this.gameObject, GO_NAME_REFORM ).Init			( this, DataShop.eCATEGORY.REFORM );
		Common.ComponentFindChild<ButtonShopTab>( this.gameObject, GO_NAME_COOK_GRADEUP ).Init		( this, DataShop.eCATEGORY.COOK_GRADEUP );
		Common.ComponentFindChild<ButtonShopTab>( this.gameObject, GO_NAME_OKAZU ).Init				( this, DataShop.eCATEGORY.OKAZU );
		Common.ComponentFindChild<ButtonShopTab>( this.gameObject, GO_NAME_ITEM_CHANGE ).Init		( this, DataShop.eCATEGORY.ITEM_CHANGE );
		// Starts with the index shown and ShopList hidden, and the tabs already hidden or shown
		// from the current data.
		SetActiveParentObject(true);

		// Cleared before the preset category is applied; in tutorial mode the preset is skipped
		// and kept, so a later Init can still open it.
		mCurrentCategory = DataShop.eCATEGORY.UNKNOWN;

		if( mAdvanceCategory != DataShop.eCATEGORY.UNKNOWN	//拡張カテゴリ設定済み
		&&  SceneManager.Search().IsTutorialMode() == false )
		{
			ChangeTab(mAdvanceCategory);
			mAdvanceCategory = DataShop.eCATEGORY.UNKNOWN;
		}

		/* reviewで課金機能を消したかったのでハードコーディング */
		if( DataPurchase.GetPurchaseDatas().Count <= 0 )
		{
			// ボタンを削除
			GameObject	btnObj			= Common.GoFindChild(this.gameObject, "ShopIndex/ShopIndexList/Purchase/Button");
			// With no purchase data, the purchase button loses its collider so taps no longer
			// reach it, is tinted to 0.3 grey, and shows a disabled text in its place.
			btnObj.GetComponent<BoxCollider>().enabled		= false;
			btnObj.GetComponent<UISprite>().color			= new Color(0.3f, 0.3f, 0.3f);

			// テキスト
			GameObject	textObj			= Common.GoFindChild(this.gameObject, "ShopIndex/ShopIndexList/Purchase/TxtDisable");
			textObj.GetComponent<UILabel>().text	= StaticDataLoader.GetCommonTextByKey("purchase_disable");
			textObj.SetActive(true);
		}

		// isInitialized is set last, so Update does nothing until all lookups above have finished.
		mOpenPopupToReformItemId = 0;

		isInitialized = true;
	}

	public void CheckNewIcon()
	{

	}

	/// <summary>
	/// Only stores the id, and the popup itself appears from Update on a later frame.
	/// </summary>
	public void RequestOpenPopupToReform(int item_id)
	{
		mOpenPopupToReformItemId = item_id;
	}

	void Update()
	{
		if (!isInitialized) {
			return;
		}

		TutorialTrigger();

		// The id stays pending while an announcement is showing, and it is cleared even when the
		// item lookup returns null, so an unknown id is dropped and not retried.
		if (mOpenPopupToReformItemId != 0 && !globalObject.userAnnounce.IsAnnounce()) {

			DataItem.Data itemData = DataItem.GetItemDataById(mOpenPopupToReformItemId);
			if (itemData != null) {
				// A YES_NO popup whose first callback changes scene to Reform with animation, and
				// whose second callback is null.
				PopupCommon.Open(
					PopupCommon.eType.YES_NO,
					StaticDataLoader.GetCommonTextByKey("popup_reforme_bought_title"), 
					string.Format(StaticDataLoader.GetCommonTextByKey("popup_reforme_bought_text"), itemData.mName),
					(() => {
						SceneManager.Search().ChangeSceneWithAnimation("Reform");
					}),
					null
				);
			}

			mOpenPopupToReformItemId = 0;
		}

	}
	
	private void TutorialTrigger()
	{
	}
	#endregion

	public DataShop.eCATEGORY GetCurrentCategory()
	{
		return mCurrentCategory;
	}

	/// <summary>
	/// カテゴリー変更
	/// 基本押されたら
	/// カテゴリー切り替え
	/// </summary>
	public void ChangeTab(DataShop.eCATEGORY category)
	{
		// 演出中は弾く
		if (m_eState != eState.IDLE) return;

		switch( m_eDispType )
		{
		case eDisplayType.CATEGORY_LIST:
			// On success it switches to ITEM_LIST and records the category. On failure, from empty
			// data or a missing prefab, the display type stays CATEGORY_LIST and the index stays
			// visible.
			if( CreateList( category ) )
			{
				// 切り替え
				m_eDispType = eDisplayType.ITEM_LIST;
				mCurrentCategory = category;
				switch( category )
				{
				case DataShop.eCATEGORY.COOK_ITEM:
				case DataShop.eCATEGORY.USEFUL_ITEM:
				case DataShop.eCATEGORY.COOK_GRADEUP:
				case DataShop.eCATEGORY.OKAZU:
				case DataShop.eCATEGORY.REFORM:
				case DataShop.eCATEGORY.ITEM_CHANGE:
					// Back then runs ChangeCategoryList, which returns from the list to the index.
					BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( ChangeCategoryList ), false );
					break;
				// Purchase opens a popup and not a list, so no back handler is pushed here.
				case DataShop.eCATEGORY.PURCHASE:
					break;
				default:
					Debug.LogError( "そんなカテゴリはない. : " + category );
					break;
				}
			}
			// Runs whether or not the list was built.
			if (globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.SHOP)) {
				CheckNewIcon();
			}
			break;
		default:
			Debug.LogError( "存在しない表示タイプが着ました eDisplayType : " + m_eDispType ); 
			break;
		}
	}
	
	/// <summary>
	/// リスト再構成
	/// </summary>
	public void RefreshList(){
		// Rebuilds for the current category without changing the display type; with PURCHASE this
		// opens the purchase popup again, and with UNKNOWN it only clears the grid and logs an
		// error.
		CreateList( mCurrentCategory );
	}
	
	/// <summary>
	/// カテゴリーリスト作成
	/// </summary>
	private bool CreateList( DataShop.eCATEGORY category )
	{
		// Old buttons are removed first, even when the method then returns false, so a failed
		// switch leaves an empty grid behind the index.
		Common.GoKillChild( mGrid.gameObject );
		switch( category )
		{
		case DataShop.eCATEGORY.COOK_ITEM:
		case DataShop.eCATEGORY.USEFUL_ITEM:
		case DataShop.eCATEGORY.COOK_GRADEUP:
		case DataShop.eCATEGORY.OKAZU:
		case DataShop.eCATEGORY.REFORM:
			List<DataShop.Data> data = DataShop.GetShopDatas( category );
			if( data.Count == 0 ){
				return false;
			}
			// Sorts by mPriority in ascending order, so priorities 3, 1 and 2 become 1, 2 and 3.
			data.Sort( ( DataShop.Data a , DataShop.Data b) => { return a.mPriority - b.mPriority; }  );
			// 初期
			GameObject button_prefab = Resources.Load<GameObject>(PREFAB_NAME_BUTTON_SHOP_ITEM);
			if( !button_prefab )
			{
				return false;
			}
			
			foreach( DataShop.Data ds in data )
			{
				// A date of 0 means no bound; otherwise an entry shows only when from < now < to,
				// so an entry that starts or ends exactly now is skipped.
				if( ds.mFromDate != 0 &&
				   	Common.GetDateTime(ds.mFromDate) >= GameCtrl.GetNowDateTime() ){
					continue;
				}
				
				if( ds.mToDate != 0 &&
				   	Common.GetDateTime(ds.mToDate) <= GameCtrl.GetNowDateTime() ){
					continue;
				}
				
				GameObject button		= GameObject.Instantiate( button_prefab ) as GameObject;
				// Parented to the grid so that Reposition lays it out, and the scroll view is
				// reset afterwards by ResetPostion.
				button.transform.parent	= mGrid.transform;
				button.GetComponent<ButtonShopItem>().Init( ds , this );
			}
			// Hides the index and shows ShopList.
			SetActiveParentObject(false);
			mGrid.Reposition();
			StartCoroutine(ResetPostion());
			break;
		case DataShop.eCATEGORY.PURCHASE:
			// Still returns true, so ChangeTab marks ITEM_LIST with PURCHASE as the current
			// category.
			GameObject popupObject = Resources.Load<PopupController>(PREFAB_NAME_POPUP_PURCHASE).OpenByChildAndGetInstance();
			popupObject.GetComponent<PopupPurchase>().Init(this, null);
			m_eState = eState.OPEN_POP;
			break;
		case DataShop.eCATEGORY.ITEM_CHANGE:
			Debug.Log("アイテム交換所");

			List<DataTrade.Data> tradeData = DataTrade.GetTradeDatas();
			if (tradeData.Count == 0) {
				return false;
			}
			//// 初期
			GameObject button_trade = Resources.Load<GameObject>(PREFAB_NAME_BUTTON_TRADE);
			if (!button_trade) {
				return false;
			}

			foreach (DataTrade.Data ts in tradeData) {
				if (ts.mFromDate != 0 &&
					Common.GetDateTime(ts.mFromDate) >= GameCtrl.GetNowDateTime()) {
					continue;
				}

				if (ts.mToDate != 0 &&
					Common.GetDateTime(ts.mToDate) <= GameCtrl.GetNowDateTime()) {
					continue;
				}

				GameObject button = GameObject.Instantiate(button_trade) as GameObject;
				button.transform.parent = mGrid.transform;
				// The third argument is true only for a unique trade whose contents the user
				// already holds, as IsHaveTradeItemUnique reports.
				button.GetComponent<ButtonItemTrade>().Init(ts, this, ts.mIsUnique && IsHaveTradeItemUnique(ts));
			}
			SetActiveParentObject(false);
			mGrid.Reposition();
			StartCoroutine(ResetPostion());
			break;
		default:
			Debug.LogError( "そんなカテゴリはない. : " + category );
			break;
		}
		// Also reached from the default case, so an unknown category counts as success.
		return true;
	}
	
	/// <summary>
	/// Back handler: from a list it returns to the index without resetting the index scroll, and
	/// from the index it boots the home scene.
	/// </summary>
	public void ChangeCategoryList()
	{
		switch( m_eDispType )
		{
		case eDisplayType.ITEM_LIST:
			m_eDispType = eDisplayType.CATEGORY_LIST;
			SetActiveParentObject( true, false );
			break;
		case eDisplayType.CATEGORY_LIST:
			SceneHome.Boot();
			break;
		}
	}
	
	/// <summary>
	/// ショップアイテムの状態更新
	/// </summary>
	/// <param name="purchased">アイテムがセットされたショップアイテム. nullの場合は、全アイテムを更新</param>
	public void RefreshShopChild( DataShop.Data purchased )
	{
		// アイテムリスト以外は無効（初期化時など）
		if (m_eDispType != eDisplayType.ITEM_LIST) {
			return;
		}
		
		// 子がいない
		if (mGrid.transform.childCount <= 0) {
			return;
		}
		
		// Each child gets the same purchased entry, and a child without a ButtonShopItem component
		// is skipped.
		for (int i = 0; i < mGrid.transform.childCount; ++i) {
			ButtonShopItem child = mGrid.transform.GetChild (i).GetComponent<ButtonShopItem>();
			
			// itemがない（初期化時など）
			if (child == null) {
				continue;
			}
			
			child.SetShopDataState (purchased);
		}
	}
	
	/// <summary>
	/// 子オブジェクトの表示、非表示の設定
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	private void SetActiveParentObject(bool enable, bool is_reposition = true)
	{
		// The index and the list never show together, because ShopIndex takes enable and ShopList
		// takes the opposite.
		Common.GoFindChild( this.gameObject, "ShopIndex" ).SetActive( enable );
		if (enable) {
			//カテゴリによってボタンを消す処理
			for (int i = 2; i <= 6; i++) { //ShopIndexの数だけ
				List<DataShop.Data> data = DataShop.GetShopDatas( (DataShop.eCATEGORY)i );
				bool isHaveData = !(data.Count == 0);
				switch( (DataShop.eCATEGORY)i )
				{
					case DataShop.eCATEGORY.COOK_ITEM:
						Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_NAME_COOKITEM), isHaveData );
						break;
					case DataShop.eCATEGORY.USEFUL_ITEM:
						Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_NAME_USEFUL_ITEM), isHaveData );
						break;
					case DataShop.eCATEGORY.COOK_GRADEUP:
						Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_NAME_COOK_GRADEUP), isHaveData );
						break;
					case DataShop.eCATEGORY.OKAZU:
						Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_NAME_OKAZU), isHaveData );
						break;
					case DataShop.eCATEGORY.REFORM:
						Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_NAME_REFORM), isHaveData );
						break;
				}
			}
			// The trade tab opens once the user owns the item whose effect type is
			// OPEN_ITEM_TRADE, and exactly one of the open and locked trade objects is shown.
			DataItem.Data itemData = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.OPEN_ITEM_TRADE);
			bool isOpenItemTrade = false;

			if(itemData != null && UserItem.IsHave( itemData.mId ) ){
				isOpenItemTrade = true;
			}


			Common.GoSetActive(Common.GoFindChild(this.gameObject, GO_NAME_ITEM_CHANGE), isOpenItemTrade);
			Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_NAME_ITEM_CHANGE_NOT_OPEN), !isOpenItemTrade );

			GameObject parent_obj = Common.GoFindChild( this.gameObject, GO_INDEX_PARENT );
			// Re-lays the index grid after tabs were hidden or shown, and skips the scroll reset
			// when is_reposition is false, as it is when ChangeCategoryList returns from a list.
			Common.GoGridReset( parent_obj );
			if(is_reposition)
				Common.GoScrollViewReset( parent_obj );
		}


		Common.GoFindChild( this.gameObject, "ShopList" ).SetActive( !enable );
	}


	/// <summary>
	/// 交換所が解放されてないけど押された時のポップアップ
	/// </summary>
	public void OnClickItemChangeNotOpen()
	{
		PopupCommon.Open( PopupCommon.eType.CLOSE
		, StaticDataLoader.GetCommonTextByKey("popup_item_trade_not_open_title")
		, StaticDataLoader.GetCommonTextByKey("popup_item_trade_not_open_text")
		, null
		, null
		);
	}

	/// <summary>
	/// ユニークな交換品を持っているかの判定
	/// </summary>
	/// <param name="trade_data"></param>
	private bool IsHaveTradeItemUnique( DataTrade.Data trade_data )
	{
		// Returns true at the first content the user already owns, checking items, eggs, cookware
		// and recipes by id. Other content types are ignored, and an empty content list gives
		// false.
		foreach (DataTrade.Data.ContentData data in trade_data.mContentData) {
			switch (data.mContentType) {
				case (int)UserPresent.eCONTENT_TYPE.ITEM:
					if (UserItem.IsHave (data.mContentId))
						return true;
					break;
				case (int)UserPresent.eCONTENT_TYPE.GUDETAMA:
					if (UserEgg.GetEggDataById (data.mContentId) != null)
						return true;
					break;
				case (int)UserPresent.eCONTENT_TYPE.COOKWARE:
					if (UserCookware.GetUserCookWareDataById (data.mContentId) != null)
						return true;
					break;
				case (int)UserPresent.eCONTENT_TYPE.RECIPE:
					if (UserRecipe.GetUserRecipeDataById (data.mContentId) != null)
						return true;
					break;
			}
		}
		return false;

	}


	#region State Methods

	/// <summary>
	/// 演出中かどうか
	/// </summary>
	public eState GetStete(){
		return m_eState;
	}
	/// <summary>
	/// Defaults to IDLE, so a bare SetState() unblocks ChangeTab after the purchase popup.
	/// </summary>
	public void SetState( eState new_state = eState.IDLE ){
		m_eState = new_state;
	}

	public static void SetAdvanceState( DataShop.eCATEGORY category )
	{
		// Read and cleared by the next Init that is not in tutorial mode.
		mAdvanceCategory = category;
	}
	/// <summary>
	/// Resets the scroll position after a 0.01 s wait, which places it after the Reposition call in
	/// CreateList.
	/// </summary>
	private IEnumerator ResetPostion(){
		yield return new WaitForSeconds( 0.01f );
		mScrollView.ResetPosition();
	}
	#endregion
}
