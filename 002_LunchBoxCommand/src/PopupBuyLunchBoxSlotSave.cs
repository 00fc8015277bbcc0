/*
 * Popup that lists shop entries for extra lunch-box save slots. Init adds one button to the scroll
 * grid for each LUNCHBOX_SAVE_SLOT entry whose slot count fits the remaining room, and passes this
 * popup to each button. Reflesh asks the parent slot list to redraw. Closing hides the header
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupBuyLunchBoxSlotSave : PopupController {
	List<UIAtlas> mShopIconAtlasses;
	/// <summary>
	/// Built once and then cached: the asset-bundle atlases for shop icons, followed by the atlases
	/// loaded from Resources at "Atlas/Shop".
	/// </summary>
	List<UIAtlas> shopIconAtlasses {
		get {
			if(mShopIconAtlasses == null) {
				var asset_bundle_atlases = StaticDataLoader.GetABAtlasNamesById(Atlases.eAssetBundleAtlas.AB_ATLAS_ID_SHOP_ICON);
				List<UIAtlas> ab_atlasses = Atlases.LoadAtlases(asset_bundle_atlases);
				asset_bundle_atlases = null;
				
				UIAtlas[] atlases = Resources.LoadAll<UIAtlas>("Atlas/Shop");
				ab_atlasses.AddRange(atlases);

				mShopIconAtlasses = ab_atlasses;
			}
			return mShopIconAtlasses;
		}
	}

	public void Init(int curr_slot_num, int max_slot_num, PopupLunchBoxSlotSaveList parent) {
		mParent = parent;
		HeaderAccessor.headerUIObject.SetActive(true);

		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelTitle").text = StaticDataLoader.GetCommonTextByKey("popup_lunchbox_buy_slot_title");

		GameObject template_b = Resources.Load("Scenes/LunchBox/ButtonBuyLunchboxSlotItem") as GameObject;

		//ここから購入できるランチボックス用のスロットを生成する
		UIPanel scroll = Common.ComponentFindChild<UIPanel>(gameObject, "TransformObject/ScrollView");
		// Sets the scroll panel one depth above this popup's panel so the list draws on top of it.
		scroll.depth = GetComponent<UIPanel>().depth + 1;

		GameObject grid = Common.GoFindChild(gameObject, "TransformObject/ScrollView/Grid");
		
		//ランチボックスの増設枠可能な数
		int lunchbox_slot_num = max_slot_num - curr_slot_num;

		List<DataShop.Data> datas = DataShop.GetShopDatas(DataShop.eCATEGORY.LUNCHBOX_SAVE_SLOT);
		foreach(DataShop.Data data in datas) {
			// For example, a max of 10 with 8 owned leaves room for 2, so an entry selling 3 slots
			// is skipped while entries selling 1 or 2 are shown.
			if(lunchbox_slot_num < data.mContentData[0].mContentNum) {
				continue;
			}
			GameObject obj = Object.Instantiate(template_b);
			ButtonBuyLunchboxSlotItem item = obj.GetComponent<ButtonBuyLunchboxSlotItem>();
			item.Init(data, this);

			Common.GoSetParent(obj, grid);
		}

		BackButtonDispatcher.Add(OnBackButton, false);
	}

	private PopupLunchBoxSlotSaveList mParent;

	public void OnClickBackButton() {
		if(popupState != PopupController.ePopupState.IDLE) { return; }
		BackButtonDispatcher.PopAndExecute();
	}
	public void OnBackButton() {
		HeaderAccessor.headerUIObject.SetActive(false);
		Close();
	}

	/* ----------------------------- */
	/* 再情報の読み込み */
	/* ----------------------------- */
	public void Reflesh() {
		// Needs Init to have run first, so that mParent is set.
		mParent.UpdateSlotData();
	}

	private enum eState {
		IDLE,
		REQ,
		REQ_WAIT,
		USER_DATA_REQ,
		USER_DATA_REQ_WAIT,
		CLOSE,
	}
}
