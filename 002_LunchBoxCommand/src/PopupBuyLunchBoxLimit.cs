/*
 * Popup that offers to buy the next lunch-box limit extension from the shop. Init picks the first
 * LUNCHBOX_LIMIT_OPEN entry whose item the user does not own, fills the labels with the current
 * and raised limits, and Reflesh checks the player's GP or gold eggs against the price to enable
 * or disable buying. A purchase runs PurchaseRequest, then FinishRequest, and m_eState blocks
 * repeat requests in between. Closing goes through the back-button stack to OnBackButton, which
 * waits for the header to finish updating. A player short of gold eggs can open the purchase popup
 * and comes back through PurchaseClose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupBuyLunchBoxLimit : PopupController {
	/// <summary>
	/// OnPurchaseButton acts only in IDLE; PurchaseRequest sets REQ_WAIT, and FinishRequest or a
	/// CLOSE choice sets it back.
	/// </summary>
	[SerializeField]
	private eState m_eState = eState.IDLE;

	/// <summary>
	/// Set once closing starts, so the close and purchase handlers ignore any later taps.
	/// </summary>
	[SerializeField]
	private bool m_isClose = false;

	/// <summary>
	/// Result of the last price check; Reflesh and PurchaseClose recompute it.
	/// </summary>
	[SerializeField]
	private bool m_isBuyable = false;

	private DataShop.Data mShopData;
	private UISprite mIconSprite;
	/// <summary>
	/// Child lookups are cached on first access; if a path is missing from the prefab, GetComponent
	/// is called on null and throws.
	/// </summary>
	public UISprite iconSprite {
		get {
			if(mIconSprite == null) {
				mIconSprite = transform.FindChild("TransformObject/Item").GetComponent<UISprite>();
			}
			return mIconSprite;
		}
	}

	private UIButton mPurchaseButton;
	public UIButton purchaseButton {
		get {
			if(mPurchaseButton == null) {
				mPurchaseButton = transform.FindChild("TransformObject/Purchaseable/ButtonPurchase").GetComponent<UIButton>();
			}
			return mPurchaseButton;
		}
	}

	private UISprite mAttention;
	protected UISprite attention {
		get {
			if(mAttention == null) {
				mAttention = transform.FindChild("TransformObject/Attention").GetComponent<UISprite>();
			}
			return mAttention;
		}
	}

	private GameObject mButtonBuyGoldEgg;
	protected GameObject buttonBuyGoldEgg {
		get {
			if(mButtonBuyGoldEgg == null) {
				mButtonBuyGoldEgg = transform.FindChild("TransformObject/ButtonBuyGoldEgg").gameObject;
			}
			return mButtonBuyGoldEgg;
		}
	}

	/// <summary>
	/// When flag is true the purchase button is enabled. Otherwise the button and icon turn grey
	/// and the attention sprite is shown. For gold-egg payment, the purchase button is also swapped
	/// for the buy-gold-egg button.
	/// </summary>
	private void Purchasable(bool flag, bool isGold) {
		if(flag) {
			purchaseButton.GetComponent<Collider>().enabled = true;
			purchaseButton.GetComponent<UISprite>().color = Color.white;
			iconSprite.color = Color.white;
			attention.gameObject.SetActive(false);
			buttonBuyGoldEgg.SetActive(false);
			purchaseButton.gameObject.SetActive(true);
		} else {
			purchaseButton.GetComponent<Collider>().enabled = false;
			purchaseButton.GetComponent<UISprite>().color = Color.gray;
			iconSprite.color = Color.gray;
			attention.gameObject.SetActive(true);
			if(!isGold) {
				attention.spriteName = "GPAttention";
				buttonBuyGoldEgg.SetActive(false);
				purchaseButton.gameObject.SetActive(true);
			} else {
				attention.spriteName = "GoldEggAttention";
				buttonBuyGoldEgg.SetActive(true);
				purchaseButton.gameObject.SetActive(false);
			}
			// Resizes the sprite to the native size of the newly set sprite name.
			attention.MakePixelPerfect();
		}
	}

	//--------------------------------------
	// メッセージ
	//--------------------------------------
	public void Init(bool isBentoMaxWarning) {
		List<DataShop.Data> datas = DataShop.GetShopDatas(DataShop.eCATEGORY.LUNCHBOX_LIMIT_OPEN);

		// Takes the first entry in list order whose first content item the user lacks; for
		// example, if entries one and two are owned, entry three is offered.
		foreach(DataShop.Data data in datas) {
			if(UserItem.IsHave(data.mContentData[0].mContentId)) {
				continue;
			}
			mShopData = data;
			break;
		}

		// When every extension is owned, the popup closes at once and the rest of setup is
		// skipped.
		if(mShopData == null) {
			Close();
			return;
		}

		string subTitle = StaticDataLoader.GetCommonTextByKey("lunchbox_unlock_limit_subtitle");
		string explain = StaticDataLoader.GetCommonTextByKey("lunchbox_unlock_limit_explain");

		DataItem.Data dataItem = DataItem.GetItemDataById(mShopData.mContentData[0].mContentId);
		int lMaxPrev = g2User.GetUserData().mLunchBoxLimit;
		// For example, a current limit of 10 and mEffParam1 of 5 give 15; the subtitle is
		// formatted with 10 and 15, and the explanation with 15.
		int lMaxNext = lMaxPrev + dataItem.mEffect.mEffParam1;

		SetTitleLabel(StaticDataLoader.GetCommonTextByKey(isBentoMaxWarning ? "lunchbox_limit_error" : "lunchbox_unlock_limit_title"));
		SetSubTitleLabel(string.Format(subTitle, lMaxPrev, lMaxNext));
		SetExplainLabel(string.Format(explain, lMaxNext));

		Reflesh();

		HeaderAccessor.headerUIObject.SetActive(true);
		// The close paths call PopAndExecute on this entry, which ends in OnBackButton.
		BackButtonDispatcher.Add(OnBackButton, false);
		m_isClose = false;
	}

	public IEnumerator Coroutine() {
		yield return null;

		//	ヘッダー更新待ち
		bool isUpdate = false;
		// Waits while the header is updating; the extra 0.05 s wait happens only if an update was
		// seen.
		while(HeaderAccessor.header.IsUpdating()) {
			isUpdate = true;
			yield return null;
		}
		if(isUpdate) {	//	保険
			yield return new WaitForSeconds(0.05f);
		}

		Close();
		// Hides the header after closing, undoing the SetActive(true) in Init.
		HeaderAccessor.headerUIObject.SetActive(false);
	}

	public void OnButtonClose() {
		if(m_isClose) {	return;	}
		BackButtonDispatcher.PopAndExecute();
	}

	public void OnBackButton() {
		if(m_isClose) { return; }
		m_isClose = true;

		StartCoroutine(Coroutine());
	}

	public void OnPurchaseButton() {
		// Returns while the primary mouse button is reported as held.
		if(Input.GetMouseButton(0))	{	return;	}
		if(m_isClose)	{ return;	}
		if(m_eState != eState.IDLE)	{ return;	}
		if (!m_isBuyable)			{ return;	}

		PurchaseRequest();
	}

	public void PurchaseRequest() {
		m_eState = eState.REQ_WAIT;
		ConnectionPanel.PlayRequest();
		ShopServer.RequestBuyShopItem(mShopData.mId, FinishRequest);
	}

	public void FinishRequest(string res_str) {
		ConnectionPanel.PlayFinish();
		m_eState = eState.IDLE;

		// On success, the header is refreshed, the popup closes through the back-button stack and
		// the lunch box UI is refreshed. On failure, an error popup offers retry or close and
		// reports the choice to OnChoice.
		if(BaseServer.IsSuccess(res_str)) {
			HeaderAccessor.header.UpdateHeader();
			BackButtonDispatcher.PopAndExecute();

			//ランチボックスUI更新
			LunchBoxManager.GetInstance().Refresh();
		}
		else {
			PopupConnectionError.Open(
				PopupConnectionError.eType.RETRY_CLOSE,
				res_str,
				OnChoice, true);
		}
	}

	public void OnChoice(PopupConnectionError.eResult result, PopupConnectionError pce) {
		switch(result) {
			case PopupConnectionError.eResult.RETRY:
				PurchaseRequest();
				break;
			case PopupConnectionError.eResult.CLOSE:
				m_eState = eState.IDLE;
				break;
		}
	}

	/// <summary>
	/// Uses the same comparison as Reflesh but leaves the labels alone; an unknown pay type counts
	/// as not buyable.
	/// </summary>
	private bool IsBuyable() {
		switch(mShopData.mPayType) {
			case (int)DataShop.ePAY_TYPE.GP:
				return globalObject.cacheSave.GetNowTotalGP() >= mShopData.mPrice;
			case (int)DataShop.ePAY_TYPE.GOLD_EGG:
				return g2User.GetUserData().mGoldEgg >= mShopData.mPrice;
		}
		return false;
	}

	private void SetGPLabel(int gp) {
		// A price of zero or less returns early, so the price label and coin stay hidden.
		string gp_str = "――";
		if(gp > 0) {
			gp_str = GDUtillity.IntToCommaString(gp);
		}
		else {
			return;
		}

		UILabel label = transform.FindChild("TransformObject/Price/LabelGP").GetComponent<UILabel>();
		Transform gpCoin = transform.FindChild("TransformObject/Price/GPCoin");
		gpCoin.gameObject.SetActive(true);
		label.gameObject.SetActive(true);
		label.text = gp_str;
	}

	private void SetGoldLabel(int gold) {
		string gold_str = "――";
		if(gold > 0) {
			gold_str = GDUtillity.IntToCommaString(gold);
		}
		else {
			return;
		}

		UILabel label = transform.FindChild("TransformObject/Price/LabelGold").GetComponent<UILabel>();
		Transform goldEgg = transform.FindChild("TransformObject/Price/GoldEgg");
		goldEgg.gameObject.SetActive(true);
		label.gameObject.SetActive(true);
		label.text = gold_str;
	}

	private void SetTitleLabel(string title) {
		UILabel label = transform.FindChild("TransformObject/TitleLabel").GetComponent<UILabel>();
		label.text = title;
	}

	private void SetSubTitleLabel(string message) {
		UILabel label = transform.FindChild("TransformObject/SubTitleLabel").GetComponent<UILabel>();
		label.text = message;
	}
	private void SetExplainLabel(string explain) {
		UILabel label = transform.FindChild("TransformObject/Purchaseable/LabelExplain").GetComponent<UILabel>();
		label.text = explain;
	}

	public void OnClickButtonBuyGoldEgg() {
		gameObject.SetActive(false);
		// Hides this popup while the purchase popup is open. The EventDelegate calls PurchaseClose
		// by name to show it again, so that method's name must stay the same.
		GameObject obj = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance();
		EventDelegate ev = new EventDelegate(this, "PurchaseClose");
		obj.GetComponent<PopupPurchase>().Init(null, ev);
	}

	private void Reflesh() {
		bool isGold = false;
		switch(mShopData.mPayType) {
			case (int)DataShop.ePAY_TYPE.GP:
				SetGPLabel(mShopData.mPrice);
				// For example, a price of 500 with 480 GP gives false, and a price of 500 with 500
				// GP gives true.
				m_isBuyable = mShopData.mPrice <= globalObject.cacheSave.GetNowTotalGP();
				break;
			case (int)DataShop.ePAY_TYPE.GOLD_EGG:
				SetGoldLabel(mShopData.mPrice);
				m_isBuyable = mShopData.mPrice <= g2User.GetUserData().mGoldEgg;
				isGold = true;
				break;
		}

		// An unknown pay type leaves m_isBuyable unchanged and isGold false.
		Purchasable(m_isBuyable, isGold);
	}

	private void PurchaseClose() {
		gameObject.SetActive(true);

		m_isBuyable = IsBuyable();
		Purchasable(m_isBuyable, mShopData.mPayType == (int)DataShop.ePAY_TYPE.GOLD_EGG);
	}

	private enum eState {
		IDLE,
		REQ,
		REQ_WAIT,
		USER_DATA_REQ,
		USER_DATA_REQ_WAIT,
	}
}
