/*
 * Drives the title scene. Start hides headers, resets the back-key dispatcher, loads an event
 * decoration if one is active and shows the user code. Update waits in LOAD until the global
 * object is initialized, spends one frame in FINISHED_LOAD, then sets IsLoaded, which sends
 * messages to this GameObject. In STANDBY, the Escape key opens the quit popup when nothing else
 * is blocking input.
 */
using UnityEngine;

public class TitleManager : GMonoBehaviour {

    private bool isLoaded = false;
    /// <summary>
    /// sceneが読み込まれたかどうか
    /// </summary>
    public bool IsLoaded
    {
        get { return this.isLoaded; }
        set
        {
            // The messages go out before isLoaded is stored, so a receiver reading IsLoaded still
            // sees false. Setting true again sends them again.
            if (value == true)
            {
				this.SendMessage("AnnounceLoaded");
				this.SendMessage("OnSceneLoaded");
            }

            this.isLoaded = value;
        }
    }

	private bool	mIsBackKeyEnable = false;
	private GameObject mRootObject;

	public GameObject rootObject{get{if(mRootObject == null){ mRootObject = transform.parent.parent.FindChild("Camera(00)Main/2DOpacity/Panel(00)back/EventObject").gameObject;}return mRootObject;}}

	private enum eState
	{
		LOAD,
		FINISHED_LOAD,
		STANDBY,
	}

	private eState state = eState.LOAD;

	void Start()
	{
        // ヘッダーコンポーネントが存在するなら非表示にする
        HeaderAccessor.SetActiveAll(false);

		// Clears entries left from earlier screens before saving the flag and forcing it to true.
		BackButtonDispatcher.Clear ();
		this.mIsBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		BackButtonDispatcher.bTempoTemporarilyEffective = true;

		initEventTitle ();

        //ユーザー固有IDを表示.
        UILabel idLabel = Common.ComponentFindChild<UILabel>(this.gameObject, "Camera(00)Main/2DOpacity/Panel(00)back/IDLabel");
        if (idLabel != null) {
            idLabel.text = StaticDataLoader.GetSystemTextByKey("scene_title_id_name") + g2User.GetUserData().mUserCode;
        }
	}

	private void Update()
	{
		switch( this.state ){
		case eState.LOAD:
			if ( this.globalObject.IsInitialized() == true ){
				this.SceneInit();
				this.state = eState.FINISHED_LOAD;
			}
			break;
		case eState.FINISHED_LOAD:
			this.state = eState.STANDBY;
			IsLoaded = true;
			break;
		case eState.STANDBY:
			// The quit popup opens only when no blinder or connection blocker is active, no popup
			// is open and the dispatcher holds no entries.
			if ( Input.GetKeyUp(KeyCode.Escape) == true ){
				if ( this.globalObject.blinderPanel.inputStealer.activeSelf == true ){
					break ;
				}

				if ( this.globalObject.connectionPanel.inputStealer.activeSelf == true ){
					break ;
				}

				if ( SceneManager.Search().sceneRoot.IsOpenPopup() == true ){
					break ;
				}
				// 埋まっているなら抜ける
				if(BackButtonDispatcher.Count() != 0){	break;}

				GameObject go = Resources.Load<PopupQuitNonAd>("Panels/PopupQuitNonAd").OpenByChildAndGetInstance();
				PopupQuitNonAd popup = go.GetComponent<PopupQuitNonAd> ();
				popup.Init();
			}
			break ;
		default:
			Debug.LogError("ありえないステート");
			break;
		}
	}

    private void OnDestroy()
    {
        Destroy();
    }

    /// <summary>
    /// Puts back the back-key flag that Start saved; OnDestroy calls it when the title goes away.
    /// </summary>
    private void Destroy()
    {
        BackButtonDispatcher.bTempoTemporarilyEffective = this.mIsBackKeyEnable;
    }

	/// <summary>
	/// シーンが切り替えられたとき.
	/// </summary>
	private void OnSceneChanged()
	{
		// Lifts the input block, such as the one TapStart raises before changing to Home.
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}

	/// <summary>
	/// シーンの初期化が終わったとき.
	/// </summary>
	private void OnSceneLoaded()
	{
	}

	/// <summary>
	/// シーンを初期化する
	/// </summary>
	private void SceneInit()
	{
	}

	private void initEventTitle() {
		DataEvent.Data data = DataEvent.GetEnableData (DataEvent.eEVENT_CATEGORY.TITLE_DECORATION);
		// 利用出来る物がなければ
		if (data == null) {return;	}
		
		// The id is zero-padded to four digits, so id 12 gives "Event/Event0012".
		string eventAbPath = "Event/Event" + string.Format ("{0:D4}", data.mId);
		GameObject prefab = ABLoader.Load<GameObject> (eventAbPath, "Event_EventPageRoot");
		// Without a prefab in the bundle, no decoration is shown.
		if (!prefab) {			return;		}
		Common.GoSetParent (prefab, Common.GoFindChild (this.gameObject, "Camera(00)Main/2DOpacity/Panel(00)back/EventObject"));
}
}
