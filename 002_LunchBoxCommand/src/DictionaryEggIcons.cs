/*
 * Builds the icon grid of the egg dictionary and pages through it. Init creates one
 * CollectionItemGudetama per egg from a prefab and parks each under a hidden holder. Sort orders
 * that list, renames the items, rebuilds mPageCtrlTbl with the item count of each page, and calls
 * PageShift. PageShift moves every item back to the holder, destroys the old rows and separators,
 * then lays out the current page in rows of ONE_LINE under the UITable. mCurrentPage and the serif
 * sort direction are static, so all instances share them and they persist when this component is
 * recreated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DictionaryEggIcons : MonoBehaviour {
  private const int ONE_LINE = 3;
  private const int ONE_PAGE_DEFAULT = 21;
  private DictionaryManager mManager = null;
  private DictionaryTabGudetama mTab = null;
  static int mCurrentPage = 0;
  /// <summary>
  /// Current serif sort direction: true uses CompareBySerifUpper. Any other sort resets it to
  /// false.
  /// </summary>
  static bool mCurrentSortDirUpper = false;
  private UITable mTable = null;

  //詰め替え用
  private GameObject mGoPushParent = null;

  // 各ギフチャ一覧.
  private List<CollectionItemGudetama> mCollectionItemGudetamas = new List<CollectionItemGudetama>();
  public List<CollectionItemGudetama> CollectionItemGudetamas {
    get { return mCollectionItemGudetamas; }
  }



  /// <summary>
  /// Item count of each page, in list order. The entries sum to the item count, and a page's first
  /// index is the sum of the entries before it.
  /// </summary>
  private List<int> mPageCtrlTbl = new List<int>();

  private UITable table {
    get {
      if (mTable == null) {
        mTable = GetComponent<UITable>();
      }
      return mTable;
    }
  }

  /// <summary>
  /// Lazily created inactive holder placed beside this object under the same parent. Items off the
  /// current page wait here, and its inactive state keeps them hidden.
  /// </summary>
  private GameObject goPushParent {
    get {
      if (mGoPushParent == null) {
        mGoPushParent = new GameObject();
        if (mGoPushParent) {
          mGoPushParent.name = "PushParent";
          Common.GoSetParent(mGoPushParent, transform.parent.gameObject);
          Common.GoSetActive(mGoPushParent, false);
        }
      }
      return mGoPushParent;
    }
  }

  /// <summary>
  /// Must run after the list is sorted by the same type, because recipe and category pages are runs
  /// of equal CookwareId or Category in list order. Starting at -1 lets the first item open a run
  /// without adding an empty page, and the last run is added after the loop. Other sorts use fixed
  /// pages, so 50 items give [21, 21, 8].
  /// </summary>
  private void makePageCtrlTbl(DictionaryTabGudetama.eSortType sort_type) {
    mPageCtrlTbl.Clear();
    switch (sort_type) {
    case DictionaryTabGudetama.eSortType.Recipe:{
      var last_cookware_id = -1;
      var cookware_count = 0;
      foreach (var item in mCollectionItemGudetamas) {
        if (last_cookware_id != item.CookwareId) {
          if (last_cookware_id >= 0) {
            mPageCtrlTbl.Add(cookware_count);
            cookware_count = 0;
          }
          last_cookware_id = item.CookwareId;
        }
        cookware_count++;
      }
      if (cookware_count != 0) {
        mPageCtrlTbl.Add(cookware_count);
      }
      break;
    }
    case DictionaryTabGudetama.eSortType.Category:{
      var last_category = -1;
      var category_count = 0;
      foreach (var item in mCollectionItemGudetamas) {
        if (last_category != item.Category) {
          if (last_category >= 0) {
            mPageCtrlTbl.Add(category_count);
            category_count = 0;
          }
          last_category = item.Category;
        }
        category_count++;
      }
      if (category_count != 0) {
        mPageCtrlTbl.Add(category_count);
      }
      break;
    }
    default:
      {
        var page_count = mCollectionItemGudetamas.Count / ONE_PAGE_DEFAULT;
        var amari = mCollectionItemGudetamas.Count % ONE_PAGE_DEFAULT;
        for (int i = 0; i < page_count; ++i) {
          mPageCtrlTbl.Add(ONE_PAGE_DEFAULT);
        }
        if (amari != 0) {
          mPageCtrlTbl.Add(amari);
        }
        break;
      }
    }
  }

  /// <summary>
  /// マスタデータを設定する.
  /// </summary>
  /// <param name="manager"></param>
  /// <param name="eggDatas"></param>
  public void Init(DictionaryManager manager, DictionaryTabGudetama tab, List<DataEgg.Data> eggDatas) {
    mManager = manager;
    mTab = tab;
    CreateDictionaryLists(eggDatas);
  }

  //======================================================================================
  /*!
  \brief  ギフチャ図鑑のプレハブから、1ギフチャ1ギフチャを生成して覚える

  \param  なし
  \return なし
  */
  private void CreateDictionaryLists(List<DataEgg.Data> eggDatas) {
    mCollectionItemGudetamas.Clear();

    foreach (DataEgg.Data item in eggDatas) {
      // ギフチャ図鑑のプレハブをロード.
      var CollectionItemPrefab = Common.GoLoadPrefab(goPushParent, "Scenes/Dictionary/ButtonDictionaryEgg", Common.eUserLayer.MAIN_2D);
      // ギフチャのデータ構造体生成.
      var collectionGudetama = CollectionItemPrefab.GetComponent<CollectionItemGudetama>();
      if (!collectionGudetama) {
        collectionGudetama = CollectionItemPrefab.AddComponent<CollectionItemGudetama>();
      }
      var dictionaryData = DictionaryManager.MakeDictionaryData(item);
      collectionGudetama.Init(mTab, dictionaryData, DictionaryTabGudetama.eDisplaytype.Icon);
      
      // 配列に積んで、 ギフチャ一覧を纏めておく.
      mCollectionItemGudetamas.Add(collectionGudetama);
    }
  }

  //======================================================================================
  /*!
  \brief  選択されたソート法に応じて、図鑑を並び替える

  \param  なし
  \return なし
  */
  public void Sort(DictionaryTabGudetama.eSortType sortType, bool is_page_reset = true, bool is_dir_change = true) {
    switch (sortType) {
      case DictionaryTabGudetama.eSortType.Name:
        mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareByName);
        break;
      case DictionaryTabGudetama.eSortType.Category:
        mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareByCategory);
        break;
      case DictionaryTabGudetama.eSortType.Recipe:
        mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareByRecipe);
        break;
      case DictionaryTabGudetama.eSortType.Serif:{
        // 得したエピソード数 でソートされていたら逆順、されていなかったらソート。
        if (is_dir_change) {
          // Because the flag flips first, the first serif sort after another sort type (direction
          // false) uses CompareBySerifUpper.
          mCurrentSortDirUpper = !mCurrentSortDirUpper;
        }
        if (mCurrentSortDirUpper) {
          mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareBySerifUpper);
        }
        else {
          mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareBySerifLower);
        }
        break;
      }
      default:
        mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareByNumber);
        break;
    }
    if (sortType != DictionaryTabGudetama.eSortType.Serif) {
      mCurrentSortDirUpper = false;
    }
    // The order matters: page sizes are computed from the freshly sorted list, and PageShift reads
    // both the list and the page sizes.
    RenameAndResetPosition();
    makePageCtrlTbl(sortType);
    PageShift(is_page_reset);
  }

  //======================================================================================
  /*!
  \brief  ゲームオブジェクトのおしりに連番を設定して並び順リセット

  \param  なし
  \return なし
  */
  public void RenameAndResetPosition() {
    for (int i = 0; i < mCollectionItemGudetamas.Count; ++i) {
      // Index 12 becomes 0012, so item names follow list order.
      mCollectionItemGudetamas[i].name = i.ToString("D4");
    }
  }
  /// <summary>
  /// Going past the last page wraps to the first; PageLeft wraps the other way.
  /// </summary>
  public void PageRight() {
    ++mCurrentPage;
    if (mCurrentPage >= mPageCtrlTbl.Count) {
      mCurrentPage = 0;
    }
    PageShift();
  }
  public void PageLeft() {
    --mCurrentPage;
    if (mCurrentPage < 0) {
      mCurrentPage = mPageCtrlTbl.Count - 1;
    }
    PageShift();
  }


  //======================================================================================
  //エントリー
  //======================================================================================
  int mNoEntryGridRoot = 0;
  /// <summary>
  /// Resets the name counter for rows and separators, and makes the next icon open a new row.
  /// </summary>
  private void initIcon() {
    mNoEntryGridRoot = 0;
    refleshIcon();
  }

  private void refleshIcon() {
    mGoEntryGridRoot = null;
  }

  private void entryIcon(CollectionItemGudetama collection_item) {
    if (!collection_item) {
      return;
    }
    // A new row starts when none is open or the open one already holds ONE_LINE items. A page of 7
    // icons therefore gives rows of 3, 3 and 1.
    if (mGoEntryGridRoot == null || mGoEntryGridRoot.transform.childCount >= ONE_LINE) {
      mGoEntryGridRoot = entryGridRoot();
    }
    Common.GoSetActive(collection_item.gameObject, true);
    Common.GoSetParent(collection_item.gameObject, mGoEntryGridRoot);
    Common.GoGridReset(mGoEntryGridRoot); 
  }

  /// <summary>
  /// Names rows and separators A0000, A0001 and so on in creation order, so the table children are
  /// named in layout order.
  /// </summary>
  private void changeEntryName(GameObject go) {
    if (!go) {
      return;
    }
    var text = "A";
    go.name = text + mNoEntryGridRoot.ToString("D4");
    mNoEntryGridRoot++; 
  }

  GameObject mGoEntryGridRoot = null;
  private GameObject entryGridRoot(){
    // Returns the row's Grid child, which entryIcon parents icons under and counts the children
    // of.
    var goLabel = Common.GoLoadPrefab(table.gameObject, "Scenes/Dictionary/DictionaryGridRoot", Common.eUserLayer.MAIN_2D);
    changeEntryName(goLabel);

    return Common.GoFindChild(goLabel, "Grid");
  }

  private void entrySeparate(string name) {
    var goLabel = Common.GoLoadPrefab(table.gameObject, "Scenes/Dictionary/DictionarySeparate", Common.eUserLayer.MAIN_2D);
    changeEntryName(goLabel);

    Common.GoSetLabelText(Common.GoFindChild(goLabel, "Label"), name);
  }

  //======================================================================================
  /*!
  \brief  遊びやすい画像で並んだ一覧を作る  ページ送り開始地点設定

  \param  なし
  \return なし
  */
  public void PageShift(bool is_page_reset = false) {
    if (is_page_reset) {
      mCurrentPage = 0;
    }
    // The label is set before the page is clamped below, so it shows the page number as it stood
    // on entry.
    mManager.SetPageNumLabel(mCurrentPage + 1, mPageCtrlTbl.Count);

    // 一度詰め替えて、削除したオブジェクトを消去。
    foreach (var it in mCollectionItemGudetamas) {
      if (!it) {
        continue;
      }
      Common.GoSetParent(it.gameObject, goPushParent);
      Common.GoSetActive(it.gameObject, false);
    }
    // The End_Empty child is kept; every other child is deactivated at once and then destroyed.
    for (int i = 0; i < table.transform.childCount; ++i) {
      var go = table.transform.GetChild(i).gameObject;
      if (go.name == "End_Empty") {
        continue;
      }
      go.SetActive(false);
      Destroy(go.gameObject);
    }

    // 該当するアイテムがなければ表示しない.
    if (mPageCtrlTbl.Count == 0) {
      return;
    }

    // 表示ページの調整.
    if (mCurrentPage < 0) {
      mCurrentPage = 0;
    }
    else if (mCurrentPage >= mPageCtrlTbl.Count) {
      mCurrentPage = mPageCtrlTbl.Count - 1;
    }

    // カレントページ以前の要素数から表示開始位置を割り出す.
    var start_pos = 0;
    // With page sizes [21, 21, 8] and page 2, start_pos is 42, so items 42 to 49 are shown.
    for (int i = 0; i < mCurrentPage; ++i) {
      start_pos += mPageCtrlTbl[i];
    }

    initIcon();
    switch (DictionaryTabGudetama.CurrentSortType) {
      case DictionaryTabGudetama.eSortType.Recipe:{
        var last_recipe_id = -1;
        // Within a cookware page, a separator is added whenever RecipeId changes, and refleshIcon
        // makes the following icons start a fresh row under it.
        for (int i = start_pos; i < start_pos + mPageCtrlTbl[mCurrentPage]; ++i) {
          var data = mCollectionItemGudetamas[i];
          if (last_recipe_id != data.RecipeId) {
            entrySeparate(data.SortRecipeTitle);
            last_recipe_id = data.RecipeId;
            refleshIcon();
          }
          entryIcon(data);
        }
        break;
      }
      case DictionaryTabGudetama.eSortType.Category:{
        var last_category = -1;
        for (int i = start_pos; i < start_pos + mPageCtrlTbl[mCurrentPage]; ++i) {
          var data = mCollectionItemGudetamas[i];
          if (last_category != data.Category) {
            entrySeparate(data.CategoryName);
            last_category = data.Category;
            refleshIcon();
          }
          entryIcon(data);
        }
        break;
      }
      default:{
        for (int i = start_pos; i < start_pos + mPageCtrlTbl[mCurrentPage]; ++i) {
          var data = mCollectionItemGudetamas[i];
          entryIcon(data);
        }
        break;
      }
    }
    // Lays out the new rows and separators in the table.
    table.Reposition();

    // スクロールバーの位置をトップにリセット.
    mTab.scrollView.ResetPosition();
  }

  /// <summary>
  /// Moves to the page that holds the item at index, without resetting to page 0. An out-of-range
  /// index, or an empty page table, leaves the view unchanged. For index 45 with [21, 21, 8]:
  /// 45-21=24, 24-21=3, then 3-8 is negative, so the page is 2.
  /// </summary>
  public void SetPageByIndex(int index) {
    if ((index < 0) || (mCollectionItemGudetamas.Count <= index)) {
      return;
    }

    // 表示ページの調整.
    if (mPageCtrlTbl.Count == 0) {
      return;
    }
    // カレントページ以前の要素数から表示開始位置を割り出す.
    var last_page = mCurrentPage;
    mCurrentPage = 0;
    var start_pos = index;
    for (int i = 0; i < mPageCtrlTbl.Count; ++i) {
      start_pos -= mPageCtrlTbl[i];
      if (start_pos < 0) {
        break;
      }
      mCurrentPage++;
    }

    // PageShift runs only when the page actually changes.
    if (mCurrentPage == last_page) {
      return;
    }

    PageShift();
  }
}
