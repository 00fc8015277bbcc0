/*
 * Runs the cooking roulette: it builds a wheel of success, happening and failure panels from a
 * roulette table entry, spins an arrow through speed-up, steady and slow-down phases each frame,
 * picks the result from where the arrow stopped, and reports it to the server. Init prepares the
 * wheel and its sprites. The boost-item popup feeds selections back through SetSelectBoostItem and
 * OnFinishBoostItem, which reshape panel widths via SetTargetAmount, and taps arrive through
 * OnClickRoulette. Step, driven by Update, dispatches on m_eState; server callbacks only set
 * fields or flags that Step or later calls read. A failed spin with retries left sends a use-item
 * request and then opens an ad-movie popup or a retry popup instead of finishing. Other code polls
 * IsFinishRoulette, IsResultRoulette and GetResult once the finish request succeeds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using MiniJSON;

public class Roulette : GMonoBehaviour
{

	/// <summary>
	/// Target width of one wheel panel as a fraction of the full circle; each category is cut into
	/// panels of this width plus one remainder panel, as DivPlateAmount computes.
	/// </summary>
	static readonly float DIV_AMOUNT = 0.1f;
	/// <summary>
	/// Bounds in seconds of the random steady-spin time, used when the player cannot stop the wheel
	/// by tapping.
	/// </summary>
	private const float ROTATE_TIME_MIN = 1.0f;
	private const float ROTATE_TIME_MAX = 2.0f;

	/// <summary>
	/// Phases dispatched by Step. A normal spin runs INIT, IDLE, SPEED_UP, SPEED_KEEP, SPEED_DOWN,
	/// RESULT, RESULT_SERVER_WAIT. MOVIE_INIT_WAIT and RETRY_GOLD_EGG_INIT_WAIT wait for the
	/// curtain scroll, MOVIE_INIT and RETRY_GOLD_EGG_INIT wait for the result effect and open a
	/// popup, and MOVIE_WAIT and RETRY_GOLD_EGG_WAIT idle until something outside changes the
	/// state.
	/// </summary>
	public enum eState
	{
		INIT,
		IDLE,
		SPEED_UP,
		SPEED_KEEP,
		SPEED_DOWN,
		RESULT,
		RESULT_SERVER_WAIT,
		USE_ITEM_WAIT,
		MOVIE_INIT_WAIT,
		MOVIE_INIT,
		MOVIE_WAIT,
		RETRY_GOLD_EGG_INIT_WAIT,
		RETRY_GOLD_EGG_INIT,
		RETRY_GOLD_EGG_WAIT,
		ITEM_POPUP_OPEN,
		CLOSE,
	}


	/// <summary>
	/// One wheel segment: width is its share of the circle, from 0 to 1, and eAttribute is the
	/// result it yields; panels are laid out clockwise in list order.
	/// </summary>
	class RoulettePanel
	{
		public float width;
		public DataRecipeEgg.eROULLETE_TYPE eAttribute;

		/// <summary>
		/// Memberwise copy; both fields are value types, so the clone's width can change without
		/// touching the original, which SetTargetAmount relies on.
		/// </summary>
		public RoulettePanel Clone()
		{
			RoulettePanel n = base.MemberwiseClone() as RoulettePanel;

			return n;
		}
	}

	/// <summary>
	/// One boost item the player toggled in the popup. Rate is the item's first effect parameter,
	/// read as a percent by the GetSelected helpers, and deselected entries stay in the list with
	/// isSelected false.
	/// </summary>
	public class SelectedBoostItem
	{
		public int id;
		public DataItem.eEFF_TYPE category;
		public int rate;
		public bool isSelected;
	}

	GameObject mRouletteArrow;
	GameObject mButtonItem;
	GameObject mTap2Start;
	GameObject mTap2Stop;
	GameObject mWaitAMinuit;
	ScrollText mScrollText;
	Transform mObjectRoulette;

	/// <summary>
	/// mBaseRoulettePanels holds clones of mRoulettePanels at the same indexes, so SetTargetAmount
	/// always adjusts widths from the base layout instead of piling changes on top of earlier ones.
	/// </summary>
	List<RoulettePanel> mBaseRoulettePanels;
	List<RoulettePanel> mRoulettePanels;

    /// <summary>
    /// Sprite objects for each category, kept in the same order as that category's panels in
    /// mRoulettePanels; SetRouletteAngle pairs panels and sprites by that per-category order.
    /// </summary>
    [SerializeField]
	List<GameObject> mSpriteSuccesses;
    [SerializeField]
    List<GameObject> mSpriteSurprises;
    [SerializeField]
    List<GameObject> mSpriteFailures;

	eState m_eState;
	float mSpinSpeed;
	float mPreStopAngle;
	/// <summary>
	/// Category shares after the time-over override and before any boost; SetTargetAmount shifts
	/// away from these.
	/// </summary>
	float mBaseSuccessAmount;
	float mBaseSurpriseAmount;
	float mBaseFailureAmount;
	/// <summary>
	/// Duration in seconds of the slow-down ramp in UpdateSpeedDown.
	/// </summary>
	float mSpeedDownSecond = 2;
	float mSpeedMax;
	float mSpeedMaxSecond;
	float mSpeedMaxSecondCount;
	/// <summary>
	/// Degrees left to travel during slow-down; starts at one full turn and is reset in
	/// ValueInitialize.
	/// </summary>
	float mSpeedPower = speedDownPower;
	/// <summary>
	/// One full turn in degrees; it also serves as the start speed of the slow-down in degrees per
	/// second and as the wrap size for angles.
	/// </summary>
	const float speedDownPower = 360f;
	/// <summary>
	/// True when the player owns the stop item and ends the steady spin by tapping; otherwise the
	/// spin stops after mRotateTime seconds.
	/// </summary>
	bool mStopSelf;
	/// <summary>
	/// Random steady-spin length, and the timer that counts up toward it in UpdateSpeedKeep.
	/// </summary>
	float mRotateTime;
	float mCurrentRotateTime;

	/// <summary>
	/// Current result animation; the retry states wait for it to finish, and DestroyResultEffect
	/// clears it.
	/// </summary>
	ResultEffect mResultEffect;
	DataRecipeEgg.eROULLETE_TYPE m_eResult;
	bool mIsFinishRoulette;
	bool mIsResultRoulette;
	bool mCurtainScrollFinish;
	/// <summary>
	/// Set when a failed spin still has retries left, so the slow-down ends in a retry state
	/// instead of RESULT.
	/// </summary>
	bool mIsRouletteFailed;
	bool mIsRetryMovie;         //広告見る
	bool mIsRetryReq;           //リクエスト
	DataEgg.Data mTargetEgg;

	/// <summary>
	/// Null until the first toggle; a null list and an empty list both mean no boosts.
	/// </summary>
	List<SelectedBoostItem> mSelectedBoostItems = null;

	HomeStateCooking mHomeStateCooking;
	CookWareKitchenData mActiveCookWare;
	/// <summary>
	/// When true, the wheel is all failure, the item button is hidden and boosts are refused.
	/// </summary>
	bool mIsTimeOver;
	/// <summary>
	/// Arrow angle at which the tutorial forces the wheel to stop, taken from the first success
	/// sprite.
	/// </summary>
	float mTutorialAngle;
	DataRoulette.Data mRouletteData;
	/// <summary>
	/// Seconds elapsed in the slow-down ramp.
	/// </summary>
	float mSpeedDownSecoudCount;

	/// <summary>
	/// Panel counts per category from CreateRoulettePanels; SetTargetAmount divides each category's
	/// width change evenly among them.
	/// </summary>
	int mDivSuccessNum;
	int mDivSurpriseNum;
	int mDivFailureNum;

	/// <summary>
	/// Written by DelegateFinishRequest from the server callback and consumed in
	/// RESULT_SERVER_WAIT.
	/// </summary>
	string mServerResponse;
	bool mServerRespoded;                // 抽選結果送信のレスポンスを受け取ったか



	/// <summary>
	/// Child objects are looked up on first use and cached; the properties below follow the same
	/// pattern.
	/// </summary>
	GameObject rouletteArrow
	{
		get
		{
			if (mRouletteArrow == null)
			{
				mRouletteArrow = Common.GoFindChild(gameObject, "ObjectRoulette/Arrow");
			}
			return mRouletteArrow;
		}
	}

	GameObject buttonItem
	{
		get
		{
			if (mButtonItem == null)
			{
				mButtonItem = Common.GoFindChild(gameObject, "GameObject/ButtonItem");
			}
			return mButtonItem;
		}
	}

	GameObject Tap2Start
	{
		get
		{
			if (mTap2Start == null)
			{
				mTap2Start = Common.GoFindChild(gameObject, "GameObject/Tap2Start");
			}
			return mTap2Start;
		}
	}

	GameObject Tap2Stop
	{
		get
		{
			if (mTap2Stop == null)
			{
				mTap2Stop = Common.GoFindChild(gameObject, "GameObject/Tap2Stop");
			}
			return mTap2Stop;
		}
	}

	GameObject WaitAMinuit
	{
		get
		{
			if (mWaitAMinuit == null)
			{
				mWaitAMinuit = Common.GoFindChild(gameObject, "GameObject/Wait");
			}
			return mWaitAMinuit;
		}
	}

	ScrollText scrollText
	{
		get
		{
			if (mScrollText == null)
			{
				mScrollText = transform.FindChild("RouletteScrollText").GetComponent<ScrollText>();
			}
			return mScrollText;
		}
	}

	Transform objectRoulette
	{
		get
		{
			if (mObjectRoulette == null)
			{
				mObjectRoulette = transform.FindChild("ObjectRoulette");
			}
			return mObjectRoulette;
		}
	}

	public eState GetCurrentState()
	{
		return (this.m_eState);
	}

	//############################################################ Private
	//############################################################ Public
	public void ValueInitialize()
	{
		// Resets spin state, the arrow angle and the prompts for a new round. The final Fin call
		// sets CLOSE, destroys any panel sprites from an earlier round and nulls both panel lists,
		// so Init must rebuild the wheel afterwards.
		SetState(eState.INIT);
		mSpinSpeed = 0;
		mPreStopAngle = 0;
		mBaseSuccessAmount = 0;
		mBaseSurpriseAmount = 0;
		mBaseFailureAmount = 0;
		mSpeedMax = 0;
		mSpeedMaxSecond = 0;
		mSpeedMaxSecondCount = 0;
		mStopSelf = false;
		mRotateTime = 0;
		m_eResult = DataRecipeEgg.eROULLETE_TYPE.SUCCESS;
		mIsFinishRoulette = false;
		mIsResultRoulette = false;
		mIsTimeOver = false;
		mSpeedDownSecoudCount = 0;
		mSpeedPower = speedDownPower;
		rouletteArrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
		Tap2Start.SetActive(false);
		Tap2Stop.SetActive(false);
		WaitAMinuit.SetActive(false);
		mDivSuccessNum = 0;
		mDivSurpriseNum = 0;
		mDivFailureNum = 0;
		buttonItem.SetActive(true);
		mSelectedBoostItems = null;
		Fin();
	}

	/// <summary>
	/// Whether the target egg has been made at least once; this drives the success "Get" mark in
	/// the help panel.
	/// </summary>
	bool isCompleteSuccess(int egg_id)
	{
		return UserEgg.GetMadeCount(egg_id) != 0;
	}

	/// <summary>
	/// True only when the recipe has entries and every FAILURE-type egg in it has been made. A
	/// recipe with entries but no FAILURE eggs also returns true, because the loop never reaches a
	/// false return.
	/// </summary>
	bool isCompleteFailure(int recipe_id)
	{
		List<DataRecipeEgg.Data> listData = DataRecipeEgg.GetRecipeEggDataByRecipeId(recipe_id);
		if(listData.Count <= 0)
		{
			return false;
		}

		foreach(DataRecipeEgg.Data d in listData)
		{
			if(d.mRouletteType != (int)DataRecipeEgg.eROULLETE_TYPE.FAILURE)
			{ continue; }

			if(UserEgg.GetMadeCount(d.mEggId) == 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Same check as isCompleteFailure, applied to HAPPENING-type eggs.
	/// </summary>
	bool IsCompleteHappening(int recipe_id)
	{
		List<DataRecipeEgg.Data> listData = DataRecipeEgg.GetRecipeEggDataByRecipeId(recipe_id);
		if(listData.Count <= 0)
		{
			return false;
		}

		foreach(DataRecipeEgg.Data d in listData)
		{
			if(d.mRouletteType != (int)DataRecipeEgg.eROULLETE_TYPE.HAPPENING)
			{ continue; }

			if(UserEgg.GetMadeCount(d.mEggId) == 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Rebuilds the scrolling notice: one line for the owned slow-roulette item, one for time-over,
	/// and one per selected boost of the slower, success or happening kinds. The object is switched
	/// on here only when some text exists and is never switched off here.
	/// </summary>
	private void RefreshScrollText()
	{
		scrollText.Init();

		//「時間短縮」が有効
		DataItem.Data rDataSpeedUp = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.COOK_ITEM_ROULETTE_SLOW);
		if(UserItem.IsHave(rDataSpeedUp.mId))
		{
			scrollText.Add((int)Constants.eScrollTextId.ROULETTE_SLOWER_ROULETTE);
		}

		if(IsTimeOverd())
		{
			scrollText.Add((int)Constants.eScrollTextId.ROULETTE_OVERTIME);
		}

		if(mSelectedBoostItems != null)
		{
			foreach(SelectedBoostItem i in mSelectedBoostItems)
			{
				if(!i.isSelected)
				{ continue; }
				DataItem.Data data = DataItem.GetItemDataById(i.id);
				switch(data.mEffect.mEffId)
				{
					case (int)DataItem.eEFF_TYPE.SLOWER_ROULETTE:
						scrollText.Add((int)Constants.eScrollTextId.ROULETTE_USING_SLOWER_CUBE);
						break;
					case (int)DataItem.eEFF_TYPE.SUCCESS_UP:
					case (int)DataItem.eEFF_TYPE.FORCING_SUCCESS:
						scrollText.Add((int)Constants.eScrollTextId.ROULETTE_USING_BOOST_ITEM);
						break;
					case (int)DataItem.eEFF_TYPE.HAPPENING_UP:
					case (int)DataItem.eEFF_TYPE.FORCING_HAPPENING:
						scrollText.Add((int)Constants.eScrollTextId.ROULETTE_USING_BOOST_SUPPRIZE_ITEM);
						break;
				}
			}
		}

		if(scrollText.IsHaveText())
		{
			scrollText.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sets up a round for the cookware the cooking state currently shows. Order matters:
	/// ValueInitialize destroys the previous sprites before new ones load, and the base amounts are
	/// fixed before the panels are built and cloned into the base list.
	/// </summary>
	public void Init(HomeStateCooking _homeStateCooking)
	{
		mCurtainScrollFinish = false;
		mIsRouletteFailed = false;
		mIsRetryMovie = false;
		mIsRetryReq = false;

		mHomeStateCooking = _homeStateCooking;
		mActiveCookWare = _homeStateCooking.currentCookWare;
		// The cookware's status decides further down whether the round resumes straight into the
		// ad-movie or retry flow.
		UserCookware.Data data = UserCookware.GetUserCookWareDataById(mActiveCookWare.cookWareId);

		objectRoulette.gameObject.SetActive(true);
		ValueInitialize();
		SetState(eState.INIT);
		Transform spritePaletesParent = rouletteArrow.transform.parent;

		//target egg
		mTargetEgg = DataEgg.GetEggDataById(mActiveCookWare.cookingEggId);

		//successとfailure条件が達成されているかどうかのフラグ設定Popup
		Common.GoSetActive(Common.GoFindChild(gameObject, "GameObject/Help/Grid/Success/Get"), isCompleteSuccess(mActiveCookWare.cookingEggId));
		Common.GoSetActive(Common.GoFindChild(gameObject, "GameObject/Help/Grid/Failure/Get"), isCompleteFailure(mActiveCookWare.cookingRecipeId));

		//happeningが無いレシピでは表示を隠す
		List<DataRecipeEgg.Data> recipeEggDataList = DataRecipeEgg.GetRecipeEggDataByRecipeId(mActiveCookWare.cookingRecipeId);

		recipeEggDataList = recipeEggDataList.FindAll(x => x.mRouletteType == (int)DataRecipeEgg.eROULLETE_TYPE.HAPPENING);
		if(recipeEggDataList == null || recipeEggDataList.Count <= 0)
		{
			Common.GoSetActive(Common.GoFindChild(gameObject, "GameObject/Help/Grid/Happening/Mask"), true);
			Common.GoSetActive(Common.GoFindChild(gameObject, "GameObject/Help/Grid/Happening/Get"), false);
		}
		else
		{
			Common.GoSetActive(Common.GoFindChild(gameObject, "GameObject/Help/Grid/Happening/Mask"), false);
			Common.GoSetActive(Common.GoFindChild(gameObject, "GameObject/Help/Grid/Happening/Get"), IsCompleteHappening(mActiveCookWare.cookingRecipeId));
		}

		//調理時間切れ?
		mIsTimeOver = !UserCookware.CheckCookingTimeOver(mActiveCookWare.finishProcessingTime);
		// Time-over is the negation of CheckCookingTimeOver. A cookware already in a remake or
		// ad-retry failure status ignores it, so its retry flow keeps the normal wheel layout.
		if(data.mStatus == (int)UserCookware.eDEVICE_STATE.COOKING_REMAKE_FAILURE || data.mStatus == (int)UserCookware.eDEVICE_STATE.COOKING_AD_RETRY_FAILURE)
		{
			mIsTimeOver = false;
		}
		if(mIsTimeOver)
		{
			spritePaletesParent.FindChild("BG_OverTime").gameObject.SetActive(true);
			spritePaletesParent.FindChild("BG").gameObject.SetActive(false);
			buttonItem.SetActive(false);
		}
		else
		{
			spritePaletesParent.FindChild("BG_OverTime").gameObject.SetActive(false);
			spritePaletesParent.FindChild("BG").gameObject.SetActive(true);
			buttonItem.SetActive(true);
		}

		//目標玉
		UISprite spriteGudetama = Common.ComponentFindChild<UISprite>(gameObject, "ObjectRoulette/SpriteGudetama");
		// Tapping this egg sprite on the wheel both starts and stops the spin, through
		// OnClickRoulette.
		spriteGudetama.gameObject.AddComponent<RouletteClickEvent>().Init(OnClickRoulette);
		globalObject.atlases.SetSpriteByEggId(spriteGudetama, mTargetEgg.mId, Atlases.eCharaSpriteType.SMALL);
		spriteGudetama.MakePixelPerfect();

		//ルーレットデータ取得
		float amountSuccess;
		float amountSurprise;
		float amountFailure;

		// The roulette table entry comes from the recipe-egg row looked up with the target egg id.
		DataRecipeEgg.Data copyEggData = DataRecipeEgg.GetRecipeEggDataById(mTargetEgg.mId);
		mRouletteData = DataRoulette.GetRouletteDataById(copyEggData.mRouletteId);

		//基準確率
		CreateRouletteBase(mRouletteData, out amountSuccess, out amountSurprise, out amountFailure);

		//基本確率
		if(mIsTimeOver)
		{
			// Time-over forces a single-category wheel in which failure takes the whole circle.
			amountFailure = 1;
			amountSuccess = 0;
			amountSurprise = 0;
		}
		mBaseSuccessAmount = amountSuccess;
		mBaseSurpriseAmount = amountSurprise;
		mBaseFailureAmount = amountFailure;

		// Panels come back shuffled, and the base clones keep that shuffled order so the indexes
		// line up.
		mRoulettePanels = CreateRoulettePanels(amountSuccess, amountSurprise, amountFailure);

		//基準となるパネルを複製しておく
		mBaseRoulettePanels = new List<RoulettePanel>();
		foreach(RoulettePanel p in mRoulettePanels)
		{
			mBaseRoulettePanels.Add(p.Clone());
		}

		mSpriteSuccesses = new List<GameObject>();
		mSpriteSurprises = new List<GameObject>();
		mSpriteFailures = new List<GameObject>();

		GameObject AnimationObject = Common.GoFindChild(gameObject, "ObjectRoulette/TransformObject/AnimationObject");
		//roulette生成
		float rouletteArrowAngle = 0;
		foreach(RoulettePanel p in mRoulettePanels)
		{
			GameObject plate;
			if(p.eAttribute == DataRecipeEgg.eROULLETE_TYPE.SUCCESS)
			{
				if(mIsTimeOver)
				{
					plate = Common.GoLoadPrefab(AnimationObject, "Roulette/PanelSuccessOverTime", Common.eUserLayer.MAIN_2D);
				}
				else
				{
					plate = Common.GoLoadPrefab(AnimationObject, "Roulette/PanelSuccess", Common.eUserLayer.MAIN_2D);
				}
				mSpriteSuccesses.Add(plate);
			}
			else if(p.eAttribute == DataRecipeEgg.eROULLETE_TYPE.HAPPENING)
			{
				plate = Common.GoLoadPrefab(AnimationObject, "Roulette/PanelSurprise", Common.eUserLayer.MAIN_2D);
				mSpriteSurprises.Add(plate);
			}
			else
			{
				plate = Common.GoLoadPrefab(AnimationObject, "Roulette/PanelFailure", Common.eUserLayer.MAIN_2D);
				mSpriteFailures.Add(plate);
			}
			plate.transform.eulerAngles = new Vector3(0, 0, (rouletteArrowAngle + p.width) * -360);
			plate.GetComponent<UISprite>().fillAmount = p.width;
			plate.SetActive(true);
			rouletteArrowAngle += p.width;
		}

		// If the slow-roulette item is owned, max speed drops by its percent parameter; for
		// example, 720 with 20 becomes 576. RouletteStart may lower it again for selected boost
		// items.
		mSpeedMax = mRouletteData.mSpeed;

		//スピードアイテムを使っているかどうか
		DataItem.Data speedData = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.COOK_ITEM_ROULETTE_SLOW);
		if(UserItem.IsHave(speedData.mId))
		{
			mSpeedMax -= mSpeedMax * (speedData.mEffect.mEffParam1 / 100.0f);
		}

		//掌握系
		DataItem.Data stopData = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.ROULETTE_STOP);
		// Owning the stop item lets the player tap to stop; otherwise the steady phase lasts a
		// random 1 to 2 seconds.
		if(UserItem.IsHave(stopData.mId))
		{
			mStopSelf = true;
		}
		else
		{
			mStopSelf = false;
			mRotateTime = UnityEngine.Random.Range(ROTATE_TIME_MIN, ROTATE_TIME_MAX);
			mCurrentRotateTime = 0;
		}

		//チュートリアルの固定場所
		if(SceneManager.Search().IsTutorialMode())
		{
			// In the tutorial, items are disabled and the stop angle is set half of the first
			// success sprite's angular span past that sprite's rotation.
			SetButtonActive(false);
			UISprite firstSprite = mSpriteSuccesses[0].GetComponent<UISprite>();
			float _baseAngle = firstSprite.transform.localRotation.eulerAngles.z;
			mTutorialAngle = _baseAngle + firstSprite.fillAmount * 0.5f * speedDownPower;
		}

		mIsResultRoulette = false;
		Tap2Start.SetActive(true);

		//調理Stateによって挙動を設定
		if(data.mStatus == (int)UserCookware.eDEVICE_STATE.COOKING_REMAKE_FAILURE)
		{
			// A cookware already in remake-failure status skips spinning: the result is failure
			// and the retry popup opens once the curtain scroll ends. An ad-retry failure whose ad
			// retry is still unused goes to the ad-movie popup in the same way.
			SetState(eState.RETRY_GOLD_EGG_INIT_WAIT);
			m_eResult = DataRecipeEgg.eROULLETE_TYPE.FAILURE;
		}
		else if(data.mStatus == (int)UserCookware.eDEVICE_STATE.COOKING_AD_RETRY_FAILURE && !mActiveCookWare.is_ad_retry_flag)
		{
			SetState(eState.MOVIE_INIT_WAIT);
			m_eResult = DataRecipeEgg.eROULLETE_TYPE.FAILURE;
		}

		RefreshScrollText();
	}

	/// <summary>
	/// Called when the curtain has scrolled out; the two resumed wait states poll the flag. Those
	/// states are kept as they are, and any other state becomes IDLE so a tap can start the spin.
	/// </summary>
	public void SetCurtainScrollOutFinish()
	{
		mCurtainScrollFinish = true;
		if(mIsTimeOver)
		{
			globalObject.blinderPanel.inputStealer.SetActive(true);
			// Input is blocked for the one-second delay, then the time-over popup opens and input
			// is released.
			StartCoroutine("RotAvoidancePopDelay");
		}
		if(m_eState != eState.RETRY_GOLD_EGG_INIT_WAIT && m_eState != eState.MOVIE_INIT_WAIT)
		{
			SetState(eState.IDLE);
		}
	}

	private IEnumerator RotAvoidancePopDelay()
	{
		yield return new WaitForSeconds(1f);

		globalObject.blinderPanel.inputStealer.SetActive(false);
		var popupObject = Resources.Load<PopupController>("Panels/PopupRotAvoidance").OpenByChildAndGetInstance();
		var popup = popupObject.GetComponent<PopupRotAvoidance>();
		popup.Init(mHomeStateCooking, mActiveCookWare);
	}

	//############################################################ Controller
	public void OnClickRoulette()
	{
		// Taps are ignored while any popup is open. In IDLE a tap hides the footer and starts the
		// spin; in SPEED_KEEP it stops the wheel only when the stop item is owned; every other
		// state ignores it.
		if(SceneManager.Search().sceneRoot.IsOpenPopup())
		{
			return;
		}

		switch(m_eState)
		{
			case eState.IDLE:
				//タップでルーレット回転
				HeaderAccessor.footerObject.SetActive(false);
				mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.ROULETTE_START);
				RouletteStart();
				break;
			case eState.SPEED_KEEP:
				if(mStopSelf)
				{
					RouletteStop();
				}
				break;
			default:
				break;
		}
	}

	//############################################################ Update
	void Update()
	{
		Step();
	}

	/// <summary>
	/// Hides the wheel and destroys its sprites, then loads the result animation and sound that
	/// match m_eResult under the cooking UI. RESULT and the retry states wait for this effect's
	/// isFinish.
	/// </summary>
	void CreateResultEffect()
	{
		objectRoulette.gameObject.SetActive(false);
		DestroyRoulettePanels();

		GameObject self = Common.GoFindChild(SceneManager.Search().sceneRoot.gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(15)CookingUI/AttachResultEffect");
		mResultEffect = null;

        switch (m_eResult)
		{
			case DataRecipeEgg.eROULLETE_TYPE.SUCCESS:
				mResultEffect = Common.GoLoadPrefab(self, "Scenes/Home/Roulette/ResultBigSuccess", Common.eUserLayer.MAIN_2D).GetComponent<ResultEffect>();
				globalObject.soundManager.PlaySE("succeed", false);
				break;
			case DataRecipeEgg.eROULLETE_TYPE.FAILURE:
				mResultEffect = Common.GoLoadPrefab(self, "Scenes/Home/Roulette/ResultFailure", Common.eUserLayer.MAIN_2D).GetComponent<ResultEffect>();
				globalObject.soundManager.PlaySE("failed", false);
				break;
			case DataRecipeEgg.eROULLETE_TYPE.HAPPENING:
				mResultEffect = Common.GoLoadPrefab(self, "Scenes/Home/Roulette/ResultHappening", Common.eUserLayer.MAIN_2D).GetComponent<ResultEffect>();
				globalObject.soundManager.PlaySE("happening", false);
                break;
		}
	}

	/// <summary>
	/// Per-frame dispatch; states with an empty branch only wait for an outside call, such as a
	/// tap, a popup or the curtain, to change m_eState.
	/// </summary>
	void Step()
	{
		switch(m_eState)
		{
			case eState.INIT:
				break;
			case eState.IDLE:
				break;
			case eState.SPEED_UP:
				UpdateSpeedUp();
				break;
			case eState.SPEED_KEEP:
				UpdateSpeedKeep();
				break;
			case eState.SPEED_DOWN:
				UpdateSpeedDown();
				break;
			case eState.ITEM_POPUP_OPEN:
				break;
			case eState.RESULT:
				if(mResultEffect.isFinish())
				{
					SetState(eState.RESULT_SERVER_WAIT);
				}
				break;
			case eState.RESULT_SERVER_WAIT:
				// The finish request's callback only stores the reply; it is handled here so the
				// state change runs in the frame loop.
				if(mServerRespoded)
				{
					string res_str = mServerResponse;
					mServerResponse = null;
					mServerRespoded = false;

					if(ConnectionPanel.IsAnimPlaying())
					{
						ConnectionPanel.PlayFinish();
					}

					// On success, this raises the flags that other code polls. On error, the retry
					// popup resends the finish request while the state stays RESULT_SERVER_WAIT,
					// so the next reply is handled here again.
					if(BaseServer.IsSuccess(res_str))
					{
						mIsResultRoulette = true;
						mIsFinishRoulette = true;
					}
					else
					{
						// error retry panel
						PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, delegate(PopupConnectionError.eResult result, PopupConnectionError popupError)
						{
							// rooletto result
							ConnectionPanel.PlayRequest();
							RequestCookingFinish();
						}, true);
					}
				}
				break;
			case eState.USE_ITEM_WAIT:
				// Waits for the use-item request, whose success callback clears mIsRetryReq. After
				// that, the ad-movie flow is chosen if CheckAdMoviePlay passed at stop time;
				// otherwise the retry popup opens.
				if(mIsRetryReq)
				{
					break;
				}
				if(mIsRetryMovie)
				{
					SetState(eState.MOVIE_INIT);
				}
				else
				{
					SetState(eState.RETRY_GOLD_EGG_INIT);
				}
				break;
			case eState.MOVIE_INIT_WAIT:
				//ウィンドウスクロール完了

				if(mCurtainScrollFinish)
				{
					mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.ROULETTE_STOP);
					SetButtonActive(false);
					WaitAMinuit.SetActive(false);
					Tap2Stop.SetActive(false);
					SetState(eState.MOVIE_INIT);
				}
				break;
			case eState.MOVIE_INIT:
				//移動完了
				if((mResultEffect == null || mResultEffect.isFinish()))
				{
					DestroyResultEffect();
					// The result effect is destroyed before the popup opens; MOVIE_WAIT then idles
					// until the popup moves things on.
					GameObject popup = Resources.Load<PopupController>("Panels/PopupRouletteAdMovie").OpenByChildAndGetInstance();
					var cont = popup.GetComponent<PopupRouletteAdMovie>();
					cont.Init(mHomeStateCooking);
					SetState(eState.MOVIE_WAIT);

				}
				break;
			case eState.MOVIE_WAIT:
				break;
			case eState.RETRY_GOLD_EGG_INIT_WAIT:
				//ウィンドウスクロール完了
				if(mCurtainScrollFinish)
				{
					mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.ROULETTE_STOP);
					SetButtonActive(false);
					WaitAMinuit.SetActive(false);
					Tap2Stop.SetActive(false);
					Tap2Start.SetActive(false);
					SetState(eState.RETRY_GOLD_EGG_INIT);
				}
				break;
			case eState.RETRY_GOLD_EGG_INIT:
				//移動完了
				if((mResultEffect == null || mResultEffect.isFinish()))
				{
					DestroyResultEffect();
					GameObject popup = Resources.Load<PopupController>("Panels/PopupRouletteRetry").OpenByChildAndGetInstance();
					var cont = popup.GetComponent<PopupRouletteRetry>();
					cont.Init(mHomeStateCooking);
					SetState(eState.RETRY_GOLD_EGG_WAIT);
				}
				break;
			case eState.RETRY_GOLD_EGG_WAIT:
				break;
			case eState.CLOSE:
				break;
		}
	}

	/// <summary>
	/// Converts table percents into circle fractions. A failure rate of 30 and a happening rate of
	/// 10 give success 0.6, surprise 0.1 and failure 0.3; failure is derived from the other two, so
	/// the three sum to 1.
	/// </summary>
	public static void CreateRouletteBase(DataRoulette.Data roulette, out float success, out float surprise, out float failure)
	{
		float final_success = 1.0f - ((roulette.mFailureRate / 100f) + roulette.mHappeningRate / 100f);
		success = final_success;
		surprise = roulette.mHappeningRate / 100f;
		failure = 1 - (success + surprise);  //failure(前2項から算出)
	}

	/// <summary>
	/// Counts the panels for one category. Full DIV_AMOUNT panels are peeled off while more than
	/// twice DIV_AMOUNT remains, and what is left becomes the last panel. Width 0.35 gives 3 panels
	/// (0.1, 0.1, 0.15), width 0.15 gives 1, and zero or less gives none.
	/// </summary>
	void DivPlateAmount(float width, float Amount, out int divNum, out float rest)
	{
		rest = width;
		if(width <= 0)
		{
			divNum = 0;
			return;
		}
		divNum = 1;
		while(true)
		{
			if(rest > (Amount * 2))
			{
				rest -= Amount;
			}
			else
			{
				break;
			}
			divNum = divNum + 1;
		}
	}

	/// <summary>
	/// Builds a random order by repeatedly moving a random element from the input into the result;
	/// the input list is left empty.
	/// </summary>
	List<RoulettePanel> Shuffle(List<RoulettePanel> roulettePlates)
	{
		List<RoulettePanel> newRoulettes = new List<RoulettePanel>();
		while(roulettePlates.Count > 0)
		{
			RoulettePanel plate = roulettePlates[GDUtillity.GetRand(0, roulettePlates.Count)];
			newRoulettes.Add(plate);
			roulettePlates.Remove(plate);
		}
		return newRoulettes;
	}

	/// <summary>
	/// Builds the panels for each category in turn, each group ending with its remainder panel, and
	/// stores the per-category counts for SetTargetAmount. It returns the panels shuffled.
	/// </summary>
	List<RoulettePanel> CreateRoulettePanels(float success, float surprise, float failure)
	{
		List<RoulettePanel> roulettePlates = new List<RoulettePanel>();

		int divSucceedNum;
		int divSurprizeNum;
		int divFailureNum;
		float restSucceed;
		float restSurprize;
		float restFailure;
		DivPlateAmount(success, DIV_AMOUNT, out divSucceedNum, out restSucceed);
		DivPlateAmount(surprise, DIV_AMOUNT, out divSurprizeNum, out restSurprize);
		DivPlateAmount(failure, DIV_AMOUNT, out divFailureNum, out restFailure);
		mDivSuccessNum = divSucceedNum;
		mDivSurpriseNum = divSurprizeNum;
		mDivFailureNum = divFailureNum;

		for(int i = 0; i < divSucceedNum; i++)
		{
			RoulettePanel plate = new RoulettePanel();
			plate.eAttribute = DataRecipeEgg.eROULLETE_TYPE.SUCCESS;
			if(i == (divSucceedNum - 1))
			{
				plate.width = restSucceed;
			}
			else
			{
				plate.width = DIV_AMOUNT;
			}
			roulettePlates.Add(plate);
		}

		for(int i = 0; i < divSurprizeNum; i++)
		{
			RoulettePanel plate = new RoulettePanel();
			plate.eAttribute = DataRecipeEgg.eROULLETE_TYPE.HAPPENING;
			if(i == (divSurprizeNum - 1))
			{
				plate.width = restSurprize;
			}
			else
			{
				plate.width = DIV_AMOUNT;
			}
			roulettePlates.Add(plate);
		}

		for(int i = 0; i < divFailureNum; i++)
		{
			RoulettePanel plate = new RoulettePanel();
			plate.eAttribute = DataRecipeEgg.eROULLETE_TYPE.FAILURE;
			if(i == (divFailureNum - 1))
			{
				plate.width = restFailure;
			}
			else
			{
				plate.width = DIV_AMOUNT;
			}
			roulettePlates.Add(plate);
		}

		return Shuffle(roulettePlates);
	}

	/// <summary>
	/// Sets CLOSE, destroys every panel sprite and drops both panel lists. The sprite lists keep
	/// their destroyed entries until Init assigns new lists.
	/// </summary>
	public void Fin()
	{
		m_eState = eState.CLOSE;
		foreach(GameObject obj in mSpriteSuccesses)
		{
			Destroy(obj);
		}
		foreach(GameObject obj in mSpriteFailures)
		{
			Destroy(obj);
		}
		foreach(GameObject obj in mSpriteSurprises)
		{
			Destroy(obj);
		}
		mBaseRoulettePanels = null;
		mRoulettePanels = null;
	}

	public bool IsTimeOverd()
	{
		return mIsTimeOver;
	}

	/// <summary>
	/// Reshapes panel widths for boosts, always starting from mBaseRoulettePanels, then redraws the
	/// wheel. A successAmount above 1 gives every success panel width 1 and the rest 0, and an
	/// add_suprizeAmount above 1 does the same for happening. Otherwise the shift is taken from
	/// failure first, and each category's change is split evenly across its panels.
	/// </summary>
	public void SetTargetAmount(float successAmount, float time, float add_suprizeAmount = 0)
	{
		//最終確率が成功率に満たされていれば最後に止まる分だけ残して後は減らそう
		if(successAmount > 1.0f)
		{
			for(int i = 0; i < mRoulettePanels.Count; i++)
			{
				if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.SUCCESS)
				{
					mRoulettePanels[i].width = 1.0f;
				}
				else if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.FAILURE)
				{
					mRoulettePanels[i].width = 0;
				}
				else if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.HAPPENING)
				{
					mRoulettePanels[i].width = 0;
				}
			}
		}
		else if(add_suprizeAmount > 1.0f)
		{
			for(int i = 0; i < mRoulettePanels.Count; i++)
			{
				if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.SUCCESS)
				{
					mRoulettePanels[i].width = 0;
				}
				else if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.FAILURE)
				{
					mRoulettePanels[i].width = 0;
				}
				else if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.HAPPENING)
				{
					mRoulettePanels[i].width = 1.0f;
				}
			}
		}
		else
		{
			// Happening boost: happening grows by the amount and failure shrinks by it. If failure
			// would drop below zero, the overflow comes out of success, and if success also runs
			// out, happening's total increase becomes 1.0. The successAmount argument is not used
			// on this path. With base failure 0.3, a boost of 0.2 leaves failure at 0.1 and adds
			// 0.2 to happening.
			if(add_suprizeAmount > 0)
			{
				successAmount = 0;

				float addh = add_suprizeAmount;
				float subf = -add_suprizeAmount;
				if(subf + mBaseFailureAmount < 0.0f)
				{
					successAmount = subf + mBaseFailureAmount;
					subf = -mBaseFailureAmount;

					if(successAmount + mBaseSuccessAmount < 0.0f)
					{
						successAmount = -mBaseSuccessAmount;
						addh = 1.0f;
					}
				}

				// Per-panel change for each category; for example, a +0.2 shift spread over 5
				// panels adds 0.04 to each.
				float succeedPanelOneWidth = successAmount / (float)mDivSuccessNum;
				float failurePanelOneWidth = subf / (float)mDivFailureNum; //失敗が増える場合はマイナスが返ってくる
				float surprizePanelOneWidth = addh / (float)mDivSurpriseNum;

				for(int i = 0; i < mRoulettePanels.Count; i++)
				{
					if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.SUCCESS)
					{
						mRoulettePanels[i].width = mBaseRoulettePanels[i].width + succeedPanelOneWidth;
					}
					else if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.FAILURE)
					{
						mRoulettePanels[i].width = mBaseRoulettePanels[i].width + failurePanelOneWidth;
					}
					else if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.HAPPENING)
					{
						mRoulettePanels[i].width = mBaseRoulettePanels[i].width + surprizePanelOneWidth;
					}
				}
			}
			else
			{
				// Success boost: the gain over base success is taken from failure, any overflow
				// below zero comes out of happening, and happening stops at zero. With a base of
				// 0.6/0.1/0.3 and a target of 1.0, the gain is 0.4, failure drops by 0.3 to zero,
				// and happening drops by the remaining 0.1 to zero.
				successAmount -= mBaseSuccessAmount;//基礎確率からの足し算
				float subf = -successAmount;
				float adds = 0;

				if(0.0f > subf + mBaseFailureAmount)
				{
					adds = subf + mBaseFailureAmount;
					subf = -mBaseFailureAmount;//失敗が負になる場合は成功で足りない部分を持ってくる

					if((adds + mBaseSurpriseAmount) < 0.0f)
					{
						adds = -mBaseSurpriseAmount;
					}
				}

				float succeedPanelOneWidth = successAmount / (float)mDivSuccessNum;
				float failurePanelOneWidth = subf / (float)mDivFailureNum; //失敗が増える場合はマイナスが返ってくる
				float surprizePanelOneWidth = adds / (float)mDivSurpriseNum;

				for(int i = 0; i < mRoulettePanels.Count; i++)
				{
					if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.SUCCESS)
					{
						mRoulettePanels[i].width = mBaseRoulettePanels[i].width + succeedPanelOneWidth;
					}
					else if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.FAILURE)
					{
						mRoulettePanels[i].width = mBaseRoulettePanels[i].width + failurePanelOneWidth;
					}
					else if(mRoulettePanels[i].eAttribute == DataRecipeEgg.eROULLETE_TYPE.HAPPENING)
					{
						mRoulettePanels[i].width = mBaseRoulettePanels[i].width + surprizePanelOneWidth;
					}
				}
			}
		}
		// Redraws even when nothing changed, so the sprites always match the current widths.
		SetRouletteAngle(mRoulettePanels);
	}

	/// <summary>
	/// Re-applies fill and rotation to the existing sprites with the same layout rule as Init; the
	/// n-th panel of a category uses that category's n-th sprite.
	/// </summary>
	void SetRouletteAngle(List<RoulettePanel> plats)
	{
		int successIndex = 0;
		int surpriseIndex = 0;
		int failureIndex = 0;
		float defaultAngle = 0;

		foreach(RoulettePanel p in plats)
		{
			GameObject plate;
			if(p.eAttribute == DataRecipeEgg.eROULLETE_TYPE.SUCCESS)
			{
				plate = mSpriteSuccesses[successIndex];
				++successIndex;
			}
			else if(p.eAttribute == DataRecipeEgg.eROULLETE_TYPE.FAILURE)
			{
				plate = mSpriteFailures[failureIndex];
				++failureIndex;
			}
			else
			{
				plate = mSpriteSurprises[surpriseIndex];
				++surpriseIndex;
			}
			plate.GetComponent<UISprite>().fillAmount = p.width;
			plate.transform.eulerAngles = new Vector3(0, 0, (defaultAngle + p.width) * -360);
			defaultAngle += p.width;
		}
	}

	/// <summary>
	/// Only runs from IDLE. It hides the prompts and the item button, starts the looping drumroll,
	/// and lowers max speed by the summed percent of the selected slower items; for example, 25
	/// turns 576 into 432. A forced success or happening item stops the wheel in this same call, so
	/// the round goes straight to SPEED_DOWN without spinning up.
	/// </summary>
	public void RouletteStart()
	{
		if(m_eState != eState.IDLE)
		{
			return;
		}
		mIsFinishRoulette = false;
		BackButtonDispatcher.Clear();
		Tap2Start.SetActive(false);
		SetButtonActive(false);
		if(!mStopSelf)
		{
			WaitAMinuit.SetActive(true);
		}
		globalObject.soundManager.PlaySE(SoundManager.eSEName.drumroll_A.ToString(), true);

		float spd = GetSelectedItemSpd();
		if(spd > 0)
		{
			mSpeedMax -= mSpeedMax * (spd / 100f);
		}

		SetState(eState.SPEED_UP);

		if(GetSelectedItemExemption() || GetSelectedSupprizeAbsolutely())
		{
			RouletteStop();
		}
	}

	/// <summary>
	/// Removes each sprite from the front of its list and destroys it, leaving all three lists
	/// empty.
	/// </summary>
	private void DestroyRoulettePanels()
	{
		int max = mSpriteSuccesses.Count;
		for(int i = 0; i < max; i++)
		{
			GameObject panel = mSpriteSuccesses[0];
			mSpriteSuccesses.Remove(panel);
			Destroy(panel);
		}

		max = mSpriteFailures.Count;
		for(int i = 0; i < max; i++)
		{
			GameObject panel = mSpriteFailures[0];
			mSpriteFailures.Remove(panel);
			Destroy(panel);
		}

		max = mSpriteSurprises.Count;
		for(int i = 0; i < max; i++)
		{
			GameObject panel = mSpriteSurprises[0];
			mSpriteSurprises.Remove(panel);
			Destroy(panel);
		}
	}


	/// <summary>
	/// Maps a lot fraction to an arrow angle in the 0 to 360 range: lot 0.25 gives -90, which wraps
	/// to 270.
	/// </summary>
	void SetStopAngle(float lot)
	{
		mPreStopAngle = lot * -360;
		if(mPreStopAngle >= speedDownPower)
		{
			mPreStopAngle -= speedDownPower;
		}
		if(mPreStopAngle < 0)
		{
			mPreStopAngle += speedDownPower;
		}
	}

	public bool IsFinishRoulette()
	{
		return mIsFinishRoulette;
	}

	public DataRecipeEgg.eROULLETE_TYPE GetResult()
	{
		return m_eResult;
	}

	/// <summary>
	/// Speed ramps linearly from 0 to mSpeedMax over mMaxSpdSecond/100 seconds, so 150 means 1.5 s.
	/// The ratio is taken before the timer advances, so the first frame moves at speed 0. Once the
	/// timer reaches the limit, the speed is pinned to max and SPEED_KEEP begins.
	/// </summary>
	void UpdateSpeedUp()
	{
		//現在の回転速度をだす
		mSpeedMaxSecond = mRouletteData.mMaxSpdSecond / 100f;
		float rate = mSpeedMaxSecondCount / mSpeedMaxSecond;
		rate = Mathf.Clamp(rate, 0, 1);
		mSpinSpeed = Mathf.Lerp(0, mSpeedMax, rate);
		mSpeedMaxSecondCount += Time.deltaTime;
		AmountRouletteRotation(mSpinSpeed * Time.deltaTime);
		if(mSpeedMaxSecond <= mSpeedMaxSecondCount)
		{
			mSpinSpeed = mSpeedMax;
			SetState(eState.SPEED_KEEP);
		}
	}
	/// <summary>
	/// Decides the result from the arrow's current angle. The arrow turns clockwise, so the lot is
	/// the fraction of a turn covered; for example, an angle of 270 gives (360 - 270) / 360 = 0.25.
	/// The angle is kept in mPreStopAngle so the slow-down can end exactly there.
	/// </summary>
	void RouletteStop()
	{
		mPreStopAngle = rouletteArrow.transform.localRotation.eulerAngles.z;
		WaitAMinuit.SetActive(false);
		Tap2Stop.SetActive(false);
		DataRecipeEgg.eROULLETE_TYPE result = this.Jadge((speedDownPower - mPreStopAngle) / speedDownPower);
		m_eResult = result;
		mIsRetryMovie = CheckAdMoviePlay();

		// A finish is requested when time is over, when the result is not failure, or when this
		// cookware's cached retry count has reached the configured maximum. Otherwise the failed
		// spin becomes a retry and a use-item request is sent.
		if(mIsTimeOver || (m_eResult != DataRecipeEgg.eROULLETE_TYPE.FAILURE) || (globalObject.cacheSave.GetCookingRetryCount(mActiveCookWare.cookWareId) >= GameCtrl.GetData().mRouletteRetryMax))
		{
			RequestCookingFinish();
		}
		else
		{
			mIsRouletteFailed = true;
			mIsRetryReq = true;
			RequestCookingUseItem();
		}

		globalObject.soundManager.StopSE(SoundManager.eSEName.drumroll_A.ToString());
		globalObject.soundManager.PlaySE(SoundManager.eSEName.drumroll_finish_B.ToString(), false);
		// The request above is issued before the slow-down starts; its reply is acted on only
		// after the wheel has stopped.
		SetState(eState.SPEED_DOWN);
		mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.ROULETTE);
	}

	/// <summary>
	/// Clears the stored reply first so RESULT_SERVER_WAIT cannot act on an older one; the new
	/// reply arrives through DelegateFinishRequest.
	/// </summary>
	private void RequestCookingFinish()
	{
		mServerRespoded = false;
		mServerResponse = null;
		CookingServer.RequestCookingFinish(mActiveCookWare.cookWareId, (int)m_eResult, GetUseItemJson(), DelegateFinishRequest);
	}

	/// <summary>
	/// Reports the selected items along with the ad-movie flag. On success, the selections are
	/// replaced by an empty list and mIsRetryReq is cleared, which releases USE_ITEM_WAIT; on
	/// error, the retry popup sends the request again.
	/// </summary>
	private void RequestCookingUseItem()
	{
		CookingServer.RequestCookingUseItem(mActiveCookWare.cookWareId, GetUseItemJson(), mIsRetryMovie, (res_str) =>
		{
			if(ConnectionPanel.IsAnimPlaying())
			{
				ConnectionPanel.PlayFinish();
			}

			if(BaseServer.IsSuccess(res_str))
			{
				//リトライのフラグリセットをしましょう
				mSelectedBoostItems = new List<SelectedBoostItem>();
				mIsRetryReq = false;
			}
			else
			{
				// error retry panel
				PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, delegate(PopupConnectionError.eResult result, PopupConnectionError popupError)
				{
					//リトライ
					ConnectionPanel.PlayRequest();
					RequestCookingUseItem();
				}, true);
			}
		});
	}

	public bool IsResultRoulette()
	{
		return mIsResultRoulette;
	}

	/// <summary>
	/// Holds max speed. With the stop item it shows the tap prompt and spins until OnClickRoulette
	/// stops it; otherwise it stops after mRotateTime seconds.
	/// </summary>
	void UpdateSpeedKeep()
	{
		//ストップ玉固定場所タイプかどうかで挙動が変わる
		if(mStopSelf)
		{
			Tap2Stop.SetActive(true);
			AmountRouletteRotation(mSpinSpeed * Time.deltaTime);
		}
		else
		{
			//ランダムにとまるのか
			mCurrentRotateTime += Time.deltaTime;
			if(mRotateTime <= mCurrentRotateTime)
			{
				//チュートリアル用の固定場所
				if(SceneManager.Search().IsTutorialMode())
				{
					// The tutorial keeps spinning past the timeout until this frame's step would
					// cross mTutorialAngle, then snaps the arrow to that angle before stopping, so
					// the tutorial result is fixed.
					float currentAngle = rouletteArrow.transform.localRotation.eulerAngles.z;
					float nextAngle = currentAngle - (mSpinSpeed * Time.deltaTime);
					if(((currentAngle < mTutorialAngle) && (mTutorialAngle < nextAngle)) ||
						((nextAngle < mTutorialAngle) && (mTutorialAngle < currentAngle))
						)
					{
						rouletteArrow.transform.localRotation = Quaternion.Euler(0, 0, mTutorialAngle);
						RouletteStop();
					}
					else
					{
						AmountRouletteRotation(mSpinSpeed * Time.deltaTime);
					}
				}
				else
				{
					RouletteStop();
				}
			}
			else
			{
				AmountRouletteRotation(mSpinSpeed * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Speed falls linearly from 360 to nearly 0 degrees per second over mSpeedDownSecond, which
	/// covers about one full turn in 2 s, and each frame's travel is taken from the 360-degree
	/// budget in mSpeedPower. When the budget is spent, the arrow snaps to mPreStopAngle, which is
	/// close by after a full turn, and the next state follows from the retry flags.
	/// </summary>
	void UpdateSpeedDown()
	{
		if(Tap2Stop.activeSelf)
		{
			Tap2Stop.SetActive(false);
		}
		// A budget below zero means the stop has already happened, so later frames do nothing.
		if(mSpeedPower < 0)
		{
			return;
		}

		//減速している部分
		float rate = mSpeedDownSecoudCount / mSpeedDownSecond;
		rate = Mathf.Clamp(rate, 0, 1);
		mSpinSpeed = Mathf.Lerp(speedDownPower, 0.001f, rate);

		mSpeedPower -= mSpinSpeed * Time.deltaTime;
		AmountRouletteRotation(mSpinSpeed * Time.deltaTime);
		//ある程度回ったら止まります
		if(mSpeedPower <= 0)
		{
			rouletteArrow.transform.localEulerAngles = new Vector3(0, 0, mPreStopAngle);
			//結果の演出を生成する
			CreateResultEffect();
			// A failed spin with retries left waits for the use-item reply if it is still pending;
			// otherwise it goes to the ad-movie or retry popup flow.
			if(mIsRouletteFailed)
			{
				if(mIsRetryReq)
				{
					SetState(eState.USE_ITEM_WAIT);
				}
				else if(mIsRetryMovie)
				{
					SetState(eState.MOVIE_INIT);
				}
				else
				{
					SetState(eState.RETRY_GOLD_EGG_INIT);
				}
			}
			else
			{
				SetState(eState.RESULT);
			}

		}
		mSpeedDownSecoudCount += Time.deltaTime;
	}

	/// <summary>
	/// Uniform random float between 0 and 1.
	/// </summary>
	float DrawLots()
	{
		return UnityEngine.Random.Range(0, 1.0f);
	}

	/// <summary>
	/// Turns the arrow clockwise by the given degrees; reading localEulerAngles back gives 0 to
	/// 360, which RouletteStop depends on.
	/// </summary>
	void AmountRouletteRotation(float value)
	{
		rouletteArrow.transform.localEulerAngles = new Vector3(0, 0, rouletteArrow.transform.localEulerAngles.z - (value));
	}

	/// <summary>
	/// Returns the smallest whole number of _amountSpeed steps that covers roundCount full turns,
	/// with at least one step; 100 with one round gives 400.
	/// </summary>
	float CalcSpeedDownStartSpeed(float _amountSpeed, int roundCount)
	{
		float spd = 0;
		spd += 360.0f * roundCount;
		float changeAngle = 0;
		float restAngle = spd;
		while(true)
		{
			restAngle -= _amountSpeed;
			changeAngle += _amountSpeed;
			if(restAngle <= 0)
			{
				break;
			}
		}
		return changeAngle;
	}

	void SetButtonActive(bool isActive)
	{
		if(buttonItem != null)
		{
			buttonItem.SetActive(isActive);
		}
	}

	public void SetState(eState newState)
	{
		this.m_eState = newState;
	}

	public void DestroyResultEffect()
	{
		if(mResultEffect == null)
		{
			return;
		}
		Destroy(mResultEffect.gameObject);
		mResultEffect = null;
	}

	/// <summary>
	/// Forced items win first. Otherwise the panels are walked in wheel order, and the one whose
	/// cumulative span, from its start (exclusive) to start plus width, holds the lot gives the
	/// result. Zero-width panels never match, and if nothing matches the result stays FAILURE. It
	/// also writes m_eResult.
	/// </summary>
	DataRecipeEgg.eROULLETE_TYPE Jadge(float lot)
	{
		m_eResult = DataRecipeEgg.eROULLETE_TYPE.FAILURE;

		if(GetSelectedItemExemption())
		{
			m_eResult = DataRecipeEgg.eROULLETE_TYPE.SUCCESS;
			return m_eResult;
		}
		if(GetSelectedSupprizeAbsolutely())
		{
			m_eResult = DataRecipeEgg.eROULLETE_TYPE.HAPPENING;
			return m_eResult;
		}

		float amount = 0;
		foreach(RoulettePanel p in mRoulettePanels)
		{
			//計算
			if(amount < lot)
			{
				if(p.width + amount >= lot)
				{
					m_eResult = p.eAttribute;
					break;
				}
			}
			amount += p.width;
		}
		return m_eResult;
	}

	/// <summary>
	/// Server callback for the finish request; it only stores the reply for Step to handle.
	/// </summary>
	public void DelegateFinishRequest(string res_str)
	{
		mServerRespoded = true;
		mServerResponse = res_str;
	}

	/// <summary>
	/// Opens the boost popup only in IDLE, with no popup open, no mouse button held and no
	/// time-over. ITEM_POPUP_OPEN then blocks starting the spin until OnFinishBoostItem runs.
	/// </summary>
	public void OnClickBoostItem()
	{
		if(Input.GetMouseButton(0) || SceneManager.Search().sceneRoot.IsOpenPopup() || m_eState != eState.IDLE || mIsTimeOver)
		{
			return;
		}
		SetState(eState.ITEM_POPUP_OPEN);
		var popupObject = Resources.Load<PopupController>("Panels/PopupCookingBoostItem").OpenByChildAndGetInstance();
		var popup = popupObject.GetComponent<PopupCookingBoostItem>();
		popup.Init(this);
	}

	/// <summary>
	/// Called when the boost popup closes, to apply the selections to the wheel. Forced success
	/// passes 200 and forced happening passes 10 so that SetTargetAmount takes its single-category
	/// branches; otherwise the summed success and happening rates shift the base.
	/// </summary>
	public void OnFinishBoostItem()
	{
		if(m_eState != eState.ITEM_POPUP_OPEN)
		{
			return;
		}

		SetState(eState.IDLE);

		float rate = GetSelectedItemRate();
		float stRate = GetSelectedItemSupprizeRate();

		if(GetSelectedItemExemption())
		{
			SetTargetAmount(200, 0.5f);
		}
		else if(GetSelectedSupprizeAbsolutely())
		{
			SetTargetAmount(0, 0.5f, 10);
		}
		else
		{
			SetTargetAmount(mBaseSuccessAmount + rate, 0.5f, stRate);
		}

		RefreshScrollText();
	}

	public List<SelectedBoostItem> GetSelectBoostItem()
	{
		return mSelectedBoostItems;
	}

	//選択を解除する
	public void SelectBootItemClear(int item_id)
	{
		// An id of zero or less clears every entry; otherwise only the first entry with that id is
		// removed.
		if(mSelectedBoostItems == null)
		{
			return;
		}
		if(item_id <= 0)
		{
			mSelectedBoostItems.Clear();
			return;
		}

		for(int i = 0; i < mSelectedBoostItems.Count; ++i)
		{
			if(mSelectedBoostItems[i].id == item_id)
			{
				mSelectedBoostItems.RemoveAt(i);
				return;
			}
		}
	}

	//選択を切り替える 選択されたかを返す
	public bool SetSelectBoostItem(int item_id)
	{
		// Unknown ids return false without being added. A known id toggles its entry and returns
		// the new state; a new id is added as selected, with category and rate taken from the
		// item's effect.
		if(mSelectedBoostItems == null)
		{
			mSelectedBoostItems = new List<SelectedBoostItem>();
		}

		DataItem.Data data = DataItem.GetItemDataById(item_id);
		if(data == null)
		{
			return (false);
		}

		foreach(SelectedBoostItem d in mSelectedBoostItems)
		{
			if(d.id == item_id)
			{
				d.isSelected = !d.isSelected;
				return (d.isSelected);
			}
		}

		SelectedBoostItem newTable = new SelectedBoostItem();
		newTable.id = item_id;
		newTable.category = (DataItem.eEFF_TYPE)data.mEffect.mEffId;
		newTable.rate = data.mEffect.mEffParam1;
		newTable.isSelected = true;
		mSelectedBoostItems.Add(newTable);
		return (true);
	}

	/// <summary>
	/// Sums the percent rate of selected SUCCESS_UP items the player still holds and returns it as
	/// a fraction; rates 10 and 5 give 0.15.
	/// </summary>
	float GetSelectedItemRate()
	{
		int addRate = 0;

		if(mSelectedBoostItems != null)
		{
			foreach(SelectedBoostItem d in mSelectedBoostItems)
			{
				if(!d.isSelected)
				{ continue; }

				//所持数が0以下ならカウントしない
				if(UserItem.GetItemDataById(d.id).mNum <= 0)
				{ continue; }

				if(d.category != DataItem.eEFF_TYPE.SUCCESS_UP)
				{ continue; }

				addRate += d.rate;
			}
		}
		return (float)addRate / 100f;
	}

	/// <summary>
	/// Same as GetSelectedItemRate, for HAPPENING_UP items.
	/// </summary>
	float GetSelectedItemSupprizeRate()
	{
		int addRate = 0;
		if(mSelectedBoostItems == null)
		{ return 0; }
		foreach(SelectedBoostItem d in mSelectedBoostItems)
		{
			if(!d.isSelected)
			{ continue; }

			//所持数が0以下ならカウントしない
			if(UserItem.GetItemDataById(d.id).mNum <= 0)
			{ continue; }

			if(d.category != DataItem.eEFF_TYPE.HAPPENING_UP)
			{ continue; }

			addRate += d.rate;
		}

		return (float)addRate / 100f;
	}

	/// <summary>
	/// Sums the rates of selected SLOWER_ROULETTE items still held, returned as a raw percent for
	/// RouletteStart.
	/// </summary>
	float GetSelectedItemSpd()
	{
		int addRate = 0;

		if(mSelectedBoostItems != null)
		{
			foreach(SelectedBoostItem d in mSelectedBoostItems)
			{
				if(!d.isSelected)
				{ continue; }
				if(d.category != DataItem.eEFF_TYPE.SLOWER_ROULETTE)
				{ continue; }
				//所持数が0以下ならカウントしない
				if(UserItem.GetItemDataById(d.id).mNum <= 0)
				{ continue; }

				addRate += d.rate;
			}
		}
		return (float)addRate;
	}

	/// <summary>
	/// True when any selected FORCING_SUCCESS item is still held.
	/// </summary>
	bool GetSelectedItemExemption()
	{
		if(mSelectedBoostItems == null)
		{ return false; }
		foreach(SelectedBoostItem d in mSelectedBoostItems)
		{
			if(!d.isSelected)
			{ continue; }

			if(d.category != DataItem.eEFF_TYPE.FORCING_SUCCESS)
			{ continue; }
			//所持数が0以下ならカウントしない
			if(UserItem.GetItemDataById(d.id).mNum <= 0)
			{ continue; }

			return true;
		}
		return false;
	}

	/// <summary>
	/// Same check, for FORCING_HAPPENING items.
	/// </summary>
	bool GetSelectedSupprizeAbsolutely()
	{
		if(mSelectedBoostItems == null)
		{ return false; }
		foreach(SelectedBoostItem d in mSelectedBoostItems)
		{
			if(!d.isSelected)
			{ continue; }

			if(d.category != DataItem.eEFF_TYPE.FORCING_HAPPENING)
			{ continue; }
			//所持数が0以下ならカウントしない
			if(UserItem.GetItemDataById(d.id).mNum <= 0)
			{ continue; }

			return true;
		}
		return false;
	}

	/// <summary>
	/// JSON array of selected item ids sent with both requests, such as [3,7]; it is an empty
	/// string when nothing has been toggled yet.
	/// </summary>
	string GetUseItemJson()
	{
		if(mSelectedBoostItems == null)
		{ return string.Empty; }
		List<int> itemList = new List<int>();
		foreach(SelectedBoostItem d in mSelectedBoostItems)
		{
			if(d.isSelected)
			{
				itemList.Add(d.id);
			}
		}
		string json = Json.Serialize(itemList);
		if(json == null)
		{ return string.Empty; }
		return (json);
	}

	public float GetBaseSurpriseAmmount()
	{
		return mBaseSurpriseAmount;
	}

	/// <summary>
	/// Offers the ad retry only for a failure result when the ad retry is unused and time is not
	/// over. The recipe must also have a failure egg that has been made before, an ad must be
	/// playable for the roulette zone, and the cool time since the last roulette ad must have
	/// passed. The final check is a percent roll on the configured retry rate.
	/// </summary>
	private bool CheckAdMoviePlay()
	{
		if(GetResult() != DataRecipeEgg.eROULLETE_TYPE.FAILURE)
		{
			return false;
		}

		if(mActiveCookWare.is_ad_retry_flag)
		{
			//すでにリトライ済み
			return false;
		}

		if(mIsTimeOver)
		{
			//時間切れならリトライなし
			return false;
		}

		//目玉自体食べたことないと誘導もない
		DataRecipeEgg.Data copyEggData = DataRecipeEgg.GetFailureRecipeEggDataByRecipeId(mActiveCookWare.cookingRecipeId);
		if(copyEggData == null)
		{
			return false;
		}

		int madeCount = UserEgg.GetMadeCount(copyEggData.mEggId);
		if(madeCount <= 0)
		{
			return false;
		}

		if(!AdMovieSelector.IsAdPlayable(AdMovieSelector.eZone.ROULETTE))
		{
			return false;
		}

		GameCtrl.Data gameCtrlData = GameCtrl.GetData();
		if(GameCtrl.GetNowDateTime() > globalObject.cacheSave.GetRouletteAdMovieTime().AddSeconds(GameCtrl.GetData().mRouletteRetryCoolTime))
		{
			//クールタイム経過
			if(Common.RandPer(gameCtrlData.mRouletteRetryRate))
			{
				//抽選も通過
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// When the popup closes without having played, the wheel is hidden and the failure result is
	/// sent as a finish request, reusing RESULT_SERVER_WAIT; when it did play, nothing is done
	/// here.
	/// </summary>
	public void CloseRetryPopup(bool is_played)
	{
		if(is_played)
		{
			//すでに処理が行われている
		}
		else
		{
			objectRoulette.gameObject.SetActive(false);
			RequestCookingFinish();
			SetState(eState.RESULT_SERVER_WAIT);
		}
	}
}
