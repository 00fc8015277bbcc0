/*
 * Runs the scene as a state machine. Start sets up the header, footer and back button, and Update
 * moves from LOAD to STANDBY once global initialization is done. Setting IsLoaded sends
 * OnSceneLoaded, which loads the enabled collaboration event's item, or shows an expiration popup
 * if there is none. OnSceneChanged then shows the item and wires its back button to BackToHome.
 */
using UnityEngine;

/// <summary>
/// 外部コラボイベント画面
/// 有効なイベントのアイテムを読み込んで表示し、戻るボタンでホームへ戻る
/// </summary>
public class SceneExternalCollaboEvent : GMonoBehaviour
{
	private enum eState
	{
		LOAD,           // データのロード中
		FINISHED_LOAD,	// データのロードが終了
		STANDBY,        // 待機中
		BACK_TO_HOME,   // ホームへ戻る
	};

	/// <summary>
	/// 状態
	/// </summary>
	[SerializeField]
	private eState state = eState.LOAD;

	/// <summary>
	/// Set true in Start, so LOAD waits only for globalObject to finish initializing.
	/// </summary>
	private bool mIsDataLoad = false;

	private bool isLoaded;

	private GameObject mItem;

	public bool IsLoaded
	{
		get
		{
			return isLoaded;
		}
		set
		{
			if (value)
			{
				// OnSceneLoaded runs synchronously here, while the state is still FINISHED_LOAD.
				SendMessage("AnnounceLoaded");
				SendMessage("OnSceneLoaded");
			}
			isLoaded = value;
		}
	}

	void Start()
	{
		state = eState.LOAD;

		// 戻るボタンを登録
		BackButtonDispatcher.Clear();
		// The hardware back button calls SceneHome.Boot directly, without the header and footer
		// restore that BackToHome performs.
		BackButtonDispatcher.Add(SceneHome.Boot);

		HeaderAccessor.headerObject.SetActive(true);

		HeaderAccessor.footerObject.SetActive(true);
	    HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);

	    HeaderAccessor.panelObject.GetComponent<Header>().Init();

		mIsDataLoad = true;
	}

	void Update()
	{
		switch (state)
		{
			case eState.LOAD:
				{
					if (globalObject.IsInitialized() && mIsDataLoad)
					{
						// やることをやったから次へ
						state = eState.FINISHED_LOAD;
					}
				}
				break;
			case eState.FINISHED_LOAD:
				{
					IsLoaded = true;
					state = eState.STANDBY;
				}
				break;
			case eState.STANDBY:
				{
					// input受付中
				}
				break;
			case eState.BACK_TO_HOME:
				{

				}
				break;
			default:
				{
					Debug.LogError("ありえないステート");
				}
				break;
		}
	}

	/// <summary>
	/// シーン遷移した
	/// </summary>
	private void OnSceneChanged()
	{
		// mItem stays null when no event was enabled, and then only the input blocker is cleared.
		if (mItem != null)
		{
			Common.GoSetActive(mItem, true);

			// 戻るボタン
			Common.GoSetActive(Common.GoFindChild(mItem, "ButtonBack"), true);
			UIButton btn = Common.ComponentFindChild<UIButton>(mItem, "ButtonBack/Sprite");
			if (btn != null)
			{
				// EventDelegate finds BackToHome by name, so renaming that method breaks this
				// button.
				btn.onClick.Add(new EventDelegate(this, "BackToHome"));
			}
		}

        globalObject.blinderPanel.inputStealer.SetActive(false);
    }

    /// <summary>
    /// シーン読み込んだ
    /// </summary>
    private void OnSceneLoaded()
    {
		DataEvent.Data data = DataEvent.GetEnableData(DataEvent.eEVENT_CATEGORY.EXTERNAL_COLLABO);
	    
	    if (data != null)
        {
			HeaderAccessor.footerObject.SetActive(false);
            BannerManager.Instance.SetFooterBannerActive(false);
            HeaderAccessor.headerObject.SetActive(false);

            // For example, mId 12 gives "Event/Event0012".
            string ab_name = "Event/Event" + data.mId.ToString("D4");
			mItem = ABLoader.Load<GameObject>(ab_name, "EventItem");

			Common.GoSetParent(mItem, Common.GoFindChild(gameObject, "Camera(00)Main/2DOpacity/Panel(00)back/Attach"));
		}
	    else
	    {
		    PopupCommon.Open(
			    PopupCommon.eType.OK
			    , StaticDataLoader.GetSystemTextByKey("error_event_expiration_title")
			    , StaticDataLoader.GetSystemTextByKey("error_event_expiration_text")
			    , BackToHome
		    );
	    }
	}
    
	/// <summary>
	/// ホームに帰る
	/// </summary>
	public void BackToHome()
	{
		// Ignored unless the state is STANDBY. This drops calls during loading and any repeat tap
		// after the first one.
		if (state != eState.STANDBY)
		{
			return;
		}

		state = eState.BACK_TO_HOME;

        HeaderAccessor.footerObject.SetActive(true);
        BannerManager.Instance.SetFooterBannerActive(true);
        HeaderAccessor.headerObject.SetActive(true);

		SceneHome.Boot();
	}
}
