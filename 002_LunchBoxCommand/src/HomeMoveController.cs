/*
 * Drives the home screen's timed transitions: sliding the kitchen and the table between the left
 * and right idle poses, and zooming the main UI into and out of one cookware's cooking view. The
 * public entry points set up objects and a LerpTransform, then set state; the left and right moves
 * first check the current state and home state. Update dispatches on state to a per-frame stepper.
 * Each stepper advances the one shared zoomTimerSecond and, once it reaches the configured
 * duration, calls a Finish method that restores controls and returns to IDLE. InitActionCommon and
 * FinishActionCommon bracket every transition by switching the InputStealer object on and off.
 * MoveDiff instead places the objects directly from a swipe amount, without changing state.
 */
using UnityEngine;

/// <summary>
/// Holds a start pose and a target pose; Lerp writes the blend into localPosition and localScale,
/// and callers copy those onto a real transform. Vector3.Lerp clamps t to 0..1, so any t past 1
/// yields exactly the target.
/// </summary>
public class LerpTransform
{
    public Vector3 startPosition = new Vector3();
    public Vector3 startScale = new Vector3();
    public Vector3 targetPosition = new Vector3();
    public Vector3 targetScale = new Vector3();
    public Vector3 localPosition = new Vector3();
    public Vector3 localScale = new Vector3();

    public void Lerp(float t)
    {
        localPosition = Vector3.Lerp(startPosition, targetPosition, t);
        localScale = Vector3.Lerp(startScale, targetScale, t);
    }
}

public class HomeMoveController : GMonoBehaviour
{
    /// <summary>
    /// IDLE means no transition is running. Any other value makes Update call its stepper every
    /// frame until the matching Finish method sets IDLE again.
    /// </summary>
    public enum eState
    {
        IDLE,
        MOVE_LFET,
        MOVE_RIGHT,
        ZOOM_UP,
        ZOOM_OUT,
    }
    
	private LerpTransform targetZoomTransform;


    private GameObject mInputStealer;
    /// <summary>
    /// Found once through the BlinderPanel tag and its InputStealer child, then cached. Unity's
    /// null check also treats a destroyed object as null, so a destroyed object is looked up again;
    /// the same holds for sceneHome.
    /// </summary>
    private GameObject inputStealer { get {
        if (mInputStealer == null)
        {
            mInputStealer = GameObject.FindGameObjectWithTag("BlinderPanel").transform.FindChild("InputStealer").gameObject;
        }
        return mInputStealer;
    }}

    private SceneHome mSceneHome;
    private SceneHome sceneHome
    {
        get
        {
            if (mSceneHome == null)
            {
                mSceneHome = GameObject.FindGameObjectWithTag("SceneRoot").GetComponent<SceneHome>();
            }
            return mSceneHome;
        }
    }

    private Transform mScreenShotButton;
    private Transform screenShotButton
    {
        get
        {
            if (mScreenShotButton == null)
            {
                // Found as a sibling of the left scroll button, so objectScrollButtonL must be
                // assigned before the screenshot button is first used.
                mScreenShotButton = objectScrollButtonL.transform.parent.FindChild("ButtonScreenShot");
            }
            return mScreenShotButton;
        }
    }

    /// <summary>
    /// True while the transition timer is above zero. That runs from the first stepped frame, or at
    /// once when a move starts with diff_t above 0, until FinishActionCommon resets the timer.
    /// </summary>
    public bool IsSwiping()
    {
        return zoomTimerSecond > 0;
    }

    //=======================Editor=========================================
    [SerializeField] private ScrollButton objectScrollButtonL;
    [SerializeField] private ScrollButton objectScrollButtonR;
    [SerializeField] private GameObject objectMainUI;
    [SerializeField] private GameObject objectCookingUI;

    [SerializeField] private HomeStateInitialize homeStateInitialize;
    [SerializeField] private HomeStateCooking homeStateCooking;
    [SerializeField] private HomeStateManagement homeStateManagement;

