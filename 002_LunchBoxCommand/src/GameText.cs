/*
 * Shows pages of text in a label one character per frame, keeping color tags of the form [rrggbb]
 * and [-] and escaped line breaks whole so markup never appears half-typed. Init stores the pages
 * and an event receiver and hides the box. Open or SetTexts then starts typing, and each tap
 * through OnClick calls Next, which first completes the current page and then advances. Past the
 * last page, or on a null page, the receiver's EndText is called. A page reading "<shake>" jitters
 * the box instead of being shown.
 */
using UnityEngine;

public class GameText : GMonoBehaviour
{
    private TextEventReceiver mEventReceiver;

    private string naviText;
    /// <summary>
    /// Starts true so Update types nothing until Open, SetTexts or Next starts a page.
    /// </summary>
    private bool isFinishDraw = true;
    private int textFrame;
    private string[] allTextDatas;

    [SerializeField]
    private int page;

    private UILabel mTextLabel;
    private GameObject mTapNext;
    private UISprite mBackGround;

    // 震わせるフラグ
    private bool bIsShaking = false;
    // 震わせる場合の現在の時間
    private float currShakeTime;
    // 震わせる時間
    private float shakeTime;
    // 最低に揺れる幅
    private float mMinWidth = 0;
    // 最高に揺れる幅
    private float mMaxWidth = 0;
    // デフォルト位置
    private Vector2 mDefaultPosition;

    private UILabel textLabel
    {
        get
        {
            if (mTextLabel == null)
            {
                mTextLabel = transform.FindChild("Message").GetComponent<UILabel>();
            }
            return mTextLabel;
        }
    }
    private GameObject tapNext
    {
        get
        {
            if (mTapNext == null)
            {
                mTapNext = transform.FindChild("TapNext").gameObject;
            }
            return mTapNext;
        }
    }
    private UISprite backGround
    {
        get
        {
            if (mBackGround == null)
            {
                mBackGround = transform.FindChild("Background").GetComponent<UISprite>();
            }
            return mBackGround;
        }
    }

    public int Page
    {
        get
        {
            return page;
        }
    }

    /// <summary>
    /// Records the resting position used to end a shake; must run before Open, which reads
    /// allTextDatas.
    /// </summary>
    public void Init(TextEventReceiver _eventReceiver, string[] _textDatas)
    {
        // デフォルト位置を取得
        Vector2 pos = transform.localPosition;
        mDefaultPosition = new Vector2(pos.x, pos.y);

        bIsShaking = false;

        mEventReceiver = _eventReceiver;
        gameObject.SetActive(false);
        page = 0;
        textFrame = 0;

        allTextDatas = _textDatas;
        tapNext.SetActive(false);

		currentTime = 0;
		targetTime = 0;

		currentTime = 0;
        
    }

	float targetTime = 0;
	float currentTime = 0;

    public void Update()
    {

        /*
         * このオブジェクトの震える処理
         */
        if (bIsShaking)
        {
            currShakeTime += Time.deltaTime;

            if (shakeTime <= currShakeTime)
            {
                // 初期化処理
                transform.localPosition = new Vector2(mDefaultPosition.x, mDefaultPosition.y);
				bIsShaking = false;
            }
            else
            {
                // Each frame offsets both axes by a random amount in the given range around the
                // saved position; after shakeTime seconds the box snaps back to it.
                transform.localPosition = new Vector2(mDefaultPosition.x + Random.Range(mMinWidth, mMaxWidth), mDefaultPosition.y + Random.Range(mMinWidth, mMaxWidth));
            }
        }

        currentTime += Time.deltaTime;
        if (currentTime >= targetTime)
        {
            currentTime = targetTime;
        }

        if (isFinishDraw)
        {
            return;
        }

        if (naviText == null)
            return;

        // textFrame grows by one per frame and the label is rebuilt from the start up to it, so a
        // 5-character page takes 5 frames.
        if (textFrame < naviText.Length)
        {
            textFrame++;
            textLabel.text = string.Empty;

            for (int i = 0; i < textFrame; i++)
            {
                string addText = naviText.Substring(i, 1);
                if (addText == "[")
                {
                    // カラー指定をしている場合はスルー
                    if (_CheckColorString(naviText.Substring(i + 1, 1)) &&
                        _CheckColorString(naviText.Substring(i + 2, 1)) &&
                        _CheckColorString(naviText.Substring(i + 3, 1)) &&
                        _CheckColorString(naviText.Substring(i + 4, 1)) &&
                        _CheckColorString(naviText.Substring(i + 5, 1)) &&
                        _CheckColorString(naviText.Substring(i + 6, 1)) &&
                        naviText.Substring(i + 7, 1) == "]")
                    {
                        // A "[" followed by six hex digits and "]" is copied as one 9-character
                        // piece and i skips ahead by 8; for "[ff0000]Hi" at i = 0 the piece is
                        // "[ff0000]H" and the loop resumes at i = 9.
                        addText = naviText.Substring(i, 9);
                        i += 8;
                    }
                    // カラー指定を終了する場合、スルー
                    else if (naviText.Substring(i + 1, 1) == "-" &&
                        naviText.Substring(i + 2, 1) == "]")
                    {
                        // The closing tag "[-]" is copied whole and its two trailing characters
                        // are skipped.
                        addText = naviText.Substring(i, 3);
                        i += 2;
                    }
                }
                else if (addText == "\\" &&
                    naviText.Substring(i + 1, 1) == "n")
                {
                    // A literal backslash followed by n is copied as a real line break, skipping
                    // the n.
                    addText = naviText.Substring(i, 2).Replace("\\n", "\n");
                    i += 1;
                }

                textLabel.text += addText;
            }
        }
        else
        {
            // Once the whole page is drawn, the tap prompt appears and typing stops.
            tapNext.SetActive(true);
            isFinishDraw = true;
        }
    }

