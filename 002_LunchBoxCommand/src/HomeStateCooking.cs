/*
 * Runs the cooking screen of the home scene as a state machine held in mCurrentCookingState, and
 * mirrors part of that state in each cookware's saved cooking_state. CookingInit reads the saved
 * state and restores one of several screens: recipe selection, cooking in progress, cooked, the
 * discovery popup, double-up or the GP result. From recipe selection, a recipe tap
 * (ClickEventRecipeMenu) leads to egg selection, and an egg tap (ClickEventGudetamaMenu) opens a
 * confirmation popup. Unity's per-frame Update polls timers and animations to move on through
 * cooking end, curtain, cut-in, roulette and the GP result. UI objects are found lazily by
 * hierarchy path and cached in fields. The per-cookware recipe page list is indexed by position in
 * sceneHome's active cookware list, so it must be rebuilt whenever that list changes.
 */
using UnityEngine;
using System.Collections.Generic;

// クッキング
public class HomeStateCooking : HomeStateObjectBase // ステートベース継承
{
	/// <summary>
	/// Animator state names indexed by (int)eNoteAnmType, so the order must match the enum:
	/// PAGE_NEXT (5) plays "Recipe_PageNext", and UNKNOWN (0) maps to the empty entry.
	/// </summary>
	private static string[] mNoteAnmName = new string[]{
		string.Empty,
		"Recipe_NoteLeftIn",
		"Recipe_NoteRightIn",
		"Recipe_NoteLeftOut",
		"Recipe_NoteRightOut",
		"Recipe_PageNext",
		"Recipe_PageBack",
	};

	/// <summary>
	/// DEFAULT shares RIGHT_IN's value (2), so it indexes the same animation name in mNoteAnmName.
	/// </summary>
	public enum eNoteAnmType
	{
		UNKNOWN = 0,
		LEFT_IN,
		RIGHT_IN,
		LEFT_OUT,
		RIGHT_OUT,
		PAGE_NEXT,
		PAGE_BACK,
		DEFAULT = RIGHT_IN
	};

	// クッキングシーンの状態
	public enum eCOOKING_STATE
	{
		/// <summary>
		/// These values are also stored per cookware in currentCookWare.cooking_state, which
		/// CookingInit switches on to decide which screen to restore.
		/// </summary>
		SELECT_RECIPE = 0,      // レシピ選択
		SELECT_GUDETAMA,        // ぐでたま選択
		GUDETAMA_CONFIRM,       // 確認中.
		START_GUDETAMA_EFF,     // クッキング開始演出
		COOKING_GUDETAMA,       // 時間経過待ち
		COOKING_END_GUDETAMA,   // クッキング終了
		CURTAIN_IN,             // カーテン挿入
		COOKED_CHECK_EFFECT,    // 調理完了確認エフェクト表示
		CURTAIN_OUT,			// カーテン脱着
		ROULETTE_INIT,          // ルーレットスタート
		ROULETTE,               // ルーレットクッキング
		ROULETTE_START,			// ルーレット開始
		ROULETTE_STOP,			// ルーレット停止
		ROULETTE_CLOSE,         // ルーレット終了
		RESULT_GP,              // GP追加演出・リザルトで調理結果表示
		DOUBLEUP,				// ダブルアップ演出
		POPUP_DICSCOVER,        // ポップアップずかんで調理結果表示
		COOKING_SERVER,         // クッキングサーバーリクエスト送信中
		SELECT_TABLE_GUDETAMA,  // テーブルリンク用ぐでたま選択
		COOK_FAILURE_ITEM,		// 調理失敗アイテムの結果
	};

	/// <summary>
	/// レシピと解放状態の組
	/// </summary>
	private class RecipeOpenState
	{
		/// <summary>
		/// Pairs a recipe with its SelectRecipeObject open state.
		/// </summary>
		public DataRecipe.Data recipe;
		public SelectRecipeObject.eRecipeOpenState openState;

		public RecipeOpenState(DataRecipe.Data _recipe, SelectRecipeObject.eRecipeOpenState _openState)
		{
			recipe = _recipe;
			openState = _openState;
		}
	}

	/// <summary>
	/// カーテンアニメーションを待つ時間frame
	/// </summary>
	private const int CURTAIN_ANM_WAIT = 1;

	/// <summary>
	/// Used only by EndCooking, to zoom the home view out of the current cookware.
	/// </summary>
	[SerializeField] HomeMoveController homeZoomController;
	/// <summary>
	/// Serialized so it shows in the inspector; Step, Update and PushEventBackButton all switch on
	/// this value.
	/// </summary>
	[SerializeField] eCOOKING_STATE mCurrentCookingState;				        // 現在のシーンステート
	/// <summary>
	/// Frame countdown set to CURTAIN_ANM_WAIT * Application.targetFrameRate and decremented in
	/// Update during COOKED_CHECK_EFFECT and ROULETTE_CLOSE. It fires once it drops below zero: at
	/// 30 fps it starts at 30 and fires on the 31st frame, and a negative targetFrameRate makes it
	/// fire on the first frame.
	/// </summary>
	int mCurtain_anm_wait_time;		                                            // カーテンアニメーション後のwait

	// 調理完了確認用
	private float mCookedCheck_anm_wait_time;

	/// <summary>
	/// Assigned only in InitCurtain, yet InitRoulette, the ROULETTE_CLOSE branch and the
	/// ROULETTE_START back handler all play on it, so InitCurtain must have run first.
	/// </summary>
	Animator mCurtain;
	/// <summary>
	/// Set by CookingInit from the matching cookware scene's "TransformObject/Anim". The state
	/// branches call it directly, so they assume such a scene was found.
	/// </summary>
	[HideInInspector] public MainCookWareAnim cookingObject;						    // 調理器具オブジェクト
	GameObject mTimeOverIcon = null;

	public GameObject timeOverIcon
	{
		get
		{
			// Looked up once under the during-cooking panel and cached; Update and the roulette
			// back handler toggle it.
			if (mTimeOverIcon == null) mTimeOverIcon = cookingDuringParent.transform.FindChild("TimeOverIcon").gameObject;
			return mTimeOverIcon;
		}
	}

