/*
 * Confirmation popup shown before a single gacha draw at one chosen price type. Init takes the
 * manager's current course; Refresh writes that type's price onto its button; Purchasable then
 * checks the player's balance. Purchasable either enables the button or replaces it with a
 * shortcut to the gold-egg shop. Confirming passes the draw to GachaManager.GachaExecute and
 * closes through the back-button dispatcher, and the registered Close then notifies the manager.
 * When the shop popup opened from here closes, this popup reappears and the balance is checked
 * again.
 */
using UnityEngine;

public class PopupExecuteGacha : PopupController 
{
	public delegate void OnBuySuccess();


	/// <summary>
	/// OnClickBuyButton acts only in IDLE, which Refresh sets.
	/// </summary>
	enum eState
	{
		IDLE = 0,
		REQ,
		REQ_WAIT,
		USER_DATA_REQ,
		USER_DATA_REQ_WAIT,
	};

	private eState m_eState;

	private GameObject mExecuteButtonGold = null;
	private GameObject mExecuteButtonGP = null;
	private GameObject mExecuteButtonRepetition = null;
	private GameObject mCloseButton = null;
	private UILabel mLabelRepetitionNum = null;
	private UILabel mLabelNotEnough = null;
	private GameObject mButtonBuyGoldEgg = null;
	private GameObject mExecuteButtonTicket = null;
	private UILabel mNameLabel = null;

	private GachaTypes.GachaCourseInfo mInfo;
	private GachaTypes.eGachaPriceType mPriceType;
	private GachaManager mManager; 

	/// <summary>
	/// Each lazy property finds its child by a fixed hierarchy path the first time it is read, then
	/// caches it. If a prefab child is renamed, FindChild finds nothing and the .gameObject access
	/// throws.
	/// </summary>
	GameObject executeButtonGold
	{
		get
		{
			if(mExecuteButtonGold == null)
			{
				mExecuteButtonGold = transform.FindChild("TransformObject/Purchaseable/ButtonGoldPurchase").gameObject;
			}
			return mExecuteButtonGold;
		}
	}

	GameObject executeButtonGP
	{
		get
		{
			if(mExecuteButtonGP == null)
			{
				mExecuteButtonGP = transform.FindChild("TransformObject/Purchaseable/ButtonGPPurchase").gameObject;
			}
			return mExecuteButtonGP;
		}
	}

	GameObject executeButtonRepetition
	{
		get
		{
			if(mExecuteButtonRepetition == null)
			{
				mExecuteButtonRepetition = transform.FindChild("TransformObject/Purchaseable/ButtonRepetitionPurchase").gameObject;
			}
			return mExecuteButtonRepetition;
		}
	}

	GameObject closeButton
	{
		get
		{
			if(mCloseButton == null)
			{
				mCloseButton = transform.FindChild("TransformObject/Close").gameObject;
			}
			return mCloseButton;
		}
	}

	UILabel labelRepetitionNum
	{
		get
		{
			if(mLabelRepetitionNum == null)
			{
				// Found under the repetition button, so it also depends on that button's path.
				mLabelRepetitionNum = executeButtonRepetition.transform.FindChild("PonValue").GetComponent<UILabel>();
			}
			return mLabelRepetitionNum;
		}
	}

	UILabel labelNotEnough
	{
		get
		{
			if(mLabelNotEnough == null)
			{
				mLabelNotEnough = transform.FindChild("TransformObject/Purchaseable/LabelNotEnough").GetComponent<UILabel>();
			}
			return mLabelNotEnough;
		}
	}

	protected GameObject buttonBuyGoldEgg
	{
		get
		{
			if(mButtonBuyGoldEgg == null)
			{
				mButtonBuyGoldEgg = transform.FindChild("TransformObject/ButtonBuyGoldEgg").gameObject;
			}
			return mButtonBuyGoldEgg;
		}
	}

	GameObject executeButtonTicket
	{
		get
		{
			if(mExecuteButtonTicket == null)
			{
				mExecuteButtonTicket = transform.FindChild("TransformObject/Purchaseable/ButtonTicket").gameObject;
			}

			return mExecuteButtonTicket;
		}
	}

	protected UILabel nameLabel
	{
		get
		{
			if (mNameLabel == null)
			{
				mNameLabel = transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>();
			}
			return mNameLabel;
		}
	}

	/// <summary>
	/// Refresh must run before Purchasable. Refresh activates the price button and resets the
	/// state, and Purchasable may then hide that button again when the balance is too low.
	/// </summary>
	public void Init(GachaManager manager, GachaTypes.eGachaPriceType priceType)
	{
		mManager = manager;
		mInfo = manager.GetCurrentCourse();
		mPriceType = priceType;

		Refresh();
		Purchasable();
		
		BackButtonDispatcher.Add(Close);
	}