    [SerializeField] private Transform transformRootTable ;
    [SerializeField] private Transform transformObjectKitchen;
    [SerializeField] private Transform transformObjectHome;

    //マジックナンバー
    [SerializeField] private float ZOOM_UP_SECOND = 1.0f;
    /// <summary>
    /// Durations are in seconds; each stepper divides the elapsed timer by its duration to get the
    /// blend t.
    /// </summary>
    [SerializeField] private float ZOOM_OUT_SECOND = 1.0f;
    [SerializeField] private float MOVE_LR_SECOND = 1.0f;
    //======================================================================

    [SerializeField]
    private float zoomTimerSecond;


    /// <summary>
    /// Every entry method sets this after its own setup, and each Finish method sets it back to
    /// IDLE.
    /// </summary>
    public eState state;

	// Use this for initialization
	void Start () {
        zoomTimerSecond = 0.0f;
		// ZoomUp reuses this instance, while ZoomOut replaces it with a new one.
		targetZoomTransform = new LerpTransform();
        state = eState.IDLE;
	}
	
	// Update is called once per frame
	void Update () {
        // The default branch fires only if state holds a value outside the five enum members.
        switch (state)
        {
            case eState.IDLE:
                break;
            case eState.MOVE_LFET:
                UpdateMoveLeft();
                break;
            case eState.MOVE_RIGHT:
                UpdateMoveRight();
                break;
            case eState.ZOOM_UP:
                UpdateZoomUp();
                break;
            case eState.ZOOM_OUT:
                UpdateZoomOut();
                break;
            default:
                Debug.LogError("無効なステートが入力されました.\nZOOM_STATE = " + state);
                break;
        }
	}

    /// <summary>
    /// The overloads without parameters start the slide from its beginning, with diff_t 0.
    /// </summary>
    public void MoveLeft()
    {
        MoveLeft(0);
    }

    public void MoveRight()
    {
        MoveRight(0);
    }

    /// <summary>
    /// ホーム画面左側に移動
    /// </summary>
    /// <param name="diff_t">0～1.のスワイプにより現在地</param>
    public void MoveLeft(float diff_t)
    {
        // Requires the left scroll button to be active; TMoveLeft is the same routine without this
        // check.
        if (!objectScrollButtonL.gameObject.activeSelf)
        {
            return;
        }

        if (state != eState.IDLE)
        {
            return;
        }

        eHOME_STATE eHomeState = homeStateManagement.GetCurrentState();
        // A left move is allowed only from the right idle pose, and only while no transition runs.
        if (eHomeState != eHOME_STATE.IDLE_RIGHT)
        {
            return;
        }

        // Both scroll buttons are disabled next; when the slide completes, MoveLeftFinish
        // re-enables only the right one.
        objectScrollButtonL.OnClick();

        InitActionCommon();

        if (objectScrollButtonL.gameObject.activeSelf)
        {
            objectScrollButtonL.Disable();
        }
        if (objectScrollButtonR.gameObject.activeSelf)
        {
            objectScrollButtonR.Disable();
        }

        // 場のズレを修正
        zoomTimerSecond = diff_t * MOVE_LR_SECOND;

        state = eState.MOVE_LFET;
        // A popup ad banner is shown when a left move starts (here and in TMoveLeft) and when a
        // zoom-out starts, but not on a right move.
        BannerManager.Instance.ShowPopupAdBanner(
            Constants.ePopupBannerId.HOME,
            Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_IOS,
            Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_ANDROID
            );
    }

    public void TMoveLeft()
    {
        TMoveLeft(0);
    }

