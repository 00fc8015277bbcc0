/*
 * Shows the outcome of a single gacha draw: the item picture, a good or normal banner, and an
 * explanation line. Init decides whether the player may draw again, picks a sprite layout by item
 * category, and sets up the optional exchange display. m_eState gates every button so only one
 * action runs at a time. The OK button can close the popup, open a continue popup, or end the
 * performance. Share runs screenshot, then a one-second delay, then the share popup, then back to
 * IDLE. When the popup is destroyed, the OnTapOK callback fires, which lets a parent repetition
 * popup resume.
 */
using UnityEngine;

public class PopupGachaResult : PopupController
{
    private Transform mTransformShareObject;

    private Transform mTransformButtons;

    private BlinderPanel mBlinder;

    /// <summary>
    /// IDLE is the only state in which OK, back and share act. Closing, the continue popup and
    /// sharing each move it away from IDLE.
    /// </summary>
    private PopupGachaResult.eState m_eState;

    private GachaManager mManager;

    private GachaTypes.GachaResultData.Item mItem;

    private bool m_bCanContinue;

    private PopupGachaResult.OnTapOK mOnTapOK;

    private PopupGachaResultRepetition mParentRepetition;

    private bool mAdvertising;

    private bool bIsFinishLoad;

    private GameObject objectPopupDiscoverShare;

    private string mExplain = string.Empty;

    /// <summary>
    /// Looked up once and cached. Shown only while a screenshot is taken, together with the buttons
    /// being hidden.
    /// </summary>
    private Transform transformShareObject
    {
        get
        {
            if (this.mTransformShareObject == null)
            {
                this.mTransformShareObject = base.transform.FindChild("TransformObject/Share");
            }
            return this.mTransformShareObject;
        }
    }

    private Transform transformButtons
    {
        get
        {
            if (this.mTransformButtons == null)
            {
                this.mTransformButtons = base.transform.FindChild("TransformObject/Buttons");
            }
            return this.mTransformButtons;
        }
    }

    private BlinderPanel blinder
    {
        get
        {
            if (this.mBlinder == null)
            {
                this.mBlinder = GameObject.FindGameObjectWithTag("BlinderPanel").GetComponent<BlinderPanel>();
            }
            return this.mBlinder;
        }
    }

    /// <summary>
    /// Switches the result sprite and the background pair. The GoodBG and NormalBG pair is kept
    /// mutually exclusive by ResultGood and ResultNormal.
    /// </summary>
    private void ResultGood()
    {
        UISprite component = base.transform.FindChild("TransformObject/Result").GetComponent<UISprite>();
        component.spriteName = "Good";
        component.MakePixelPerfect();
        base.transform.FindChild("TransformObject/GoodBG").gameObject.SetActive(true);
        base.transform.FindChild("TransformObject/NormalBG").gameObject.SetActive(false);
    }

    private void ResultNormal()
    {
        UISprite component = base.transform.FindChild("TransformObject/Result").GetComponent<UISprite>();
        component.spriteName = "Normal";
        component.MakePixelPerfect();
        base.transform.FindChild("TransformObject/NormalBG").gameObject.SetActive(true);
        base.transform.FindChild("TransformObject/GoodBG").gameObject.SetActive(false);
    }

