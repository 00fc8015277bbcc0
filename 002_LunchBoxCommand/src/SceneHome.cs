/*
 * Root controller of the Home scene. Update steps through a small state machine. It stays in LOAD
 * until globalObject reports initialization. SceneInit then clears back buttons, sets up the
 * header and footer, rebuilds the cookware and initializes HomeStateManagement. One frame later
 * IsLoaded is set, which sends AnnounceLoaded and OnSceneLoaded, and the scene rests in STANDBY.
 * RefleshCookWare creates a home object and a hidden cooking-scene object for each owned cookware
 * and records them in mActiveCookWareLists, which the lookup methods search by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneHome : GMonoBehaviour {
	enum eState {
		LOAD,
		FINISHED_LOAD,
		STANDBY,
	}

	public bool IsLoaded {
		get { return isLoaded; }
		// Both messages are sent before the field changes, so receivers reading IsLoaded during
		// them still see the old value.
		set {
			if (value == true) {
				SendMessage("AnnounceLoaded");
				SendMessage("OnSceneLoaded");
			}
			isLoaded = value;
		}
	}

	/// <summary>
	/// Becomes true in OnSceneChanged and is never reset here.
	/// </summary>
	public bool IsChanged { get { return isChanged; } }

	private const string PATH_KITCHEN_MANAGER		= "Kitchen/Camera(00)Main/2DOpacity/Panel(00)Main/KitchenManager";
	private const string PATH_SUB_COOKWARE_MANAGER	= "Kitchen/Camera(00)Main/2DOpacity/Panel(00)Main/KitchenManager/Panel/SubCookWares";

	public static void Boot() {
		SceneManager.Search().ChangeSceneWithAnimation("Home");
	}

	public List<CookWare> mActiveCookWareLists = new List<CookWare>();
	private eState state = eState.LOAD;

	private bool isLoaded = false;
	private bool isChanged = false;

	private HomeMoveController mMoveController;
	public HomeMoveController moveController {
		get {
			if (mMoveController == null) {
				mMoveController = transform.FindChild("MoveController").GetComponent<HomeMoveController>();
			}
			return mMoveController;
		}
	}


	public CookWare GetActiveCookWare(int cook_ware_id){
		// Returns null when no listed cookware has the id.
		return	mActiveCookWareLists.Find(
					(cw) => { return cw.mId == cook_ware_id; }
				);
	}

	/// <summary>
	/// Linear search over list order, which follows the order of UserCookware data; -1 means not
	/// found.
	/// </summary>
	public int GetActiveCookWareIndex(int cook_ware_id)
	{
		for(int i = 0; i < mActiveCookWareLists.Count; i++) {
			CookWare cook_ware = mActiveCookWareLists[i];
			if (cook_ware.mId == cook_ware_id) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the text after the last slash, e.g. "a/b/Clock" gives "Clock"; a path without a
	/// slash comes back whole.
	/// </summary>
	private string getNameFromPath(string path)
	{
		if (path.LastIndexOf("/") < 0) {
			return path;
		}
		return path.Substring(path.LastIndexOf("/")+1);
	}
	

	public void RefleshCookWare(){
		// The list and both parent objects are emptied first, so calling this again rebuilds
		// instead of duplicating cookware.
		mActiveCookWareLists.Clear();

		List<UserCookware.Data> cookware_list = UserCookware.GetUserCookWareDatas();

		GameObject cookware_root = Common.GoFindChild(gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen/CookWare");
		Common.GoKillChild(cookware_root);

		GameObject kitchen_root = Common.GoFindChild(gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(15)CookingUI/CookingObjects/CookAttach");
		Common.GoKillChild(kitchen_root);

		foreach(UserCookware.Data userdata in cookware_list){
			int cookware_id = userdata.mCookwareId;
			int grade = userdata.mGrade;
			GameObject go_home = CookwareWrapper.LoadHomeCookware(cookware_id, grade);
			
			// HOME用CookItemCheck
			if(go_home){
				// Existing components are reused, otherwise added; both get the cookware id so
				// clicks and item checks know which cookware they belong to.
				CookItemCheck item =  go_home.GetComponent<CookItemCheck>();
				if(item == null){
					item = go_home.AddComponent<CookItemCheck>();
				}
				if(item != null){
					item.mCookWareId = cookware_id;
				}

				GameObject goButton = Common.GoFindChild(go_home, "TransformObject/Button");
				ButtonCookWare btn = goButton.GetComponent<ButtonCookWare>();
				if(btn == null){
					btn = goButton.AddComponent<ButtonCookWare>();
				}
				if(btn != null){
					btn.mCookWareId = cookware_id;
				}
			}

			Common.GoSetParent(go_home, cookware_root);

			Common.GoSetActive(go_home, true);


			// 調理するときの調理器具を生成
			GameObject go_cook = CookwareWrapper.LoadCookSceneCookware(cookware_id, grade);
			Common.GoSetParent(go_cook, kitchen_root);
			// The cooking-scene copy stays inactive until the cooking state needs it.
			Common.GoSetActive(go_cook, false);

			mActiveCookWareLists.Add(new CookWare(cookware_id, grade, go_home, go_cook));
		}
	}

	void Update(){
		switch (state) {
			case eState.LOAD: {
					// 初回のみ初期化
					if(globalObject.IsInitialized() ){
						SceneInit();
						state = eState.FINISHED_LOAD;
					}
				}
				break;
			case eState.FINISHED_LOAD: {
					state = eState.STANDBY;
					// FINISHED_LOAD lasts exactly one frame, so IsLoaded is set on the frame after
					// SceneInit.
					IsLoaded = true;
					break;
				}
			case eState.STANDBY:
				break;
			default:
				Debug.LogError("ありえないステート");
				break;
		}
	}

	private void CookwareObjectInit() {
		// Backボタン初期化
		BackButtonDispatcher.Clear();
		
		// ヘッダーとフッタの起動
		HeaderAccessor.headerObject.SetActive(true);
		HeaderAccessor.footerObject.SetActive(false);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
		
		// ヘッダー初期化
		HeaderAccessor.panelObject.GetComponent<Header>().Init();
		


		RefleshCookWare();

		GameObject homeClock = Common.GoFindChild(gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen/Clock");
		// A HomeClock component is added to the clock object when it has none.
		if(homeClock)
		{
			HomeClock clock = homeClock.GetComponent<HomeClock>();
			if(!clock)
			{
				clock = homeClock.AddComponent<HomeClock>();
			}	
		}
		
	}

	void OnSceneChanged() {
		// タッチをもとに戻す
		globalObject.blinderPanel.inputStealer.SetActive(false);
		isChanged = true;
	}

	void OnSceneLoaded() {
	}

	void OnSceneClose() {

		//シーンを離れる際にブブブッチンコのオブジェクトを消す
		GameObject gudetama = GameObject.FindGameObjectWithTag("Gudetama");
		if(gudetama != null)
		{
			GameEggTable eggTable = gudetama.GetComponent<GameEggTable>();
			if(eggTable != null)
				eggTable.DestroySerifSmoke();
		}

	}

	private void SceneInit(){
		CookwareObjectInit();

        // すべてのObjを表示にする。
        // 一瞬だけ出ていいもの以外は、 dontDestroyOnLoadを使わずに、Homeに残すべし。
        HeaderAccessor.SetActiveAll(true);
		// ヘッダー初期化
		HeaderAccessor.header.Init();

		// Home state management is initialized last, after the cookware objects and header exist.
		gameObject.GetComponentInChildren<HomeStateManagement>().Init();
	}

	/// <summary>
	/// Pairs a cookware id and grade with its home object and its cooking-scene object.
	/// </summary>
	public class CookWare {
		public int mId;
		public int mGrade = 1;
		public GameObject mGoHome;
		public GameObject mGoCookScene;

		public CookWare(int id, int grade, GameObject go_home, GameObject go_cook_scene)
		{
			this.mId = id;
			this.mGrade = grade;
			this.mGoHome = go_home;
			this.mGoCookScene = go_cook_scene;
		}
	}
}