	private GameObject cookingUI
	{
		get
		{
			// Found by a fixed path from the scene root. Most other cached UI lookups search
			// beneath this object, so changing the path breaks all of them.
			if (mCookingUI == null) mCookingUI = Common.GoFindChild(SceneManager.Search().sceneRoot.gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(15)CookingUI");
			return mCookingUI;
		}
	}
	GameObject mCookingUI = null;

	/// <summary>
	/// Parent of the instantiated recipe buttons; DestroyAllRecipeList empties it and
	/// SelectEnableParent toggles it.
	/// </summary>
	public GameObject selectRecipeParent
	{
		get
		{
			if (mSelectRecipeParent == null)
			{
				if (mSelectRecipeParent == null) mSelectRecipeParent = cookingParent.FindChild("ObjectRecipeList").gameObject;
			}
			return mSelectRecipeParent;
		}
	}
	GameObject mSelectRecipeParent = null;									//レシピスクロールリストの親オブジェクト

	private Transform cookingParent
	{
		get
		{
			// The recipe note, grade label, recipe and egg lists, during-cooking panel and
			// grade-up button are all found beneath this object, so InitRoulette hides them
			// together by deactivating it.
			if (mCookingParent == null) mCookingParent = Common.GoFindChild(cookingUI, "CookingObjects").transform;
			return mCookingParent;
		}
	}
	Transform mCookingParent;

	private Transform curtainParent
	{
		get
		{
			// Its Animator becomes mCurtain in InitCurtain.
			if (mCurtainParent == null) mCurtainParent = Common.GoFindChild(cookingUI, "Curtain").transform;
			return mCurtainParent;
		}
	}
	Transform mCurtainParent;

	private RouletteCutIn rouletteCutIn
	{
		get
		{
			// The cut-in that Update plays once the curtain wait elapses; ROULETTE_INIT waits for
			// it to stop playing.
			if (mRouletteCutIn == null) mRouletteCutIn = Common.GoFindChild(cookingUI, "RouletteCutIn").GetComponent<RouletteCutIn>();
			return mRouletteCutIn;
		}
	}
	RouletteCutIn mRouletteCutIn = null;

	public Cooking_MoveBlinder cookingMoveBlinder
	{
		get
		{
			if (mCookingMoveBlinder == null) mCookingMoveBlinder = Common.GoFindChild(cookingUI, "Cooking_MoveBlinder").GetComponent<Cooking_MoveBlinder>();
			return mCookingMoveBlinder;
		}
	}
	Cooking_MoveBlinder mCookingMoveBlinder;

	public Roulette roulette
	{
		get
		{
			// The first access instantiates the roulette prefab under "RouletteParent". Checks
			// written as roulette != null therefore load the prefab when it is not yet there;
			// InitResultGP tests the field m_Roulette directly instead.
			if (m_Roulette == null)
			{
				GameObject ouletteParent = Common.GoFindChild(cookingUI, "RouletteParent");
				m_Roulette = Common.GoLoadPrefab(ouletteParent, "Roulette/Roulette", Common.eUserLayer.MAIN_2D).GetComponent<Roulette>();
			}
			return m_Roulette;
		}
	}
	Roulette m_Roulette = null;

	private GameObject selectRecipePrefab
	{
		get
		{
			if (mSelectRecipePrefab == null)
			{
				// Loaded from Resources once and cached; InitSelectRecipe instantiates one copy
				// per recipe button.
				mSelectRecipePrefab = Resources.Load("Scenes/Home/SelectRecipe/SelectRecipe") as GameObject;
			}
			return mSelectRecipePrefab;
		}
	}
	GameObject mSelectRecipePrefab;

	// 画面右本棚

	private GameObject selectGudetamaParent
	{
		get
		{
			// Parent of the egg buttons made by CreateGudetamaButton.
			if (mSelectGudetamaParent == null) mSelectGudetamaParent = cookingParent.FindChild("ObjectEggList").gameObject;
			return mSelectGudetamaParent;
		}
	}
	GameObject mSelectGudetamaParent;

	private GameObject selectGudetamaPrefab
	{
		get
		{
			if (mSelectGudetamaPrefab == null)
			{
				mSelectGudetamaPrefab = Resources.Load("Scenes/Home/SelectRecipe/SelectGudetama") as GameObject;
			}
			return mSelectGudetamaPrefab;
		}
	}
	GameObject mSelectGudetamaPrefab;

	public GameObject rootObject
	{
		get
		{
			// Resolved relative to this object's grandparent, so it depends on this state sitting
			// two levels below that hierarchy root.
			if (mRootObject == null) mRootObject = base.transform.parent.parent.FindChild("Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen").gameObject;
			return mRootObject;
		}
	}
	GameObject mRootObject;

	public DuringCooking cookingDuringParent
	{
		get
		{
			// Panel shown while cooking; CookingInit and InitCookingGudeta call Init(this) on it,
			// and SetCurrentState hides its timer, item and stop button when cooking ends.
			if (mCookingDuringParent == null) mCookingDuringParent = cookingParent.FindChild("DuringCooking").GetComponent<DuringCooking>();
			return mCookingDuringParent;
		}
	}
	DuringCooking mCookingDuringParent;

	private SceneHome sceneHome
	{
		get
		{
			// Found by the "SceneRoot" tag; it supplies the active cookware list and the
			// id-to-index mapping that the recipe page list relies on.
			if (mSceneHome == null) mSceneHome = GameObject.FindGameObjectWithTag("SceneRoot").GetComponent<SceneHome>();
			return mSceneHome;
		}
	}
	SceneHome mSceneHome;

	private HomeStateInitialize homeStateInitialize
	{
		get
		{
			if (mHomeStateInitialize == null)
			{
				// Taken from the first HomeStateInitialize among this object's siblings' hierarchy
				// under the parent.
				mHomeStateInitialize = base.transform.parent.GetComponentInChildren<HomeStateInitialize>();
			}
			return mHomeStateInitialize;
		}
	}
	HomeStateInitialize mHomeStateInitialize;

	/// <summary>
	/// UIのFoodStuffsつけるためにシーンに置かれているオブジェクト取得
	/// </summary>
	private CookingFoodStuffs foodStuffs
	{
		get
		{
			if (mFoodStuffs == null)
			{
				// Found by the "FoodStuffSet" tag; CookingInit clears it and re-inits it with the
				// cooking egg and cookware.
				mFoodStuffs = GameObject.FindGameObjectWithTag("FoodStuffSet").GetComponent<CookingFoodStuffs>();
			}
			return mFoodStuffs;
		}
	}
	CookingFoodStuffs mFoodStuffs;

	/// <summary>
	/// Step iterates this array while the state is SELECT_RECIPE, so it must be filled by
	/// InitSelectRecipe whenever that state is in effect.
	/// </summary>
	SelectRecipeObject[] selectRecipeObjects;
	/// <summary>
	/// Step iterates this array during SELECT_GUDETAMA; InitSelectGudetama fills it and
	/// DestroyAllGudetamaList sets it to null.
	/// </summary>
	SelectGudetamaObject[] selectGudetamaObject;

	// クッキング用変数
	DataEgg.Data mSelectEgg;       // クッキングで選択したエッグデータ
	/// <summary>
	/// Set by a recipe tap. CookingInit and InitRoulette reload it from the cookware's
	/// cookingRecipeId only when it is null. The back handler in GUDETAMA_CONFIRM and InitResultGP
	/// read it.
	/// </summary>
	DataRecipe.Data mSelectRecipe;  // クッキングで選択したレシピデータ


	/// <summary>
	/// 現在のレシピページリスト
	/// 調理器具リストの数だけ用意します
	/// (並び順も調理器具と合わせていく感じ)
	/// </summary>
	List<int> mCurrentRecipePageList = new List<int>();		

	/// <summary>
	/// 選択ボタンのポップアニメーションがすべて終了していればtrue
	/// </summary>
	bool mIsFinishEffectAnimation = true;
	/// <summary>
	/// Recomputed by each Step call and cleared by InitSelectRecipe while its buttons pop in.
	/// </summary>
	public bool IsFinishEffectAnimation
	{
		get
		{
			return mIsFinishEffectAnimation;
		}
	}

	/// <summary>
	/// Set from outside. CookingInit copies it into mCurrentCookWareID, which most methods use, but
	/// ReloadRecipeList, InitPopupDiscover, InitDoubleup, InitResultGP and EndCooking read this
	/// property directly, so the two can differ if it changes between inits.
	/// </summary>
	[SerializeField]
	public int CurrentCookWareId
	{ get; set; }

	int mCurrentCookWareID;
	/// <summary>
	/// Set on the first CookingInit and cleared in OnDestroy; the static Back delegate calls
	/// through it.
	/// </summary>
	private static HomeStateCooking mInstance;

	/// <summary>
	/// Guards the one-time setup in CookingInit, which sets mInstance and builds the page list.
	/// </summary>
	bool mIsInitialized = false;
	/// <summary>
	/// Cookware id whose icon is attached to the note; -1 means no icon has been loaded yet.
	/// </summary>
	int mKeepIconCookWare = -1;

	/// <summary>
	/// クッキング選択画面を再度呼び出す際にページをリセットしないか
	/// </summary>
	bool mIsReqKeepRecipePage = false;
	/// <summary>
	/// One-shot flag: InitSelectRecipe keeps the current page when it is true, then clears it.
	/// </summary>
	public bool IsReqKeepRecipePage { set { mIsReqKeepRecipePage = value; } }

	/// <summary>
	/// Consumed by InitSelectRecipe and then reset to DEFAULT, so a chosen animation applies to one
	/// recipe screen only.
	/// </summary>
	eNoteAnmType mInitPlayNoteAnm = eNoteAnmType.RIGHT_IN;

	GameObject mGoIconCookWare;			//! 調理器具の画像オブジェクト

	/// <summary>
	/// 現在の調理器具が
	/// グレードアップに必要なアイテムID
	/// </summary>
	/// <returns></returns>
	int getNeedItemIdCurrentCookWare()
	{
		// Item id required to grade up the current cookware; OnTapGradeUp treats 0 as no item.
		return CookWareGradeUp.GetNeedItemIdCookWare(mCurrentCookWareID);
	}

	/// <summary>
	/// グレードアップ可能かどうか
	/// </summary>
	/// <returns></returns>
	bool canUpGradeCurrentCookWare()
	{
		//グレードアップ必要条件を満たしているか
		if (CookWareGradeUp.IsGradeUpCookWare(mCurrentCookWareID) == false)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// クッキングレシピデータの
	/// 指定のindex数のページ分データを取ってくる
	/// </summary>
	/// <param name="page">取得ページ index</param>
	public List<DataRecipe.Data> GetPageRecipe( int page )
	{
		// The page is zero-based; a negative page returns null, which GetCountCurrentRecipePage
		// turns into 0.
		if ( 0 > page)
		{
			return null;
		}

		// The data lookup is one-based, so page 0 asks for recipe page 1.
		List<DataRecipe.Data> recipe_list = DataRecipe.GetRecipeDatasByCookwareId(mCurrentCookWareID, page + 1);
		// Records each recipe whose open condition is now met in
		// currentCookWare.unlock_recipe_ids. Recipes already listed are skipped, so an unlock
		// stays recorded. Open conditions outside the cases below are never added here.
		foreach ( DataRecipe.Data recipe in recipe_list )
		{
			if (currentCookWare.unlock_recipe_ids.Contains(recipe.mId) == true)
			{
				continue;
			}

			switch ( (DataRecipe.eOPEN_CONDITION)recipe.mCondition.mOpenCondition)
			{
				// Both conditions unlock once the user owns the recipe itself.
				case DataRecipe.eOPEN_CONDITION.HAVE_RECIPE:	// レシピ自体を持っている
				case DataRecipe.eOPEN_CONDITION.HAVE_SERVER_DATA:
					if (UserRecipe.IsHaveRecipe(recipe.mId))
					{
						currentCookWare.unlock_recipe_ids.Add(recipe.mId);
					}
					break;
				case DataRecipe.eOPEN_CONDITION.HAVE_GUDETAMA:	// ぐでたま
					if ( UserEgg.IsHaveEggById( recipe.mCondition.mOpenConditionValue) == true)
					{
						currentCookWare.unlock_recipe_ids.Add(recipe.mId);
					}
					break;
				case DataRecipe.eOPEN_CONDITION.HAVE_ITEM:	// アイテム
					if (UserItem.IsHave(recipe.mCondition.mOpenConditionValue) == true)
					{
						currentCookWare.unlock_recipe_ids.Add(recipe.mId);
					}
					break;
				// Condition value is a recipe id and value2 a count: with value2 = 3, the recipe
				// unlocks once that recipe has been made three or more times.
				case DataRecipe.eOPEN_CONDITION.SEL_RECIPE_COOK_COUNT:	// 指定レシピを指定回数調理済み
					if (UserEgg.GetMakeCountByRecipeId(recipe.mCondition.mOpenConditionValue) >= recipe.mCondition.mOpenConditionValue2)
					{
						currentCookWare.unlock_recipe_ids.Add(recipe.mId);
					}
					break;
			}
		}
		
		// FindAll keeps recipe_list's order and drops every recipe not in the unlocked set.
		List<DataRecipe.Data> unlockRecipe
			= recipe_list.FindAll(x => currentCookWare.unlock_recipe_ids.Contains(x.mId));

		if (unlockRecipe == null)
			unlockRecipe = new List<DataRecipe.Data>(); ;

		//グレードが足りないページはレシピがないページ
		int currentGrade = CookWareGradeUp.GetGradeCookWare(mCurrentCookWareID);
		// Pages beyond the cookware's grade show nothing. With grade 2, pages 0 and 1 keep their
		// recipes and page 2 comes back empty, although its unlocks above are still recorded.
		if (page > currentGrade - 1)
		{
			unlockRecipe.Clear();
		}

		return unlockRecipe;
	}
	

	/// <summary>
	/// 現在のページの解放済みのレシピ数を取得
	/// </summary>
	/// <param name="page"></param>
	/// <returns></returns>
	public int GetCountCurrentRecipePage( int page )
	{
		// Count of unlocked recipes on the page, or 0 for a negative page.
		List<DataRecipe.Data> cook_recipes = GetPageRecipe( page );
		if (cook_recipes == null)
		{
			return 0;
		}

		return cook_recipes.Count;
	}

	/// <summary>
	/// 現在の調理器具のデータ
	/// </summary>
	public CookWareKitchenData currentCookWare
	{
		get
		{
			//調理器具IDが未設定(0以下)の場合は1にする
			int cook_ware_id = mCurrentCookWareID;
			// An unset id (0 or less) falls back to cookware 1; for example, before CookingInit
			// copies the id, mCurrentCookWareID is 0 and cookware 1's data is returned.
			if (cook_ware_id <= 0)
			{
				cook_ware_id = 1;
			}

			return HomeStateManagement.GetCookWareData(cook_ware_id);
		}
	}

	/// <summary>
	/// 現在グレードUI出したり消したり
	/// </summary>
	/// <param name="is_active"></param>
	private void activateCookWareCurrentGrade(bool is_active)
	{
		// Shows or hides the grade block under "ScrollUI/Grade".
		Common.GoSetActive(Common.GoFindChild(cookingParent.gameObject, "ScrollUI/Grade"), is_active);
	}

	/// <summary>
	/// 現在グレードセット
	/// </summary>
	private void setCookWareCurrentGrade()
	{
		// The label shows the one-based page: page 0 shows "1". The icon is reloaded afterwards
		// because it depends on the page.
		int currentRecipePage = GetPageCurrentRecipe() + 1;
		string gradetext = currentRecipePage.ToString();
		Common.GoSetLabelText(Common.GoFindChild(cookingParent.gameObject, "ScrollUI/Grade/Value"), gradetext);
		activateCookWareCurrentGrade(true);

		LoadCurrentCookWarePageIcon();
	}

	/// <summary>
	/// 現在の調理器具の作成可能レシピのページ番号取得
	/// </summary>
	/// <returns></returns>
	public int GetPageCurrentRecipe()
	{
		// Indexed by the cookware's position in sceneHome's active list. createRecipePage must
		// have run since that list last changed, or the index may fall outside the page list.
		return mCurrentRecipePageList[sceneHome.GetActiveCookWareIndex(mCurrentCookWareID)];
	}

	/// <summary>
	/// 現在の調理器具の作成可能レシピのページ番号セット
	/// </summary>
	/// <param name="page">調理ページ</param>
	public void SetPageCurrentRecipe(int page)
	{
		// Besides storing the page, this refreshes the grade label and the note icon at once.
		mCurrentRecipePageList[sceneHome.GetActiveCookWareIndex(mCurrentCookWareID)] = page;

		//現在グレード表示も更新
		setCookWareCurrentGrade();
	}

	/// <summary>
	/// レシピを記載するノートを出したり消したり
	/// </summary>
	/// <param name="is_active"></param>
	private void activateCookWareNote(bool is_active)
	{
		Common.GoSetActive(Common.GoFindChild(cookingParent.gameObject, "Recipe"), is_active);

		if(is_active)
		{
			//ノートを表示されたときアタッチしてあるアイコンのオブジェクトが特に操作なしで消えてるので
			//表示されているときに再度オブジェクト作成してあげます.

			//nullか同じ調理器具かどうか
			if (mGoIconCookWare == null 
				|| mKeepIconCookWare != mCurrentCookWareID)
			{
				// Unity's overloaded == makes a destroyed icon compare equal to null, so an icon
				// removed elsewhere also triggers a reload, as does a change of cookware.
				LoadCurrentCookWarePageIcon();
			}
		}
	}

	/// <summary>
	/// 現在表示しているレシピページの調理レシピ画像をノートにアタッチしなおします。
	/// </summary>
	void LoadCurrentCookWarePageIcon()
	{
		// Kills the existing children first, so the attach point only ever holds the newly loaded
		// icon; the icon is chosen by cookware id and one-based page.
		GameObject iconAttach = Common.GoFindChild(cookingParent.gameObject, "Recipe/TransformObject/IconAttach");

		//最初に既存のオブジェクト消す
		Common.GoKillChild(iconAttach);
		
		//現在の調理器具のレシピページ数を取得し調理シーン用の調理器具画像を取得します。
		int pageIndex = GetPageCurrentRecipe() + 1;
		mGoIconCookWare = CookwareWrapper.LoadCookSceneCookwareIcon(mCurrentCookWareID, pageIndex);

		//ページにアタッチ
		Common.GoSetParent(mGoIconCookWare, iconAttach);

		//作りなおしの判定用に現在の調理器具を保持します。
		mKeepIconCookWare = mCurrentCookWareID;
	}

	/// <summary>
	/// ノートにレシピ名を設定
	/// </summary>
	/// <param name="text"></param>
	private void setRecipeNameNote(string text)
	{
		// Writes the note's title label; CookingInit clears it and InitSelectGudetama fills it
		// with the chosen recipe's name.
		Common.GoSetLabelText(Common.GoFindChild(cookingParent.gameObject, "Recipe/TransformObject/Page/Title/Value"), text);
	}

	/// <summary>
	/// レシピページの初期化
	/// </summary>
	private void createRecipePage()
	{
		// Discards every remembered page and adds a 0 for each active cookware. It runs on the
		// first init, after a grade-up purchase and after a cookware level-up announcement.
		mCurrentRecipePageList.Clear();
		for (int i = 0; i < sceneHome.mActiveCookWareLists.Count; ++i)
		{
			mCurrentRecipePageList.Add(0);
		}
	}

	/// <summary>
	/// レシピページのリセット
	/// </summary>
	/// <param name="cook_ware_id">調理器具id</param>
	private void resetRecipePage(int cook_ware_id = 0)
	{
		// Builds the list lazily if it is empty. An id of 0 or less resets every cookware to page
		// 0; otherwise only that cookware's slot is reset.
		if(mCurrentRecipePageList.Count == 0)
		{
			createRecipePage();
		}

		if(cook_ware_id <= 0)
		{
			for( int i = 0; i < mCurrentRecipePageList.Count; ++i )
			{
				mCurrentRecipePageList[i] = 0;
			}
		}
		else
		{
			int index = sceneHome.GetActiveCookWareIndex(cook_ware_id);
			// Skips the reset when the id's index lies past the end of the list.
			if(index < mCurrentRecipePageList.Count)
			{
				mCurrentRecipePageList[index] = 0;
			}
		}
	}

	/// <summary>
	/// レシピノートのアニメーションを再生する
	/// </summary>
	/// <param name="note_anm_type"></param>
	public void PlayNoteAnm(eNoteAnmType note_anm_type = eNoteAnmType.RIGHT_IN)
	{
		// Casts the enum to an index into mNoteAnmName; UNKNOWN would pass the empty name, which
		// is why InitSelectRecipe skips it.
		CAnimator.GoPlay(Common.GoFindChild(cookingParent.gameObject, "Recipe"),
					mNoteAnmName[(int)note_anm_type]);
	}

	/// <summary>
	/// 初期表示用のレシピノートアニメーションパターン
	/// </summary>
	public eNoteAnmType InitPlayNoteAnm
	{
		get { return mInitPlayNoteAnm; }
		set { mInitPlayNoteAnm = value; }
	}
	
	/// <summary>
	/// インスタンス取得
	/// </summary>
	/// <returns></returns>
	private static HomeStateCooking GetInstance()
	{
		// Returns the instance stored by the first CookingInit, or null after OnDestroy.
		return mInstance;
	}

	/// <summary>
	/// 戻る
	/// </summary>
	public static void Back()
	{
		// Static so that it can be registered as a BackButtonDispatcher delegate; it forwards to
		// the live instance through mInstance.
		mInstance.PushEventBackButton();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init() 
	{ 
		// Always registers the back button; onBuySuccess calls CookingInit(false) directly to skip
		// that step.
		CookingInit();
	}
	
	//Init()の中身
	//戻るボタン登録の有無を指定できます
	public void CookingInit(bool is_enb_back = true)
	{
		// Only the first call runs this block. Later calls, from BackToSelectRecipe, the
		// egg-selection back handler and onBuySuccess, rerun everything below it.
		if (mIsInitialized == false)
		{
			mInstance = this;

			mIsReqKeepRecipePage = false;
			createRecipePage();

			mIsInitialized = true;
		}

		base.Init();

		if(is_enb_back)
		{
			BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(Back));
		}

		// フッター表示
		HeaderAccessor.footerObject.SetActive(true);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(true);

		// カーテン 初期化
		cookingMoveBlinder.gameObject.SetActive(true);

		#region 調理フェーズの初期化
		// 選択しているレシピ(選択しているレシピになれば表示)
		selectRecipeParent.SetActive(false);

		// 調理シーン用の画面右側にある作成可能レシピを書かれているノート表示非表示.
		activateCookWareNote(false);

		// レシピの名前
		// 初期値は空
		setRecipeNameNote(string.Empty);

		// 調理シーン用の画面右側にある現在の調理器具の作成可能レシピページ数表示非表示
		activateCookWareCurrentGrade(false);

		// フードスタッフスの食材を初期化
		foodStuffs.ClearFoodStuff();

		// 開いてる調理器具のシーン.
		// その時々で開いてる調理器具を可視化
		// 開いてる調理器具の数だけループ
		//全部非表示にして
		foreach (SceneHome.CookWare cook_ware in sceneHome.mActiveCookWareLists)
		{
			// Every cookware scene is hidden first, so at most the one matching the current id is
			// visible afterwards.
			Common.GoSetActive(cook_ware.mGoCookScene, false);
		}

		//1調理器具をアクティブにする
		//現在の調理器具idと一致する調理器具の調理シーンオブジェクト取得
		mCurrentCookWareID = CurrentCookWareId;
		// The first active cookware with a matching id wins. When none matches, nothing is shown
		// and cookingObject keeps whatever it held from an earlier call.
		GameObject cook_scene = null;
		foreach (SceneHome.CookWare cook_ware in sceneHome.mActiveCookWareLists)
		{
			if(cook_ware.mId != CurrentCookWareId)
			{
				continue;
			}

			cook_scene = cook_ware.mGoCookScene;
			break;
		}

		if (cook_scene)
		{
			//存在してればアクティブ
			Common.GoSetActive(cook_scene, true);

			cookingObject = null;
			GameObject anim = Common.GoFindChild(cook_scene, "TransformObject/Anim");
			if (anim)
			{
				//MainCookWareAnimを取得
				cookingObject = anim.GetComponent<MainCookWareAnim>();
				//存在していなければアタッチ
				if (cookingObject == false)
				{
					// Adds the animation component when the Anim object lacks one, so Init always
					// has a component to set up.
					cookingObject = anim.AddComponent<MainCookWareAnim>();
				}

				if (cookingObject)
				{
					cookingObject.Init(CookwareWrapper.GetCookSceneCookware(CurrentCookWareId));
				}
			}
		}

		// Used only to repair a cookware left in START_GUDETAMA_EFF; Update rechecks the finish
		// time every frame during COOKING_GUDETAMA.
		bool isFinish = GDUtillity.IsFinshCooking(GameCtrl.GetNowDateTime(), currentCookWare.finishProcessingTime);

		//クッキング開始演出で止まってしまった場合は調理終了演出にする
		if (currentCookWare.cooking_state == eCOOKING_STATE.START_GUDETAMA_EFF && isFinish)
		{
			// A cookware left in the start effect whose finish time has passed is restored as
			// cooked; if the time has not passed, it falls into the cooking branch below and
			// becomes COOKING_GUDETAMA.
			currentCookWare.cooking_state = eCOOKING_STATE.COOKING_END_GUDETAMA;
		}

		//調理器具アップのボタン非表示化
		Common.GoFindChild(cookingUI, "CookingObjects/ButtonGradeUp").SetActive(false);			// 調理器具アップグレード非表示

		//クッキングの状態以下の処理.
		switch(currentCookWare.cooking_state)
		{
			// Both states restore the in-progress screen, after which Update watches for the
			// finish time.
			case eCOOKING_STATE.START_GUDETAMA_EFF:
			case eCOOKING_STATE.COOKING_GUDETAMA:
				// クッキング中画面...
				//調理中だった場合の初期化処理
				InitCookingGudeta();

				//調理ステータス:調理中:更新
				mCurrentCookingState = eCOOKING_STATE.COOKING_GUDETAMA;

				//くるくる回るアニメーション再生
				cookingObject.PlayAnimCooking();

				//食材の初期化場面パターン1
				foodStuffs.Init(currentCookWare.cookingEggId, currentCookWare.cookWareId, true);

				// Keeps an in-memory selection and only reloads the egg and recipe from the
				// cookware's saved ids when nothing is held.
				if(mSelectEgg == null)
				{
					mSelectEgg = DataEgg.GetEggDataById(currentCookWare.cookingEggId);
				}

				if(mSelectRecipe == null)
				{
					mSelectRecipe = DataRecipe.GetRecipeDataById(currentCookWare.cookingRecipeId);
				}
				break;

			// クッキング終了時
			case eCOOKING_STATE.COOKING_END_GUDETAMA:
				// クッキングが終了して調理器具からだしている状態	
				
			case eCOOKING_STATE.CURTAIN_IN:
				// クッキングのカーテンが挿れられた状態.
				
				// 調理結果オブジェクトの初期化
				cookingDuringParent.Init(this);
				
				// 調理完成している状態でくるくる回るのみ
				cookingObject.PlayAnimCooked();

				// ステート更新
				mCurrentCookingState = eCOOKING_STATE.COOKING_END_GUDETAMA;
				
				//食材の初期化場面パターン2
				foodStuffs.Init(currentCookWare.cookingEggId, currentCookWare.cookWareId, true);

				// クッキング中時間非表示
				cookingDuringParent.cookingTimeObject.gameObject.SetActive(false);

				// 便利アイテム表示非表示
				cookingDuringParent.userfulItemObject.gameObject.SetActive(false);

				// オブジェクトアクティブ化.
				cookingDuringParent.gameObject.SetActive(true);
				// Both the COOKING_END_GUDETAMA and CURTAIN_IN cases end here with the local state
				// COOKING_END_GUDETAMA, so Update then runs the time-over check each frame.
				break;

			// ポップアップずかん表示中
			case eCOOKING_STATE.POPUP_DICSCOVER:
			// All three saved states reopen the discovery popup. InitPopupDiscover sets the state
			// to POPUP_DICSCOVER, and the line below then overrides it with SELECT_TABLE_GUDETAMA.
			case eCOOKING_STATE.COOKING_SERVER:
			case eCOOKING_STATE.SELECT_TABLE_GUDETAMA:
				// ルーレットの非表示
				roulette.gameObject.SetActive(false);

				// ずかん用のポップアップ初期化
				InitPopupDiscover();

				// テーブルリンク用選択状態へ
				mCurrentCookingState = eCOOKING_STATE.SELECT_TABLE_GUDETAMA;

				// ずかんに遷移している場合はフッター非表示
				HeaderAccessor.footerObject.SetActive(false);
				break;
			
			//ダブルアップ演出
			case eCOOKING_STATE.DOUBLEUP:
				// Loads the double-up effect and sets the state to DOUBLEUP, unless the asset
				// fails to load.
				InitDoubleup();
				break;

			case eCOOKING_STATE.RESULT_GP:
				// Recreates the GP result effect, for example when the screen is reopened while
				// the result is showing.
				InitResultGP();
				break;
			//選択ステート
			default:
				// レシピ選択画面の初期化
				InitSelectRecipe();
				// Any saved state not listed above, including SELECT_GUDETAMA, GUDETAMA_CONFIRM
				// and the roulette states, restarts at recipe selection.
				mCurrentCookingState = eCOOKING_STATE.SELECT_RECIPE;

				//調理器具の待機アニメーション
				cookingObject.PlayAnimIdle();
				break;
		}

		// EndCooking clears this flag; InitCurtain does nothing while it is false.
		isPopUpEnable = true;
		
		//矢印表示判定用リセット
		isCookingArrow = false;
		#endregion
	}

	/// <summary>
	/// 選択ボタンのポップアニメーションが終了したか判定用フラグ更新
	/// </summary>
	public override void Step()
	{
		// Starts true on each call, and any recipe or egg button still popping in sets it false;
		// other states leave it true.
		mIsFinishEffectAnimation = true;

		switch (mCurrentCookingState)
		{
			case eCOOKING_STATE.SELECT_RECIPE:
				foreach ( var selectRecipe in selectRecipeObjects)
				{
					if(selectRecipe.IsPopAnimationFinish() == false)
					{
						mIsFinishEffectAnimation = false;
					}
				}

				break;

			case eCOOKING_STATE.SELECT_GUDETAMA:
				foreach (var selectGudetama in selectGudetamaObject)
				{
					if (selectGudetama.IsPopAnimationFinish() == false)
					{
						mIsFinishEffectAnimation = false;
					}
				}

				break;
		}
	}

	public override void Final() 
	{
		// Destroys the recipe and egg buttons when the state is finalised.
		DestroyAllRecipeList();
		DestroyAllGudetamaList();
	}


	//調理器具のグレードアップボタンを
	//押下したときに呼び出し
	void OnTapGradeUp()
	{
		// Bound by name through GoSetCallBackButtonOnClickEvent in InitSelectRecipe. It returns
		// early unless the cookware can grade up, a needed item id exists and the shop has an
		// entry for it.
		if (canUpGradeCurrentCookWare() == false)
		{
			return;
		}
		
		int goods_id = getNeedItemIdCurrentCookWare();
		if ( 0 == goods_id)
		{
			return;
		}

		List<DataShop.Data> shop_items = DataShop.GetShopDatasByItemId(goods_id);
		if (shop_items.Count == 0)
		{
			return;
		}
		
		//アプリ内課金ポップアップ表示
		GameObject buyPopup = Resources.Load<PopupBuyItem>("Panels/BuyPopup_Item").OpenByChildAndGetInstance();
		PopupBuyItem script = buyPopup.GetComponent<PopupBuyItem>();
		// Only the first shop entry for the item is offered; onBuySuccess runs on purchase.
		script.Init(shop_items[0]);
		script.EntryOnBuySuccess(onBuySuccess, true);
	}
	
	//グレードアップ成功.
	void onBuySuccess()
	{
		//調理器具とレシピページリストを作り直し
		//調理シーンを作り直します
		sceneHome.RefleshCookWare();
		// Runs after RefleshCookWare, because the new list length comes from
		// sceneHome.mActiveCookWareLists; every remembered page goes back to 0.
		createRecipePage();

		//調理器具の配置作りなおし.
		homeStateInitialize.Init();

		//リセット
		CookingInit(false);
	}
	
	//! イベント中か判定
	bool IsRunningEventRecipe( DataRecipe.Data recipe, List<DataEvent.Data> recipe_events)
	{
		//そもそもイベントじゃないし.
		if (recipe.mEventId == 0)
		{
			// A recipe without an event (id 0) always counts as running; otherwise its event id
			// must match one of recipe_events, e.g. mEventId 12 runs only if an event with id 12
			// is in the list.
			return true;
		}
		
		//今開始しているイベントと一致する場合.
		foreach (var recipe_event in recipe_events)
		{
			if (recipe.mEventId == recipe_event.mId)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 調理レシピの選択が可能な状態の初期化処理.
	/// </summary>
	private void InitSelectRecipe()
	{
		//繰り返しフェーズの処理で作り直しが発生した場合はページリセットしない
		//もしくは
		//他のシーンから再度この処理が呼び出されて初期化した場合に
		//現在の調理器具のページ位置をリセット.
		if (mIsReqKeepRecipePage == false)
		{
			// Resets only this cookware's page; the other cookware keep their pages.
			resetRecipePage(mCurrentCookWareID);
		}
		else
		{
			// The keep flag is consumed here, so the next call resets the page again unless the
			// flag is set once more.
			mIsReqKeepRecipePage = false;
		}

		// 既存のレシピ一覧を破棄
		DestroyAllRecipeList();

		// シーンの表示制御
		SelectEnableParent(eCOOKING_STATE.SELECT_RECIPE, true, false, false);

		// レシピノート表示
		activateCookWareNote(true);

		// ページの表示
		if(mInitPlayNoteAnm != eNoteAnmType.UNKNOWN)
		{
			// UNKNOWN suppresses the note animation for this one call.
			PlayNoteAnm(mInitPlayNoteAnm);
		}
		// DEFAULT (RIGHT_IN) becomes the animation for the next call.
		mInitPlayNoteAnm = eNoteAnmType.DEFAULT;

		//現在調理器具の作れる数を表示
		if (CookWareGradeUp.GetGradeCookWare(mCurrentCookWareID) > 1)
		{
			// Grade 1 leaves the grade label hidden, as CookingInit hid it, and the note icon then
			// comes only from activateCookWareNote above.
			setCookWareCurrentGrade();
		}

		// チュートリアルが終わっていなければチュートリアル表示
		if (globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_COOKING_END)) != 1)
		{
			// Opens the selection tutorial while the cooking-end tutorial flag is not 1.
			SceneManager.Search().OpenTScene("TSceneCookingSelectRecipe");
		}

		// 調理器具グレードアップボタン
		GameObject gradeUpButton = Common.GoFindChild(cookingParent.gameObject, "ButtonGradeUp");
		ButtonGradeUp gradeUp = gradeUpButton.GetComponent<ButtonGradeUp>();
		if (!gradeUp)
		{
			gradeUp = gradeUpButton.AddComponent<ButtonGradeUp>();
		}
		if (gradeUp)
		{
			// Adds the grade-up component when missing, then initialises it with the current
			// cookware id.
			gradeUp.Init(mCurrentCookWareID);
		}
		Common.GoSetCallBackButtonOnClickEvent(gradeUpButton, this, "OnTapGradeUp");

		// チュートリアル中でなくグレードアップ可能な場合のみ表示
		bool isGradeUpEnable = !SceneManager.Search().IsTutorialMode();
		if (isGradeUpEnable)
		{
			isGradeUpEnable = canUpGradeCurrentCookWare();
		}
		// The button shows only outside tutorial mode and when the current cookware can grade up.
		Common.GoSetActive(gradeUpButton, isGradeUpEnable);

		// 作成可能レシピ表示
		{
			// 現在調理器具の解放されているレシピのページ数取得
			int current_recipe_page = GetPageCurrentRecipe();
			List<DataRecipe.Data> cook_recipe = GetPageRecipe(current_recipe_page);

			// チュートリアルならばレシピを一つにする
			if (SceneManager.Search().IsTutorialMode())
			{
				List<DataRecipe.Data> list = new List<DataRecipe.Data>();
				// In tutorial mode the page must hold at least one unlocked recipe, since the
				// first one is kept.
				list.Add(cook_recipe[0]);
				cook_recipe = list;
			}

			// レシピ数に応じた配置パターン取得
			List<s_select_recipe_menu_pos.Record> records = StaticDataLoader.GetReipePlacementDatasByRecipeNum(cook_recipe.Count);

			// Buttons are counted by placement records, while recipes are read by the same index,
			// so the placement table must give one record per recipe for each recipe count.
			selectRecipeObjects = new SelectRecipeObject[records.Count];
			for (int recipe_index = 0; recipe_index < records.Count; recipe_index++)
			{
				GameObject recipeObject = (GameObject)GameObject.Instantiate(selectRecipePrefab);
				Common.GoSetParent(recipeObject, selectRecipeParent);
				SelectRecipeObject script = recipeObject.GetComponent<SelectRecipeObject>();
				selectRecipeObjects[recipe_index] = script;

				// ページのレシピデータを設定しています。
				DataRecipe.Data recipe = cook_recipe[recipe_index];
				script.Init(this, recipe);

				// 座標設定
				//recipe_index のパターンを取得.
				s_select_recipe_menu_pos.Record record = records[recipe_index];
				// Placement scale is a percentage: 80 becomes 0.8. Each button is delayed by 0.1
				// per index, so the third button waits 0.2.
				script.SetTarget(
						new Vector3(record.pos_x, record.pos_y, 0), 
						new Vector2(record.scale / 100f, record.scale / 100f), 
						0.18f, 
						0.1f * recipe_index);
				// Stays false until Step finds that every button has finished popping in.
				mIsFinishEffectAnimation = false;
			}
		}
	}

	private void CreateRecipeObjects()
	{
	}

	/// <summary>
	/// レシピを出しなおし
	/// 汎用処理
	/// </summary>
	public void ReloadRecipeList()
	{
		// 破棄
		DestroyAllRecipeList();

		//調理器具データ更新
		currentCookWare.Init(UserCookware.GetUserCookWareDataById(CurrentCookWareId));

		// 再初期化
		InitSelectRecipe();
	}

	/// <summary>
	/// クッキングレシピ状態の中リストのすべてを破棄
	/// </summary>
	private void DestroyAllRecipeList()
	{
		// Unity's Destroy is deferred to the end of the frame, so children are also deactivated at
		// once to keep them from showing beside new buttons; for the same reason childCount stays
		// stable while the loop runs.
		selectRecipeObjects = null;
		for (int i = 0; i < selectRecipeParent.transform.childCount; i++)
		{
			selectRecipeParent.transform.GetChild(i).gameObject.SetActive(false);
			GameObject.Destroy(selectRecipeParent.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Taps count only in SELECT_RECIPE. The state moves on before the list is torn down, so a
	/// second tap in the same frame is ignored.
	/// </summary>
	public void ClickEventRecipeMenu(DataRecipe.Data select_recipe)
	{
		//レシピ選択ステートじゃなかったらバツ
		if (mCurrentCookingState != eCOOKING_STATE.SELECT_RECIPE)
		{
			return;
		}

		//状態変更.
		mCurrentCookingState = eCOOKING_STATE.SELECT_GUDETAMA;

		// ぐでたま選択表示
		DestroyAllRecipeList();
		mSelectRecipe = select_recipe;
		InitSelectGudetama(mSelectRecipe.mId);

		activateCookWareCurrentGrade(false);
		activateCookWareNote(false);
		// Turning the note off and on again rechecks the cookware icon before the page-turn
		// animation plays.
		activateCookWareNote(true);
		PlayNoteAnm( eNoteAnmType.PAGE_NEXT );
	}

	/// <summary>
	/// Rebuilds the egg buttons for a recipe: it hides the grade-up button and writes the recipe
	/// name into the note.
	/// </summary>
	private void InitSelectGudetama(int recipe_id)
	{
		DestroyAllGudetamaList();
		SelectEnableParent(eCOOKING_STATE.SELECT_GUDETAMA, false, true, false);

		// ノートのレシピ名
		DataRecipe.Data recipe = DataRecipe.GetRecipeDataById(recipe_id);
		setRecipeNameNote(recipe.mName);

		//レシピを選択中なので調理器具アップグレード非表示
		Common.GoSetActive(Common.GoFindChild(cookingParent.gameObject, "ButtonGradeUp"), false);

		// 通常 と 秘匿 のぐでたま
		if (SceneManager.Search().IsTutorialMode() == false)
		{
			// Normal eggs come first and secret eggs are appended after them; this order decides
			// which placement record each egg gets.
			List<DataRecipeEgg.Data> recipeEggs = DataRecipeEgg.GetRecipeEggDataByRecipeId(recipe_id, (int)DataRecipeEgg.eDISP_TYPE.NORMAL);
			recipeEggs.AddRange(DataRecipeEgg.GetRecipeEggDataByRecipeId(recipe_id, (int)DataRecipeEgg.eDISP_TYPE.SECRET));

			// Placement records are picked by egg count, and the loop assumes one record per egg.
			List<s_select_gudetama_menu_pos.Record> records = StaticDataLoader.GetReipePlacementDatasByGudetamaNum(recipeEggs.Count);
			selectGudetamaObject = new SelectGudetamaObject[recipeEggs.Count];

			for (int egg_index = 0; egg_index < recipeEggs.Count; egg_index++)
			{
				s_select_gudetama_menu_pos.Record place = records[egg_index];
				bool isOpenEgg = DataRecipeEgg.IsOpenEgg(recipeEggs[egg_index]);
				// Each egg button is delayed by 0.05 per index.
				selectGudetamaObject[egg_index] = CreateGudetamaButton(recipeEggs[egg_index].mEggId, isOpenEgg, place, 0.05f * egg_index);
			}
		}
		else
		{
			// Tutorial mode shows one button with a fixed egg id, the flag set to false and no
			// delay.
			selectGudetamaObject = new SelectGudetamaObject[1];
			List<s_select_gudetama_menu_pos.Record> records = StaticDataLoader.GetReipePlacementDatasByGudetamaNum(1);
			s_select_gudetama_menu_pos.Record place = records[0];
			selectGudetamaObject[0] = CreateGudetamaButton(6, false, place, 0);
		}
	}

	/// <summary>
	/// ぐでたまボタン作成
	/// 汎用処理.
	/// </summary>
	/// <param name="egg_id"></param>
	/// <param name="is_secret"></param>
	/// <param name="placement"></param>
	/// <param name="delay"></param>
	SelectGudetamaObject CreateGudetamaButton(int egg_id, bool is_secret, s_select_gudetama_menu_pos.Record placement, float delay)
	{
		GameObject gudetamaObject = (GameObject)GameObject.Instantiate(selectGudetamaPrefab);
		// Parented directly and then reset to the origin and unit scale before SetTarget animates
		// it into place.
		gudetamaObject.transform.parent = selectGudetamaParent.transform;
		gudetamaObject.transform.localPosition = new Vector3(0, 0, 0);
		gudetamaObject.transform.localScale = Vector3.one;
		SelectGudetamaObject script = gudetamaObject.GetComponent<SelectGudetamaObject>();
		// The placement scale (percent / 100) goes to Init, while SetTarget gets a fixed (1, 1).
		script.Init(this, egg_id, placement.scale / 100f, is_secret);
		script.SetTarget(new Vector3(placement.pos_x, placement.pos_y, 0), new Vector2(1, 1), 0.15f, delay);

		return script;
	}

	/// <summary>
	/// Same teardown as DestroyAllRecipeList, applied to the egg buttons.
	/// </summary>
	private void DestroyAllGudetamaList()
	{
		selectGudetamaObject = null;
		for (int i = 0; i < selectGudetamaParent.transform.childCount; i++)
		{
			selectGudetamaParent.transform.GetChild(i).gameObject.SetActive(false);
			GameObject.Destroy(selectGudetamaParent.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// 調理選択時の渡された、エッグデータを調理開始確認する
	/// </summary>
	/// <param name="egg"></param>
	public void ClickEventGudetamaMenu(DataEgg.Data egg)
	{
		//調理選択状態じゃなかったらバツ
		if (mCurrentCookingState != eCOOKING_STATE.SELECT_GUDETAMA)
		{
			// Taps count only in SELECT_GUDETAMA.
			return;
		}

		// ステート更新
		mCurrentCookingState = eCOOKING_STATE.GUDETAMA_CONFIRM;
		// The buttons are torn down here; back from GUDETAMA_CONFIRM rebuilds them from
		// mSelectRecipe.
		DestroyAllGudetamaList();

		// 選択したエッグの保存
		mSelectEgg = egg;

		// 現在選択されているぐでたまを使って調理開始するか確認するポップアップ表示
		GameObject cookingStartPopup = Resources.Load<PopupCookingStart>("Panels/CookingPopup").OpenByChildAndGetInstance();
		// The confirmation popup receives this state together with the chosen egg and recipe.
		cookingStartPopup.GetComponent<PopupCookingStart>().Init(this, mSelectEgg, mSelectRecipe);
	}

	// ------------------------------ 調理関連 --------------------------
	/// <summary>
	/// クッキング中状態の初期化.
	/// </summary>
	private void InitCookingGudeta()
	{
		// 破棄
		DestroyAllRecipeList();
		// Clears both selection lists and shows only the during-cooking panel.
		DestroyAllGudetamaList();

		// シーンの表示制御
		SelectEnableParent(eCOOKING_STATE.COOKING_GUDETAMA, false, false, true);

		// ステート更新
		mCurrentCookingState = eCOOKING_STATE.COOKING_GUDETAMA;
		cookingDuringParent.Init(this);
	}

	private void InitCurtain()
	{
		// Does nothing after EndCooking has cleared isPopUpEnable.
		if (!isPopUpEnable) return;

		mCurtain = curtainParent.GetComponent<Animator>();

		// Starts the frame wait that Update counts down in COOKED_CHECK_EFFECT before the cut-in
		// plays.
		mCurtain_anm_wait_time = CURTAIN_ANM_WAIT * Application.targetFrameRate;

		// カーテン
		curtainParent.gameObject.SetActive(true);
		// Plays the curtain's scroll-in animation and sound, and initialises the roulette.
		mCurtain.Play("CurtainScrollIn");
		globalObject.soundManager.PlaySE(SoundManager.eSEName.curtain.ToString());

		//ルーレットの初期化
		roulette.Init(this);

		//ルーレットステート更新
		mCurrentCookingState = eCOOKING_STATE.COOKED_CHECK_EFFECT;
	}

	/// <summary>
	/// Called by Update once the cut-in stops; it hides the cooking UI and shows the roulette
	/// behind the curtain.
	/// </summary>
	private void InitRoulette()
	{
		//クッキングUIとブラインダーの非表示.															
		cookingParent.gameObject.SetActive(false);
		cookingMoveBlinder.gameObject.SetActive(false);

		//ルーレットシーン用のオブジェクト表示.
		roulette.gameObject.SetActive(true);

		//選択データが無い場合は調理器具データから再取得.
		if (mSelectEgg == null)
		{
			mSelectEgg = DataEgg.GetEggDataById(currentCookWare.cookingEggId);
		}

		if (mSelectRecipe == null)
		{
			mSelectRecipe = DataRecipe.GetRecipeDataById(currentCookWare.cookingRecipeId);
		}

		// Registers the back delegate again for the roulette screen.
		BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(Back));

		// フッター表示
		if (SceneManager.Search().IsTutorialMode())
		{
			HeaderAccessor.footerObject.SetActive(false);
		}
		else
		{
			HeaderAccessor.footerObject.SetActive(true);
			// Outside tutorial mode the footer stays but its reload-home button is hidden.
			HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
		}

		// カーテンを展開
		curtainParent.gameObject.SetActive(true);
		// Update's ROULETTE_START branch hides the curtain once this animation reaches its end.
		mCurtain.Play("CurtainScrollOut");
		globalObject.soundManager.PlaySE(SoundManager.eSEName.curtain.ToString());

		//ルーレットのカーテンオープンが完了
		//演出開始処理に以降.
		roulette.SetCurtainScrollOutFinish();
	}

	public void OnClickRoulette()
	{
		//それらしいポップアップが開いていた場合はバツ
		if (SceneManager.Search().sceneRoot.IsOpenPopup())
		{
			return;
		}

		//左クリック中はだめ
		if (Input.GetMouseButton(0))
		{
			return;
		}
	}

	/// <summary>
	/// ルーレットストップ時の状態更新
	/// </summary>
	private void RouletteStop()
	{
		// Set from Update once the roulette reports a result; Update then waits for the roulette
		// to finish.
		mCurrentCookingState = eCOOKING_STATE.ROULETTE_STOP;
	}

	/// <summary>
	/// Saves the result on the cookware and marks it POPUP_DICSCOVER, so a later CookingInit
	/// reopens the discovery popup.
	/// </summary>
	private void EntryGudetamaData(int egg_id)
	{
		// 結果のステートとポップアップで出力する調理毎のたまごのアイコンの設定
		currentCookWare.completeEggId = egg_id;
		currentCookWare.cooking_state = eCOOKING_STATE.POPUP_DICSCOVER;

		//　ルーレット結果の保存.
		currentCookWare.cooking_result = roulette.GetResult();
	}

	/// <summary>
	/// 調理完了後の確認処理
	/// アナウンス更新してアプリ再開時に表示するための記録
	/// </summary>
	/// <param name="egg_id">調理完了ぐでたまid</param>
	public void CompleteCheck(int egg_id)
	{
		// 新規調理をした場合
		bool firstMade = (UserEgg.GetMadeCount(egg_id) == 1);

		// 初調理時のアナウンス
		if (firstMade)
		{
			// A made count of 1 means this egg has just been cooked for the first time; the
			// announcement carries the user's level.
			globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.EGG_LEVELUP, g2User.GetUserData().mLevel);

			// デイリー達成の解放レベルに達していれば解放アナウンス
			if (GameCtrl.GetData().mDailyAchieveOpenLevel <= g2User.GetUserData().mLevel)
			{
				// Fires when a new egg is first made while the user's level has reached the
				// daily-achievement open level, and it also sets that unlock flag to 1.
				globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_OPEN, 0);
				globalObject.cacheSave.SetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.UNLOCK_DAILY_CHALLENGE), 1);
			}
		}

		List<UserCookware.Data> cookWareList = UserCookware.GetUserCookWareDatas();

		foreach(UserCookware.Data cookWare in cookWareList)
		{
			// Reserves an announcement for each user cookware, keyed by the item id for its
			// cookware id and grade.
			bool isReservedLevelUp = globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.COOK_WARE,
				CookwareWrapper.GetItemIdByCookwareInfo(cookWare.mCookwareId, cookWare.mGrade));

			if(isReservedLevelUp == true)
			{
				// When a reservation returns true, the cookware and the page list are rebuilt in
				// that order, so the list matches the refreshed active cookware.
				sceneHome.RefleshCookWare();
				createRecipePage();

				//表示を更新
				homeStateInitialize.InitCookingWare();
				//キッチンに新規が出来たことを示すアイコン表示
				homeStateInitialize.OpenCheckFunction();
			}
		}

		// 新規レシピ発見
		List<DataRecipe.Data> recipes = DataRecipe.GetRecipeDatas(0, DataRecipe.eSEARCH_TYPE.DEFAULT);
		foreach(var recipe in recipes)
		{
			// Owned recipes that are also bought get a GET_RECIPE announcement reserved.
			if ((UserRecipe.IsHaveRecipe(recipe.mId) == true)
				&& UserRecipe.IsBuyRecipe(recipe.mId) == true)
			{
				globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.GET_RECIPE, recipe.mId);
			}
		}

		//新規アチーブ達成
		List<DataAchieve.Data> newClearAchieves = UserAchieve.CheckNewClearAchieve();
		// Daily achievements and other achievements are announced under separate types.
		foreach (DataAchieve.Data clearAchieve in newClearAchieves)
		{
			// デイリー
			if (clearAchieve.mCategory == (int)DataAchieve.eACHIEVE_CATEGORY.DAILY)
			{
				globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR, clearAchieve.mId);
			}
			else
			{
				globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR, clearAchieve.mId);
			}
		}

