/*
 * Drives the egg tab of the dictionary. It loads the egg data and feeds the same list to a list
 * view and an icon view, switchDisplayType keeping one of them active and the other hidden. Sort
 * buttons go through execSort, which stores the sort type, saves it to the local cache and
 * re-sorts the active view. Switching views re-applies the current sort to the view being shown
 * and saves the display type. Paging and the popup's next or previous navigation act on whichever
 * view is active, and opening the detail popup moves the manager into OPEN_POPUP.
 */
using System.Collections.Generic;
using UnityEngine;

public class DictionaryTabGudetama : GMonoBehaviour
{
	public enum eDisplaytype
	{
		Unknown = 0,
		List = 1,
		Icon = 2
	}

	public enum eSortType
	{
		Invalid = 0,
		Number = 1,
		Name = 2,
		Category = 3,
		Recipe = 4,
		Serif = 5
	}

	private DictionaryEggLists mEggLists;

	private DictionaryEggIcons mEggIcons;

	private UIScrollView mScrollView;

	private DictionaryManager mManager;

	private List<DataEgg.Data> eggDatas;

	/// <summary>
	/// The display and sort types are static, so they outlast this instance and the whole screen;
	/// their new values are written to the cache save.
	/// </summary>
	private static eDisplaytype mCurrentDisplayType = eDisplaytype.List;

	private static eSortType mCurrentSortType = eSortType.Number;

    public static eDisplaytype CurrentDisplayType
    {
        get
        {
            return mCurrentDisplayType;
        }
        set
        {
            mCurrentDisplayType = value;
        }
    }

    public static eSortType CurrentSortType
    {
        get
        {
            return mCurrentSortType;
        }
        set
        {
            mCurrentSortType = value;
        }
    }

    /// <summary>
    /// Indexed by the integer value of eSortType; slot 0 (Invalid) has no button, so it is null and
    /// reflectSortType skips it.
    /// </summary>
    private string[] mStrGoSorts = new string[]
	{
		null,
		"Sorts/ButtonNumber/Button/Selected",
		"Sorts/ButtonName/Button/Selected",
		"Sorts/ButtonCategory/Button/Selected",
		"Sorts/ButtonRecipe/Button/Selected",
		"Sorts/ButtonSerif/Button/Selected"
	};

	private DictionaryEggLists eggLists
	{
		get
		{
			if (mEggLists == null)
			{
				mEggLists = Common.ComponentFindChild<DictionaryEggLists>(base.gameObject, "ScrollView/Lists");
			}
			return mEggLists;
		}
	}

	private DictionaryEggIcons eggIcons
	{
		get
		{
			if (mEggIcons == null)
			{
				mEggIcons = Common.ComponentFindChild<DictionaryEggIcons>(base.gameObject, "ScrollView/Icons");
			}
			return mEggIcons;
		}
	}

	public UIScrollView scrollView
	{
		get
		{
			if (mScrollView == null)
			{
				mScrollView = Common.ComponentFindChild<UIScrollView>(base.gameObject, "ScrollView");
			}
			return mScrollView;
		}
	}

	public void Init(DictionaryManager manager)
	{
		mManager = manager;
		eggDatas = DataEgg.GetEggDatas(true);

		eggLists.Init(manager, this, eggDatas);
		eggIcons.Init(manager, this, eggDatas);

		// Clearing the type to Unknown keeps switchDisplayType from returning early on an equal
		// value, which forces the saved view to be activated and sorted, with page reset off to
		// keep the static page.
		eDisplaytype displayType = CurrentDisplayType;
		CurrentDisplayType = eDisplaytype.Unknown;
		switchDisplayType(displayType, false);
	}

	public void SetTabActive(bool flag, bool is_page_reset = true)
	{
		base.gameObject.SetActive(flag);
		if (!flag)
		{
			return;
		}
		switch (CurrentDisplayType)
		{
			default:
				eggLists.PageShift(is_page_reset);
				break;
			case eDisplaytype.Icon:
				eggIcons.PageShift(is_page_reset);
				break;
		}
	}

	public void switchDisplayType(eDisplaytype dispType, bool is_page_reset = true)
	{
		if (CurrentDisplayType == dispType)
		{
			return;
		}

		switch (dispType)
		{
			case eDisplaytype.Icon:
				eggLists.gameObject.SetActive(false);
				eggIcons.gameObject.SetActive(true);
				// The On marker is lit on the button of the view that is not shown.
				Common.GoSetActive(Common.GoFindChild(base.gameObject, "ButtonListChange/List/On"), true);
				Common.GoSetActive(Common.GoFindChild(base.gameObject, "ButtonListChange/Icon/On"), false);
				// is_dir_change false means re-applying the sort on a view change does not flip
				// the serif direction.
				eggIcons.Sort(CurrentSortType, is_page_reset, false);
				break;
			case eDisplaytype.List:
				eggLists.gameObject.SetActive(true);
				eggIcons.gameObject.SetActive(false);
				Common.GoSetActive(Common.GoFindChild(base.gameObject, "ButtonListChange/List/On"), false);
				Common.GoSetActive(Common.GoFindChild(base.gameObject, "ButtonListChange/Icon/On"), true);
				eggLists.Sort(CurrentSortType, is_page_reset, false);
				break;
		}

		reflectSortType(CurrentSortType);
		CurrentDisplayType = dispType;
		globalObject.cacheSave.SetDictDisplaytype(CurrentDisplayType);
		globalObject.cacheSave.ReqSaveLocal();
	}