    public void Shake(float time, float minWidth, float maxWidth)
    {
        shakeTime = time;
        bIsShaking = true;
        currShakeTime = 0;
        mMinWidth = minWidth;
        mMaxWidth = maxWidth;
    }

    /// <summary>
    /// Ignored while the box is already active; otherwise starts typing page textIndex from its
    /// first character.
    /// </summary>
    public void Open(int textIndex = 0)
    {
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);
        page = textIndex;
        textFrame = 0;
        isFinishDraw = false;
        textLabel.text = string.Empty;

        naviText = allTextDatas[textIndex];
        tapNext.SetActive(false);
    }

    /// <summary>
    /// Unlike Open, always activates the box and restarts from page 0 of the new array, even when
    /// already visible.
    /// </summary>
    public void SetTexts(string[] _textDatas)
    {
        gameObject.SetActive(true);
        page = 0;
        textFrame = 0;
        isFinishDraw = false;
        textLabel.text = string.Empty;

        allTextDatas = _textDatas;
        naviText = allTextDatas[0];
        tapNext.SetActive(false);

    }

    private void OnClick()
    {
        globalObject.soundManager.PlaySE("ok", false);
        Next();
    }

    private void SetTargetSize()
    {




    }

    public void Next()
    {
        tapNext.SetActive(false);

        if (naviText != null && textFrame < naviText.Length)
        {
            // A tap while typing only jumps to the end: with "Hello" at textFrame 2, textFrame
            // becomes 4, the next Update draws all five characters and the one after shows the
            // prompt; a later tap advances the page.
            textFrame = naviText.Length - 1;
            return;
        }

        // After the last page the receiver gets EndText, and this method leaves the final page on
        // screen.
        page++;
        if (allTextDatas.Length <= page)
        {
            if (mEventReceiver != null)
            {
                mEventReceiver.EndText();
            }

            return;
        }

        naviText = allTextDatas[page];

        if (naviText == null)
        {
            if (mEventReceiver != null)
            {
                mEventReceiver.EndText();
            }

            return;
        }
        else if (naviText == "<shake>")
        {
            // A "<shake>" page is not drawn; it shakes the box for 0.3 seconds by up to 10 units
            // each way and calls Next again.
            Shake(0.3f, -10, 10);
            Next();
            return;
        }

        textLabel.text = string.Empty;
        textFrame = 0;

        isFinishDraw = false;
    }

    /// <summary>
    /// Close and Reopen only toggle visibility and keep page and text, so Reopen resumes where
    /// Close left off.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Reopen()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// True for one hexadecimal digit in either case, as used in color tags.
    /// </summary>
    private bool _CheckColorString(string str)
    {
        if (str == "0" ||
            str == "1" ||
            str == "2" ||
            str == "3" ||
            str == "4" ||
            str == "5" ||
            str == "6" ||
            str == "7" ||
            str == "8" ||
            str == "9" ||
            str == "a" || str == "A" ||
            str == "b" || str == "B" ||
            str == "c" || str == "C" ||
            str == "d" || str == "D" ||
            str == "e" || str == "E" ||
            str == "f" || str == "F") return true;

        return false;
    }

    public void Step()
    {

    }
}