    /// <summary>
    /// A caller's true bCanContinue is narrowed by the last price type. GOLD needs the course's
    /// gold-egg price to be no more than the user's gold eggs. GP needs remaining GP draws and
    /// enough total GP. FREE is allowed only when free_num is 0 or less. TICKET needs remaining
    /// tickets, and any other type refuses. A false bCanContinue is never raised.
    /// </summary>
    public void Init(GachaManager manager, GachaTypes.GachaResultData.Item data, bool bCanContinue, bool advertising, PopupGachaResult.OnTapOK onTapOk = null, PopupGachaResultRepetition parentRepetition = null)
    {
        this.mAdvertising = advertising;
        this.mParentRepetition = parentRepetition;
        // Only a popup opened from a repetition result gets a Skip button.
        if (this.mParentRepetition != null)
        {
            Common.GoFindChild(base.gameObject, "TransformObject/Buttons/ButtonSkip").SetActive(true);
        }
        this.mItem = data;
        this.mOnTapOK = onTapOk;
        this.mManager = manager;
        if (bCanContinue)
        {
            GachaTypes.GachaCourseInfo currentCourse = manager.GetCurrentCourse();
            if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.GOLD)
            {
                bCanContinue = (currentCourse.price_gold_egg <= g2User.GetUserData().mGoldEgg);
            }
            else if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.GP)
            {
                bCanContinue = (currentCourse.gp_rest > 0 && currentCourse.price_gp <= globalObject.cacheSave.GetNowTotalGP());
            }
            else if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.FREE)
            {
                bCanContinue = true;
                if (currentCourse.free_num > 0)
                {
                    bCanContinue = false;
                }
            }
            else if (manager.GetLastPriceType() == GachaTypes.eGachaPriceType.TICKET)
            {
                bCanContinue = (currentCourse.ticket_rest > 0);
            }
            else
            {
                bCanContinue = false;
            }
        }
        this.m_bCanContinue = bCanContinue;
        int itemId = 0;
        int num = 0;
        itemId = data.item_id;
        num = data.value;
        UILabel component = base.transform.FindChild("TransformObject/MessageBG/Label").GetComponent<UILabel>();
        DataItem.Data itemDataById = DataItem.GetItemDataById(itemId);
        // An unknown item ID closes the popup and reports an error to the manager. bIsFinishLoad
        // then stays false.
        if (itemDataById == null)
        {
            this.Close();
            manager.OccurredErrorFinish();
            return;
        }
        UISprite itemSprite = null;
        UISprite itemSpriteBack = null;
        // Recipe items draw the food sprite of the lunch box opened by cooking that recipe's egg.
        // Lunch box items use a front sprite (mSpriteName2) and a back sprite (mSpriteName1), each
        // shown only when named. Every other item uses a sprite named from its zero-padded ID, for
        // example ID 12 gives "ItemGacha0012", looked up among the manager's gacha atlases.
        if (itemDataById.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA)
        {
            Common.GoSetActive(Common.GoFindChild(base.gameObject, "TransformObject/Items/ScaleItem"), true);
            itemSprite = Common.ComponentFindChild<UISprite>(base.gameObject, "TransformObject/Items/ScaleItem/Sprite");
            DataRecipeEgg.Data recipeEggDataByItemId = DataRecipeEgg.GetRecipeEggDataByItemId(itemId);
            DataLunchBox.Data lunchBoxObjectByOpenId = DataLunchBox.GetLunchBoxObjectByOpenId(recipeEggDataByItemId.mEggId, (int)DataLunchBox.eOPEN_TYPE.GUDETAMA_COOKING);
            globalObject.atlases.SetLunchboxSprite(itemSprite, Atlases.eLunchBoxAtlasType.FOOD, lunchBoxObjectByOpenId.mSpData.mSpriteName1);
        }
        else if (itemDataById.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX || itemDataById.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA)
        {
            Common.GoSetActive(Common.GoFindChild(base.gameObject, "TransformObject/Items/ScaleItem"), true);
            itemSprite = Common.ComponentFindChild<UISprite>(base.gameObject, "TransformObject/Items/ScaleItem/Sprite");
            itemSpriteBack = Common.ComponentFindChild<UISprite>(base.gameObject, "TransformObject/Items/ScaleItem/SpriteBack");
            DataLunchBox.Data lunchBoxObjectByOpenId2 = DataLunchBox.GetLunchBoxObjectByOpenId(itemDataById.mId, (int)DataLunchBox.eOPEN_TYPE.HAVE_ITEM);
            if (!string.IsNullOrEmpty(lunchBoxObjectByOpenId2.mSpData.mSpriteName2))
            {
                globalObject.atlases.SetLunchboxSprite(itemSprite, Atlases.eLunchBoxAtlasType.FOOD, lunchBoxObjectByOpenId2.mSpData.mSpriteName2);
                itemSprite.gameObject.SetActive(true);
            }
            if (!string.IsNullOrEmpty(lunchBoxObjectByOpenId2.mSpData.mSpriteName1))
            {
                globalObject.atlases.SetLunchboxSprite(itemSpriteBack, Atlases.eLunchBoxAtlasType.FOOD, lunchBoxObjectByOpenId2.mSpData.mSpriteName1);
                itemSpriteBack.gameObject.SetActive(true);
            }
        }
        else
        {
            Common.GoSetActive(Common.GoFindChild(base.gameObject, "TransformObject/Items/NormalItem"), true);
            itemSprite = Common.ComponentFindChild<UISprite>(base.gameObject, "TransformObject/Items/NormalItem/Sprite");
            string text = "ItemGacha" + itemId.ToString("D4");
            UIAtlas uIAtlas = Atlases.GetAtlasBySpriteName(text, manager.gachaItemAtlases);
            itemSprite.atlas = uIAtlas;
            itemSprite.spriteName = text;
        }
        // Every branch above assigns itemSprite, so this call cannot hit a null sprite from the
        // branching.
        itemSprite.MakePixelPerfect();
        if (itemSpriteBack != null)
        {
            itemSpriteBack.MakePixelPerfect();
        }

        if (data.win_flag == 1)
        {
            this.ResultGood();
        }
        else
        {
            this.ResultNormal();
        }

        // A missing text record is replaced by one whose gacha_name states the missing ID, so the
        // message formats below still get a name.
        s_item_text.Record itemTextDataById = StaticDataLoader.GetItemTextDataById(itemDataById.mId);
        if (itemTextDataById == null)
        {
            itemTextDataById = new s_item_text.Record();
            itemTextDataById.gacha_name = "s_item_textにID" + itemDataById.mId + "番のテキストが入ってません。";
        }

        // The item comes with gold kirakira: the explanation names both and the kirakira count.
        // The current item sprites are copied into the BeforeItem slot and the originals hidden.
        // This sets up the "Gacha_Exchange" animation that FinishOpen plays.
        if (data.sub_item_value > 0)
        {
            DataItem.Data kirakiraData = DataItem.GetItemDataById(DataItem.ITEM_ID_GOLD_KIRAKIRA);
            this.mExplain = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_result_text_kirakira_num"), itemTextDataById.gacha_name, kirakiraData.mName, data.sub_item_value);
            UISprite beforeSprite = Common.ComponentFindChild<UISprite>(base.gameObject, "TransformObject/KiraKiraItems/BeforeItem/Pivot_Egg/Sprite");
            if (itemSprite != null && itemSprite.gameObject.activeSelf)
            {
                beforeSprite.spriteName = itemSprite.spriteName;
                beforeSprite.atlas = itemSprite.atlas;
                beforeSprite.width = itemSprite.width;
                beforeSprite.height = itemSprite.height;
                itemSprite.gameObject.SetActive(false);
            }
            else
            {
                beforeSprite.gameObject.SetActive(false);
            }
            UISprite beforeSpriteBack = Common.ComponentFindChild<UISprite>(base.gameObject, "TransformObject/KiraKiraItems/BeforeItem/Pivot_Egg/SpriteBack");
            if (itemSpriteBack != null && itemSpriteBack.gameObject.activeSelf)
            {
                beforeSpriteBack.spriteName = itemSpriteBack.spriteName;
                beforeSpriteBack.atlas = itemSpriteBack.atlas;
                beforeSpriteBack.width = itemSpriteBack.width;
                beforeSpriteBack.height = itemSpriteBack.height;
                beforeSpriteBack.gameObject.SetActive(true);
                itemSpriteBack.gameObject.SetActive(false);
            }
            else
            {
                beforeSpriteBack.gameObject.SetActive(false);
            }
            Common.GoSetActive(Common.GoFindChild(base.gameObject, "TransformObject/KiraKiraItems"), true);
        }
        else
        {
            Common.GoSetActive(Common.GoFindChild(base.gameObject, "TransformObject/KiraKiraItems"), false);
            Common.GoSetActive(Common.GoFindChild(base.gameObject, "TransformObject/Items"), true);
            // Without kirakira, the message key depends on category. Recipe text takes only the
            // name, while the other two formats also take the item count.
            if (itemDataById.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA)
            {
                this.mExplain = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_result_text_recipes"), itemTextDataById.gacha_name);
            }
            else if (itemDataById.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX || itemDataById.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA)
            {
                this.mExplain = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_result_lunchbox_object_text"), itemTextDataById.gacha_name, num);
            }
            else
            {
                this.mExplain = string.Format(StaticDataLoader.GetCommonTextByKey("gacha_result_text_with_num"), itemTextDataById.gacha_name, num);
            }
        }
        // Wraps the message in an NGUI color tag, closed by "[-]".
        component.text = "[3F1D0CFF]" + this.mExplain + "[-]";
        // Marking the load finished here is what IsFinishLoad reports. It is set only after the
        // whole layout is built.
        this.m_eState = PopupGachaResult.eState.IDLE;
        this.bIsFinishLoad = true;
    }

    /// <summary>
    /// Plays the exchange animation after the open finishes, matching the kirakira layout chosen in
    /// Init.
    /// </summary>
    public override void FinishOpen()
    {
        base.FinishOpen();
        if (this.mItem.sub_item_value > 0)
        {
            Common.ComponentFindChild<Animator>(base.gameObject, "TransformObject/KiraKiraItems").Play("Gacha_Exchange");
        }
    }

    public override void StartOpenAnimation()
    {
        base.StartOpenAnimation();
        globalObject.soundManager.PlaySE(SoundManager.eSEName.discover.ToString(), false);
    }

    protected override bool IsFinishLoad()
    {
        return this.bIsFinishLoad;
    }

    /// <summary>
    /// Setting CLOSE first makes any later button press a no-op.
    /// </summary>
    public override void Close()
    {
        this.m_eState = PopupGachaResult.eState.CLOSE;
        base.Close();
    }

    public void OnClickBackButton()
    {
        this.BackButton();
    }

    private void BackButton()
    {
        if (this.m_eState != PopupGachaResult.eState.IDLE)
        {
            return;
        }
        this.m_eState = PopupGachaResult.eState.CLOSE;
        this.Close();
    }

    /// <summary>
    /// Puts the parent repetition into skip mode, then runs the same path as OK.
    /// </summary>
    public void OnClickSkip()
    {
        if (this.mParentRepetition != null)
        {
            this.mParentRepetition.SetSkipMode();
        }
        this.OnClickOK();
    }

    /// <summary>
    /// A repetition draw just closes, and the parent's coroutine resumes through OnTapOK on
    /// destroy. An advertising result with a pending advert clears the gacha asset bundle data and
    /// closes. Otherwise the player either gets the continue popup or the performance is ended.
    /// </summary>
    public void OnClickOK()
    {
        if (this.m_eState != PopupGachaResult.eState.IDLE)
        {
            return;
        }
        if (this.mManager.GetLastPriceType() == GachaTypes.eGachaPriceType.REPETITION)
        {
            this.Close();
            return;
        }
        if (this.mAdvertising && this.mManager.CheckAdvertise())
        {
            this.mManager.CloseGachaABDatas();
            this.Close();
            return;
        }
        if (this.m_bCanContinue)
        {
            this.m_eState = PopupGachaResult.eState.OPEN_POPUP;
            Common.GoFindChild(base.gameObject, "TransformObject/Buttons/ButtonOK").SetActive(false);
            // The continue popup is given base.Close, which bypasses this class's Close override.
            // The state therefore stays OPEN_POPUP rather than CLOSE.
            GameObject gameObject = Resources.Load<PopupGachaContinue>("Panels/PopupGachaContinue").OpenByChildAndGetInstance();
            gameObject.GetComponent<PopupGachaContinue>().Init(this.mManager, new PopupGachaContinue.OnClose(base.Close));
        }
        else
        {
            this.Close();
            this.mManager.FinishPerformance();
        }
    }

    /// <summary>
    /// Runs the OnTapOK callback after the base teardown. A repetition parent uses this to restart
    /// its egg animation.
    /// </summary>
    public override void DestroySelf()
    {
        base.DestroySelf();
        if (this.mOnTapOK != null)
        {
            this.mOnTapOK();
        }
    }

    public void OnClickButtonShare()
    {
        if (this.m_eState != PopupGachaResult.eState.IDLE)
        {
            return;
        }
        this.m_eState = PopupGachaResult.eState.OPEN_SHARE_PANEL;
        this.CaptureStart();
    }

    /// <summary>
    /// Blocks input and clears tap effects, then swaps the buttons for the share overlay and hides
    /// the footer banner so the screenshot shows only the result. CaptureEnd runs when the
    /// screenshot completes.
    /// </summary>
    private void CaptureStart()
    {
        globalObject.blinderPanel.inputStealer.SetActive(true);
        this.blinder.DeleteTapEffectAll();
        globalObject.blinderPanel.inputStealer.SetActive(true);
        this.transformShareObject.gameObject.SetActive(true);
        this.transformButtons.gameObject.SetActive(false);
        BannerManager.Instance.SetFooterBannerActive(false, BannerManager.eAD_TYPE.UNKNOWN);
        CaptureScreen component = base.transform.FindChild("CaputureScreen").GetComponent<CaptureScreen>();
        component.ScreenShot(Constants.gachaCapturePath, new EventDelegate(), new EventDelegate(new EventDelegate.Callback(this.CaptureEnd)));
    }

    private void CaptureEnd()
    {
        // The coroutine is started by name, so it must keep matching ClearTriggerDelay.
        base.StartCoroutine("ClearTriggerDelay");
        BannerManager.Instance.SetFooterBannerActive(true, BannerManager.eAD_TYPE.UNKNOWN);
    }

    /// <summary>
    /// Ignores repeated calls while a share popup is open. It releases the input block so that
    /// popup can be used.
    /// </summary>
    public void OpenPopupDiscoverShare()
    {
        if (this.objectPopupDiscoverShare != null)
        {
            return;
        }
        // The delegate binds CloseShareScreen by name, so renaming that method breaks the
        // callback.
        EventDelegate myDelegate = new EventDelegate(this, "CloseShareScreen");
        GameObject gameObject = Resources.Load<PopupDiscoverShare>("Panels/PopupDiscoverShare").OpenByChildAndGetInstance();
        gameObject.GetComponent<PopupDiscoverShare>().Init(this.mExplain, Constants.gachaCapturePath, myDelegate, GDSns.ePlace.GACHA, true);
        globalObject.blinderPanel.inputStealer.SetActive(false);
        this.objectPopupDiscoverShare = gameObject;
    }

    private System.Collections.IEnumerator ClearTriggerDelay()
    {
        yield return new WaitForSeconds(1f);
        this.OpenPopupDiscoverShare();
        yield break;
    }

    /// <summary>
    /// Undoes CaptureStart's layout, forgets the share popup so another can open, returns to IDLE
    /// and logs the share event.
    /// </summary>
    public void CloseShareScreen()
    {
        this.transformShareObject.gameObject.SetActive(false);
        this.transformButtons.gameObject.SetActive(true);
        this.objectPopupDiscoverShare = null;
        this.m_eState = PopupGachaResult.eState.IDLE;
        MobileInsightHelper.SendEventWithParam(MobileInsightHelper.EVENT_TYPE.EV_SNS_SHARE, "sns_place", "gacha");
    }

    public enum eState
    {
        IDLE,
        OPEN_POPUP,
        CLOSE,
        OPEN_SHARE_PANEL
    }

    public delegate void OnTapOK();
}