		//　アイテムGET
		UserCookware.Data userData = UserCookware.GetUserCookWareDataById(mCurrentCookWareID);
		if (userData.mCookData.mContentType != 0)
		{
			// A non-zero content type in the cook data reserves an item-get announcement with its
			// id and count.
			globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.GET_ITEM, userData.mCookData.mContentId, userData.mCookData.mContentNum);
		}

		// シルバーたまご確認
		{
			int exchangeNum = StaticDataLoader.GetConstantById((int)Constants.eConstants.EXCHANGE_SILVER_EGG_COUNT_MAX);
			if (g2User.GetUserData().mSilverEgg >= exchangeNum)
			{
				// Reserved once the silver egg count reaches the exchange constant, e.g. a
				// constant of 10 with 12 held.
				globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.SILVER_EGG_EXCHANGE, exchangeNum, g2User.GetUserData().mSilverEgg);
			}
		}
	}

	/// <summary>
	/// クッキング結果を表示するポップアップの作成
	/// 汎用処理.
	/// </summary>
	public void InitPopupDiscover()
	{
		//ルーレット結果エフェクトの破棄
		if (roulette != null)
		{
			// Recreates the discovery popup: it runs CompleteCheck and EntryGudetamaData for the
			// created egg before the popup opens.
			roulette.DestroyResultEffect();
		}
		
		// 調理器具のユーザーデータ取得
		UserCookware.Data userData = UserCookware.GetUserCookWareDataById(CurrentCookWareId);

		// 調理完了後の確認処理
		CompleteCheck(userData.mCookData.mCreateEggId);

		// クッキング結果をステートに保存 & 結果のステートとポップアップで出力する調理毎のたまごのアイコンの設定
		EntryGudetamaData(userData.mCookData.mCreateEggId);

		// 調理失敗アイテムの場合
		if (userData.mCookData.mContentType == (int)UserPresent.eCONTENT_TYPE.ITEM)
		{
			// Runs after EntryGudetamaData so that an item result overrides the roulette result
			// with FAILURE.
			currentCookWare.failure_item_id = userData.mCookData.mContentId;
			currentCookWare.cooking_result = DataRecipeEgg.eROULLETE_TYPE.FAILURE;
		}

		// 状態をポップアップずかん状態に更新
		SetCurrentState(eCOOKING_STATE.POPUP_DICSCOVER);

		// 発見ポップアップ
		GameObject popup = Resources.Load<PopupDiscover>("Panels/PopupDiscover").OpenByChildAndGetInstance();
		// The popup shows completeEggId, which EntryGudetamaData has just written.
		popup.GetComponent<PopupDiscover>().Init(this, currentCookWare.completeEggId);

		// フッター非表示
		HeaderAccessor.footerObject.SetActive(false);

		//キッチンに新規が出来たことを示すアイコン表示
		homeStateInitialize.OpenCheckFunction();

	}

	/// <summary>
	/// Unity calls this every frame, separately from Step. It advances the post-cooking chain:
	/// countdown, cut-in, roulette, GP result, and the close back to the cooked screen.
	/// </summary>
	void Update()
	{
		switch (mCurrentCookingState)
		{
			case eCOOKING_STATE.COOKED_CHECK_EFFECT:
				// Counts frames down from the value set in InitCurtain.
				mCurtain_anm_wait_time--;
				if (mCurtain_anm_wait_time < 0)
				{
					//演出だしまーす.
					rouletteCutIn.gameObject.SetActive(true);
					// Plays the cut-in and the check sound, then ROULETTE_INIT waits for the
					// cut-in to end.
					rouletteCutIn.PlayCutIn();
					globalObject.soundManager.PlaySE("check");

					//演出の状態更新
					mCurrentCookingState = eCOOKING_STATE.ROULETTE_INIT;
				}
				break;

			//ルーレット演出
			case eCOOKING_STATE.ROULETTE_INIT:
				// Waits until the cut-in stops before starting the roulette and hiding the common
				// header.
				if (!rouletteCutIn.IsPlaying())
				{
					//カットイン演出非表示
					rouletteCutIn.gameObject.SetActive(false);

					//ルーレットの初期化
					InitRoulette();

					//ルーレット開始の状態更新
					mCurrentCookingState = eCOOKING_STATE.ROULETTE_START;

					//共通ヘッダー非表示
					HeaderAccessor.headerUIObject.SetActive(false);
				}
				break;
				
			//ルーレットのカーテン演出再生終了時
			case eCOOKING_STATE.ROULETTE_START:
				if (curtainParent.gameObject.activeSelf)
				{
					AnimatorStateInfo animState = mCurtain.GetCurrentAnimatorStateInfo(0);
					// normalizedTime reaches 1 when one pass of the layer 0 state ends, so the
					// curtain is hidden after its scroll-out finishes.
					if (animState.normalizedTime >= 1)
					{
						curtainParent.gameObject.SetActive(false);
					}
				}
				break;
			
			case eCOOKING_STATE.ROULETTE:
				//ルーレットが停止していたら
				if (roulette.IsResultRoulette())
				{
					// Moves on once the roulette reports a result.
					RouletteStop();
				}
				break;

			//ルーレットを止めて次の演出に移る前
			case eCOOKING_STATE.ROULETTE_STOP:
				//ルーレット演出が終了してから リザルト演出(ＧＰ表示)
				if(roulette.IsFinishRoulette())
				{
					// Restores the header before starting the GP result.
					HeaderAccessor.headerUIObject.SetActive(true);
					InitResultGP();
				}
				break;

			//クッキング中に指定の時間が経過していないかをチェック
			case eCOOKING_STATE.COOKING_GUDETAMA:
				if (GDUtillity.IsFinshCooking(GameCtrl.GetNowDateTime(), currentCookWare.finishProcessingTime))
				{
					// Goes through SetCurrentState so that the cooking-finish animation plays and
					// the cooking UI hides.
					SetCurrentState( eCOOKING_STATE.COOKING_END_GUDETAMA );
				}
				break;

			//タイムオーバーチェック
			case eCOOKING_STATE.COOKING_END_GUDETAMA:
				if ( UserCookware.CheckCookingTimeOver(currentCookWare.finishProcessingTime) == false)
				{
					// Only turns the icon on; the ROULETTE_START back handler sets it to the
					// negated check result.
					timeOverIcon.SetActive(true);
				}
				break;

			// クッキング終了時に戻る演出
			case eCOOKING_STATE.ROULETTE_CLOSE:
				// Counts down the wait set by the ROULETTE_START back handler, then tears down the
				// roulette and returns to the cooked screen.
				mCurtain_anm_wait_time--;
				if (mCurtain_anm_wait_time < 0)
				{
					// ルーレットを破棄
					roulette.Fin();
					cookingMoveBlinder.gameObject.SetActive(true);
					roulette.gameObject.SetActive(false);
					// Plays the curtain's scroll-out animation as the cooking UI comes back.
					mCurtain.Play("CurtainScrollOut");
					
					// クッキングへステート更新
					mCurrentCookingState = eCOOKING_STATE.COOKING_END_GUDETAMA;
					
					// クッキング部分のUI
					cookingParent.gameObject.SetActive(true);
					
					// フッター表示
					HeaderAccessor.footerObject.SetActive(true);
					HeaderAccessor.footerObject_ReloadHomeButton.SetActive(true);

					// The common header stays hidden in tutorial mode.
					if (SceneManager.Search().IsTutorialMode() == false)
					{
						// 共通ヘッダー表示
						HeaderAccessor.headerUIObject.SetActive(true);
					}

					//調理完了アニメーション
					cookingObject.PlayAnimCooked();
				}
				break;
			
			//ポップアップで調理結果表示
			case eCOOKING_STATE.POPUP_DICSCOVER:
				// These states need no per-frame work here.
				break;

			//調理結果出力
			case eCOOKING_STATE.RESULT_GP:
				break;

			case eCOOKING_STATE.DOUBLEUP:
				break;
		}
	}

	/// <summary>
	/// ダブルアップ演出初期化
	/// </summary>
	public void InitDoubleup()
	{
		// Loads the double-up effect. If the load fails it returns without changing the state.
		GameObject doubleupRes = ABLoader.Load<GameObject>("Prefabs/Kitchen/Doubleup","Doubleup");
		if(doubleupRes == null)
		{
			return;
		}

		Common.GoSetParent( doubleupRes, Common.GoFindChild(cookingUI, "DoubleupParent" ) );

		//調理器具データを取ってくる
		UserCookware.Data userData = UserCookware.GetUserCookWareDataById(CurrentCookWareId);
		DataRecipeEgg.Data recipeeggData = DataRecipeEgg.GetRecipeEggDataById(userData.mCookData.mCreateEggId);
		// Uses the cookware's double-up id and the GP of the egg it created.
		doubleupRes.GetComponent<DoubleupManager>().Init(userData.mDoubleupId, recipeeggData.mGetGp, this);

		SetCurrentState(HomeStateCooking.eCOOKING_STATE.DOUBLEUP);
	}


	void OnDestroy()
	{
		// Clears the static instance so that Back cannot reach a destroyed object.
		mInstance = null;
	}

	// ================ //
	// イベント関連メソッド //
	// ================ //

	// レシピ選択画面に戻る
	public void BackToSelectRecipe()
	{
		// Clears the dispatcher first, because Init registers Back again.
		BackButtonDispatcher.Clear();

		// ルーレットの破壊
		if (roulette != null)
		{
			roulette.DestroyResultEffect();
		}

		// Keeps the current page and slides the note in from the right.
		mIsReqKeepRecipePage = true;
		mInitPlayNoteAnm = eNoteAnmType.RIGHT_IN;

		Init();
	}

	public void PushEventBackButton()
	{
		// Maps the back button onto the current state; states not listed ignore it.
		switch(mCurrentCookingState)
		{
			case eCOOKING_STATE.SELECT_RECIPE:
			case eCOOKING_STATE.COOKING_GUDETAMA:
			case eCOOKING_STATE.COOKING_END_GUDETAMA:				
				// Leaves the cooking room by zooming out.
				EndCooking();
			break;

			case eCOOKING_STATE.SELECT_GUDETAMA:
			case eCOOKING_STATE.COOK_FAILURE_ITEM:
				// ルーレットの破壊
				if (roulette != null)
				{
					roulette.DestroyResultEffect();
				}

				mIsReqKeepRecipePage = true;
				mInitPlayNoteAnm = eNoteAnmType.PAGE_BACK;
				// Re-runs the whole init while keeping the page and playing the page-back
				// animation.
				Init();

				// Forces recipe selection even when Init restored a different screen from the
				// saved cooking state.
				mCurrentCookingState = eCOOKING_STATE.SELECT_RECIPE;
				break;
			//確認画面から戻る
			case eCOOKING_STATE.GUDETAMA_CONFIRM:
				// Rebuilds the egg buttons that ClickEventGudetamaMenu destroyed.
				InitSelectGudetama(mSelectRecipe.mId);
				mCurrentCookingState = eCOOKING_STATE.SELECT_GUDETAMA;
				break;
			case eCOOKING_STATE.START_GUDETAMA_EFF:
				// Reinitialises the in-progress cooking screen.
				InitCookingGudeta();
				break;
			case eCOOKING_STATE.CURTAIN_IN:
				// Starts the curtain and roulette sequence.
				InitCurtain();
				break;

			//ずかん表示中は再起動
			case eCOOKING_STATE.POPUP_DICSCOVER:
			case eCOOKING_STATE.SELECT_TABLE_GUDETAMA:
				// Reboots the scene root through the home state management's parent.
				m_homeStateManagement.transform.parent.GetComponent<SceneRoot>().ReBoot();
				break;

			case eCOOKING_STATE.ROULETTE_START:	// ルーレット開始中のバックはルーレットを閉じる
				HeaderAccessor.footerObject.SetActive(false);
				// Starts closing the roulette: Update counts down this wait and then restores the
				// cooked screen.
				mCurrentCookingState = eCOOKING_STATE.ROULETTE_CLOSE;	// ルーレットを終了しクッキングへ
				curtainParent.gameObject.SetActive(true);
				mCurtain_anm_wait_time = CURTAIN_ANM_WAIT * Application.targetFrameRate;

				mCurtain.Play("CurtainScrollIn");
				globalObject.soundManager.PlaySE(SoundManager.eSEName.curtain.ToString());

				// Sets the time-over icon to the negated time-over check.
				timeOverIcon.SetActive(!UserCookware.CheckCookingTimeOver(currentCookWare.finishProcessingTime));			// タイムオーバーアイコン設定
				break;
		}
	}

	/// <summary>
	/// Home用の戻るボタン
	/// </summary>
	public void PushEventHomeBackButton()
	{
		// Ignored while the curtain, cut-in or roulette is running; ROULETTE_START and
		// ROULETTE_STOP are not in this list.
		if (mCurrentCookingState == eCOOKING_STATE.CURTAIN_IN
			|| mCurrentCookingState == eCOOKING_STATE.COOKED_CHECK_EFFECT
			|| mCurrentCookingState == eCOOKING_STATE.CURTAIN_OUT
			|| mCurrentCookingState == eCOOKING_STATE.ROULETTE_INIT
			|| mCurrentCookingState == eCOOKING_STATE.ROULETTE )
		{
			return;
		}

		EndCooking();
	}

	//クッキング室オブジェクト消して処理.
	private void EndCooking()
	{
		// Clearing this flag stops InitCurtain from starting.
		isPopUpEnable = false;

		// フッター非表示
		HeaderAccessor.footerObject.SetActive(false);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);

		// ZoomOut_Finish later hides the cooking panel and stops the cookware animator.
		homeZoomController.ZoomOut(CurrentCookWareId);
	}

	/// <summary>
	/// ズームアウト完了後のイベント
	/// </summary>
	public void ZoomOut_Finish()
	{
		// Hides the during-cooking panel and stops the cookware animation.
		cookingDuringParent.gameObject.SetActive(false);
		cookingObject.AnimatorStop();
	}

	// ================ //
	// ステート関連メソッド //
	// ================ //
	public eCOOKING_STATE GetCurrentState()
	{
		return mCurrentCookingState;
	}

	public eCOOKING_STATE SetCurrentState(eCOOKING_STATE new_state)
	{
		// Only START_GUDETAMA_EFF and COOKING_END_GUDETAMA have side effects; every state is
		// stored and then returned.
		switch (new_state)
		{
			case eCOOKING_STATE.START_GUDETAMA_EFF:
				// ノート非表示
				activateCookWareNote(false);
				break;

			case eCOOKING_STATE.COOKING_END_GUDETAMA:
				// 調理終了時、作業中アニメーションを止める
				cookingObject.PlayAnimCookingFinish();

				// クッキング時間非表示
				cookingDuringParent.cookingTimeObject.gameObject.SetActive(false);

				// 便利アイテム非表示
				cookingDuringParent.userfulItemObject.gameObject.SetActive(false);

				// クッキング中戻るボタンを非表示に.
				cookingDuringParent.buttonCookingStopObject.gameObject.SetActive(false);
				break;
		}

		return mCurrentCookingState = new_state;
	}

	/// <summary>
	/// クッキング開始アニメーション表示
	/// 汎用処理
	/// </summary>
	/// <param name="eggId"></param>
	/// <param name="cookWareId"></param>
	public void PlayCookingAnimation(int eggId, int cookWareId)
	{
		// 調理開始アニメーション.
		cookingObject.PlayAnimStartCooking();

		// 食材もクッキング中のアニメーションを再生..
		foodStuffs.Init(eggId, cookWareId);
	}

	/// <summary>
	/// 指定した親オブジェクト以外を非表示
	/// </summary>
	/// <param name="state"></param>
	/// <param name="select_recipe"></param>
	/// <param name="select_gudetama"></param>
	/// <param name="coooking_gudetama"></param>
	void SelectEnableParent(eCOOKING_STATE state, bool select_recipe = false, bool select_gudetama = false, bool coooking_gudetama = false)
	{
		// Only the selection and cooking states change visibility: the cooking UI is shown, the
		// curtain and roulette are hidden, and the three panels follow the flags, which default to
		// false. Other states do nothing.
		switch (state)
		{
			case eCOOKING_STATE.SELECT_RECIPE:
			case eCOOKING_STATE.SELECT_GUDETAMA:
			case eCOOKING_STATE.GUDETAMA_CONFIRM:
			case eCOOKING_STATE.START_GUDETAMA_EFF:
			case eCOOKING_STATE.COOKING_GUDETAMA:
				cookingParent.gameObject.SetActive(true);
				curtainParent.gameObject.SetActive(false);
				roulette.gameObject.SetActive(false);
				selectRecipeParent.SetActive(select_recipe);
				selectGudetamaParent.SetActive(select_gudetama);
				cookingDuringParent.gameObject.SetActive(coooking_gudetama);
				break;

			default:
				break;
		}
	}


	//---------------------------調理室演出など------------------------------

	/// <summary>
	/// 演出表示が有効か
	/// </summary>
	bool isPopUpEnable = false;
	/// <summary>
	/// Set true by CookingInit and false by EndCooking.
	/// </summary>
	public bool IsPopUpEnable()
	{
		return isPopUpEnable;
	}

	/// <summary>
	/// ＧＰ演出表示
	/// </summary>
	public void InitResultGP()
	{
		//ルーレット結果エフェクトの破棄
		if (m_Roulette != null)
		{			
			// Tests the field rather than the roulette property, so the roulette prefab is not
			// loaded just to be cleaned up.
			m_Roulette.DestroyResultEffect();
		}

		GameObject resultGpEffectObject = ABLoader.Load<GameObject>("Prefabs/Kitchen/ResultGPEffect", "ResultGPEffect");

		if (resultGpEffectObject != null)
		{
			// GP multiplier, 1 unless the roulette double-up feature is on and a double-up panel
			// is set.
			float gpRate = 1;
			bool isRouletteBonus = true;

			//ダブルアップの時の倍率を計算
			UserCookware.Data userData = UserCookware.GetUserCookWareDataById(CurrentCookWareId);
			if (GameCtrl.GetData().mIsRouletteDoubleup)
			{
				if (userData.mDoubleupPanelId > 0)
				{
					DataDoubleup.Data doubleupData = DataDoubleup.GetDoubleupDataByDoubleupPanelId(userData.mDoubleupPanelId);
					// The panel rate is a percentage: 200 gives 2.0.
					gpRate = doubleupData.mGPRate / 100.0f;
					isRouletteBonus = false;
				}
				if (userData.mStatus == (int)UserCookware.eCOOKWARE_STATE.ROULETTE_DOUBLE_UP_FREE)
				{
					// The roulette bonus stays true only when double-up is on, no panel is set and
					// the status is not ROULETTE_DOUBLE_UP_FREE.
					isRouletteBonus = false;
				}
			}
			else
			{
				isRouletteBonus = false;
			}
			
			// エフェクトのアタッチ先
			GameObject ResultEffectObject = Common.GoFindChild(SceneManager.Search().sceneRoot.gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(15)CookingUI/AttachResultGPEffect");
			Common.GoSetParent(resultGpEffectObject, ResultEffectObject);
			
			// ＧＰ取得
			int eggId = userData.mCookData.mCreateEggId;
			int getEggGp = 0;
			if (eggId != 0)
			{
				DataRecipeEgg.Data recipeeggData = DataRecipeEgg.GetRecipeEggDataById(eggId);
				// Rounded up after the rate is applied: 15 GP at rate 1.5 gives 22.5 and then 23.
				// An egg id of 0 gives 0 GP.
				getEggGp = (int)Mathf.Ceil(recipeeggData.mGetGp * gpRate);
			}
			resultGpEffectObject.GetComponent<ResultGPEffect>().Init(mSelectRecipe, getEggGp, this, isRouletteBonus);
		}

		// The state becomes RESULT_GP even if the effect failed to load.
		SetCurrentState(HomeStateCooking.eCOOKING_STATE.RESULT_GP);
	}

	/// <summary>
	/// ポップアップ表示中かどうか
	/// </summary>
	bool isOpenPopup = false;
	public bool IsOpenPopup()
	{
		// Set only through SetOpenPopup.
		return isOpenPopup;
	}
	public void SetOpenPopup(bool flag)
	{
		isOpenPopup = flag;
	}

	/// <summary>
	/// 矢印表示中かどうか
	/// </summary>
	bool isCookingArrow = false;
	public bool IsCookingArrow()
	{
		// Reset to false by each CookingInit.
		return isCookingArrow;
	}
	public void SetCookingArrow(bool flag)
	{
		isCookingArrow = flag;
	}
}