    /// <summary>
    /// Same as MoveLeft(float) except that the left scroll button need not be active.
    /// </summary>
    public void TMoveLeft(float diff_t)
    {
        if (state != eState.IDLE)
        {
            return;
        }

        eHOME_STATE eHomeState = homeStateManagement.GetCurrentState();
        if (eHomeState != eHOME_STATE.IDLE_RIGHT)
        {
            return;
        }

        objectScrollButtonL.OnClick();

        InitActionCommon();

        if (objectScrollButtonL.gameObject.activeSelf)
        {
            objectScrollButtonL.Disable();
        }
        if (objectScrollButtonR.gameObject.activeSelf)
        {
            objectScrollButtonR.Disable();
        }

        // 場のズレを修正
        zoomTimerSecond = diff_t * MOVE_LR_SECOND;

        state =eState.MOVE_LFET;
        BannerManager.Instance.ShowPopupAdBanner(
            Constants.ePopupBannerId.HOME,
            Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_IOS,
            Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_ANDROID
            );
    }

    /// <summary>
    /// ホーム画面右側に移動
    /// </summary>
    /// <param name="diff_t">0～1.のスワイプによる現在地</param>
    public void MoveRight(float diff_t)
    {
        if (!objectScrollButtonR.gameObject.activeSelf)
        {
            return;
        }

        if (state != eState.IDLE)
        {
            return;
        }

        eHOME_STATE eHomeState = homeStateManagement.GetCurrentState();
        // A right move requires the left idle pose, mirroring MoveLeft.
        if (eHomeState != eHOME_STATE.IDLE_LEFT)
        {
            return;
        }
        
        objectScrollButtonR.OnClick();

        InitActionCommon();

        if (objectScrollButtonL.gameObject.activeSelf)
        {
            objectScrollButtonL.Disable();
        }
        if (objectScrollButtonR.gameObject.activeSelf)
        {
            objectScrollButtonR.Disable();
        }

        // Starting the timer at diff_t of the duration resumes the slide where the swipe left it.
        // With MOVE_LR_SECOND 1 and diff_t 0.4, the timer starts at 0.4, so the first stepped
        // frame lands a little past 40% and the rest takes about 0.6 s.
        zoomTimerSecond = diff_t * MOVE_LR_SECOND;

        state = eState.MOVE_RIGHT;
    }

    /// <summary>
    /// InitZoomUpActive hides every cook scene before SetLerpTransformZoomUpByState re-activates
    /// the chosen one, so the order of these two calls matters.
    /// </summary>
    public void ZoomUp(int cook_ware_id)
    {
		// スクリーンショットボタンを切る
		SetActiveScreenShotButton(false);

        InitActionCommon();

        InitZoomUpActive();
        SetLerpTransformZoomUpByState(cook_ware_id);

        zoomTimerSecond = 0.0f;
        state = eState.ZOOM_UP;
    }

    /// <summary>
    /// InitZoomOutActive re-activates objectMainUI, which ZoomUpFinish hid, and sets the cooking
    /// panel to full alpha before the fade-out starts.
    /// </summary>
    public void ZoomOut(int cook_ware_id)
    {
		InitActionCommon();

        InitZoomOutActive();
        homeStateInitialize.InitCookingWare();
        SetLerpTransformZoomOutByState(cook_ware_id);

        zoomTimerSecond = 0.0f;
        state = eState.ZOOM_OUT;

        BannerManager.Instance.ShowPopupAdBanner(
            Constants.ePopupBannerId.HOME,
            Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_IOS,
            Constants.eAdNendId.AD_NEND_ID_POPUP_HOME_300x250_ANDROID
            );
    }
    
