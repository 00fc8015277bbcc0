/*
 * One shop row for buying lunchbox save slots. Init fills the price, frame, image and title from a
 * shop entry, and a click opens the buy-item popup. A successful purchase shows a result popup and
 * refreshes the parent slot popup.
 */
using UnityEngine;

public class ButtonBuyLunchboxSlotItem : GMonoBehaviour
{
	DataShop.Data shop_data;
	PopupBuyLunchBoxSlotSave mParent;
	PopupBuyItem mPopupBuyItem = null;

	public void Init(DataShop.Data _shop_data, PopupBuyLunchBoxSlotSave parent)
	{
		mParent = parent;
		shop_data = _shop_data;
		transform.localScale = Vector3.one;
		// The zero-padded priority makes names sort in priority order, e.g. priority 7 gives
		// 00_007, which comes before 12 as 00_012.
		this.name = "00_" + shop_data.mPriority.ToString("D3");

		transform.FindChild("Frame/LabelGp").GetComponent<UILabel>().text = GDUtillity.IntToCommaString(shop_data.mPrice);
		if (shop_data.mPayType == (int)DataShop.ePAY_TYPE.GOLD_EGG)
		{
			transform.FindChild("Frame").GetComponent<UISprite>().spriteName = "Item_FrameGold";
		}

		UISprite sprite = transform.FindChild("Frame/ItemImage").GetComponent<UISprite>();
        globalObject.atlases.SetItemIconSprite(sprite, shop_data.mImageId);
		sprite.MakePixelPerfect();
		transform.FindChild("Frame/Name").GetComponent<UILabel>().text = shop_data.mTitle;
	}

	public void OnClickButton()
	{
		PopupBuyItem ResourcePrefab = Resources.Load<PopupBuyItem>("Panels/BuyPopup_Item");
		GameObject popup = ResourcePrefab.GetComponent<PopupBuyItem>().OpenByChildAndGetInstance();
		mPopupBuyItem = popup.GetComponent<PopupBuyItem>();
		mPopupBuyItem.Init(shop_data, transform.FindChild("Frame/ItemImage").GetComponent<UISprite>(),null);

		// OnBuySuccess runs when the popup reports a completed purchase; OnClose later relies on
		// the mPopupBuyItem set here.
		mPopupBuyItem.EntryOnBuySuccess(OnBuySuccess,false);
	}

	private string GetText(string key)
	{
		return StaticDataLoader.GetCommonTextByKey(key);
	}

	private void OnClose()
	{
		mParent.OnClickBackButton();
		mPopupBuyItem.OnButtonClose();
	}

	public void OnBuySuccess()
	{
		// The text is formatted with the count of the first content entry. The parent is refreshed
		// right away, before the player closes this popup.
		PopupCommon.Open(PopupCommon.eType.CLOSE,
			GetText("popup_lunchbox_buy_slot_success_title"),
			string.Format(GetText("popup_lunchbox_buy_slot_success_text"), shop_data.mContentData[0].mContentNum),
			OnClose
			);

		mParent.Reflesh();
	}
}