	private void Purchasable()
	{
		bool purchaseble = false;
		// The GP button is the fallback. For a type with no case below, such as FREE, purchaseble
		// stays false and name stays empty. The GP button is then disabled, greyed, hidden and
		// replaced by the gold-egg button.
		GameObject button = executeButtonGP;

		string name = string.Empty;
	
		switch(mPriceType)
		{
		case GachaTypes.eGachaPriceType.GP:
			purchaseble = globalObject.cacheSave.GetNowTotalGP() >= mInfo.price_gp;
			button = executeButtonGP;
			if (purchaseble)
			{
				name = StaticDataLoader.GetCommonTextByKey("gacha_execute_gp_title");
			}
			else
			{
				name = StaticDataLoader.GetCommonTextByKey("gacha_execute_no_gp_title");
			}
			break;
		case GachaTypes.eGachaPriceType.GOLD:
			// Gold and repetition both compare against the gold egg count. For example, 300 eggs
			// against a price_repetition of 500 is not purchasable.
			purchaseble = g2User.GetUserData().mGoldEgg >= mInfo.price_gold_egg;
			button = executeButtonGold;
			if (purchaseble)
			{
				name = StaticDataLoader.GetCommonTextByKey("gacha_execute_gold_title");
			}
			else
			{
				name = StaticDataLoader.GetCommonTextByKey("gacha_execute_no_gold_title");
			}
			break;
		case GachaTypes.eGachaPriceType.REPETITION:
			purchaseble = g2User.GetUserData().mGoldEgg >= mInfo.price_repetition;
			button = executeButtonRepetition;
			if (purchaseble)
			{
				name = StaticDataLoader.GetCommonTextByKey("gacha_execute_gold_title");
			}
			else
			{
				name = StaticDataLoader.GetCommonTextByKey("gacha_execute_no_gold_title");
			}
			break;
		case GachaTypes.eGachaPriceType.TICKET:
			// Uses the course's ticket_rest from the server response. With zero tickets the title
			// label is left empty.
			purchaseble = mInfo.ticket_rest > 0;
			button = executeButtonTicket;
			if (purchaseble)
			{
				name = StaticDataLoader.GetCommonTextByKey("gacha_execute_ticket_title");
			}
			break;
		}

		nameLabel.text = name;
		if (purchaseble)
		{
			button.GetComponent<Collider>().enabled = true;
			button.GetComponent<UISprite>().color = Color.white;
			buttonBuyGoldEgg.SetActive(false);
			button.SetActive(true);
		}
		else
		{
			button.GetComponent<Collider>().enabled = false;
			button.GetComponent<UISprite>().color = Color.gray;
		
			// When GP runs short, the greyed GP button stays visible and no shop link appears.
			// Every other type hides its button and shows the gold-egg purchase button instead.
			switch(mPriceType)
			{
			case GachaTypes.eGachaPriceType.GP:
				buttonBuyGoldEgg.SetActive(false);
				executeButtonGP.gameObject.SetActive(true);
				break;
			default:
				buttonBuyGoldEgg.SetActive(true);
				button.SetActive(false);
				break;
			}

		}
	}


	/// <summary>
	/// Taps are ignored unless the state is IDLE and the popup is not in its CLOSE state.
	/// </summary>
	public void OnClickBuyButton()
	{
		if(m_eState != eState.IDLE)
		{
			return;
		}
		if(popupState == PopupController.ePopupState.CLOSE)
		{
			return;
		}
		mManager.GachaExecute(mPriceType);
		// Closes through BackButtonDispatcher.PopAndExecute rather than calling Close directly,
		// matching the Close entry that Init registered.
		OnClickClose();
	}

	
	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	public override void Close()
	{
		base.Close();

		// The manager is notified after the base close has run.
		mManager.ClosePopup();
	}

	public override void Refresh()
	{
		base.Refresh();

		switch (mPriceType)
		{
		case GachaTypes.eGachaPriceType.GP:
			Common.ComponentFindChild<UILabel>(executeButtonGP, "Label").text = GDUtillity.IntToCommaString(mInfo.price_gp);
			executeButtonGP.gameObject.SetActive(true);
			break;
		case GachaTypes.eGachaPriceType.GOLD:
			Common.ComponentFindChild<UILabel>(executeButtonGold, "Label").text = GDUtillity.IntToCommaString(mInfo.price_gold_egg);
			executeButtonGold.gameObject.SetActive(true);
			break;
		case GachaTypes.eGachaPriceType.TICKET:
			// The ticket button shows fixed text; its icon comes from ticket_id.
			Common.ComponentFindChild<UILabel>(executeButtonTicket, "Label").text = "チケット";
			UISprite sprite =Common.ComponentFindChild<UISprite>(executeButtonTicket, "Ticket");
			globalObject.atlases.SetItemIconSprite(sprite, mInfo.ticket_id);
			sprite.MakePixelPerfect();
			executeButtonTicket.gameObject.SetActive(true);
			break;
		case GachaTypes.eGachaPriceType.REPETITION:
			Common.ComponentFindChild<UILabel>(executeButtonRepetition, "Label").text = GDUtillity.IntToCommaString(mInfo.price_repetition);
			labelRepetitionNum.text = mInfo.repetition_num.ToString();
			executeButtonRepetition.gameObject.SetActive(true);
			break;
		}
		m_eState = eState.IDLE;
	}
	
	/// <summary>
	/// Hides this popup instead of closing it, so PurchaseClose can show it again. NGUI binds the
	/// callback by method name, so renaming PurchaseClose silently breaks it.
	/// </summary>
	public void OnClickButtonBuyGoldEgg()
	{
		gameObject.SetActive(false);
	
		GameObject popupObject = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance();
		EventDelegate callback = new EventDelegate(this, "PurchaseClose");
		PopupPurchase popup = popupObject.GetComponent<PopupPurchase>();
		popup.Init(null, callback);
	}

	private void PurchaseClose()
	{
		// Only Purchasable runs again, so a gold-egg balance raised in the shop can re-enable the
		// button. The prices are not redrawn.
		gameObject.SetActive(true);

		Purchasable();
	}
}