    /// <summary>
    /// ホーム画面左から右の移動
    /// </summary>
    /// <param name="t">0～1のスワイプ値を</param>
    public void MoveDiff(float t)
    {
        // Moves the kitchen and the table straight to a swipe position without touching state or
        // the timer. It does nothing unless the home screen is in one of the two idle poses.
        eHOME_STATE home_state = homeStateManagement.GetCurrentState();
        if (home_state != eHOME_STATE.IDLE_LEFT &&
            home_state != eHOME_STATE.IDLE_RIGHT)
        {
            return;
        }

        if (home_state == eHOME_STATE.IDLE_LEFT)
        {
            // Vector3.Lerp clamps t, so after this negation an input of -0.25 becomes 0.25 and
            // puts the kitchen at (480,0,0), a quarter of the way toward the right pose. Any
            // positive input clamps to 0 and keeps the left pose.
            t = -t;

            Vector3 kitchen = Vector3.Lerp
            (
                ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS,
                ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS,
                t
            );

            Vector3 table = Vector3.Lerp
            (
                ConstantsMoveLRTransforms.LEFT_IDLE_TABLE_POS,
                ConstantsMoveLRTransforms.RIGHT_IDLE_TABLE_POS,
                t
            );

            transformObjectKitchen.transform.localPosition = kitchen;
            transformRootTable.transform.localPosition = table;
        }
        else
        {
            // From the right pose a positive t moves toward the left pose: t 0.5 puts the kitchen
            // and the table at (320,0,0). A negative t clamps to 0 and keeps the right pose.
            Vector3 kitchen = Vector3.Lerp
            (
                ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS,
                ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS,
                t
            );

            Vector3 table = Vector3.Lerp
            (
                ConstantsMoveLRTransforms.RIGHT_IDLE_TABLE_POS,
                ConstantsMoveLRTransforms.LEFT_IDLE_TABLE_POS,
                t
            );

            transformObjectKitchen.transform.localPosition = kitchen;
            transformRootTable.transform.localPosition = table;
        }
    }

    /// <summary>
    /// The finish check runs before stepping, so MoveLeftFinish is called on the frame after t
    /// reaches 1, when the objects already sit on the end pose.
    /// </summary>
    private void UpdateMoveLeft()
    {
        if (zoomTimerSecond >= MOVE_LR_SECOND)
        {
			MoveLeftFinish();
			return;
        }

        UpdateRLObject();
    }

    private void UpdateMoveRight()
    {
        if (zoomTimerSecond >= MOVE_LR_SECOND)
        {
            MoveRightFinish();
            return;
        }

        UpdateRLObject();
    }

    /// <summary>
    /// Advances the shared timer first and then maps it to t, so t may pass 1 on the last frame;
    /// Vector3.Lerp clamps it and the objects land exactly on the end pose. Example: MOVE_LR_SECOND
    /// 1, a timer of 0.98 and a 0.03 s frame give t 1.01, which puts the kitchen at (640,0,0) on a
    /// left move.
    /// </summary>
    private void UpdateRLObject()
    {
        zoomTimerSecond += Time.deltaTime;
        float t = zoomTimerSecond / MOVE_LR_SECOND;

        Vector3 table = new Vector3();
        Vector3 kitchen = new Vector3();

        // A left move runs from the RIGHT_IDLE positions to the LEFT_IDLE ones, and a right move
        // runs the reverse.
        switch (state)
        {
            case eState.MOVE_LFET:
                table = Vector3.Lerp
                        (
                        ConstantsMoveLRTransforms.RIGHT_IDLE_TABLE_POS,
                        ConstantsMoveLRTransforms.LEFT_IDLE_TABLE_POS,
                        t
                        );
                kitchen = Vector3.Lerp
                        (
                        ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS,
                        ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS,
                        t
                        );
                break;
            case eState.MOVE_RIGHT:
                table = Vector3.Lerp
                        (
                        ConstantsMoveLRTransforms.LEFT_IDLE_TABLE_POS,
                        ConstantsMoveLRTransforms.RIGHT_IDLE_TABLE_POS,
                        t
                        );
                kitchen = Vector3.Lerp
                        (
                        ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS,
                        ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS,
                        t
                        );
                break;
            default:
                Debug.LogError("そのステートは不正です : " + state);
                break;
        }

        transformRootTable.transform.localPosition = table;
        transformObjectKitchen.transform.localPosition = kitchen;
    }

