/*
 * Builds a paged, sortable list of voice-line buttons for a dictionary tab and plays the line a
 * button asks for. Init creates one CollectionItemSerif for each voice id gathered from egg normal
 * voices, egg unique and rare-unique voices, and diagnostic entries, and counts how many the
 * player owns. It then works out the page count and applies the saved sort. Sorting reorders
 * mCollectionItemSerifs, renames the objects to their new index and calls PageShift, which
 * activates only the current page's slice and repositions the grid. The sort type and current page
 * are static, so they carry over to the next instance of the tab.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class DictionaryTabSerif : GMonoBehaviour {

    /// <summary>
    /// Cached on first access; this grid is the parent of every created button and is repositioned
    /// after each page change.
    /// </summary>
    private UIGrid mGrid;
    private UIGrid grid
    {
        get
        {
            if (mGrid == null)
                mGrid = Common.ComponentFindChild<UIGrid>(gameObject, "ScrollView/Grid");
            return mGrid;
        }
    }
    private UIScrollView mScrollView;
    private UIScrollView scrollView
    {
        get
        {
            if (mScrollView == null)
                mScrollView = Common.ComponentFindChild<UIScrollView>(gameObject, "ScrollView");
            return mScrollView;
        }
    }
    private DictionaryManager mManager;
    /// <summary>
    /// Holds the buttons in display order; Sort reorders it and PageShift uses list indices to
    /// choose which buttons are visible.
    /// </summary>
    private List<CollectionItemSerif> mCollectionItemSerifs;

    // ソートの管理
    public enum eSortType
    {
        Unknown,
        Number,
        Serif,
    }
    
    // 現在のソートのタイプを管理
    private static eSortType mCurrentSortType = eSortType.Number;
    public static eSortType CurrentSortType { get { return mCurrentSortType; } set { mCurrentSortType = value; } }
    
    // ページの値を管理
    private static int mCurrentPage = 0;
    private int mMaxPage;
    private int mPageItemNumMax = 20;

    // ソートボタンの選択表示のパス
    private string[] mStrGoSorts = new string[] {
        null,
        "Sorts/ButtonNumber/Button/Selected",
        "Sorts/ButtonSerif/Button/Selected"
    };

    // 外部処理
    //================================================================================
    public void Init(DictionaryManager manager)
    {
        mManager = manager;
        
        // ボイスボタン生成
        CreateDictionaryButtons();
        
        // ページの値を更新
        mMaxPage = mCollectionItemSerifs.Count / mPageItemNumMax;
        if (mCollectionItemSerifs.Count % mPageItemNumMax > 0) { mMaxPage++; }
        
        // 表示するボタンをソートして表示
        eSortType temp = mCurrentSortType;
        // Sort returns early when asked for the current type, so the type is first set to Unknown
        // to force the saved sort to run once; page reset is off to keep the static page.
        mCurrentSortType = eSortType.Unknown;
        execSort(temp, false);
    }

    public void SetTabActive(bool flag)
    {
        gameObject.SetActive(flag);
        if (flag)
        {
            // Reapplies visibility and grid layout for the current page each time the tab is
            // shown.
            PageShift();
        }
    }

    // ボイスボタン表示用
    //================================================================================
    private void CreateDictionaryButtons()
    {
        mCollectionItemSerifs = new List<CollectionItemSerif>();
        
        // 重複チェック用
        List<int> list_voice_ids = new List<int>();
        
        // レアリティで処理の回し方を変えるため、カウントを別途で管理する
        int have_serif_count = 0;
        
        List<DataEgg.Data> egg_data_list = DataEgg.GetEggDatas(true);
        foreach (DataEgg.Data egg_data in egg_data_list)
        {
            // 通常ボイス
            List<int> normal_voice_ids = StaticDataLoader.GetNormalVoiceListByEgg(egg_data.mVoiceTableId);
            foreach (int normal_voice_id in normal_voice_ids)
            {
                // 重複チェック
                if (normal_voice_id <= 0 || list_voice_ids.Contains(normal_voice_id)) continue;
                list_voice_ids.Add(normal_voice_id);

                // 取得できているかチェック
                bool is_normal_voice_have = globalObject.cacheSave.IsDictionarySerif(normal_voice_id);
                CreateVollectionItem(CollectionItemSerif.eSerifCategory.NORMAL, 0, normal_voice_id, is_normal_voice_have);
                if (is_normal_voice_have) have_serif_count++;
            }

            // SSR系のボイスなので特別扱い
            UserEgg.Data user_egg_data = UserEgg.GetEggDataById(egg_data.mId);
            
            if (egg_data.mUniqueVoiceId > 0)
            {
                // 重複チェック
                list_voice_ids.Add(egg_data.mUniqueVoiceId);
                
                // 取得できているかチェック
                bool is_voice_have = false;
                if (user_egg_data != null) is_voice_have = user_egg_data.mIsUniqueVoice;
                if (is_voice_have) have_serif_count++;
                
                // Unique buttons carry the egg id as their extra value, while normal voices pass
                // 0.
                CreateVollectionItem(CollectionItemSerif.eSerifCategory.RARE, egg_data.mId, egg_data.mUniqueVoiceId, is_voice_have);
            }
            
            if (egg_data.mRareUniqueVoiceId > 0)
            {
                // 重複チェック
                list_voice_ids.Add(egg_data.mRareUniqueVoiceId);

                // 取得できているかチェック
                bool is_voice_have = false;
                if (user_egg_data != null) is_voice_have = user_egg_data.mIsRareUniqueVoice;
                if (is_voice_have) have_serif_count++;

                CreateVollectionItem(CollectionItemSerif.eSerifCategory.RARE, egg_data.mId, egg_data.mRareUniqueVoiceId, is_voice_have);
            }
        }
        
        // 罪も特別扱い
        DataItem.Data item_data = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.LUNCH_BOX_OPEN);
        List<DataDiagnostic.Data> diag_list = DataDiagnostic.GetDiagnosticLists();
        foreach (DataDiagnostic.Data diag_data in diag_list)
        {
            // 重複チェック
            if (list_voice_ids.Contains(diag_data.mVoiceId)) continue;
            list_voice_ids.Add(diag_data.mVoiceId);
            
            // 取得できているかチェック
            bool is_voice_have = false;
            is_voice_have = globalObject.cacheSave.IsDictionarySerif(diag_data.mVoiceId);
            if (is_voice_have) have_serif_count++;

            CreateVollectionItem(CollectionItemSerif.eSerifCategory.LUNCHBOX, item_data.mId, diag_data.mVoiceId, is_voice_have);
        }
        
        // Shows owned count over total recorded ids, for example 12 of 40.
        Common.ComponentFindChild<UILabel>(gameObject, "DiscoverCount/CurrentValue").text = have_serif_count.ToString();
        Common.ComponentFindChild<UILabel>(gameObject, "DiscoverCount/MaxValue").text = list_voice_ids.Count.ToString();
    }

    // ボイスボタン本体
    private void CreateVollectionItem(CollectionItemSerif.eSerifCategory category, int union_int, int voice_id, bool is_have)
    {
        // 本体設置
        GameObject button = Common.GoLoadPrefab(grid.gameObject, "Scenes/Dictionary/CollectionItemSerif", Common.eUserLayer.MAIN_2D);
        CollectionItemSerif script = button.GetComponent<CollectionItemSerif>();
        // The button receives the voice name rather than the id, plus a reference back to this
        // tab.
        script.Init(this, category, union_int, StaticDataLoader.GetVoiceNameById(voice_id), is_have);
        
        // 管理用の配列にも格納
        mCollectionItemSerifs.Add(script);
    }

    // 表示ボタン生成用
    //================================================================================

    /// <summary>
    /// 表示してるボタンの名前を書き換えて位置も変える
    /// </summary>
    public void RenameAndResetPosition()
    {
        for (int i = 0; i < mCollectionItemSerifs.Count; i++)
        {
            // D4 pads to four digits, e.g. 7 becomes 0007, so that name order such as 0009 before
            // 0010 matches list order.
            mCollectionItemSerifs[i].name = i.ToString("D4");
        }
    }

    /// <summary>
    /// ソート
    /// </summary>
    /// <param name="sortType"></param>
    private void Sort(eSortType sortType, bool is_page_reset = true)
    {
        // A repeat request leaves the order, the saved setting and the page untouched.
        if (sortType == mCurrentSortType)
        {
            return;
        }
        
        switch (sortType)
        {
        // Unknown or any other value sorts by number.
        default:
        case eSortType.Number:
            mCollectionItemSerifs.Sort(CollectionItemSerif.CompareByNumber);
            break;
        case eSortType.Serif:
            mCollectionItemSerifs.Sort(CollectionItemSerif.CompareBySerif);
            break;
        }
        
        mCurrentSortType = sortType;
        
        // ソート状態の保存
        globalObject.cacheSave.SetDictSerifSortType(mCurrentSortType);
        globalObject.cacheSave.ReqSaveLocal();


        // Names are refreshed after the reorder; the view returns to the first page unless the
        // caller asked to keep it.
        RenameAndResetPosition();
        PageShift(is_page_reset);
    }


    // ページ送り用
    //================================================================================

    public void PageMoveLeft()
    {
        mCurrentPage--;
        // Wraps around: moving left from page 0 goes to the last page, e.g. index 2 when there are
        // 3 pages.
        if (mCurrentPage < 0) mCurrentPage = mMaxPage - 1;
        PageShift();
    }

    public void PageMoveRight()
    {
        mCurrentPage++;
        // Wraps around: moving right past the last page returns to page 0.
        if (mCurrentPage > mMaxPage - 1) mCurrentPage = 0;
        PageShift();
    }
    
    /// <summary>
    /// ページ送り
    /// </summary>
    private void PageShift(bool is_page_reset = false)
    {
        if (is_page_reset)
        {
            mCurrentPage = 0;
        }
        
        // The label is one-based, so internal page 0 shows as 1 of mMaxPage.
        mManager.SetPageNumLabel(mCurrentPage + 1, mMaxPage);
        
        int start_index;
        int add_num;
        // The manager supplies the slice bounds for this page; add_num is how many buttons from
        // start_index are shown.
        mManager.GetPageItemIndex(mCurrentPage, mPageItemNumMax, mCollectionItemSerifs.Count, out start_index, out add_num);
        
        // Buttons outside the slice are deactivated rather than destroyed, so changing page or
        // sort never recreates them.
        for (int i = 0; i < mCollectionItemSerifs.Count; i++)
        {
            if (i >= start_index && i < start_index + add_num)
            {
                mCollectionItemSerifs[i].gameObject.SetActive(true);
            }
            else
            {
                mCollectionItemSerifs[i].gameObject.SetActive(false);
            }
        }
        
        // The grid is laid out again and the scroll view is reset so the new page starts from its
        // beginning.
        grid.Reposition();
        scrollView.ResetPosition();
    }

    // ソートボタンの反映
    //================================================================================

    /// <summary>
    /// ソートボタンの状態の更新
    /// </summary>
    /// <param name="sort_type"></param>
    private void reflectSortType(eSortType sort_type)
    {
        // Starts at 1 to skip the null Unknown path; only the marker whose index equals the sort
        // type is shown.
        for (int i = 1; i < mStrGoSorts.Length; i++) {
            Common.GoSetActive(Common.GoFindChild(gameObject, mStrGoSorts[i]), i == (int)sort_type);
        }
    }
    
    private void execSort(eSortType sort_type, bool is_page_reset = true) {
        // Sort does work only when the type changes, but the button markers are refreshed on every
        // call.
        Sort(sort_type, is_page_reset);
        reflectSortType(sort_type);
    }
    
    /// <summary>
    /// 数字順の並び替えボタン押下
    /// </summary>
    public void OnClickNumberSort() {
        if (mCurrentSortType == eSortType.Number) { return; }
        execSort(eSortType.Number);
    }

    /// <summary>
    /// セリフ順の並び替え順ボタン押下
    /// </summary>
    public void OnClickSerifSort() {
        if (mCurrentSortType == eSortType.Serif) { return; }
        execSort(eSortType.Serif);
    }


    // ボイスの再生管理（重複再生の防止）
    #region PlayVoice
    private int mPlayIngVoiceId = -1;
    public void PlayVoice(int voice_id)
    {
        // すでに再生されているボイスが再度生成された場合に、同じボイスを再生しないように
        if (mPlayIngVoiceId >= 0)
        {
            if (globalObject.soundManager.isNowPlayingVoices(mPlayIngVoiceId.ToString()))
            {
                return;
            }
            else
            {
                globalObject.soundManager.StopVoice();
            }
        }
        
        // 再生IDが変わったら[最後のイーグ選択ボイス]から[図鑑ボイス]に切り替える
        if (voice_id != mPlayIngVoiceId)
        {
            // ロード済みの[最後のイーグ選択ボイス]を破棄
            globalObject.soundManager.EggSerifClose();

            // [図鑑ボイス]をロードする
            globalObject.soundManager.SetEggSerifVoiceByVoiceId(voice_id);
        }

        globalObject.soundManager.PlayVoice(voice_id.ToString());
        // Remembered for the playing and reload checks on the next call; it starts at -1, so the
        // first call skips the playing check.
        mPlayIngVoiceId = voice_id;
    }
    #endregion
}
