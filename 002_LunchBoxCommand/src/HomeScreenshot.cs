/*
 * Takes a screenshot of the home screen and offers to share it. A click in IDLE hides the scroll
 * buttons, footer, banner, tap effects and screenshot button, blocks input, adds a decoration
 * overlay, and captures to Constants.homeCapturePath. One second after the capture ends, the
 * overlay is removed, the banner and footer come back, and the share popup opens. The popup's
 * close callback restores the buttons, returns to IDLE and sends a share event.
 */
using UnityEngine;
using System.Collections;

//ホーム用スクショ
public class HomeScreenshot : GMonoBehaviour
{

    enum eState
    {
        IDLE,
        CAPTURING
    }
    /// <summary>
    /// The state goes back to IDLE only in CloseShareScreen, so clicks during the capture, the
    /// one-second delay or the open popup are ignored.
    /// </summary>
    eState m_eState = eState.IDLE;

    private CaptureScreen mCaptureScreen;
    private GameObject mScrollButtonLeft;
    private GameObject mScrollButtonRight;
    private HomeStateManagement mHomeStateManagement;
    private GameObject caputureDecoObj;
    private GameObject objectPopupDiscoverShare;

    private CaptureScreen captureScreen
    {
        get
        {
            if (mCaptureScreen == null)
            {
                mCaptureScreen = GetComponent<CaptureScreen>();
            }

            return mCaptureScreen;
        }
    }

    private GameObject scrollButtonLeft
    {
        get
        {
            if (mScrollButtonLeft == null)
            {
                mScrollButtonLeft = transform.parent.FindChild( "ScrollButtonLeft" ).gameObject;
            }

            return mScrollButtonLeft;
        }
    }

    private GameObject scrollButtonRight
    {
        get
        {
            if( mScrollButtonRight == null )
            {
                mScrollButtonRight = transform.parent.FindChild( "ScrollButtonRight" ).gameObject;
            }
            
            return mScrollButtonRight;
        }
    }

    private HomeStateManagement homeStateManagement
    {
        get
        {
            // Unity's object bool check also treats a destroyed component as missing, so the
            // lookup runs again once the old manager is gone.
            if( !mHomeStateManagement )
            {
                mHomeStateManagement = SceneManager.Search().sceneRoot.GetComponentInChildren<HomeStateManagement>();
            }

            return mHomeStateManagement;
        }
    }

    /// Buttonコンポーネントでのイベント登録でGUI_Home_ScreenShot_Parent内の"ButtonScreenShot"のボタンを押下したときに発火
	public void OnClickCaputureButton()
    {
        if( m_eState != eState.IDLE )
        {
            return;
        }

        m_eState = eState.CAPTURING;

        CaptureStart();
    } 

    // ゲーム内容のキャプチャーを開始する
    private void CaptureStart()
    {
        // スクロールボタンを消す.
        scrollButtonLeft.SetActive(false);
        scrollButtonRight.SetActive(false);
        globalObject.blinderPanel.inputStealer.SetActive(true);
        HeaderAccessor.bottom_PR.SetActive(false);

        //現在出現中のタップエフェクトを全部消す.
		globalObject.blinderPanel.DeleteTapEffectAll();

		//初めに入力を制御しておく.
		globalObject.blinderPanel.inputStealer.SetActive(true);

        // バナーを非表示
        BannerManager.Instance.SetFooterBannerActive(false, BannerManager.eAD_TYPE.UNKNOWN);

        ///保存用に Share を消す.
        Common.GoFindChild(transform.parent.gameObject, "ButtonScreenShot").SetActive(false);

        // The decoration is parented under the header's "CaptureDecoObjParent" and stays there
        // until ClearTriggerDelay kills it.
        GameObject capture_deco_parent = Common.GoFindChild(HeaderAccessor.header.gameObject, "CaptureDecoObjParent");
        // CaptureDecoを生成
        GameObject capture_deco = Resources.Load<GameObject>("Share/CaptureDeco");
        caputureDecoObj = Instantiate(capture_deco) as GameObject;
        Common.GoSetParent(caputureDecoObj, capture_deco_parent);

        // CaptureEnd is passed as the third argument; the second is an empty EventDelegate.
        captureScreen.ScreenShot(Constants.homeCapturePath, new EventDelegate(), new EventDelegate(this.CaptureEnd) );
    }

    //キャプチャ終了
    private void CaptureEnd()
    {
        // The coroutine is started by its string name, so this string must match ClearTriggerDelay
        // exactly if that method is renamed.
        StartCoroutine("ClearTriggerDelay");
    }


    public void OpenPopupDiscoverShare()
    {
        // While a popup is already open, no second one is opened; CloseShareScreen clears this
        // reference.
        if( objectPopupDiscoverShare != null ) return ;

        // The callback is bound by method name, so renaming CloseShareScreen breaks it.
        EventDelegate callbackFinish = new EventDelegate(this, "CloseShareScreen");

        PopupDiscoverShare pop;

        objectPopupDiscoverShare = Resources.Load<PopupDiscoverShare>("Panels/PopupDiscoverShare").OpenByChildAndGetInstance();
        pop = objectPopupDiscoverShare.GetComponent<PopupDiscoverShare>();
        pop.Init(string.Empty, Constants.homeCapturePath, callbackFinish, GDSns.ePlace.HOME, true );
        globalObject.blinderPanel.inputStealer.SetActive(false);
    }

    IEnumerator ClearTriggerDelay()
    {
        yield return new WaitForSeconds(1.0f);

        //CaptureDeco削除
        Common.GoKill(caputureDecoObj);
        caputureDecoObj = null;

        //バナー表示
        BannerManager.Instance.SetFooterBannerActive(true, BannerManager.eAD_TYPE.UNKNOWN);

        //ヘッダー表示
        HeaderAccessor.bottom_PR.SetActive(true);

        OpenPopupDiscoverShare();
    }

    /// <summary>
    /// シェアするかの確認ポップアップを閉じてシェアしない、シェアするどちらも選んだ後に
    /// 呼ばれるコールバック.
    /// </summary>
    public void CloseShareScreen()
    {
        //焼き込みマークを戻す.
        Common.GoFindChild(transform.parent.gameObject, "ButtonScreenShot").SetActive(true);

        // Only the scroll button pointing away from the current side is restored: IDLE_RIGHT shows
        // the left one, IDLE_LEFT shows the right one. Any other state leaves both hidden.
        if (homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_RIGHT)
        {
            scrollButtonLeft.SetActive(true);
        }
        else if (homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_LEFT)
        {
            scrollButtonRight.SetActive(true);
        }

        objectPopupDiscoverShare = null;

        m_eState = eState.IDLE;

        //MI SNSシェア計測.
        MobileInsightHelper.SendEventWithParam(MobileInsightHelper.EVENT_TYPE.EV_SNS_SHARE, "sns_place", "home");
    }
}
