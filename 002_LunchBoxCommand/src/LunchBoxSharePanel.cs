/*
 * Shows the lunch box diagnosis, captures a screenshot of the box and offers it for SNS sharing.
 * Init hides the header, footer, SNS area and banner, scales the box for capture, locks editing
 * and saves. It then fills in the diagnosis text, the calorie total, the character sprite and the
 * share texts. Update walks INIT, CAPTURE_START and CAPTURING, and the capture code calls static
 * callbacks that reach this panel through the static instance and play the result voice, then set
 * IDLE. In IDLE the first press shows the hidden UI again, and the back button or OnDestroy undoes
 * the capture changes.
 */
using System;
using UnityEngine;

public class LunchBoxSharePanel : GMonoBehaviour
{
    /// <summary>
    /// Only Update and _endScreenShotCallBack change this state, and CAPTURING lasts until the
    /// latter sets IDLE.
    /// </summary>
    public enum eState
    {
        INIT = 0,

        CAPTURE_START,          // ScreenShot開始
        CAPTURING,              // ScreenShot処理中(待機)

        IDLE,                   // 処理終了

    }

    const Int32 CHECK_COUNT_MAX = 10;   //タップ閾値

    //スタティック
    private static LunchBoxSharePanel instance;   //インスタンス格納用

    [SerializeField]
    eState m_eState;

    GDSns mSNSRoot = null;
    /// <summary>
    /// These lazy lookups search the hierarchy while their field is null and keep the result
    /// afterwards.
    /// </summary>
    private GDSns snsRoot
    {
        get
        {
            if (mSNSRoot == null)
            {
                mSNSRoot = transform.FindChild("SNS").GetComponent<GDSns>();
            }
            return mSNSRoot;
        }
    }

   
    // 透明ボタン
    private LunchBoxButtonUI mLunchBoxTopUI = null;
    private LunchBoxButtonUI lunchboxTopButtonUI
    {
        get
        {
            if (mLunchBoxTopUI == null)
            {
                mLunchBoxTopUI = lunchBoxManager.transform.GetComponentInChildren<LunchBoxButtonUI>();
            }
            return mLunchBoxTopUI;
        }
    }

    // 画面下の範囲
    private LunchBoxManager mLunchBoxManager = null;
    private LunchBoxManager lunchBoxManager
    {
        get
        {
            if (mLunchBoxManager == null)
            {
                mLunchBoxManager = GameObject.Find("LunchBoxManager").GetComponent<LunchBoxManager>();
            }
            return mLunchBoxManager;
        }
    }


    private GameObject mBlinder = null;
    private GameObject blinder
    {
        get
        {
            if (mBlinder == null)
            {
                mBlinder = GameObject.FindGameObjectWithTag("BlinderPanel");
            }
            return mBlinder;
        }
    }

    private GameObject mButtonUI = null;
    private GameObject buttonUI
    {
        get
        {
            if (mButtonUI == null)
            {
                mButtonUI = lunchBoxManager.transform.FindChild("ButtonUIPanel").gameObject;
            }
            return mButtonUI;
        }
    }

    private UISprite mGudetamaSprite = null;
    private UISprite gudetamaSprite
    {
        get
        {
            if(mGudetamaSprite == null)
            {
                mGudetamaSprite = transform.FindChild("Gudetama").GetComponent<UISprite>();
            }
            return mGudetamaSprite;
        }
    }

    /// <summary>
    /// Set by the first press in IDLE and never cleared, so the UI reveal and the share event
    /// happen once per panel.
    /// </summary>
    private Boolean isClickTrigger;
    /// <summary>
    /// Holds the result of PlayVoice from the capture callback; _BackButton tries to stop a voice
    /// only when this is true.
    /// </summary>
    private Boolean isVoice;

    /// <summary>
    /// Stays null when DataLunchBox has no diagnosis, and the capture callback then plays no voice.
    /// </summary>
    private DataLunchBox.DiagnosticationData mDiagnosticationResult = null;

