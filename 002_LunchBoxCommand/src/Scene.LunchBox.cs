/*
 * Scene controller for the lunch box. Update waits until the global object is initialised, runs
 * OnSceneInit once and then sets IsLoaded, whose setter sends AnnounceLoaded and OnSceneLoaded.
 * After that the scene stays in STANDBY. OnSceneLoaded offers the help popup until its tutorial
 * flag is set, and OnSceneClose finishes the manager.
 */
using UnityEngine;

public class SceneLunchBox : GMonoBehaviour{
	//ステート
	private eState
	state = eState.LOAD;

	public bool IsLoaded{
		get{
			return isLoaded;
		}

		// SendMessage runs its handlers before the field is assigned, so those handlers still read
		// IsLoaded as false. Setting false sends nothing.
		set{
			if(value == true){
				SendMessage("AnnounceLoaded" );
				SendMessage("OnSceneLoaded" );
			}
			
			isLoaded = value;
		}
	}
	private	bool	isLoaded = false;	//ロード完了しているか

	private LunchBoxManager mLunchBoxManager;
	/// <summary>
	/// Found among the children on first use, then cached.
	/// </summary>
	private LunchBoxManager lunchBoxManager {
		get {
			if(mLunchBoxManager == null) {
				mLunchBoxManager = GetComponentInChildren<LunchBoxManager>();
			}
			return mLunchBoxManager;
		}
	}

	//---------------------------------
	private void Start(){
		// Clears the back-button stack so that BackHome, added in OnSceneInit, is the bottom
		// entry.
		BackButtonDispatcher.Clear();
	}

	private void Update(){
		switch(state){
		case eState.LOAD:
			if(globalObject.IsInitialized()){
				float time = Time.realtimeSinceStartup;
				
				// The logged time is the real time spent inside OnSceneInit.
				OnSceneInit();
				Debug.Log("SceneLunchBox/Update Init finished. passed_time=" + (Time.realtimeSinceStartup - time));
				
				state = eState.FINISHED_LOAD;
			}
			break;
		case eState.FINISHED_LOAD:
			IsLoaded = true;
				state = eState.STANDBY;
			break;
			
		case eState.STANDBY:
			break;
			
		default:
			break;
		}		
	}

	private void OnSceneChanged() {
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}


	//---------------------------------
	// 初期化
	//---------------------------------
	private void OnSceneLoaded() {
		//初回のみヘルプを案内する
		if(globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_LUNCHBOX_HELP_END)) != 1) {
			// Shown while the flag is not 1. The first callback opens help; the second sets the
			// flag to 1 so the prompt does not appear again.
			PopupCommon.Open(PopupCommon.eType.YES_NO,
				StaticDataLoader.GetCommonTextByKey("popup_lunchbox_help_title"),
				StaticDataLoader.GetCommonTextByKey("popup_lunchbox_help_text"),
				() => {
					lunchBoxManager.OnClickButtonHelp();
				},
				() => {
					globalObject.cacheSave.SetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_LUNCHBOX_HELP_END), 1);
				});
		}
	}

	private void OnSceneInit() {
		HeaderAccessor.panelObject.GetComponent<Header>().Init();
		HeaderAccessor.headerUIObject.SetActive(false);

		HeaderAccessor.footerObject.SetActive(true);
		BackButtonDispatcher.Add(BackHome, false);

		//ランチボックスの初期化
		lunchBoxManager.Init();

		//TapJoy　イベント送信
		TapJoyHelper.TrackEvent("LunchBox", "Start", string.Empty, string.Empty);
	}

	//---------------------------------
	// 終了処理
	//---------------------------------
	private void OnSceneClose(){
		lunchBoxManager.Finish();
	}

	private void BackHome(){
		SceneHome.Boot();
	}

	private enum eState {
		LOAD,
		FINISHED_LOAD,
		STANDBY,
	}
}
