/*
 * Runs a notice screen as a four-state machine stepped once per frame from Update. A black
 * FadeSprite fades away to reveal the screen, the notice stays up for a few seconds, and the
 * sprite fades back to black. After that the title scene is booted. Start fills the notice label
 * from system text and marks the scene loaded. A tap shortens whichever phase is current, and once
 * SCENE_CHANGING is reached Update does nothing more.
 */
using UnityEngine;

public class AttentionManager : GMonoBehaviour
{
    [SerializeField]
    private eState state;

    const float FULL_SPEED = 4f;

    enum eState
    {
        FADE_IN,
        ATTENTION,
        FADE_OUT,
        SCENE_CHANGING
    }

    [SerializeField]
    SceneRoot SceneTitle;
    
    UISprite mFadeSprite;
    bool isLoaded = false;

    float fadeInTime = 2f;
    float fadeOutTime = 2f;
    float viewTime = 3f;

    float fadeOutSpeed = 1f;

    /// <summary>
    /// On first use the sprite is found by name across the scene and then cached; if no FadeSprite
    /// object exists, this throws.
    /// </summary>
    UISprite fadeSprite
    {
        get
        {
            if (mFadeSprite == null)
            {
                mFadeSprite = GameObject.Find("FadeSprite").GetComponent<UISprite>();
            }
            return mFadeSprite;
        }
    }

    public bool IsLoaded
    {
        get { return isLoaded; }
        set
        {
            // Setting true first sends AnnounceLoaded and OnSceneLoaded to this GameObject's
            // components, then stores the flag.
            if (value)
            {
                SendMessage("AnnounceLoaded");
                SendMessage("OnSceneLoaded");
            }
            isLoaded = value;
        }
    }

    void Start()
    {
        HeaderAccessor.SetActiveAll(false);
        BackButtonDispatcher.Clear();

        //テキスト追加
        UILabel description = transform.FindChild("Camera(00)Main/2DOpacity/Panel(00)back/Label").GetComponent<UILabel>();
        description.text = StaticDataLoader.GetSystemTextByKey("attention_android_googole_play");

        IsLoaded = true;
    }

    void Update()
    {
        // スキップ可能判定
        if (Input.GetMouseButtonDown(0))
        {
            switch (state)
            {
                case eState.FADE_IN:
                    // With zero time left, the fade-in branch below finishes in this same frame.
                    fadeInTime = 0;

                    break;
                case eState.ATTENTION:
                    // すぐにフェードアウトする
                    viewTime = 0;

                    // フェードアウトのスピードを加速する
                    fadeOutSpeed = FULL_SPEED;
                    break;
                case eState.FADE_OUT:
                    // フェードアウトのスピードを加速する
                    fadeOutSpeed = FULL_SPEED;
                    break;
            }
        }

        // 状態制御
        switch (state)
        {
            case eState.FADE_IN:

                // フェードインの時間
                fadeInTime -= Time.deltaTime;
                // Alpha drops 0.02 per frame, not per second, so from 1 it reaches 0 after 50
                // frames; the state change below forces exactly 0 once fadeInTime runs out.
                fadeSprite.color = new Color(0, 0, 0, fadeSprite.color.a - 0.02f);
                if (fadeInTime <= 0)
                {
                    state = eState.ATTENTION;
                    fadeSprite.color = new Color(0, 0, 0, 0);
                }
                break;
            case eState.ATTENTION:
                // 一定時間でフェードアウトする
                viewTime -= Time.deltaTime;
                if (viewTime <= 0)
                {
                    state = eState.FADE_OUT;
                }
                break;
            case eState.FADE_OUT:
                // フェードアウトの時間
                fadeOutTime -= Time.deltaTime * fadeOutSpeed;
                fadeSprite.color = new Color(0, 0, 0, fadeSprite.color.a + 0.02f * fadeOutSpeed);
                if (fadeOutTime <= 0)
                {
                    state = eState.SCENE_CHANGING;
                    SceneTitle.Boot();
                }
                break;
            case eState.SCENE_CHANGING:
                break;
        }


    }

    void OnSceneChanged()
    {
        globalObject.blinderPanel.inputStealer.SetActive(false);
    }

    void OnSceneLoaded()
    {

    }
}