	public void PageMoveLeft()
	{
		switch (CurrentDisplayType)
		{
			default:
				eggLists.PageLeft();
				break;
			case eDisplaytype.Icon:
				eggIcons.PageLeft();
				break;
		}
	}

	public void PageMoveRight()
	{
		switch (CurrentDisplayType)
		{
			default:
				eggLists.PageRight();
				break;
			case eDisplaytype.Icon:
				eggIcons.PageRight();
				break;
		}
	}

	private void reflectSortType(eSortType sort_type)
	{
		for (int i = 1; i < mStrGoSorts.Length; i++)
		{
			Common.GoSetActive(Common.GoFindChild(base.gameObject, mStrGoSorts[i]), i == (int)sort_type);
		}
	}

	private void execSort(eSortType sort_type)
	{
		// Tapping the current sort again is ignored, except for Serif, where a repeat tap goes
		// through and flips the direction inside the view's Sort.
		if (sort_type == CurrentSortType && sort_type != eSortType.Serif)
		{
			return;
		}
		CurrentSortType = sort_type;
		globalObject.cacheSave.SetDictGudeSortType(CurrentSortType);
		globalObject.cacheSave.ReqSaveLocal();
		switch (CurrentDisplayType)
		{
			// The default branch covers both List and Unknown.
			default:
				eggLists.Sort(sort_type);
				break;
			case eDisplaytype.Icon:
				eggIcons.Sort(sort_type);
				break;
		}
		reflectSortType(sort_type);
	}

	public void OnClickNumberSort()
	{
		execSort(eSortType.Number);
	}

	public void OnClickNameSort()
	{
		execSort(eSortType.Name);
	}

	public void OnClickCategorySort()
	{
		execSort(eSortType.Category);
	}

	public void OnClickRecipeSort()
	{
		execSort(eSortType.Recipe);
	}

	public void OnClickSerifSort()
	{
		execSort(eSortType.Serif);
	}

	public void OnClickChangeDisplayType()
	{
		eDisplaytype displaytype = CurrentDisplayType;
		switch (CurrentDisplayType)
		{
			case eDisplaytype.List:
				displaytype = eDisplaytype.Icon;
				break;
			// Any type other than List, including Unknown, switches to List.
			default:
				displaytype = eDisplaytype.List;
				break;
		}
		switchDisplayType(displaytype);
	}

	public DictionaryManager.DictionaryData GetNextDictionaryData(DictionaryManager.DictionaryData dictionary_data, int offs)
	{
		List<CollectionItemGudetama> list = new List<CollectionItemGudetama>();
		DictionaryManager.DictionaryData result = dictionary_data;
		switch (CurrentDisplayType)
		{
			default:
				list = eggLists.CollectionItemGudetamas;
				break;
			case eDisplaytype.Icon:
				list = eggIcons.CollectionItemGudetamas;
				break;
		}
		// With no items there is nothing to step through, so the input data comes back unchanged.
		if (list.Count == 0)
		{
			return result;
		}

		result = dictionary_data;
		if (offs != 0)
		{
			// Starts from the given egg's position in the current sorted order; if the egg is not
			// in the list, the input is returned.
			int startIndex = list.FindIndex((CollectionItemGudetama dd) => { return (dd.EggId == dictionary_data.mEgg.mId);  });
			if (startIndex >= 0)
			{
				CollectionItemGudetama collectionItemGudetama = null;
				int index = startIndex;

				// The loop cap is (Count - 1) / |offs| + 1; with 45 items and offs of ±1 that is
				// 45 steps, enough to reach every other item once and wrap back to the start. Only
				// an item whose IsOpenDetail is true is taken.
				for (int i = 0; i < (list.Count - 1) / Mathf.Abs(offs) + 1; i++)
				{
					index = index + offs;
					// Wraps by one list length per step: from index 0 with offs -1 the next index
					// is 44.
					if (index < 0)
					{
						index += list.Count;
					}
					else if (index >= list.Count)
					{
						index -= list.Count;
					}

					collectionItemGudetama = list[index];
					if (collectionItemGudetama.IsOpenDetail)
					{
						break;
					}
					// Cleared here so that a full loop with no match leaves null, and the input
					// data is returned.
					collectionItemGudetama = null;
				}

				if (collectionItemGudetama != null)
				{
					DataEgg.Data eggDataById = DataEgg.GetEggDataById(collectionItemGudetama.EggId);
					result = DictionaryManager.MakeDictionaryData(eggDataById);
					switch (CurrentDisplayType)
					{
						default:
							// Turns the active view to the page holding the newly selected item.
							eggLists.SetPageByIndex(index);
							break;
						case eDisplaytype.Icon:
							eggIcons.SetPageByIndex(index);
							break;
					}
				}
			}
		}

		return result;
	}

	public bool OpenPopupEggDetail(DictionaryManager.DictionaryData dictionaryData)
	{
		// Refuses while another popup is open, and the false result tells the caller nothing
		// opened; once opened, the manager stays in OPEN_POPUP until SetState returns it to
		// STANDBY.
		if (mManager.State != DictionaryManager.eState.STANDBY)
		{
			return false;
		}
		mManager.SetState(DictionaryManager.eState.OPEN_POPUP);
		GameObject gameObject = Resources.Load<PopupController>("Panels/PopupDictionary").OpenByChildAndGetInstance();
		gameObject.GetComponent<PopupDictionary>().Init(this, dictionaryData);
		return true;
	}
}
