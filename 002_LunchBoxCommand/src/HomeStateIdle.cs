/*
 * Drives the home screen's idle state on either side. Init picks which scroll button to show,
 * shows or hides the can-cook banner and fills the cooking-count badges. Step runs drag scrolling
 * every frame, refreshes the counts about once a second on the right side, and opens a quit popup
 * on Escape. Final disables the active button and resets the drag state. A drag builds up a
 * horizontal offset, xDiff, which is passed to the move controller as a fraction of the distance
 * between the two kitchen positions; on release the offset either commits a move to the other side
 * or springs back to zero.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HomeStateIdle : HomeStateObjectBase
{
    /// <summary>
    /// Path of the child under each badge whose label shows that badge's count.
    /// </summary>
    const string STR_COOKING_ICON_VALUE = "Batch/NumValue";

    /// <summary>
    /// A release commits a side change only when the drag offset is between DiffScrollMin and
    /// DiffScrollMax, in either direction. Smaller offsets spring back at BackSpeed units per
    /// second.
    /// </summary>
    private const float DiffScrollMin = 100f;
    private const float DiffScrollMax = 200f;
    private const float BackSpeed = 640f;
    private const float DragDiffThreshold = 3f;

    [SerializeField]
    public ScrollButton    ScrollButtonLeft;
    [SerializeField]
    public ScrollButton    ScrollButtonRight;

    [SerializeField]
    private GameObject createFinish;
    [SerializeField]
    private GameObject createCooking;
    [SerializeField]
    private GameObject createNotCook;

    [SerializeField]
    private HomeMoveController moveController;
    [SerializeField]
    private HomeStateManagement homeManagement;
    [SerializeField]
    private GameEggTable gameEggTable;

    private bool isDrag;
    private Vector3 lastTapPosition = new Vector3();
    private float xDiff;

    /// <summary>
    /// Time of the last count refresh. StateRightStep compares against it to refresh about once per
    /// second.
    /// </summary>
    private DateTime mCookingAnnounce;

    private GameObject mObjectCanCook;
    /// <summary>
    /// Looked up by path on first access and cached. If the lookup finds nothing, it is tried again
    /// on the next access.
    /// </summary>
    private GameObject objectCanCook
    {
        get{
            if(mObjectCanCook == null){
                mObjectCanCook = SceneManager.Search().sceneRoot.gameObject.GoFindChild("Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/CanCook");
            }
            return mObjectCanCook;
        }
    }

    public List<CookWareKitchenData> cookWareKitchenDatas { get { return HomeStateManagement.GetHomeStateManagement().homeCookwareDatas; } }

    public override void Init()
    {
        base.Init();

        ScrollButtonLeft.Disable();
        ScrollButtonLeft.gameObject.SetActive(false);

        ScrollButtonRight.Disable();
        ScrollButtonRight.gameObject.SetActive(false);

        moveController.SetActiveScreenShotButton( false );

        // In tutorial mode the buttons stay hidden and the badges are left as they are. Only the
        // drag state below is reset.
        if(SceneManager.Search().IsTutorialMode() == false)
        {
            // ステートを見てボタンを選択
            switch (m_homeStateManagement.GetCurrentState()) {
                case eHOME_STATE.IDLE_LEFT:
                    ScrollButtonRight.gameObject.SetActive(true);
                    ScrollButtonRight.Enable();
                    objectCanCook.SetActive(false);

                    // 簡易的なモードの時はタップしても写真が撮れるのでボタンを表示
                    if( moveController.state == HomeMoveController.eState.IDLE )
                    {
                        moveController.SetActiveScreenShotButton( true );
                    }
                    break;
                case eHOME_STATE.IDLE_RIGHT:
                    ScrollButtonLeft.gameObject.SetActive(true);
                    ScrollButtonLeft.Enable();

                    // 調理場を解放したらドーンと表示させない
                    if(globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.FIRST_COOKING_SELF)) != 1)
                    {
                        objectCanCook.SetActive(true);
                    }

                    if( moveController.state == HomeMoveController.eState.IDLE )
                    {
                        moveController.SetActiveScreenShotButton( true );
                    }
                    break;
            }

            createFinish.GoSetActive(false);
            createCooking.GoSetActive(false);
            createNotCook.GoSetActive(false);

            // Counts are shown only on the right side. Stamping the time here makes Step's next
            // refresh come about a second later.
            if (m_homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_RIGHT) {
                reflectCountCook();
                mCookingAnnounce = GameCtrl.GetNowDateTime();
            }
        }

        xDiff = 0f;
        isDrag = false;
    }

    public override void Step()
    {
        if(SceneManager.Search().IsTutorialMode() == false)
        {
            ScrollLRStep();
            if (m_homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_RIGHT) {
                StateRightStep();
            }
            // Escape opens the quit popup only when no input stealer or popup is active and no
            // back handler is registered.
            if( Input.GetKeyUp(KeyCode.Escape) && !globalObject.blinderPanel.inputStealer.activeSelf && !globalObject.connectionPanel.inputStealer.activeSelf && !SceneManager.Search().sceneRoot.IsOpenPopup() )
            {
                if(BackButtonDispatcher.Count() == 0){
                    GameObject popup = Resources.Load<PopupQuitNonAd>("Panels/PopupQuitNonAd").OpenByChildAndGetInstance();
                    popup.GetComponent<PopupQuitNonAd>().Init();
                }
            }
        }
    }

    public override void Final()
    {
        if (m_homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_LEFT) {
            ScrollButtonRight.Disable();
        }
        if (m_homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_RIGHT) {
            ScrollButtonLeft.Disable();
        }
        xDiff = 0f;
        isDrag = false;
    }

    /// <summary>
    /// Cookwares with no unlocked recipes are skipped. Those still selecting a recipe or gudetama
    /// count as not cooking. The rest count as finished or cooking by comparing
    /// finishProcessingTime with now. For example, one selecting and two past their finish time
    /// give not=1, finish=2, and the cooking badge stays hidden.
    /// </summary>
    private void reflectCountCook()
    {
        int countFinish = 0;
        int countCooking = 0;
        int countNot = 0;
        foreach ( CookWareKitchenData kitchenData in cookWareKitchenDatas ) {
            if (kitchenData.unlock_recipe_ids.Count == 0) {
                continue;
            }
            if (kitchenData.cooking_state == HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE ||
                kitchenData.cooking_state == HomeStateCooking.eCOOKING_STATE.SELECT_GUDETAMA) {
                ++countNot;
            }
            else {
                if(GDUtillity.IsFinshCooking( GameCtrl.GetNowDateTime() , kitchenData.finishProcessingTime))
                {
                    ++countFinish;
                }
                else
                {
                    ++countCooking;
                }
            }
        }
        createFinish.GoSetActive(countFinish != 0);
        createFinish.GoFindChild(STR_COOKING_ICON_VALUE).GoSetLabelText( countFinish.ToString() );
        createCooking.GoSetActive(countCooking != 0);
        createCooking.GoFindChild(STR_COOKING_ICON_VALUE).GoSetLabelText( countCooking.ToString() );
        createNotCook.GoSetActive(countNot != 0);
        createNotCook.GoFindChild(STR_COOKING_ICON_VALUE).GoSetLabelText( countNot.ToString() );
    }

    /// <summary>
    /// Each axis is divided by this transform's lossy scale, so drag offsets are measured against
    /// this object's scale before they are compared with the scroll constants.
    /// </summary>
    Vector3 ScreenToHomePoint(Vector3 pos)
    {
        Vector3 screenToWorldPos = Camera.main.ScreenToWorldPoint(pos);

        screenToWorldPos.x /= transform.lossyScale.x;
        screenToWorldPos.y /= transform.lossyScale.y;
        screenToWorldPos.z /= transform.lossyScale.z;

        return screenToWorldPos;
    }

    public bool IsDiffScroll()
    {
        // True once the drag offset exceeds 3 units in either direction.
        return Math.Abs(xDiff) > DragDiffThreshold;
    }

    void StateRightStep()
    {
        if ( (GameCtrl.GetNowDateTime() - mCookingAnnounce).TotalSeconds >= 1f ) {
            reflectCountCook();
            mCookingAnnounce = GameCtrl.GetNowDateTime();
        }
    }

    void ScrollLRStep()
    {
        // While the egg table is tapped or pressed, or the blinder is up, the drag is dropped and
        // the spring-back below does not run this frame.
        if (gameEggTable.IsTapping() || gameEggTable.IsPress() || globalObject.blinderPanel.inputStealer.activeSelf ) 
        {
            isDrag = false;
            return;   
        }

        var state = homeManagement.GetCurrentState();
        // The divisor that turns xDiff into a fraction of the full travel between the two idle
        // positions.
        var diffTotalX = ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS.x - ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS.x;

        // No drag input is handled while the controller is mid-move.
        if(moveController.state != HomeMoveController.eState.IDLE)
        {
            return;
        }

        // This runs before the button-down check. On the press frame only lastTapPosition is set,
        // so movement starts on the next frame.
        if (isDrag && Input.GetMouseButton(0))
        {
            var pos = ScreenToHomePoint(Input.mousePosition);
            var diff = pos - lastTapPosition;

            lastTapPosition = pos;
            xDiff += diff.x;

            // The left side allows only negative offsets and the right side only positive ones.
            // For example, dragging +250 on the right clamps to 200.
            if (state == eHOME_STATE.IDLE_LEFT) {
                xDiff = Mathf.Clamp(xDiff, -DiffScrollMax, 0);
            }
            else if (state == eHOME_STATE.IDLE_RIGHT) {
                xDiff = Mathf.Clamp(xDiff, 0, DiffScrollMax);
            }

            moveController.MoveDiff(xDiff / diffTotalX);
        }

        if (Input.GetMouseButtonDown(0))
        {
            lastTapPosition = ScreenToHomePoint(Input.mousePosition);
            isDrag = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDrag = false;

            // 移動できるか判定
            if (homeManagement.GetCurrentState() == eHOME_STATE.IDLE_LEFT && IsRightMoveLimitCheck())
            {
                moveController.MoveRight(-xDiff / diffTotalX);
            }
            else if (homeManagement.GetCurrentState() == eHOME_STATE.IDLE_RIGHT && IsLeftMoveLimitCheck())
            {
                moveController.MoveLeft(xDiff / diffTotalX);
            }
        }

        // ポップ画面が出ているときは横移動を制限
        if( SceneManager.Search().sceneRoot.IsOpenPopup() )
        {
            isDrag = false;
        }

        // 移動していなかったら戻す
        if (!isDrag)
        {
            var diffAbs = Mathf.Abs(xDiff);
            if (IsReturnMoveLimitCheck())
            {
                var posNrm = xDiff / diffAbs * -1;
                var toVec = posNrm * Time.deltaTime * BackSpeed;
                if (Mathf.Abs(toVec) > diffAbs)
                {
                    xDiff = 0;
                }
                else
                {
                    xDiff += toVec;
                }
                moveController.MoveDiff(xDiff / diffTotalX);
            }
        }
    }

    bool IsLeftMoveLimitCheck()
    {
        return DiffScrollMin <= xDiff && xDiff <= DiffScrollMax;
    }

    bool IsRightMoveLimitCheck()
    {
        return -DiffScrollMax <= xDiff && xDiff <= -DiffScrollMin;
    }

    bool IsReturnMoveLimitCheck()
    {
        var diffAbs = Mathf.Abs(xDiff);
        // Excluding zero keeps the xDiff / diffAbs division in the spring-back from dividing by
        // zero.
        return DiffScrollMin > diffAbs && diffAbs > 0;
    }

}
