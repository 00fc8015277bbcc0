/*
 * Drives the gacha scene's startup. Start sets the header and footer, and Update waits for the
 * global objects to initialize. It then initializes the back button, header and child
 * GachaManager. One frame later, it announces loading by SendMessage.
 */
using UnityEngine;

public class SceneGacha : GMonoBehaviour
{
    private enum eState
    {
        LOAD,
        FINISHED_LOAD,
        STANDBY
    }

    private SceneGacha.eState state;

    private bool isLoaded;

    private bool isChanged;

    /// <summary>
    /// Setting true sends AnnounceLoaded and OnSceneLoaded before isLoaded is stored. Receivers
    /// therefore still read IsLoaded as false.
    /// </summary>
    public bool IsLoaded
    {

        get { return isLoaded; }
        set
        {
            if (value)
            {
                base.SendMessage("AnnounceLoaded");
                base.SendMessage("OnSceneLoaded");
            }

            isLoaded = value;
        }

    }
    public bool IsChanged
    {

        get
        {
            return this.isChanged;
        }
    }
    /// <summary>
    /// Starts an animated change to the "Gacha" scene.
    /// </summary>
    public static void Boot()
    {
        SceneManager.Search().ChangeSceneWithAnimation("Gacha");
    }
    private void Start()
    {
        BackButtonDispatcher.Clear();
        HeaderAccessor.headerObject.SetActive(true);
        HeaderAccessor.footerObject.SetActive(false);
        HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
        HeaderAccessor.panelObject.GetComponent<Header>().Init();
    }
    /// <summary>
    /// LOAD repeats each frame until globalObject is initialized. FINISHED_LOAD lasts one frame,
    /// and STANDBY does nothing.
    /// </summary>
    private void Update()
    {
        switch (this.state)
        {
        case SceneGacha.eState.LOAD:
            if (globalObject.IsInitialized())
            {
                this.SceneInit();
                this.state = SceneGacha.eState.FINISHED_LOAD;
            }
            break;
        case SceneGacha.eState.FINISHED_LOAD:
            this.state = SceneGacha.eState.STANDBY;
            this.IsLoaded = true;
            break;
        case SceneGacha.eState.STANDBY:
            break;
        default:
            Debug.LogError("ありえないステート");
            break;
        }
    }
    /// <summary>
    /// Releases the input block and records that the scene has changed, read through IsChanged.
    /// </summary>
    private void OnSceneChanged()
    {
        globalObject.blinderPanel.inputStealer.SetActive(false);
        this.isChanged = true;
    }
    /// <summary>
    /// Empty receiver for the OnSceneLoaded message sent from IsLoaded. SendMessage requires a
    /// receiver by default.
    /// </summary>
    private void OnSceneLoaded()
    {
    }
    private void SceneInit()
    {
        BackButtonDispatcher.Clear();
        // Back now returns to the home scene.
        BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(SceneHome.Boot), false);
        HeaderAccessor.SetActiveAll(true);
        HeaderAccessor.header.Init();
        base.transform.GetComponentInChildren<GachaManager>().Init();
    }
}
