/*
 * Sets up the dictionary scene. Start makes the back button return home and shows the header and
 * footer. Update then waits for the global object to initialize, runs the dictionary manager's
 * Init once, and on the next frame marks the scene loaded. OnSceneChanged opens the dictionary
 * tutorial scene until the tutorial end flag equals 1.
 */
using UnityEngine;

public class SceneDictionary : GMonoBehaviour
{
	enum eState
	{
		LOAD,
		FINISHED_LOAD,
		STANDBY,
	}
	const string PATH_DICTIONARY_MANAGER = "Camera(00)Main/2DOpacity/Panel(00)back/DictionaryManager";

	eState state;

	DictionaryManager mDictionaryManager;
	/// <summary>
	/// Found by path below this transform on first access, then cached.
	/// </summary>
	DictionaryManager dictionaryManager {
		get {
			if (mDictionaryManager == null) {
				mDictionaryManager = transform.FindChild(PATH_DICTIONARY_MANAGER).GetComponent<DictionaryManager>();
			}
			return mDictionaryManager;
		}
	}

	bool isLoaded;
	public bool IsLoaded {
		get { return isLoaded; }
		// Setting true sends AnnounceLoaded and OnSceneLoaded to this object's components before
		// the flag is stored, so those handlers still read the old value.
		set {
			if (value) {
				SendMessage("AnnounceLoaded");
				SendMessage("OnSceneLoaded");
			}
			isLoaded = value;
		}
	}
	void Start ()
	{
		BackButtonDispatcher.Clear();
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( SceneHome.Boot ), false );
		HeaderAccessor.headerObject.SetActive( true );
		HeaderAccessor.footerObject.SetActive( true );
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive( false );
		HeaderAccessor.panelObject.GetComponent<Header>().Init();
	}
	void Update ()
	{
		switch( state ) {
		case eState.LOAD :
			if( globalObject.IsInitialized() ) {
				float time;
				time = Time.realtimeSinceStartup;
				dictionaryManager.Init();
				Debug.Log( "SceneDictionary/Update Init finished. passed_time=" + (Time.realtimeSinceStartup - time) );
				state = eState.FINISHED_LOAD;
			}
			break;
		case eState.FINISHED_LOAD :
			IsLoaded = true;
			state = eState.STANDBY;
			break;
		case eState.STANDBY :
			break;
		default :
			Debug.LogError( "ありえないステート" );
			break;
		}
	}
	void OnSceneChanged() {
		if( globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById(
			(int)TSceneIds.eFlagID.TUTORIAL_DICTIONARY_END ) ) != 1 ) {
			SceneManager.Search().OpenTScene( "TSceneDictionary" );
		}
		globalObject.blinderPanel.inputStealer.SetActive( false );
	}
	void OnSceneLoaded() {
	}
}