    /// <summary>
    /// The cooking panel's alpha follows t, fading the cooking UI in while the main UI moves and
    /// scales toward the cookware's zoom pose.
    /// </summary>
    private void UpdateZoomUp()
    {

        if (zoomTimerSecond >= ZOOM_UP_SECOND)
        {
            ZoomUpFinish();
            return;
        }

        zoomTimerSecond += Time.deltaTime;
        float t = zoomTimerSecond / ZOOM_UP_SECOND;
        float tt = t;

        targetZoomTransform.Lerp(t);

        objectMainUI.transform.localScale = targetZoomTransform.localScale;
        objectMainUI.transform.localPosition = targetZoomTransform.localPosition;

        UIPanel cookingPanel = objectCookingUI.GetComponent<UIPanel>();
        cookingPanel.alpha = tt;
    }

    /// <summary>
    /// Mirrors UpdateZoomUp: targetZoomTransform runs from the cookware zoom pose back to the main
    /// pose while the cooking panel's alpha falls from 1.
    /// </summary>
    private void UpdateZoomOut()
    {
        UIPanel cookingPanel = objectCookingUI.GetComponent<UIPanel>();

        if (zoomTimerSecond >= ZOOM_OUT_SECOND)
        {
            ZoomOutFinish();

            return;
        }

        zoomTimerSecond += Time.deltaTime;
        float t = zoomTimerSecond / ZOOM_OUT_SECOND;

        targetZoomTransform.Lerp(t);

        objectMainUI.transform.localScale = targetZoomTransform.localScale;
        objectMainUI.transform.localPosition = targetZoomTransform.localPosition;

        cookingPanel.alpha = 1 - t;
    }

    private void MoveLeftFinish()
    {
        FinishActionCommon();

        objectScrollButtonR.Enable();
		// スクリーンショットボタンを表示
		SetActiveScreenShotButton(true);
        state = eState.IDLE;
    }

    private void MoveRightFinish()
    {
        FinishActionCommon();

        objectScrollButtonL.Enable();
		// スクリーンショットボタンを表示
		SetActiveScreenShotButton(true);
        state = eState.IDLE;
    }

    /// <summary>
    /// Disables the cooking UIPanel component but leaves objectCookingUI active. IDLE_LEFT is only
    /// reserved here; HomeStateManagement applies it when SwapState runs at the end of its next
    /// Update.
    /// </summary>
    private void ZoomOutFinish()
    {
        state = eState.IDLE;

        UIPanel cook_panel = objectCookingUI.GetComponent<UIPanel>();
        cook_panel.enabled = false;

        homeStateCooking.ZoomOut_Finish();
 
        homeStateManagement.ReserveNextState(eHOME_STATE.IDLE_LEFT);

        FinishActionCommon();
    }

    /// <summary>
    /// objectMainUI stays inactive until InitZoomOutActive turns it back on; the screenshot button
    /// is not restored here.
    /// </summary>
    private void ZoomUpFinish()
    {
        objectMainUI.SetActive(false);
        state = eState.IDLE;

        FinishActionCommon();
    }

	/// <summary>
	/// In tutorial mode a request to show the button becomes a hide, so this method never shows it
	/// during the tutorial. A request to hide always goes through.
	/// </summary>
	public void SetActiveScreenShotButton(bool flag)
	{
		if (flag && SceneManager.Search().IsTutorialMode() )
		{
			screenShotButton.gameObject.SetActive(false);
		}
		else
		{
			screenShotButton.gameObject.SetActive(flag);
		}
	}

    private void InitActionCommon()
    {
        inputStealer.SetActive(true);
    }

    /// <summary>
    /// Resetting the timer here is what makes IsSwiping return false again.
    /// </summary>
    private void FinishActionCommon()
    {
        zoomTimerSecond = 0.0f;
        inputStealer.SetActive(false);
    }