    //生成時処理
    void Awake()
    {
        // The static callbacks use this reference, so they act on the panel that ran Awake most
        // recently.
        instance = this;        //インスタンス格納
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    //毎フレーム処理
    void Update()
    {
        // Init sets INIT, the first Update moves to CAPTURE_START, and the second Update starts
        // the capture.
        switch (m_eState)
        {
        case eState.INIT:
            m_eState = eState.CAPTURE_START;
            break;

        case eState.CAPTURE_START:
            ScreenShot();
            m_eState = eState.CAPTURING;
            break;

        case eState.CAPTURING:
            break;

        case eState.IDLE:
            // Any left button press counts, but isClickTrigger lets only the first one through.
            if (Input.GetMouseButtonDown(0))
                if (!isClickTrigger)
                {
                    isClickTrigger = true;

                    // Brings back the parts that CaptureDisables hid now that the capture has
                    // ended.
                    snsRoot.gameObject.SetActive(true);
                    HeaderAccessor.footerObject.SetActive(true);
                    HeaderAccessor.headerObject.SetActive(true);

                    MobileInsightHelper.SendEventWithParam(MobileInsightHelper.EVENT_TYPE.EV_SNS_SHARE, "sns_place", "lanch");
                }
            break;
        }
    }

    // キャプチャ完了のコールバック
    public static void _capturedCallBack()
    {
        // このパネル自体だけでなく結果に関しても nullチェック
        if (instance == null || instance.mDiagnosticationResult == null)
        {
            return;
        }

        // The result's mVoiceId in string form is the same key that _BackButton uses to check
        // playback.
        String voice_id = instance.mDiagnosticationResult.mVoiceId.ToString();
        instance.isVoice = instance.globalObject.soundManager.PlayVoice(voice_id);
    }

    // キャプチャ演出終了のコールバック
    public static void _endScreenShotCallBack()
    {
        instance.m_eState = eState.IDLE;
    }

    /// <summary>
    /// バックボタン処理
    /// </summary>
    public static void _BackButton()
    {
        // ボイスを再生している場合は止める
        if (instance.isVoice && instance.mDiagnosticationResult != null)
        {
            String voiceId = instance.mDiagnosticationResult.mVoiceId.ToString();
            SoundManager sound = instance.globalObject.soundManager;
            if (sound.isNowPlayingVoices(voiceId))
            {
                sound.StopVoice();
            }
        }

        // Destroying the GameObject runs OnDestroy, which restores the banner, header, footer, box
        // scale and box UI.
        Destroy(instance.gameObject);
    }

    //================================================================================
    // private
    //================================================================================

    //-------------------------------------
    // 初期処理
    //-------------------------------------
    public void Init()
    {
        // Resetting the state makes Update start a new capture after each Init.
        m_eState = eState.INIT;

        Init_Diagnos();

        CaptureDisables();

        // 一応保存
        lunchBoxManager.Save();

        // 音声データを仕様状態に戻しておきます
        globalObject.soundManager.ReSetEggSerifVoiceData();
    }

    /// <summary>
    /// 撮影開始
    /// </summary>
    private void ScreenShot()
    {
        EventDelegate captured_callback = new EventDelegate(_capturedCallBack);
        EventDelegate end_callback = new EventDelegate(_endScreenShotCallBack);
        // _capturedCallBack plays the result voice and _endScreenShotCallBack sets IDLE. Both
        // reach this panel through the static instance.
        lunchBoxManager.captureScreen.ScreenShot(Constants.lunchBoxCapturePath, captured_callback, end_callback);

        // 別シーンにはないので遷移先でもバックボタン登録
        BackButtonDispatcher.Add(_BackButton);
    }

    /// <summary>
    /// 撮影時には除外するオブジェクト
    /// </summary>
    private void CaptureDisables()
    {
        // OnDestroy sets this scale back to 1.0.
        lunchBoxManager.SetScale_LunchBoxObject(Constants.LUNCH_BOX_CAPTURE_SCALE);
        snsRoot.gameObject.SetActive(false);
        HeaderAccessor.footerObject.SetActive(false);
        HeaderAccessor.headerObject.SetActive(false);
        blinder.GetComponent<BlinderPanel>().DeleteTapEffectAll();
        BannerManager.Instance.SetFooterBannerActive(false);

        // 操作を禁止
        lunchBoxManager.SetSelectingFood(null);
        // Clearing the selected food and hiding the box UI keep the box from being edited while
        // the panel is open.
        lunchBoxManager.SetActiveLunchBoxUI(false);
    }

    private void OnDestroy()
    {
        // Each restore checks its object first, so one that no longer exists is skipped.
        if (BannerManager.Instance)
        {
            BannerManager.Instance.SetFooterBannerActive(true);
        }
        if (HeaderAccessor.footerObject)
        {
            HeaderAccessor.footerObject.SetActive(true);
        }
        if (HeaderAccessor.headerObject)
        {
            HeaderAccessor.headerObject.SetActive(true);
        }
        if (lunchBoxManager)
        {
            lunchBoxManager.SetScale_LunchBoxObject(1.0f);
        }
        lunchBoxManager.SetActiveLunchBoxUI(true);
    }

    //-------------------------------------
    // 診断結果とシェアの初期化
    //-------------------------------------
    private void Init_Diagnos()
    {
        UILabel text = transform.FindChild("LunchBoxDiagnosis/Label").GetComponent<UILabel>();
        //********************************************
        // 診断結果のテキストを取得する
        //********************************************
        mDiagnosticationResult = DataLunchBox.GetDiagnosticationData();
        // With no diagnosis the method stops here, so the label, calorie display, sprite and SNS
        // area are left unset.
        if (mDiagnosticationResult == null)
        {
            return;
        }
        String diagTxt = String.Empty;
        // For id 7 the Chalaza object is shown and diagTxt stays empty, so the share texts below
        // start without diagnosis text. Any other id hides that object and uses the text for that
        // id.
        if (mDiagnosticationResult.mDiagnosticationId == 7)
        {
            Common.GoSetActive(Common.GoFindChild(gameObject, "LunchBoxDiagnosis/Chalaza"), true);
        }
        else
        {
            Common.GoSetActive(Common.GoFindChild(gameObject, "LunchBoxDiagnosis/Chalaza"), false);
            diagTxt = StaticDataLoader.GetDiagnosticationTextById(mDiagnosticationResult.mDiagnosticationId);
        }
        text.text = diagTxt;

        // 図鑑に「セリフ」を登録
        if (globalObject.cacheSave.AddDictionarySerif(mDiagnosticationResult.mVoiceId))
        {
            globalObject.cacheSave.ReqSaveLocal();
        }

        //********************************************
        // カロリー計算
        //********************************************
        int calorie = 0;
        // Each placed food adds its table calorie, and duplicates count every time: two foods of
        // 120 and one of 80 give 320.
        foreach (FoodObject foodObject in lunchBoxManager.foodObjects)
        {
            DataLunchBox.Data data = DataLunchBox.GetLunchBoxObjectById(foodObject.mFoodData.id);
            calorie += data.mCalorie;
        }

        //表示
        transform.GetComponentInChildren<Calory>().Init(calorie);

        //********************************************
        // ぐでたまSpriteを設定
        //********************************************
        globalObject.atlases.SetSpriteByEggId(gudetamaSprite, mDiagnosticationResult.mEggId, Atlases.eCharaSpriteType.SMALL);
        gudetamaSprite.MakePixelPerfect();

        //********************************************
        // シェアリソース初期化
        //********************************************
        GameObject _preBonusObject = Common.GoFindChild(gameObject, "SNS/GetReward");
        // The reward marker is shown when IsGetShareBouns returns true for the lunch box place.
        Boolean get_share_bonus_first = g2User.IsGetShareBouns(GDSns.ePlace.LUNCHBOX);

        Common.GoSetActive(_preBonusObject, get_share_bonus_first);
        
        string strHashTagTeaserURL = StaticDataLoader.GetSystemTextByKey("teaser_url");
        string hashHasTag = StaticDataLoader.GetSystemTextByKey("hash_tag");

        // The plain text is the diagnosis text, a space and the teaser URL. The hash variant puts
        // the hash tag between the text and that space, so text T, tag #H and URL U give "T U" and
        // "T#H U".
        string descriptionTeaserURL = diagTxt + " " + strHashTagTeaserURL;
        string hashDescriptionTeaserURL = diagTxt + hashHasTag + " " + strHashTagTeaserURL;

        // The plain text is passed twice, together with the capture path that ScreenShot writes to
        // and the reward marker.
        snsRoot.Init(hashDescriptionTeaserURL, descriptionTeaserURL, descriptionTeaserURL, Constants.lunchBoxCapturePath, GDSns.ePlace.LUNCHBOX, _preBonusObject);
    }

}
