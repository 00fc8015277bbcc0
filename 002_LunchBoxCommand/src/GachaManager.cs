/*
 * Runs the gacha screen as a state machine held in mGachaState and advanced both by Update and by
 * server and popup callbacks. Once the global object is ready, Update requests the course list.
 * Every request method stores its parameters in mRequestParams for a possible retry, sets
 * SERVER_WAIT, and routes the reply to FinishRequest. FinishRequest dispatches on
 * GachaServer.RequestType to a handler that reads the parsed data and picks the next state. Click
 * handlers act only in IDLE and open confirm, detail, purchase or ad popups, which call back into
 * the public methods. Child UI objects are looked up by hierarchy path on first use and then
 * cached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Most members read or write mGachaState, so a change to one transition usually affects which
/// clicks and callbacks are accepted elsewhere.
/// </summary>
public class GachaManager : GMonoBehaviour
{
	/// <summary>
	/// Update only acts on INIT, COURSE_INIT and SWITCH_COURSE. The other states are set by
	/// handlers and callbacks and act as waits. Every click handler proceeds only from IDLE.
	/// </summary>
	private enum eGachaState
	{
		INVALID,
		INIT,
		IDLE,
		EXECUTE,
		COURSE_INIT,
		POPUP_EXECUTE,
		RETRY,
		OPEN_DETAIL,
		PERFORMANCE,
		SERVER_WAIT,
		SWITCH_COURSE,
		ADVERTISING,
		MAINTENANCE,
		FINISH
	}

	/// <summary>
	/// Serialized so the current state can be inspected in the editor. It starts at INIT, which
	/// Update turns into a course request once the global object is initialized.
	/// </summary>
	[SerializeField]
	private eGachaState mGachaState = eGachaState.INIT;

	/// <summary>
	/// Total time for a course rotation, divided by the course count for each step. With 4 courses,
	/// each step passes 2 / 4 = 0.5 to SetTarget.
	/// </summary>
	private static readonly float GACHA_COURSE_ROTATE_SEC = 2f;

	/// <summary>
	/// Built by RequestExecute just before an EXECUTE request and set back to null once
	/// GetExecuteData or GetRetryData has handled a result.
	/// </summary>
	private UserGacha.GachaLog mRequestLog;

	private GachaTypes.GachaInfoData mGachaInfo;

	private UIGrid mGridButtons;

	private UILabel mLabelPriceGoldEgg;

	private UIButton mButtonPriceGoldEgg;

	private UILabel mLabelPriceGP;

	private UILabel mLabelGPRest;

	private UIButton mButtonPriceGP;

	private UILabel mLabelTicketRest;

	private UISprite mTicketSprite;

	private UIButton mButtonTicket;

	private UIButton mButtonRepetition;

	private UILabel mLabelFree;

	private UIButton mButtonFree;

	private UILabel mLabelGachaInfo;

	private UILabel mLabelGachaName;

	private UILabel mLabelRepetitionN;

	private UILabel mLabelRepetitionPrice;

	private GameObject mObjectGachaInfo;

	private GameObject mObjectButtonDetail;

	private GameObject mObjectGacha;

	private GameObject mObjectGachaBlinder;

	private GachaCourseSelect mGachaCourseSelect;

	/// <summary>
	/// Price type of the most recent execute request. GetExecuteData uses it to decide which
	/// remaining-count field to decrement, and GachaContinue repeats a draw with it.
	/// </summary>
	private GachaTypes.eGachaPriceType mPriceType = GachaTypes.eGachaPriceType.FREE;

	private GameObject mButtonArrowLeft;

	private GameObject mButtonArrowRight;

	private List<UIAtlas> mGachaItemAtlases;

	private GachaButtonSkip mGachaButtonSkip;

	private ButtonTapjoyOfferWall mButtonTapjoyOfferWall;

	/// <summary>
	/// Parameters of the request in flight, kept so RetryRequest can resend exactly the same
	/// request. Cleared on success and when the user gives up.
	/// </summary>
	private CWww.Param[] mRequestParams;

	/// <summary>
	/// Each lazy getter finds its child by a path relative to this object on first access and
	/// caches it. Because the check uses Unity's overloaded ==, a destroyed cached object is looked
	/// up again. The paths must match the prefab hierarchy exactly, including their spelling.
	/// </summary>
	private UIGrid gridButtons
	{
		get
		{
			if (mGridButtons == null)
			{
				mGridButtons = Common.ComponentFindChild<UIGrid>(base.gameObject, "Buttons/Grid");
			}
			return mGridButtons;
		}
	}

	private UILabel labelPriceGoldEgg
	{
		get
		{
			if (mLabelPriceGoldEgg == null)
			{
				mLabelPriceGoldEgg = Common.ComponentFindChild<UILabel>(base.gameObject, "Buttons/Grid/02_ButtonGold/Label");
			}
			return mLabelPriceGoldEgg;
		}
	}

	private UIButton buttonPriceGoldEgg
	{
		get
		{
			if (mButtonPriceGoldEgg == null)
			{
				mButtonPriceGoldEgg = Common.ComponentFindChild<UIButton>(base.gameObject, "Buttons/Grid/02_ButtonGold");
			}
			return mButtonPriceGoldEgg;
		}
	}

	private UILabel labelPriceGP
	{
		get
		{
			if (mLabelPriceGP == null)
			{
				mLabelPriceGP = Common.ComponentFindChild<UILabel>(base.gameObject, "Buttons/Grid/04_ButtonGP/Label");
			}
			return mLabelPriceGP;
		}
	}

	private UILabel labelGPRest
	{
		get
		{
			if (mLabelGPRest == null)
			{
				mLabelGPRest = Common.ComponentFindChild<UILabel>(base.gameObject, "Buttons/Grid/04_ButtonGP/GpRest");
			}
			return mLabelGPRest;
		}
	}

	private UIButton buttonPriceGP
	{
		get
		{
			if (mButtonPriceGP == null)
			{
				mButtonPriceGP = Common.ComponentFindChild<UIButton>(base.gameObject, "Buttons/Grid/04_ButtonGP");
			}
			return mButtonPriceGP;
		}
	}

	private UILabel labelTicketRest
	{
		get
		{
			if (mLabelTicketRest == null)
			{
				mLabelTicketRest = Common.ComponentFindChild<UILabel>(base.gameObject, "Buttons/Grid/01_ButtonTicket/TicketRest/Value");
			}
			return mLabelTicketRest;
		}
	}

	private UISprite ticketSprite
	{
		get
		{
			if (mTicketSprite == null)
			{
				mTicketSprite = Common.ComponentFindChild<UISprite>(base.gameObject, "Buttons/Grid/01_ButtonTicket/ParentTicket/Ticket");
			}
			return mTicketSprite;
		}
	}

	private UIButton buttonTicket
	{
		get
		{
			if (mButtonTicket == null)
			{
				mButtonTicket = Common.ComponentFindChild<UIButton>(base.gameObject, "Buttons/Grid/01_ButtonTicket");
			}
			return mButtonTicket;
		}
	}

	private UIButton buttonRepetition
	{
		get
		{
			if (mButtonRepetition == null)
			{
				mButtonRepetition = Common.ComponentFindChild<UIButton>(base.gameObject, "Buttons/Grid/05_ButtonGoldrRpetition");
			}
			return mButtonRepetition;
		}
	}

	private UILabel labelFree
	{
		get
		{
			if (mLabelFree == null)
			{
				mLabelFree = Common.ComponentFindChild<UILabel>(base.gameObject, "Buttons/Grid/03_ButtonFree/Label");
			}
			return mLabelFree;
		}
	}

	private UIButton buttonFree
	{
		get
		{
			if (mButtonFree == null)
			{
				mButtonFree = Common.ComponentFindChild<UIButton>(base.gameObject, "Buttons/Grid/03_ButtonFree");
			}
			return mButtonFree;
		}
	}

	private UILabel labelGachaInfo
	{
		get
		{
			if (mLabelGachaInfo == null)
			{
				mLabelGachaInfo = Common.ComponentFindChild<UILabel>(base.gameObject, "Information/LabelInformation");
			}
			return mLabelGachaInfo;
		}
	}

	private UILabel labelGachaName
	{
		get
		{
			if (mLabelGachaName == null)
			{
				mLabelGachaName = Common.ComponentFindChild<UILabel>(base.gameObject, "Information/LabelGachaName");
			}
			return mLabelGachaName;
		}
	}

	private UILabel labelRepetitionN
	{
		get
		{
			if (mLabelRepetitionN == null)
			{
				mLabelRepetitionN = Common.ComponentFindChild<UILabel>(base.gameObject, "Buttons/Grid/05_ButtonGoldrRpetition/PonValue");
			}
			return mLabelRepetitionN;
		}
	}

	private UILabel labelRepetitionPrice
	{
		get
		{
			if (mLabelRepetitionPrice == null)
			{
				mLabelRepetitionPrice = Common.ComponentFindChild<UILabel>(base.gameObject, "Buttons/Grid/05_ButtonGoldrRpetition/Label");
			}
			return mLabelRepetitionPrice;
		}
	}

	private GameObject objectGachaInfo
	{
		get
		{
			if (mObjectGachaInfo == null)
			{
				mObjectGachaInfo = Common.GoFindChild(base.gameObject, "Information");
			}
			return mObjectGachaInfo;
		}
	}

	private GameObject objectButtonDetail
	{
		get
		{
			if (mObjectButtonDetail == null)
			{
				mObjectButtonDetail = Common.GoFindChild(base.gameObject, "Buttons/ButtonDetail");
			}
			return mObjectButtonDetail;
		}
	}

	private GameObject objectGacha
	{
		get
		{
			if (mObjectGacha == null)
			{
				mObjectGacha = Common.GoFindChild(base.gameObject, "GachaCourseSelect");
			}
			return mObjectGacha;
		}
	}

	private GameObject objectGachaBlinder
	{
		get
		{
			if (mObjectGachaBlinder == null)
			{
				mObjectGachaBlinder = Common.GoFindChild(base.gameObject, "GachaBlinder");
			}
			return mObjectGachaBlinder;
		}
	}

	/// <summary>
	/// Resolves the same child path as objectGacha, so this component lives on the object that
	/// SetGachaCourseInfos activates.
	/// </summary>
	private GachaCourseSelect gachaCouseSelect
	{
		get
		{
			if (mGachaCourseSelect == null)
			{
				mGachaCourseSelect = Common.ComponentFindChild<GachaCourseSelect>(base.gameObject, "GachaCourseSelect");
			}
			return mGachaCourseSelect;
		}
	}

	private GameObject buttonArrowLeft
	{
		get
		{
			if (mButtonArrowLeft == null)
			{
				mButtonArrowLeft = Common.GoFindChild(base.gameObject, "Buttons/ButtonArowLeft");
			}
			return mButtonArrowLeft;
		}
	}

	private GameObject buttonArrowRight
	{
		get
		{
			if (mButtonArrowRight == null)
			{
				mButtonArrowRight = Common.GoFindChild(base.gameObject, "Buttons/ButtonArowRight");
			}
			return mButtonArrowRight;
		}
	}

	/// <summary>
	/// Loads every atlas listed for the gacha-item asset bundle id on first access and keeps the
	/// list for the rest of this component's life.
	/// </summary>
	public List<UIAtlas> gachaItemAtlases
	{
		get
		{
			if (mGachaItemAtlases == null)
			{
				mGachaItemAtlases = Atlases.LoadAtlases(StaticDataLoader.GetABAtlasNamesById(Atlases.eAssetBundleAtlas.AB_ATLAS_ID_GACHA_ITEM));
			}
			return mGachaItemAtlases;
		}
	}

	private GachaButtonSkip gachaButtonSkip
	{
		get
		{
			if (mGachaButtonSkip == null)
			{
				mGachaButtonSkip = Common.ComponentFindChild<GachaButtonSkip>(base.gameObject, "SkipParent/SkipButton");
			}
			return mGachaButtonSkip;
		}
	}

	private ButtonTapjoyOfferWall buttonTapjoyOfferWall
	{
		get
		{
			if (mButtonTapjoyOfferWall == null)
			{
				mButtonTapjoyOfferWall = Common.ComponentFindChild<ButtonTapjoyOfferWall>(base.gameObject, "Buttons/ButtonTapjoyOfferWall");
			}
			return mButtonTapjoyOfferWall;
		}
	}

	/// <summary>
	/// Prepares the screen before data arrives. The blinder stays on until GetGachaCourseInfos
	/// receives courses. The offer-wall sprite is swapped only if both the sprite and the atlas
	/// were found. The arrows stay hidden until SetGachaCourseInfos knows how many courses exist.
	/// Setting INIT restarts the load sequence in Update.
	/// </summary>
	public void Init()
	{
		objectGachaBlinder.SetActive(true);
		UISprite uISprite = Common.ComponentFindChild<UISprite>(base.gameObject, "Buttons/ButtonTapjoyOfferWall/Sprite");
		UIAtlas uIAtlas = ABLoader.Load<UIAtlas>("Atlases/addbuttons", "AddButtonAtlas");
		if (uISprite != null && uIAtlas != null)
		{
			uISprite.atlas = uIAtlas;
			uISprite.spriteName = "ButtonGetFreeGoldEgg_Gacha";
			uISprite.MakePixelPerfect();
		}
		buttonTapjoyOfferWall.Init(buttonTapjoyOfferWall.gameObject, null, TapJoyHelper.eOFFER_WALL_PLACE.GACHA, "Gacha", null);
		buttonArrowLeft.SetActive(false);
		buttonArrowRight.SetActive(false);
		mGachaState = eGachaState.INIT;
	}

	/// <summary>
	/// Update calls this every frame while in COURSE_INIT. Switching to SERVER_WAIT is what stops a
	/// second request from being sent on the next frame.
	/// </summary>
	private void RequestCourseDataList()
	{
		if (mGachaState != eGachaState.SERVER_WAIT)
		{
			mRequestParams = GachaServer.CreateCourseRequestParam(g2User.mGuid);
			GachaServer.Request(GachaServer.eRequestType.COURSE, mRequestParams, FinishRequest);
			mGachaState = eGachaState.SERVER_WAIT;
			ConnectionPanel.PlayRequest();
		}
	}

	/// <summary>
	/// Sends a RESULT request built from an existing log. It reuses that log's course id, price
	/// type and track number instead of creating a new track number.
	/// </summary>
	private void RequestGachaRetry(UserGacha.GachaLog log)
	{
		if (mGachaState != eGachaState.SERVER_WAIT)
		{
			mRequestParams = GachaServer.CreateResultRequestParam(g2User.mGuid, log.course_id.ToString(), log.price_type.ToString(), log.track_number);
			GachaServer.Request(GachaServer.eRequestType.RESULT, mRequestParams, FinishRequest);
			mGachaState = eGachaState.SERVER_WAIT;
			ConnectionPanel.PlayRequest();
		}
	}

	/// <summary>
	/// Starts a draw for the current course. A fresh track number is created for each call.
	/// price_value is set only for GOLD and GP; FREE, TICKET, REPETITION and ADVERTISING send 0.
	/// The request is ignored while another one is pending.
	/// </summary>
	private void RequestExecute(GachaTypes.eGachaPriceType priceType)
	{
		if (mGachaState != eGachaState.SERVER_WAIT)
		{
			// Recorded before sending so that GetExecuteData and GachaContinue see the type of
			// this draw.
			mPriceType = priceType;
			string track_number = GachaServer.CreateTrackNumber();
			int price_value = 0;
			switch (priceType)
			{
			case GachaTypes.eGachaPriceType.GOLD:
				price_value = gachaCouseSelect.GetCurrentCourse().price_gold_egg;
				break;
			case GachaTypes.eGachaPriceType.GP:
				price_value = gachaCouseSelect.GetCurrentCourse().price_gp;
				break;
			}
			// The log is built first and the request parameters are then read back from it, so
			// mRequestLog and the request always describe the same draw.
			mRequestLog = SaveUserGachaLog(track_number, gachaCouseSelect.GetCurrentCourse().course_id, (int)priceType, price_value);
			mRequestParams = GachaServer.CreateResultRequestParam(g2User.mGuid, mRequestLog.course_id.ToString(), mRequestLog.price_type.ToString(), mRequestLog.track_number);
			GachaServer.Request(GachaServer.eRequestType.EXECUTE, mRequestParams, FinishRequest);
			mGachaState = eGachaState.SERVER_WAIT;
			ConnectionPanel.PlayRequest();
		}
	}

	/// <summary>
	/// Only creates and fills a log object. Nothing here stores it; the caller keeps it in
	/// mRequestLog.
	/// </summary>
	private UserGacha.GachaLog SaveUserGachaLog(string track_number, int course_id, int price_type, int price_value)
	{
		UserGacha.GachaLog log = new UserGacha.GachaLog();
		log.course_id = course_id;
		log.price_type = price_type;
		log.price_value = price_value;
		log.track_number = track_number;
		return log;
	}

	/// <summary>
	/// Asks for the item list of the current course. The reply opens the detail popup through
	/// GetItemListData.
	/// </summary>
	private void RequestItemList()
	{
		if (mGachaState != eGachaState.SERVER_WAIT)
		{
			mRequestParams = GachaServer.CreateItemListRequestParam(g2User.mGuid, gachaCouseSelect.GetCurrentCourse().course_id.ToString());
			GachaServer.Request(GachaServer.eRequestType.ITEM_LIST, mRequestParams, FinishRequest);
			mGachaState = eGachaState.SERVER_WAIT;
			ConnectionPanel.PlayRequest();
		}
	}

	private void Update()
	{
		switch (mGachaState)
		{
		case eGachaState.INIT:
			// Waits, possibly for many frames, until the global object is initialized before any
			// server traffic starts.
			if (globalObject.isInitialized)
			{
				mGachaState = eGachaState.COURSE_INIT;
			}
			break;
		case eGachaState.COURSE_INIT:
			RequestCourseDataList();
			break;
		case eGachaState.EXECUTE:
			break;
		case eGachaState.RETRY:
			break;
		case eGachaState.SERVER_WAIT:
			break;
		case eGachaState.FINISH:
			break;
		case eGachaState.IDLE:
			break;
		case eGachaState.SWITCH_COURSE:
			// Polls the course rotation every frame. Once Switch() returns true, the labels and
			// buttons are rebuilt for the newly current course and clicks are accepted again.
			if (gachaCouseSelect.Switch())
			{
				SetGachaCourseInfos();
				mGachaState = eGachaState.IDLE;
			}
			break;
		case eGachaState.MAINTENANCE:
			break;
		}
	}

	/// <summary>
	/// Callback from the connection error popup. On RETRY it resends the stored parameters for
	/// COURSE, EXECUTE and ITEM_LIST, and the state stays SERVER_WAIT. Any other answer drops the
	/// parameters, sets FINISH and returns to the Home scene.
	/// </summary>
	private void RetryRequest(PopupConnectionError.eResult result, PopupConnectionError pce)
	{
		if (result == PopupConnectionError.eResult.RETRY)
		{
			switch (GachaServer.RequestType)
			{
			case GachaServer.eRequestType.COURSE:
				GachaServer.Request(GachaServer.eRequestType.COURSE, mRequestParams, FinishRequest);
				break;
			case GachaServer.eRequestType.EXECUTE:
				GachaServer.Request(GachaServer.eRequestType.EXECUTE, mRequestParams, FinishRequest);
				break;
			case GachaServer.eRequestType.ITEM_LIST:
				GachaServer.Request(GachaServer.eRequestType.ITEM_LIST, mRequestParams, FinishRequest);
				break;
			}
			return;
		}
		mRequestParams = null;
		mGachaState = eGachaState.FINISH;
		SceneManager.Search().ChangeSceneWithAnimation("Home");
	}

	/// <summary>
	/// Single completion callback for every request. The connection indicator is stopped first. A
	/// fatal error shows an OK popup that leads Home. A non-fatal error opens the retry popup and
	/// leaves the state at SERVER_WAIT, so clicks and new requests stay blocked until RetryRequest
	/// acts.
	/// </summary>
	private void FinishRequest(string res_str)
	{
		ConnectionPanel.PlayFinish();
		if (!BaseServer.IsSuccess(res_str))
		{
			if (GachaServer.IsFatalError(res_str))
			{
				string errorTitle = BaseServer.GetErrorTitle(res_str);
				// Falls back to a fixed title when the server sent none.
				if (string.IsNullOrEmpty(errorTitle))
				{
					errorTitle = "エラー";
				}
				string errorText = BaseServer.GetErrorText(res_str);
				HeaderAccessor.footerObject.SetActive(false);
				// FINISH is set before the popup opens, so no click handler runs while the popup
				// leads back to Home.
				mGachaState = eGachaState.FINISH;
				PopupCommon.Open(PopupCommon.eType.OK, errorTitle, errorText, delegate
				{
					SceneManager.Search().ChangeSceneWithAnimation("Home");
				}, null);
			}
			else
			{
				PopupConnectionError.Open(PopupConnectionError.eType.RETRY_CLOSE, res_str, RetryRequest, true);
			}
			return;
		}
		// Parameters are only needed for a retry, so they are dropped once a reply succeeds.
		mRequestParams = null;
		switch (GachaServer.RequestType)
		{
		case GachaServer.eRequestType.COURSE:
			GetGachaCourseInfos();
			// GetGachaCourseInfos sets FINISH and leaves mGachaInfo null when the reply could not
			// be parsed, so the UI is only filled when course data exists.
			if (mGachaInfo != null)
			{
				SetGachaCourseInfos();
			}
			break;
		case GachaServer.eRequestType.EXECUTE:
			GetExecuteData();
			break;
		case GachaServer.eRequestType.ITEM_LIST:
			GetItemListData();
			break;
		case GachaServer.eRequestType.RESULT:
			GetRetryData();
			break;
		}
	}

	/// <summary>
	/// On success it gives the course list to the course selector, removes the blinder and moves to
	/// IDLE. When no data arrives, the state becomes FINISH and the blinder stays on. If the data
	/// asks for an advertising popup, CheckAdvertise may move the state on to ADVERTISING.
	/// </summary>
	private void GetGachaCourseInfos()
	{
		mGachaInfo = GachaServer.GetGachaCourseDatas();
		if (mGachaInfo == null)
		{
			mGachaState = eGachaState.FINISH;
			return;
		}
		gachaCouseSelect.Init(this, mGachaInfo.gachaCourseInfos);
		objectGachaBlinder.SetActive(false);
		mGachaState = eGachaState.IDLE;
		if (mGachaInfo.bPopupAdvertising)
		{
			CheckAdvertise();
		}
	}

	/// <summary>
	/// Handles a finished draw. The header is refreshed even when the result is null, in which case
	/// the screen simply returns to IDLE.
	/// </summary>
	private void GetExecuteData()
	{
		GachaTypes.GachaResultData resultData = GachaServer.GetResultData();
		HeaderAccessor.header.UpdateHeader();
		if (resultData == null)
		{
			mGachaState = eGachaState.IDLE;
			return;
		}
		// Adjusts the local copy of the course counters so the buttons are right without a new
		// course request. For example, free_num 1 becomes 0, and SetGachaCourseInfos then hides
		// the free button. GOLD, REPETITION and ADVERTISING draws change no counter here.
		if (mPriceType == GachaTypes.eGachaPriceType.FREE)
		{
			gachaCouseSelect.GetCurrentCourse().free_num--;
		}
		else if (mPriceType == GachaTypes.eGachaPriceType.GP)
		{
			gachaCouseSelect.GetCurrentCourse().gp_rest--;
		}
		else if (mPriceType == GachaTypes.eGachaPriceType.TICKET)
		{
			gachaCouseSelect.GetCurrentCourse().ticket_rest--;
		}
		bool isAllAdded = true;
		// For each drawn item, a newly opened recipe (id > 0) is queued as an announcement. Items
		// that are missing from the item data, or that are not tickets, stop there.
		foreach (GachaTypes.GachaResultData.Item item in resultData.items)
		{
			int newRecipeId = DataRecipe.CheckNewOpenRecipe(item.item_id, UserPresent.eCONTENT_TYPE.ITEM);
			if (newRecipeId > 0)
			{
				globalObject.cacheSave.AddAnnounce(CacheSave.eAnnounceType.GET_RECIPE, newRecipeId);
			}
			DataItem.Data itemData = DataItem.GetItemDataById(item.item_id);
			if (itemData == null)
			{
				continue;
			}
			if (itemData.mCategory != (int)DataItem.eITEM_CATEGORY.TICKET)
			{
				continue;
			}
			// A drawn ticket is credited to every course that uses that ticket id. For example,
			// drawing 3 of ticket 5 raises a course with ticket_id 5 from 0 to 3 tickets.
			foreach (GachaTypes.GachaCourseInfo gachaCourseInfo in mGachaInfo.gachaCourseInfos)
			{
				if (gachaCourseInfo.ticket_id == itemData.mId && item.value > 0)
				{
					gachaCourseInfo.ticket_rest += item.value;
				}
			}
		}
		if (isAllAdded)
		{
			// The result is appended to the user's gacha results before the performance starts.
			globalObject.userGacha.gachaResults.Add(resultData);
		}
		mRequestLog = null;
		if (isAllAdded)
		{
			mGachaState = eGachaState.PERFORMANCE;
			ExecutePerformance(resultData);
		}
		else
		{
			OccurredErrorFinish();
		}
	}

	/// <summary>
	/// Hides the footer and hands the result, together with this manager, to the GachaAction child.
	/// </summary>
	private void ExecutePerformance(GachaTypes.GachaResultData resultData)
	{
		HeaderAccessor.footerObject.SetActive(false);
		GachaAction gachaAction = Common.ComponentFindChild<GachaAction>(base.gameObject, "GachaAction");
		gachaAction.Init(resultData, this);
	}

	/// <summary>
	/// Public entry that starts the GachaAnim child with the result, the skip button and this
	/// manager.
	/// </summary>
	public void PlayGachaAnim(GachaTypes.GachaResultData resultData)
	{
		GachaAnim gachaAnim = Common.ComponentFindChild<GachaAnim>(base.gameObject, "GachaAnim");
		gachaAnim.Init(resultData, gachaButtonSkip, this);
	}

	/// <summary>
	/// Hides the header and footer, which FinishPerformance restores. Only items[0] is passed to
	/// the popup, so the result must contain at least one item.
	/// </summary>
	public void ResultPopupOpen(GachaTypes.GachaResultData resultData, bool bCanContinue)
	{
		HeaderAccessor.headerUIObject.SetActive(false);
		HeaderAccessor.footerObject.SetActive(false);
		GameObject gameObject = Resources.Load<PopupGachaResult>("Panels/PopupGachaResult").OpenByChildAndGetInstance();
		PopupGachaResult component = gameObject.GetComponent<PopupGachaResult>();
		component.Init(this, resultData.items[0], bCanContinue, resultData.advertising, null, null);
	}

	public GachaTypes.GachaCourseInfo GetCurrentCourse()
	{
		return gachaCouseSelect.GetCurrentCourse();
	}

	/// <summary>
	/// Destroys the spawned action and animation items and closes their asset bundles. The bundle
	/// paths come from the current course's entry; for an entry of 3 they are
	/// "Gacha/GachaAction/GachaAction_3" and "Gacha/GachaAnim/GachaAnim_3".
	/// </summary>
	public void CloseGachaABDatas()
	{
		GachaAnim gachaAnim = Common.ComponentFindChild<GachaAnim>(base.gameObject, "GachaAnim");
		gachaAnim.DestroyAnimItem();
		GachaAction gachaAction = Common.ComponentFindChild<GachaAction>(base.gameObject, "GachaAction");
		gachaAction.DestroyActionItem();
		ABLoader.Close("Gacha/GachaAction/GachaAction_" + GetCurrentCourse().entry);
		ABLoader.Close("Gacha/GachaAnim/GachaAnim_" + GetCurrentCourse().entry);
	}

	/// <summary>
	/// After a RETRY result the screen restarts from INIT so the courses are fetched again.
	/// Otherwise the buttons are refreshed and clicks resume in IDLE. In both cases the bundles are
	/// released and the header and footer come back.
	/// </summary>
	public void FinishPerformance()
	{
		if (mGachaState == eGachaState.RETRY)
		{
			mGachaState = eGachaState.INIT;
		}
		else
		{
			SetGachaCourseInfos();
			mGachaState = eGachaState.IDLE;
		}
		CloseGachaABDatas();
		HeaderAccessor.headerUIObject.SetActive(true);
		HeaderAccessor.footerObject.SetActive(true);
	}

	private bool AddUserItem(int item_id, int value)
	{
		return true;
	}

	/// <summary>
	/// Handles a RESULT reply. A null result restarts from INIT. Otherwise the result is stored and
	/// the result popup opens with continuing disabled, and the RETRY state later sends
	/// FinishPerformance back to INIT.
	/// </summary>
	private void GetRetryData()
	{
		GachaTypes.GachaResultData resultData = GachaServer.GetResultData();
		HeaderAccessor.header.UpdateHeader();
		if (resultData == null)
		{
			mGachaState = eGachaState.INIT;
			return;
		}
		bool isAllAdded = true;
		foreach (GachaTypes.GachaResultData.Item item in resultData.items)
		{
			if (!AddUserItem(item.item_id, item.value))
			{
				isAllAdded = false;
			}
		}
		if (isAllAdded)
		{
			globalObject.userGacha.gachaResults.Add(resultData);
		}
		mRequestLog = null;
		if (isAllAdded)
		{
			mGachaState = eGachaState.RETRY;
			ResultPopupOpen(resultData, false);
		}
		else
		{
			OccurredErrorFinish();
		}
	}

	/// <summary>
	/// A null detail returns to IDLE. Otherwise the detail popup opens with the course name and
	/// this manager, and the state stays OPEN_DETAIL until something calls ClosePopup.
	/// </summary>
	private void GetItemListData()
	{
		GachaTypes.GachaCourseDetail gachaCourseDetails = GachaServer.GetGachaCourseDetails();
		if (gachaCourseDetails == null)
		{
			mGachaState = eGachaState.IDLE;
			return;
		}
		GameObject gameObject = Resources.Load<PopupGachaDetail>("Panels/PopupGachaDetail").OpenByChildAndGetInstance();
		PopupGachaDetail component = gameObject.GetComponent<PopupGachaDetail>();
		component.Init(GetCurrentCourse().course_name, gachaCourseDetails, this);
		mGachaState = eGachaState.OPEN_DETAIL;
	}

	/// <summary>
	/// Returns false and leaves the state unchanged when no ad is playable in the gacha zone. The
	/// callbacks are bound by method name through EventDelegate, so renaming CompleteAdvertising or
	/// InCompleteAdvertising breaks them silently.
	/// </summary>
	public bool CheckAdvertise()
	{
		if (!AdMovieSelector.IsAdPlayable(AdMovieSelector.eZone.GACHA))
		{
			return false;
		}
		GameObject gameObject = Resources.Load<PopupController>("Panels/PopupGachaAdMovie").OpenByChildAndGetInstance();
		gameObject.GetComponent<PopupGachaAdMovie>().Init(new EventDelegate(this, "CompleteAdvertising"), new EventDelegate(this, "InCompleteAdvertising"));
		mGachaState = eGachaState.ADVERTISING;
		return true;
	}

	/// <summary>
	/// Rebuilds labels and button visibility from the current course. With no current course,
	/// everything is hidden through DisableGachaCourseInfos. The arrows appear only when there is
	/// more than one course.
	/// </summary>
	private void SetGachaCourseInfos()
	{
		GachaTypes.GachaCourseInfo gachaCourseInfo = GetCurrentCourse();
		if (gachaCourseInfo == null)
		{
			DisableGachaCourseInfos();
			return;
		}
		if (mGachaInfo != null)
		{
			if (mGachaInfo.gachaCourseInfos.Count > 1)
			{
				buttonArrowLeft.SetActive(true);
				buttonArrowRight.SetActive(true);
			}
			else
			{
				buttonArrowLeft.SetActive(false);
				buttonArrowRight.SetActive(false);
			}
		}
		// Formats with thousands separators; for example, 1500 becomes "1,500".
		this.labelPriceGoldEgg.text = string.Format("{0:#,0}", gachaCourseInfo.price_gold_egg);
		labelPriceGP.text = string.Format("{0:#,0}", gachaCourseInfo.price_gp);
		labelFree.text = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_free_rest"), GetCurrentCourse().free_num);
		// The brackets wrap the text in an NGUI colour tag, and [-] ends it.
		labelGachaInfo.text = string.Format("[401F0E]{0}[-]", gachaCourseInfo.info);
		labelRepetitionN.text = gachaCourseInfo.repetition_num.ToString();
		labelRepetitionPrice.text = gachaCourseInfo.price_repetition.ToString("#,0");
		labelTicketRest.text = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_ticket_rest"), gachaCourseInfo.ticket_rest.ToString());
		// The ticket icon is only set when the course has a ticket id; otherwise the sprite keeps
		// its previous image.
		if (gachaCourseInfo.ticket_id > 0)
		{
			globalObject.atlases.SetItemIconSprite(ticketSprite, gachaCourseInfo.ticket_id);
			ticketSprite.MakePixelPerfect();
		}
		if (string.IsNullOrEmpty(gachaCourseInfo.course_name))
		{
			labelGachaName.gameObject.SetActive(false);
		}
		else
		{
			labelGachaName.gameObject.SetActive(true);
			labelGachaName.text = string.Format("[401F0E]{0}[-]", gachaCourseInfo.course_name);
		}
		objectGachaInfo.SetActive(true);
		objectButtonDetail.SetActive(true);
		objectGacha.SetActive(true);
		// The offer wall is switched off first and only switched on again by the gold-egg or
		// repetition branches below.
		buttonTapjoyOfferWall.EnableTapjoyOfferWall(false, 1);
		// While free draws remain, the free button replaces the gold and GP buttons. The ticket
		// and repetition buttons are not touched in this branch.
		if (gachaCourseInfo.free_num > 0)
		{
			buttonPriceGoldEgg.gameObject.SetActive(false);
			buttonPriceGP.gameObject.SetActive(false);
			buttonFree.gameObject.SetActive(true);
		}
		else
		{
			buttonFree.gameObject.SetActive(false);
			// With no GP draws left, the GP button is greyed out and its collider turned off.
			// Whether it is visible at all is decided below by price_gp. For example, price_gp 300
			// with gp_rest 0 leaves it visible but not clickable.
			if (gachaCourseInfo.gp_rest <= 0)
			{
				buttonPriceGP.GetComponent<Collider>().enabled = false;
				buttonPriceGP.GetComponent<UISprite>().color = Color.gray;
				labelGPRest.text = StaticDataLoader.GetCommonTextByKey("gacha_gp_rest_none");
			}
			else
			{
				buttonPriceGP.GetComponent<Collider>().enabled = true;
				buttonPriceGP.GetComponent<UISprite>().color = Color.white;
				labelGPRest.text = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_gp_rest"), gachaCourseInfo.gp_rest);
			}
			if (gachaCourseInfo.price_gp > 0)
			{
				buttonPriceGP.gameObject.SetActive(true);
			}
			else
			{
				buttonPriceGP.gameObject.SetActive(false);
			}
			// Owned tickets take the gold button's place and the ticket button is unmasked. When
			// the course has no ticket stock and no gold price, a course with a ticket id shows a
			// masked, unclickable ticket button. Otherwise the gold button shows and the ticket
			// button hides.
			if (gachaCourseInfo.ticket_rest > 0)
			{
				buttonTicket.gameObject.SetActive(true);
				buttonPriceGoldEgg.gameObject.SetActive(false);
				buttonTicket.gameObject.SetActive(true);
				Common.GoFindChild(base.gameObject, "Buttons/Grid/01_ButtonTicket/Mask").SetActive(false);
				buttonTicket.GetComponent<Collider>().enabled = true;
			}
			else if (gachaCourseInfo.price_gold_egg <= 0)
			{
				if (gachaCourseInfo.ticket_id > 0)
				{
					buttonTicket.gameObject.SetActive(true);
					Common.GoFindChild(base.gameObject, "Buttons/Grid/01_ButtonTicket/Mask").SetActive(true);
					buttonTicket.GetComponent<Collider>().enabled = false;
				}
				buttonPriceGoldEgg.gameObject.SetActive(false);
			}
			else
			{
				buttonPriceGoldEgg.gameObject.SetActive(true);
				buttonTicket.gameObject.SetActive(false);
				buttonTapjoyOfferWall.EnableTapjoyOfferWall(true, 1);
			}
			if (gachaCourseInfo.price_repetition > 0)
			{
				buttonTapjoyOfferWall.EnableTapjoyOfferWall(true, 1);
				buttonRepetition.gameObject.SetActive(true);
			}
			else
			{
				buttonRepetition.gameObject.SetActive(false);
			}
		}
		// The grid is repositioned last so it lays out only the buttons left active.
		gridButtons.Reposition();
	}

	/// <summary>
	/// Hides the course info and every draw button, for example while the courses rotate. The
	/// arrows are hidden only when there is at most one course, so they stay visible during a
	/// switch. This reads mGachaInfo, so the course data must already be loaded.
	/// </summary>
	private void DisableGachaCourseInfos()
	{
		objectGachaInfo.SetActive(false);
		buttonPriceGoldEgg.gameObject.SetActive(false);
		buttonPriceGP.gameObject.SetActive(false);
		buttonFree.gameObject.SetActive(false);
		objectButtonDetail.SetActive(false);
		buttonTapjoyOfferWall.EnableTapjoyOfferWall(false, 1);
		if (mGachaInfo.gachaCourseInfos.Count <= 1)
		{
			buttonArrowLeft.SetActive(false);
			buttonArrowRight.SetActive(false);
		}
		buttonTicket.gameObject.SetActive(false);
		buttonRepetition.gameObject.SetActive(false);
	}

	/// <summary>
	/// The confirm popup receives this manager and a price type. POPUP_EXECUTE blocks further
	/// clicks until GachaExecute or ClosePopup is called.
	/// </summary>
	public void OnClickGPButton()
	{
		if (mGachaState == eGachaState.IDLE)
		{
			GameObject gameObject = Resources.Load<PopupExecuteGacha>("Panels/PopupExecuteGacha").OpenByChildAndGetInstance();
			gameObject.GetComponent<PopupExecuteGacha>().Init(this, GachaTypes.eGachaPriceType.GP);
			mGachaState = eGachaState.POPUP_EXECUTE;
		}
	}

	public void OnClickGoldButton()
	{
		if (mGachaState == eGachaState.IDLE)
		{
			GameObject gameObject = Resources.Load<PopupExecuteGacha>("Panels/PopupExecuteGacha").OpenByChildAndGetInstance();
			gameObject.GetComponent<PopupExecuteGacha>().Init(this, GachaTypes.eGachaPriceType.GOLD);
			mGachaState = eGachaState.POPUP_EXECUTE;
		}
	}

	public void OnClickTicketButton()
	{
		if (mGachaState == eGachaState.IDLE)
		{
			GameObject gameObject = Resources.Load<PopupExecuteGacha>("Panels/PopupExecuteGacha").OpenByChildAndGetInstance();
			gameObject.GetComponent<PopupExecuteGacha>().Init(this, GachaTypes.eGachaPriceType.TICKET);
			mGachaState = eGachaState.POPUP_EXECUTE;
		}
	}

	public void OnClickRepetitionButton()
	{
		if (mGachaState == eGachaState.IDLE)
		{
			GameObject gameObject = Resources.Load<PopupExecuteGacha>("Panels/PopupExecuteGacha").OpenByChildAndGetInstance();
			gameObject.GetComponent<PopupExecuteGacha>().Init(this, GachaTypes.eGachaPriceType.REPETITION);
			mGachaState = eGachaState.POPUP_EXECUTE;
		}
	}

	/// <summary>
	/// Does nothing when there is no current course, and the state stays where it was.
	/// RequestExecute also ignores the call while a request is pending.
	/// </summary>
	public void GachaExecute(GachaTypes.eGachaPriceType priceType)
	{
		Debug.Log("priceType" + priceType);
		if (GetCurrentCourse() != null)
		{
			RequestExecute(priceType);
		}
	}

	/// <summary>
	/// A free draw skips the confirm popup and requests the draw at once.
	/// </summary>
	public void OnClickFreeExecuteButton()
	{
		if (mGachaState == eGachaState.IDLE)
		{
			GachaExecute(GachaTypes.eGachaPriceType.FREE);
		}
	}

	public void OnClickDetailButton()
	{
		if (mGachaState == eGachaState.IDLE)
		{
			RequestItemList();
		}
	}

	/// <summary>
	/// Returns to IDLE unconditionally, whatever state the screen is in.
	/// </summary>
	public void ClosePopup()
	{
		mGachaState = eGachaState.IDLE;
	}

	/// <summary>
	/// The state is left at IDLE. PurchaseClose is bound by name and refreshes the labels when the
	/// purchase popup closes.
	/// </summary>
	public void OnClickBuyGoldEggButton()
	{
		if (mGachaState == eGachaState.IDLE)
		{
			GameObject gameObject = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance();
			EventDelegate onEvent = new EventDelegate(this, "PurchaseClose");
			gameObject.GetComponent<PopupPurchase>().Init(null, onEvent);
		}
	}

	public void PurchaseClose()
	{
		SetGachaCourseInfos();
	}

	public GachaTypes.eGachaPriceType GetLastPriceType()
	{
		return mPriceType;
	}

	/// <summary>
	/// Releases the previous draw's bundles, then requests another draw of the same price type. The
	/// state at this point is not SERVER_WAIT, so the request goes out.
	/// </summary>
	public void GachaContinue()
	{
		CloseGachaABDatas();
		RequestExecute(mPriceType);
	}

	/// <summary>
	/// Hides the course UI and starts a rotation, with each step taking 2 seconds divided by the
	/// course count; with 5 courses that is 0.4 s. The left arrow passes RIGHT to SetTarget, and
	/// Update then polls Switch in SWITCH_COURSE.
	/// </summary>
	public void OnClickCourseArrowLeft()
	{
		if (mGachaState == eGachaState.IDLE)
		{
			globalObject.soundManager.PlaySE("Recipe_PageNext", false);
			DisableGachaCourseInfos();
			gachaCouseSelect.SetTarget(GachaCourseSelect.eSwitchDirecttion.RIGHT, GACHA_COURSE_ROTATE_SEC / (float)mGachaInfo.gachaCourseInfos.Count);
			mGachaState = eGachaState.SWITCH_COURSE;
		}
	}

	/// <summary>
	/// Mirrors the left arrow: LEFT is passed to SetTarget, with the same step duration.
	/// </summary>
	public void OnClickCourseArrowRight()
	{
		if (mGachaState == eGachaState.IDLE)
		{
			globalObject.soundManager.PlaySE("Recipe_PageNext", false);
			DisableGachaCourseInfos();
			gachaCouseSelect.SetTarget(GachaCourseSelect.eSwitchDirecttion.LEFT, GACHA_COURSE_ROTATE_SEC / (float)mGachaInfo.gachaCourseInfos.Count);
			mGachaState = eGachaState.SWITCH_COURSE;
		}
	}

	/// <summary>
	/// Called by name from the ad popup once the ad has played. The state is ADVERTISING rather
	/// than SERVER_WAIT, so the draw request is sent.
	/// </summary>
	public void CompleteAdvertising()
	{
		if (GetCurrentCourse() != null)
		{
			RequestExecute(GachaTypes.eGachaPriceType.ADVERTISING);
		}
	}

	/// <summary>
	/// The ad was not completed, so the buttons are restored and clicks resume.
	/// </summary>
	public void InCompleteAdvertising()
	{
		SetGachaCourseInfos();
		mGachaState = eGachaState.IDLE;
	}

	/// <summary>
	/// Covers the screen with the blinder and sets FINISH so every click handler is ignored, then
	/// shows a fixed error text whose OK button returns to Home.
	/// </summary>
	public void OccurredErrorFinish()
	{
		HeaderAccessor.footerObject.SetActive(false);
		objectGachaBlinder.SetActive(true);
		mGachaState = eGachaState.FINISH;
		string text = "予期しないエラーが発生しました。\nアプリの再起動\nまたは、おへやからメニューを選んで\n「更新データの再ダウンロード」\nをお試しください。\n\n再度発生する場合は\nお問い合わせください。";
		PopupCommon.Open(PopupCommon.eType.OK, "エラー", text, delegate
		{
			SceneManager.Search().ChangeSceneWithAnimation("Home");
		}, null);
	}
}
