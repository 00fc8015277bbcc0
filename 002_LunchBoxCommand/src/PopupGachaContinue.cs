/*
 * Popup shown after a draw, offering another draw at the same price type. Init shows only the
 * button for the manager's last price type and fills it from the current course. Continuing runs
 * the optional callback, closes, then calls GachaManager.GachaContinue. Cancelling, by button or
 * through the back-button stack, runs the callback, closes, then calls FinishPerformance.
 */
using UnityEngine;

public class PopupGachaContinue : PopupController 
{
	public delegate void OnClose();

	private GachaManager mManager;

	private OnClose mOnClose;
	
	public void Init(GachaManager manager, OnClose onClose)
	{
		mManager = manager;
		mOnClose = onClose;
		UILabel label_title = transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
		label_title.text = StaticDataLoader.GetCommonTextByKey("gacha_continue_title");

		// Falling through every price check means the last draw was free; that branch fills in the
		// remaining free count and activates its button.
		if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.GOLD)
		{
			Transform buttonGold = transform.FindChild("TransformObject/Base/ButtonGold");
			// "{0:#,0}" groups thousands: 12000 shows as "12,000", and 0 shows as "0".
			buttonGold.FindChild("Sprite/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", manager.GetCurrentCourse().price_gold_egg); 
			buttonGold.gameObject.SetActive(true);
		}
		else if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.GP)
		{
			Transform buttonGP = transform.FindChild("TransformObject/Base/ButtonGP");
			buttonGP.FindChild("Sprite/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", manager.GetCurrentCourse().price_gp);
			buttonGP.FindChild("Sprite/GpRest").GetComponent<UILabel>().text 
				= string.Format(StaticDataLoader.GetCommonTextByKey("gacha_gp_rest"), manager.GetCurrentCourse().gp_rest); 
			buttonGP.gameObject.SetActive(true);
		}
		else if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.REPETITION)
		{
			Transform buttonRepetition = transform.FindChild("TransformObject/Base/ButtonRepetition");
			buttonRepetition.FindChild("Label").GetComponent<UILabel>().text = 
				string.Format("{0:#,0}", manager.GetCurrentCourse().price_repetition);
			buttonRepetition.FindChild("PonValue").GetComponent<UILabel>().text = manager.GetCurrentCourse().repetition_num.ToString(); 
			buttonRepetition.gameObject.SetActive(true);
		}
		else if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.TICKET)
		{
			Transform buttonTicket = transform.FindChild("TransformObject/Base/ButtonTicket");
			buttonTicket.FindChild("TicketRest/Value").GetComponent<UILabel>().text 
				= string.Format(StaticDataLoader.GetCommonTextByKey("gacha_ticket_rest"), manager.GetCurrentCourse().ticket_rest.ToString());
			UISprite sprite = buttonTicket.FindChild("ParentTicket/Ticket").GetComponent<UISprite>();
			// An id of 0 or the default -1 leaves the sprite as it is in the prefab.
			if( manager.GetCurrentCourse().ticket_id > 0)
			{
				globalObject.atlases.SetItemIconSprite(sprite, manager.GetCurrentCourse().ticket_id);
				sprite.MakePixelPerfect();
			}
			buttonTicket.gameObject.SetActive(true);
		}
		else
		{
			Transform buttonFree = transform.FindChild("TransformObject/Base/ButtonFree");
			buttonFree.FindChild("Sprite/Label").GetComponent<UILabel>().text 
					= string.Format(StaticDataLoader.GetCommonTextByKey("gacha_free_rest"), manager.GetCurrentCourse().free_num); 
			buttonFree.gameObject.SetActive(true);

		}

		// Cancel is registered here, so OnClickCancel's PopAndExecute reaches it.
		BackButtonDispatcher.Add(Cancel);

		HeaderAccessor.headerObject.SetActive(true);
		HeaderAccessor.headerUIObject.SetActive(true);
		HeaderAccessor.footerObject.SetActive(true);
		
	}
	

	/// <summary>
	/// Acts only while the popup is IDLE.
	/// </summary>
	public void OnClickContinue()
	{
		if (popupState != PopupController.ePopupState.IDLE)
		{
			return;
		}

		// Uses Pop rather than PopAndExecute. This removes the Cancel entry registered in Init
		// without running it, because the continue path runs instead.
		BackButtonDispatcher.Pop();
		if (mOnClose != null)
		{
			mOnClose();
		}
		Close();
		// The manager is asked to continue only after this popup has closed.
		mManager.GachaContinue();
    }

	private void Cancel()
	{
		if (mOnClose != null)
		{
			mOnClose();
		}
		Close();
		mManager.FinishPerformance();
    }
    

	public void OnClickCancel()
	{
		if (popupState != PopupController.ePopupState.IDLE)
		{
			return;
		}
		// Runs Cancel through the dispatcher, so the back-button stack entry is removed at the
		// same time.
		BackButtonDispatcher.PopAndExecute();
	}
}
