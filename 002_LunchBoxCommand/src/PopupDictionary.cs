/*
 * Shows one egg's dictionary page in a popup and lets the player browse to other eggs, play the
 * egg's unique voice lines, set it on the table or share a screenshot. Init registers the back
 * button, hides the header UI, wires the arrow buttons and calls makePage. makePage fills the
 * labels, sprite, rarity stars and buttons from a DictionaryData and switches between the
 * discovered and undiscovered layouts. Arrow taps and horizontal flicks go through renewPage,
 * which runs a short blocking transition and rebuilds the page from the neighbouring entry that
 * DictionaryTabGudetama supplies. The eState value guards the table-set request, mIsExecShare
 * guards the screenshot, and DestroySelf restores the header and footer and releases the loaded
 * voice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupDictionary : PopupController {
    /// <summary>
    /// IDEL is the default value; makePage moves to OPEN_POPUP and TapTableSet uses SET_TABLE to
    /// block repeat requests until the server answers.
    /// </summary>
    public enum eState
    {
        IDEL,
        OPEN_POPUP,
        SET_TABLE,
    }

    private DictionaryTabGudetama mDictionaryTabGudetama;
    private DictionaryManager.DictionaryData mDictionaryData;
    /// <summary>
    /// Set by makePage from the made count; TapTableSet and ChangTabExplain do nothing while it is
    /// false.
    /// </summary>
    private bool mIsDiscovered;
    private DictionaryManager mDictionaryManager;
    private DictionaryManager dictionaryManager
    {
        get
        {
            if (mDictionaryManager == null) {
                mDictionaryManager = GameObject.Find("DictionaryManager").GetComponent<DictionaryManager>();
            }
            return mDictionaryManager;
        }
    }
    private UILabel mMakeCountTitle;
    private UILabel makeCountTitle
    {
        get
        {
            if (mMakeCountTitle == null) {
                mMakeCountTitle = transform.FindChild("TransformObject/MakeCount/Label").GetComponent<UILabel>();
            }
            return mMakeCountTitle;
        }
    }
    private UILabel mGetGPTitle;
    private UILabel getGPTitle
    {
        get
        {
            if (mGetGPTitle == null) {
                mGetGPTitle = transform.FindChild("TransformObject/GP/Label").GetComponent<UILabel>();
            }
            return mGetGPTitle;
        }
    }
    private GameEggTable mGameEggTable;
    private GameEggTable gameEggTable
    {
        get
        {
            if (mGameEggTable == null) {
                mGameEggTable = transform.FindChild("TransformObject/Gudetama").GetComponent<GameEggTable>();
            }
            return mGameEggTable;
        }
    }
    private GameObject mButtonUniqueSerif;
    private GameObject buttonUniqueSerif 
    {
        get
        {
            if (mButtonUniqueSerif == null) {
                mButtonUniqueSerif = transform.FindChild("TransformObject/ButtonSerif1").gameObject;
            }
            return mButtonUniqueSerif;
        }
    }
    private GameObject mButtonRareUniqueSerif;
    private GameObject buttonRareUniqueSerif
    {
        get
        {
            if (mButtonRareUniqueSerif == null) {
                mButtonRareUniqueSerif = transform.FindChild("TransformObject/ButtonSerif2").gameObject;
            }
            return mButtonRareUniqueSerif;
        }
    }
    private UILabel mLabelCategoryName;
    private UILabel labelCategoryName
    {
        get
        {
            if (mLabelCategoryName == null) {
                mLabelCategoryName = transform.FindChild("TransformObject/Category").GetComponent<UILabel>();
            }
            return mLabelCategoryName;
        }
    }

    /// <summary>
    /// An assigned prefab is used as is; only when none is set is it loaded from Resources on first
    /// use.
    /// </summary>
    [SerializeField]
    private GameObject mSerifEffectPrefab;
    private GameObject serifEffectPrefab
    {
        get
        {
            if (mSerifEffectPrefab == null) {
                mSerifEffectPrefab = Resources.Load<GameObject>("Scenes/Home/EggSerif");
            }
            return mSerifEffectPrefab;
        }
    }
    private Transform mSerifSpawn;
    private Transform serifSpawn
    {
        get
        {
            if (mSerifSpawn == null) {
                mSerifSpawn = Common.GoFindChild(gameObject, "TransformObject/SerifSpawn").transform;
            }
            return mSerifSpawn;
        }
    }
    
    private eState state;
    public eState State { get { return state; } }
    public void SetState(eState newState)
    {
        state = newState;
    }
    
    private void popupClose()
    {
        Close();
    }
    
    const string SCENE_NAME_HOME = "Home";

    private void makePage(DictionaryManager.DictionaryData dictionary_data)
    {
        // A made count of zero marks the egg as undiscovered; any other value, negatives included,
        // counts as discovered.
        int made_count = UserEgg.GetMadeCount(dictionary_data.mEgg.mId);
        bool is_discovered = (made_count == 0 ? false : true);

        mDictionaryData = dictionary_data;
        mIsDiscovered = is_discovered;
        SetState(eState.OPEN_POPUP);

        // 必要GPとGP取得量は10+がある
        string gp_need = "0";
        // Both GP values stay "0" when there is no recipe egg or the amount is not positive.
        string gp_get = "0";
        if (mDictionaryData.mRecipeEgg != null)
        {
            if (mDictionaryData.mRecipeEgg.mGetGp > 0)
            {
                // #,# adds thousands separators, e.g. 12500 becomes 12,500; the > 0 guard matters
                // because this format gives an empty string for zero.
                gp_get = mDictionaryData.mRecipeEgg.mGetGp.ToString("#,#");
            }

            // Roulette types 2 and 3 show a dash for the cost even when mNeedGp is set.
            if (mDictionaryData.mRecipeEgg.mRouletteType == 3
                    || mDictionaryData.mRecipeEgg.mRouletteType == 2)
            {
                // ルーレット種別がスクラッチとチャレンジの場合は、GPは「-」で表示
                gp_need = " - ";
            }
            else if (mDictionaryData.mRecipeEgg.mNeedGp > 0)
            {
                gp_need = mDictionaryData.mRecipeEgg.mNeedGp.ToString("#,#");
            }
        }

        makeCountTitle.text = StaticDataLoader.GetCommonTextByKey("make_egg_count_title");
        getGPTitle.text = StaticDataLoader.GetCommonTextByKey("get_egg_gp_title");

        // Checked after the recipe values so it overrides them: an undiscovered egg hides both
        // amounts, and the default egg shows a dash for both once discovered.
        if (!is_discovered) {
            gp_get = "????";
            gp_need = gp_get;
        }
        else if (dictionary_data.mEgg.mId == Constants.DEFAULT_EGG_ID)
        {
            // ゆで卵は「-」
            gp_get = " - ";
            gp_need = gp_get;
        }

        Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/Name/LabelNumber"), "No." + mDictionaryData.mEgg.mDictionaryId.ToString());
        Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/GP/LabelGP"), gp_get + "GP");
        Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/Cost/LabelGP"), gp_need + "GP");
        
        UISprite sprite = Common.ComponentFindChild<UISprite>(gameObject, "TransformObject/Gudetama/PivotGude/SpriteGudeTama");
        globalObject.atlases.SetSpriteByEggId(sprite, mDictionaryData.mEgg.mId, Atlases.eCharaSpriteType.NORMAL);
        sprite.MakePixelPerfect();

        // Hidden here and shown again only by SetDiscovered, so an undiscovered page never offers
        // sharing.
        Common.GoSetActive(goButtonShare, false);
        if (is_discovered) {
            // The same sprite is used in both states, drawn in black for an undiscovered egg.
            sprite.color = Color.white;
            SetDiscovered();
        }
        else {
            sprite.color = Color.black;
            SetUndiscovered();
        }

        string egg_category;
        if (is_discovered)
        {
            egg_category = StaticDataLoader.GetEggCategoryNameById(mDictionaryData.mEgg.mCategory);
        }
        else
        {
            egg_category = "????";
        }
        
        labelCategoryName.text = StaticDataLoader.GetCommonTextByKey("dictionary_egg_category") + "：" + egg_category;
        
        int rarity = mDictionaryData.mEgg.mRarity;
        // Clamped so the star loop below never goes past the last star object; a rarity above the
        // maximum lights every star.
        if (rarity > Constants.GUDETAMA_RARITY_MAX)
        {
            rarity = Constants.GUDETAMA_RARITY_MAX;
        }
        
        if (!is_discovered) {
            // 「UI調整覚え書き」で「未発見かどうかの判定は仕様書に今のところ載ってないです」とのこと
            // レアリティ表示は毛無しにしておくので問題なし
            Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/Rarity/OffRarity"), true);
            // Undiscovered eggs show only the OffRarity placeholder, with every star turned off.
            for (int i = 1; i <= Constants.GUDETAMA_RARITY_MAX; i++)
            {
                Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/Rarity/Rarity" + i), false);
            }
        }
        else
        {
            Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/Rarity/OffRarity"), false);
            // Stars Rarity1 up to the rarity are on and the rest off, e.g. rarity 3 lights the
            // first three.
            for (int i = 1; i <= Constants.GUDETAMA_RARITY_MAX; i++)
            {
                if (rarity >= i)
                {
                    Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/Rarity/Rarity" + i), true);
                }
                else
                {
                    Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/Rarity/Rarity" + i), false);
                }
            }
        }

        // The plate is shown only for eggs marked as dishes.
        if (mDictionaryData.mEgg.mIsDish)
        {
            transform.FindChild("TransformObject/Gudetama/Plate").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("TransformObject/Gudetama/Plate").gameObject.SetActive(false);
        }

        // 最後のイーグ選択ボイスをロードする
        // ※ ボイスの削除は別で行う
        globalObject.soundManager.SetEggSerifVoice(mDictionaryData.mEgg.mId, true);
    }

    // 生成時
    public void Init(DictionaryTabGudetama dictionary_tab_gudetama, DictionaryManager.DictionaryData dictionary_data) {

        mDictionaryTabGudetama = dictionary_tab_gudetama;

        // バックボタンの処理
        BackButtonDispatcher.Add(() => { 
            // The back key closes this popup.
            popupClose();
        }, false);

        // ヘッダーUIを無効にする
        HeaderAccessor.headerUIObject.SetActive(false);

        // Clicks are bound by method name, so OnTapRewind and OnTapForward must keep these names.
        Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(gameObject, "TransformObject/Arrow/ButtonLeft/ButtonSprite"), this, "OnTapRewind");
        Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(gameObject, "TransformObject/Arrow/ButtonRight/ButtonSprite"), this, "OnTapForward");

        // Init builds the first page; later pages come from renewPageWithEffect.
        makePage(dictionary_data);
    }

    // 発見済みで表示するページ
    private void SetDiscovered()
    {
        Transform gudetama_transform = this.transform;
        gudetama_transform.FindChild("TransformObject/Explain").gameObject.SetActive(true);
        gudetama_transform.FindChild("TransformObject/Lock").gameObject.SetActive(false);
        gudetama_transform.FindChild("TransformObject/Explain/LabelExplain").GetComponent<UILabel>().text = StaticDataLoader.GetEggExplainById(mDictionaryData.mEgg.mId);
        gudetama_transform.FindChild("TransformObject/Name/LabelName").GetComponent<UILabel>().text = mDictionaryData.mEgg.mName;
        
        int made_count = UserEgg.GetMadeCount(mDictionaryData.mEgg.mId);
        string make_count_str = string.Empty;
        // Non-negative counts show the number, with zero shown as the not-yet-cooked text;
        // negatives show the never-cook text.
        if (made_count >= 0)
        {
            make_count_str = made_count != 0 ? made_count.ToString() : StaticDataLoader.GetCommonTextByKey("not_yet_cooked");
        }
        else
        {
            make_count_str = StaticDataLoader.GetCommonTextByKey("never_cook");
        }
        Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/MakeCount/LabelMakeCount"), make_count_str);
        
        GameObject button_table_set = gudetama_transform.FindChild("TransformObject/Menu/ButtonTableSet").GetComponent<UIButton>().gameObject;
        // Hidden first so that it stays hidden when the table-set item data is missing.
        button_table_set.SetActive(false);
        
        // ゆで卵も含めて食卓にセットする
        DataItem.Data item_data = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.DICTIONARY_TABLE_SET);
        if (item_data != null)
        {
            // Visible only when the player owns the table-set item, and disabled when this egg is
            // already the user's table egg.
            button_table_set.SetActive(UserItem.IsHave(item_data.mId));
            UIButton button_table_set_scr = button_table_set.GetComponent<UIButton>();
            button_table_set_scr.isEnabled = true;
            if (UserItem.IsHave(item_data.mId))
            {
                if (mDictionaryData.mEgg.mId == g2User.GetUserData().mTableEggId)
                {
                    button_table_set_scr.isEnabled = false;
                }
            }
        }
        
        // ユニークの状態をボタンに反映
        bool is_unique_serif = false;
        bool is_rare_unique_serif = false;
        // Without a user record for this egg both voice buttons stay disabled.
        UserEgg.Data user_egg_data = UserEgg.GetEggDataById(mDictionaryData.mEgg.mId);
        if (user_egg_data != null)
        {
            is_unique_serif = user_egg_data.mIsUniqueVoice;
            is_rare_unique_serif = user_egg_data.mIsRareUniqueVoice;
        }
        enableSerifButton(is_unique_serif, is_rare_unique_serif);

        // シェアボタンの活性化
        mIsExecShare = false;
        Common.GoSetActive(goButtonShare, true);
        Common.GoSetCallBackButtonOnClickEvent(goButtonShare, this, "OnTapShareButton");
        Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(goShareScreen, "BG"), this, "OnTapShareExec");
    }

    // 発見していない時に表示するページ
    private void SetUndiscovered()
    {
        Transform gudetama_transform = this.transform;
        gudetama_transform.FindChild("TransformObject/Explain").gameObject.SetActive(false);
        gudetama_transform.FindChild("TransformObject/Lock").gameObject.SetActive(true);
        
        gudetama_transform.FindChild("TransformObject/Name/LabelName").GetComponent<UILabel>().text = "????";
        gudetama_transform.FindChild("TransformObject/Lock/LabelLock").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey("dictionary_def_explain");
        Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/MakeCount/LabelMakeCount"), StaticDataLoader.GetCommonTextByKey("not_yet_cooked"));
        GameObject button_table_set = gudetama_transform.FindChild("TransformObject/Menu/ButtonTableSet").GetComponent<UIButton>().gameObject;
        button_table_set.SetActive(false);

        // Both voice buttons are shown off and disabled for an undiscovered egg.
        enableSerifButton(false, false);
    }

    private void enableSerifButton(bool is_unique_serif, bool is_rare_unique_serif)
    {
        // Each button is either enabled with its On child shown or disabled with its Off child
        // shown, never both.
        buttonUniqueSerif.GetComponent<UIButton>().isEnabled = is_unique_serif;
        Common.GoSetActive(Common.GoFindChild(buttonUniqueSerif, "On"), is_unique_serif);
        Common.GoSetActive(Common.GoFindChild(buttonUniqueSerif, "Off"), !is_unique_serif);

        buttonRareUniqueSerif.GetComponent<UIButton>().isEnabled = is_rare_unique_serif;
        Common.GoSetActive(Common.GoFindChild(buttonRareUniqueSerif, "On"), is_rare_unique_serif);
        Common.GoSetActive(Common.GoFindChild(buttonRareUniqueSerif, "Off"), !is_rare_unique_serif);
    }
    
    // 消す時に実行される
    public override void DestroySelf()
    {
        base.DestroySelf();
        
        // The manager is looked up again and may be absent; when present it is put back to
        // STANDBY.
        GameObject manager = GameObject.Find("DictionaryManager");
        if (manager != null)
        {
            manager.GetComponent<DictionaryManager>().SetState(DictionaryManager.eState.STANDBY);
        }
        
        // ボイスの停止・削除
        globalObject.soundManager.StopVoice();
        globalObject.soundManager.EggSerifClose();


        // Restores the header UI hidden in Init, along with the header and footer that the share
        // flow hides.
        HeaderAccessor.headerUIObject.SetActive(true);
        HeaderAccessor.headerObject.SetActive(true);
        HeaderAccessor.footerObject.SetActive(true);
    }

    public override void Refresh()
    {
        base.Refresh();

        // Every child of the two icon grids under Lock must carry a ButtonShopItem.
        this.RefreshIcon(transform.FindChild("TransformObject/Lock/SubCookWareIcons/Grid"));
        this.RefreshIcon(transform.FindChild("TransformObject/Lock/CookItemIcons/Grid"));

    }

    private void renewPage(int offs)
    {
        // Ignored while either input stealer is active, and the transition below keeps one active,
        // so taps and flicks during a page change are dropped.
        if (globalObject.blinderPanel.inputStealer.activeSelf || globalObject.connectionPanel.inputStealer.activeSelf)
        {
            return;
        }
        
        StartCoroutine(renewPageWithEffect(offs));
    }

    private IEnumerator renewPageWithEffect(int offs)
    {
        // Input stays blocked and the connection indicator shows for 0.2 seconds before and after
        // the swap, so a page change takes at least 0.4 seconds.
        globalObject.blinderPanel.inputStealer.SetActive(true);
        ConnectionPanel.PlayRequest();
        yield return new WaitForSeconds(0.2f);
        
        DictionaryManager.DictionaryData dictionary_data = mDictionaryTabGudetama.GetNextDictionaryData(mDictionaryData, offs);
        // When the tab returns the same egg, the page is not rebuilt, but the transition still
        // plays.
        if (dictionary_data.mEgg.mId != mDictionaryData.mEgg.mId)
        {
            makePage(dictionary_data);
        }
        
        yield return new WaitForSeconds(0.2f);
        ConnectionPanel.PlayFinish();
        globalObject.blinderPanel.inputStealer.SetActive(false);
        
    }
    

    private void OnTapRewind()
    {
        renewPage(-1);
    }

    private void OnTapForward()
    {
        renewPage(1);
    }

    protected override void Run()
    {
        // A flick counts only when its horizontal distance is larger than its vertical one.
        if (CTouch.IsFlick)
        {
            Vector3 start = CTouch.GetFirstTouchPosNGUI(); ;
            Vector3 end = CTouch.GetTouchPosNGUI();
            
            if (Mathf.Abs(end.x - start.x) > Mathf.Abs(end.y - start.y))
            {
                // 横への移動
                int offs = (end.x - start.x) <= 0 ? 1 : -1;
                renewPage(offs);
            }
        }
    }

    // アイテムのアイコン表示を更新する
    private void RefreshIcon(Transform trns)
    {
        foreach (Transform trn in trns)
        {
            ButtonShopItem button = trn.GetComponent<ButtonShopItem>();
            button.SetNewIcon();
            button.SetIconColor();
        }
    }

    // タブの表示を[メニュー]と[説明]で切り替えたい
    private void ChangTabMenu()
    {
        transform.FindChild("TransformObject/Tab/TabExplain").gameObject.SetActive(false);
        transform.FindChild("TransformObject/Tab/TabMenu").gameObject.SetActive(true);
    }
    // 未発見の場合は切り替えは行わない
    private void ChangTabExplain()
    {
        // The menu tab can always be shown, but the explain tab only for a discovered egg.
        if (!mIsDiscovered) return;
        
        transform.FindChild("TransformObject/Tab/TabMenu").gameObject.SetActive(false);
        transform.FindChild("TransformObject/Tab/TabExplain").gameObject.SetActive(true);
    }

    // ユニークのセリフ再生
    public void TapSerif_Unique()
    {
        UserEgg.Data user_egg_data = UserEgg.GetEggDataById(mDictionaryData.mEgg.mId);
        // Plays only when the player has a record of this egg.
        if (user_egg_data == null) return;

        PlaySerif(mDictionaryData.mEgg.mUniqueVoiceId);
    }

    // レアユニークのセリフ再生
    public void TapSerif_RareUnique()
    {
        UserEgg.Data user_egg_data = UserEgg.GetEggDataById(mDictionaryData.mEgg.mId);
        if (user_egg_data == null) return;

        PlaySerif(mDictionaryData.mEgg.mRareUniqueVoiceId);
    }

    // セリフの再生
    private void PlaySerif(int serif_id)
    {
        // Only one voice effect at a time: while an earlier EggSerif object is still under the
        // spawn point, the tap is ignored.
        if (serifSpawn.childCount > 0)
        {
            return;
        }

        GameObject serif = GameObject.Instantiate(serifEffectPrefab) as GameObject;
        // The effect is parented to the spawn point before EggSerif receives the voice id to play.
        Common.GoSetParent(serif, serifSpawn.gameObject);
        serif.GetComponent<EggSerif>().Init(serif_id);
    }

    private void TapTableSet()
    {
        // Needs a discovered egg and the OPEN_POPUP state; SET_TABLE then blocks repeat taps until
        // the response arrives.
        if (!mIsDiscovered) return;
        if (State != eState.OPEN_POPUP) return;

        SetState(eState.SET_TABLE);

        ConnectionPanel.PlayRequest();
        EggServer.RequestSetTableEgg(mDictionaryData.mEgg.mId, (string res_str) =>
        {
            ConnectionPanel.PlayFinish();

            // On success the Home scene is loaded; on failure an error popup is shown, and its
            // callback returns to OPEN_POPUP so the player can try again.
            if (BaseServer.IsSuccess(res_str))
            {
                SceneManager scene_manager = SceneManager.Search();
                scene_manager.ChangeSceneWithAnimation(SCENE_NAME_HOME);
            }
            else
            {
                PopupConnectionError.Open(PopupConnectionError.eType.OK, res_str, (PopupConnectionError.eResult a, PopupConnectionError b) =>
                {
                    SetState(eState.OPEN_POPUP);
                }, true);
            }
        });
    }

    //=================================================================================================================================================================
    //=================================================================================================================================================================
    // ぐでコレ（シェア機能）追加
    private GameObject mGoButtonShare;
    private GameObject goButtonShare
    {
        get
        {
            // Uses Unity's overloaded bool test, so a destroyed object is looked up again.
            if (!mGoButtonShare)
            {
                mGoButtonShare = transform.FindChild("TransformObject/Menu/ButtonShare").gameObject;
            }
            return mGoButtonShare;
        }
    }

    private GameObject mGoShareScreen;
    private GameObject goShareScreen
    {
        get
        {
            if (!mGoShareScreen)
            {
                mGoShareScreen = transform.FindChild("TransformObject/Capture/ShareScreen").gameObject;
            }
            return mGoShareScreen;
        }
    }

    private BlinderPanel mGoBlinder;
    private BlinderPanel goBlinder
    {
        get
        {
            if (!mGoBlinder)
            {
                // Found by tag anywhere in the scene, not under this popup.
                mGoBlinder = GameObject.FindGameObjectWithTag("BlinderPanel").GetComponent<BlinderPanel>();
            }
            return mGoBlinder;
        }
    }
    
    /// <summary>
    /// True from the share tap until one second after the capture ends; further share taps are
    /// ignored in that time.
    /// </summary>
    private bool mIsExecShare;

    private void OnTapShareButton()
    {
        if (mIsExecShare) return;
        mIsExecShare = true;

        // Input, header, tap effects and footer banner are all cleared before the capture so that
        // they are left out of the screenshot.
        globalObject.blinderPanel.inputStealer.SetActive(true);
        
        // ヘッダーを消す
        HeaderAccessor.SetActiveAll(false);
        goBlinder.DeleteTapEffectAll();
        
        // バナー消す
        BannerManager.Instance.SetFooterBannerActive(false, BannerManager.eAD_TYPE.UNKNOWN);

        Common.GoSetActive(goShareScreen, true);

        DataEgg.Data data = DataEgg.GetEggDataById(mDictionaryData.mEgg.mId);
        goShareScreen.GetComponent<DiscoverEggShare>().Init(data);

        CaptureScreen capture = Common.ComponentFindChild<CaptureScreen>(gameObject, "TransformObject/Capture/CaptureScreen");
        // The image is written to dictionaryCapturePath, the same path that OnTapShareExec later
        // passes to the share popup; endCapture runs when the capture completes.
        capture.ScreenShot(Constants.dictionaryCapturePath, new EventDelegate(), new EventDelegate(endCapture));
    }

    private void endCapture()
    {
        // Input is released at once, while the share lock clears one second later through
        // delayClearTrigger, which is started by name.
        StartCoroutine("delayClearTrigger");
        globalObject.blinderPanel.inputStealer.SetActive(false);
    }

    private IEnumerator delayClearTrigger()
    {
        yield return new WaitForSeconds(1.0f);
        mIsExecShare = false;
    }

    private GameObject goPopupDiscoverShare;

    private void OnTapShareExec()
    {
        // Keeps at most one share popup open; closeShareScreen clears the reference.
        if (goPopupDiscoverShare) return;
        goPopupDiscoverShare = Resources.Load<PopupDiscoverShare>("Panels/PopupDiscoverShare").OpenByChildAndGetInstance();
        // If opening failed, input is left unblocked.
        if (!goPopupDiscoverShare) return;

        globalObject.blinderPanel.inputStealer.SetActive(true);

        string egg_name = mDictionaryData.mEgg.mName;
        string str_text;
        // The default egg uses its own text key; both formats insert the egg name.
        if (mDictionaryData.mEgg.mId != Constants.DEFAULT_EGG_ID)
        {
            str_text = string.Format(StaticDataLoader.GetSystemTextByKey("sns_dictionary_egg"), egg_name);
        }
        else
        {
            str_text = string.Format(StaticDataLoader.GetSystemTextByKey("sns_dictionary_egg_first"), egg_name);
        }

        goPopupDiscoverShare.GetComponent<PopupDiscoverShare>().Init(str_text, Constants.dictionaryCapturePath, new EventDelegate(closeShareScreen), GDSns.ePlace.DICTIONARY, true);
    }

    private void closeShareScreen()
    {
        // ヘッダー表示
        HeaderAccessor.SetActiveAll(true);
        // The header UI stays hidden because this popup is still open.
        HeaderAccessor.headerUIObject.SetActive(false);

        // プレハブ削除
        Common.GoSetActive(goShareScreen, false);

        // バナー表示
        BannerManager.Instance.SetFooterBannerActive(true, BannerManager.eAD_TYPE.UNKNOWN);
        
        goPopupDiscoverShare = null;
        
        // Records the share as an analytics event with the place value dict.
        MobileInsightHelper.SendEventWithParam(MobileInsightHelper.EVENT_TYPE.EV_SNS_SHARE, "sns_place", "dict");
    }
}