    private void InitZoomUpActive()
    {
        if (objectScrollButtonL.gameObject.activeSelf)
        {
            objectScrollButtonL.Disable();
        }

        if (objectScrollButtonR.gameObject.activeSelf)
        {
            objectScrollButtonR.Disable();
        }

        // Hides the cook scene of every active cookware; SetLerpTransformZoomUpByState then shows
        // only the chosen one.
        foreach (SceneHome.CookWare cook_ware in sceneHome.mActiveCookWareLists)
        {
            Common.GoSetActive(cook_ware.mGoCookScene, false);
        }

        // The cooking UI becomes active but fully transparent; UpdateZoomUp raises its alpha.
        objectCookingUI.SetActive(true);
        UIPanel cook_panel = objectCookingUI.GetComponent<UIPanel>();
        cook_panel.enabled = true;
        cook_panel.alpha = 0.0f;

        // A zero duration is only logged and the zoom still goes ahead. UpdateZoomUp then finishes
        // on its first frame, because a timer of 0 already meets the duration, so there is no
        // animation and the panel alpha stays 0.
        if (Mathf.Abs(ZOOM_UP_SECOND) <= Mathf.Epsilon)
        {
            Debug.LogError("ZoomSecondに0をいれないで！！！！");
        }
    }

    private void SetLerpTransformZoomUpByState(int cook_ware_id)
    {
        targetZoomTransform.startPosition = ConstantsZoomTransforms.MainPos;
        targetZoomTransform.startScale = ConstantsZoomTransforms.MainScale;
        
        foreach (SceneHome.CookWare cook_ware in sceneHome.mActiveCookWareLists)
        {
            if (cook_ware.mId == cook_ware_id)
            {
                // The zoom data is one Vector3: x and y give the target position, and z gives the
                // scale on x and y, with z position 0 and z scale 1. If no active cookware has
                // this id, the target keeps whatever this reused LerpTransform held before.
                Vector3 zoom_pos = CookwareWrapper.GetCookwareZoomPosById(cook_ware.mId);
                targetZoomTransform.targetPosition = new Vector3(zoom_pos.x, zoom_pos.y, 0);
                targetZoomTransform.targetScale = new Vector3(zoom_pos.z, zoom_pos.z, 1);

                Common.GoSetActive(cook_ware.mGoCookScene, true);
                break;
            }
        }
    }

    private void SetLerpTransformZoomOutByState(int cook_ware_id)
    {
        // This is a fresh LerpTransform, so if no active cookware matches the id, the start
        // position and start scale stay as zero vectors.
        targetZoomTransform = new LerpTransform();
        targetZoomTransform.targetPosition = ConstantsZoomTransforms.MainPos;
        targetZoomTransform.targetScale = ConstantsZoomTransforms.MainScale;

        foreach (SceneHome.CookWare cook_ware in sceneHome.mActiveCookWareLists)
        {
            if (cook_ware.mId == cook_ware_id)
            {
                Vector3 zoom_pos = CookwareWrapper.GetCookwareZoomPosById(cook_ware.mId);
                targetZoomTransform.startPosition = new Vector3(zoom_pos.x, zoom_pos.y, 0);
                targetZoomTransform.startScale = new Vector3(zoom_pos.z, zoom_pos.z, 1);
                break;
            }
        }
    }

    private void InitZoomOutActive()
    {
        objectMainUI.SetActive(true);
        UIPanel cook_panel = objectCookingUI.GetComponent<UIPanel>();
        cook_panel.enabled = true;
        cook_panel.alpha = 1.0f;
    }

    // チュートリアル用の設定
    public void TutorialLunchBoxZoom(int flag)
    {
        // Flag 0 resets the home object to the origin at unit scale, flags 1 and 2 apply fixed
        // preset poses, and any other value leaves it unchanged. The Vector2 presets convert to
        // Vector3 with z set to 0.
        if (flag == 0)
        {
            transformObjectHome.localPosition = Vector3.zero;
            transformObjectHome.localScale = Vector3.one;
        }
        else if (flag == 1)
        {
            transformObjectHome.localPosition = new Vector2(-134, 376);
            transformObjectHome.localScale = new Vector2(1.8f, 1.8f);
        }
        else if (flag == 2)
        {
            transformObjectHome.localPosition = new Vector2(-600, 1000);
            transformObjectHome.localScale = new Vector2(3.0f, 3.0f);
        }
    }
}
