/*
 * Builds one list-style collection item per egg under the grid, then sorts and pages them. Init
 * computes the page count and creates the items. Sort reorders the shared item list, renames the
 * items and calls PageShift. PageShift activates only the current page's slice, using the
 * manager's index math and page label. The current page and the serif sort direction are static,
 * so every instance shares them and they outlast this component being created again.
 */
using System.Collections.Generic;
using UnityEngine;

public class DictionaryEggLists : MonoBehaviour
{
	/// <summary>
	/// Direction of the serif sort: a serif sort request that allows it flips this, and any other
	/// sort type clears it back to false.
	/// </summary>
	private static bool mCurrentSortDirUpper = false;

	private DictionaryManager mManager;

	private DictionaryTabGudetama mTab;

	/// <summary>
	/// Zero-based page index, kept between openings of the screen because it is static.
	/// </summary>
	private static int mCurrentPage;

	private int mMaxPage;

	private UIGrid mGrid;

	private int mPageItemNumMax = 20;

	private List<CollectionItemGudetama> mCollectionItemGudetamas = new List<CollectionItemGudetama>();

	public List<CollectionItemGudetama> CollectionItemGudetamas
	{
		get
		{
			return mCollectionItemGudetamas;
		}
	}

	private UIGrid grid
	{
		get
		{
			if (mGrid == null) { mGrid = GetComponent<UIGrid>(); }
			return mGrid;
		}
	}

	public void Init(DictionaryManager manager, DictionaryTabGudetama tab, List<DataEgg.Data> eggDatas)
	{
		mManager = manager;
		mTab = tab;
		// Ceiling division: 45 eggs at 20 per page gives 2 whole pages plus a remainder of 5, so
		// mMaxPage becomes 3.
		mMaxPage = eggDatas.Count / mPageItemNumMax;
		if (eggDatas.Count % mPageItemNumMax > 0)
		{
			mMaxPage++;
		}
		CreateDictionaryLists(eggDatas);
	}

	private void CreateDictionaryLists(List<DataEgg.Data> eggDatas)
	{
		mCollectionItemGudetamas.Clear();

		int madeCount = 0;
		foreach (DataEgg.Data eggData in eggDatas)
		{
			GameObject itemObject = Common.GoLoadPrefab(grid.gameObject, "Scenes/Dictionary/CollectionItemGudetama", Common.eUserLayer.MAIN_2D);
			CollectionItemGudetama component = itemObject.GetComponent<CollectionItemGudetama>();
			// Counts eggs the user has made at least once; the total is shown against the number
			// of eggs as the discovered count.
			if (UserEgg.GetMadeCount(eggData.mId) > 0)
			{
				madeCount++;
			}

			DictionaryManager.DictionaryData dictionaryData = DictionaryManager.MakeDictionaryData(eggData);
			component.Init(mTab, dictionaryData, DictionaryTabGudetama.eDisplaytype.List);
			mCollectionItemGudetamas.Add(component);
		}

		Common.ComponentFindChild<UILabel>(mTab.gameObject, "DiscoverCount/CurrentValue").text = madeCount.ToString();
		Common.ComponentFindChild<UILabel>(mTab.gameObject, "DiscoverCount/MaxValue").text = eggDatas.Count.ToString();
	}

	public void Sort(DictionaryTabGudetama.eSortType sortType, bool is_page_reset = true, bool is_dir_change = true)
	{
		switch (sortType)
		{
			default:
				mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareByNumber);
				break;
			case DictionaryTabGudetama.eSortType.Name:
				mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareByName);
				break;
			case DictionaryTabGudetama.eSortType.Category:
				mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareByCategory);
				break;
			case DictionaryTabGudetama.eSortType.Recipe:
				mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareByRecipe);
				break;
			case DictionaryTabGudetama.eSortType.Serif:
				// With is_dir_change true, each serif sort flips the direction, so repeated taps
				// alternate the order; callers that only re-apply the sort pass false to keep the
				// current direction.
				if (is_dir_change)
				{
					mCurrentSortDirUpper = !mCurrentSortDirUpper;
				}
				if (mCurrentSortDirUpper)
				{
					mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareBySerifUpper);
				}
				else
				{
					mCollectionItemGudetamas.Sort(CollectionItemGudetama.CompareBySerifLower);
				}
				break;
		}

		// Leaving the serif sort resets the direction, so the next serif tap flips false to true
		// and starts with CompareBySerifUpper.
		if (sortType != DictionaryTabGudetama.eSortType.Serif)
		{
			mCurrentSortDirUpper = false;
		}

		RenameAndResetPosition();
		PageShift(is_page_reset);
	}

	public void RenameAndResetPosition()
	{
		for (int i = 0; i < mCollectionItemGudetamas.Count; i++)
		{
			// Names become zero-padded list positions such as "0000" and "0001", so ordinal name
			// order matches the sorted list order.
			mCollectionItemGudetamas[i].name = i.ToString("D4");
		}
	}
	
	public void PageRight()
	{
		// Paging wraps: stepping past the last page returns to page 0, and stepping before page 0
		// goes to the last page.
		mCurrentPage++;
		if (mCurrentPage >= mMaxPage)
		{
			mCurrentPage = 0;
		}
		PageShift();
	}

	public void PageLeft()
	{
		mCurrentPage--;
		if (mCurrentPage < 0)
		{
			mCurrentPage = mMaxPage - 1;
		}
		PageShift();
	}

	public void PageShift(bool is_page_reset = false)
	{
		if (is_page_reset)
		{
			mCurrentPage = 0;
		}
		// The label shows a one-based page number against the total page count.
		mManager.SetPageNumLabel(mCurrentPage + 1, mMaxPage);

		int startIndex;
		int itemNum;
		mManager.GetPageItemIndex(mCurrentPage, mPageItemNumMax, mCollectionItemGudetamas.Count, out startIndex, out itemNum);

		// Only indices in [startIndex, startIndex + itemNum) stay active; with 45 items, page 2
		// shows indices 40 to 44.
		for (int i = 0; i < mCollectionItemGudetamas.Count; i++)
		{
			if (i >= startIndex && i < startIndex + itemNum)
			{
				mCollectionItemGudetamas[i].gameObject.SetActive(true);
				continue;
			}
			mCollectionItemGudetamas[i].gameObject.SetActive(false);
		}

		grid.Reposition();
		mTab.scrollView.ResetPosition();
	}

	public void SetPageByIndex(int index)
	{
		// An index outside the list is ignored.
		if ((index < 0) || (index >= mCollectionItemGudetamas.Count))
		{
			return;
		}

		int beforePage = mCurrentPage;
		// For example, index 23 at 20 per page is page 1; if that is already the current page,
		// nothing is laid out again.
		mCurrentPage = index / mPageItemNumMax;

		if (mCurrentPage == beforePage)
		{
			return;
		}

		PageShift();
	}
}
