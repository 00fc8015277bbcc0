/*
 * Coordinates the dictionary screen's egg tab and serif tab. Init sets the title and initializes
 * the egg tab, then shows that tab without resetting its page. It also shows the popup ad banner
 * and wires the repeat-press paging buttons before entering STANDBY. Tab clicks swap which tab is
 * active and which page-button and page-count variants are visible, and the serif tab is
 * initialized only when it is first opened. Page clicks reach the active tab only in STANDBY, so
 * OPEN_POPUP blocks them. GetPageItemIndex and MakeDictionaryData are the helpers the tab lists
 * use for page slicing and per-egg display data.
 */
using UnityEngine;

public class DictionaryManager : GMonoBehaviour
{
	public enum eState
	{
		STANDBY = 0,
		OPEN_POPUP = 1
	}

	public enum eTab
	{
		Unknown = 0,
		GudetamaList = 1,
		SerifList = 2
	}

	/// <summary>
	/// Per-egg display data: the static egg record, its recipe record looked up by egg id, and a
	/// count from 0 to 2 of unlocked voice lines.
	/// </summary>
	public class DictionaryData
	{
		public DataEgg.Data mEgg;

		public DataRecipeEgg.Data mRecipeEgg;

		public int mSerifCount;
	}

	private eTab mCurrentTab;

	private DictionaryTabGudetama mTabGudetamaList;

	private DictionaryTabSerif mTabSerifList;

	[SerializeField]
	private eState state;

	/// <summary>
	/// Until Init sets this, Update returns at once.
	/// </summary>
	private bool isInitialized;

	private bool isInitializedSerif;

	public eTab currentTab
	{
		get
		{
			return mCurrentTab;
		}
	}

	private DictionaryTabGudetama tabGudetamaList
	{
		get
		{
			if (mTabGudetamaList == null)
			{
				mTabGudetamaList = Common.ComponentFindChild<DictionaryTabGudetama>(base.gameObject, "Tab/TabGudetama");
			}
			return mTabGudetamaList;
		}
	}

	private DictionaryTabSerif tabSerifList
	{
		get
		{
			if (mTabSerifList == null)
			{
				mTabSerifList = Common.ComponentFindChild<DictionaryTabSerif>(base.gameObject, "Tab/TabSerif");
			}
			return mTabSerifList;
		}
	}

	public eState State
	{
		get
		{
			return state;
		}
	}

	private void Update()
	{
		if (!isInitialized)
		{
			return;
		}
		// Neither defined state needs per-frame work; any other value is only logged as an error.
		switch (state)
		{
			case eState.STANDBY:
			case eState.OPEN_POPUP:
				break;
			default:
				Debug.LogError("DictionaryManager：ありえないステートだよ");
				break;
		}
	}

	public void Init()
	{
		UILabel titleLabel = Common.ComponentFindChild<UILabel>(base.gameObject, "Tab/TabGudetama/Banner/Label");
		titleLabel.text = StaticDataLoader.GetCommonTextByKey("dictionary_title");
		tabGudetamaList.Init(this);
		mCurrentTab = eTab.GudetamaList;
		// Passing false keeps the static current page from an earlier opening instead of resetting
		// it.
		tabGudetamaList.SetTabActive(true, false);
		tabSerifList.SetTabActive(false);
		reflectPageDesignByTab();
		BannerManager.Instance.ShowPopupAdBanner(Constants.ePopupBannerId.DICTIONARY, Constants.eAdNendId.AD_NEND_ID_POPUP_DICTIONARY_300x250_IOS, Constants.eAdNendId.AD_NEND_ID_POPUP_DICTIONARY_300x250_ANDROID);
		GameObject pageLeftButton = Common.GoFindChild(base.gameObject, "Tab/Page/Buttons/PageLeft");
		// The button's normal click goes to the empty onTapNop handler; paging arrives through
		// RepeatManager, which calls OnClickPageLeft and OnClickPageRight with a counter those
		// handlers ignore.
		Common.GoSetCallBackButtonOnClickEvent(pageLeftButton, this, "onTapNop");
		RepeatManager.Entry(pageLeftButton, OnClickPageLeft, 12, 3);
		GameObject pageRightButton = Common.GoFindChild(base.gameObject, "Tab/Page/Buttons/PageRight");
		Common.GoSetCallBackButtonOnClickEvent(pageRightButton, this, "onTapNop");
		RepeatManager.Entry(pageRightButton, OnClickPageRight, 12, 3);
		state = eState.STANDBY;
		isInitialized = true;
	}

	private void onTapNop()
	{
	}

	public void SetState(eState newState)
	{
		state = newState;
	}

	public void SetPageNumLabel(int current, int max)
	{
		// Only the counter of the current tab is written, and Unknown writes nothing, so
		// mCurrentTab must be set before a tab's PageShift runs, as the tab-click handlers do.
		switch (mCurrentTab)
		{
			case eTab.GudetamaList:
				Common.GoSetLabelText(Common.GoFindChild(base.gameObject, "Tab/Page/PageCount/Gudetama/CurrentValue"), current.ToString());
				Common.GoSetLabelText(Common.GoFindChild(base.gameObject, "Tab/Page/PageCount/Gudetama/MaxValue"), max.ToString());
				break;
			case eTab.SerifList:
				Common.GoSetLabelText(Common.GoFindChild(base.gameObject, "Tab/Page/PageCount/Serif/CurrentValue"), current.ToString());
				Common.GoSetLabelText(Common.GoFindChild(base.gameObject, "Tab/Page/PageCount/Serif/MaxValue"), max.ToString());
				break;
		}
	}

	private void reflectPageDesignByTab()
	{
		// Each tab has its own variant of the page buttons and the page counter; only the variant
		// matching mCurrentTab is shown.
		Common.GoSetActive(Common.GoFindChild(base.gameObject, "Tab/Page/Buttons/PageLeft/Gudetama"), mCurrentTab == eTab.GudetamaList);
		Common.GoSetActive(Common.GoFindChild(base.gameObject, "Tab/Page/Buttons/PageLeft/Serif"), mCurrentTab == eTab.SerifList);
		Common.GoSetActive(Common.GoFindChild(base.gameObject, "Tab/Page/Buttons/PageRight/Gudetama"), mCurrentTab == eTab.GudetamaList);
		Common.GoSetActive(Common.GoFindChild(base.gameObject, "Tab/Page/Buttons/PageRight/Serif"), mCurrentTab == eTab.SerifList);
		Common.GoSetActive(Common.GoFindChild(base.gameObject, "Tab/Page/PageCount/Gudetama"), mCurrentTab == eTab.GudetamaList);
		Common.GoSetActive(Common.GoFindChild(base.gameObject, "Tab/Page/PageCount/Serif"), mCurrentTab == eTab.SerifList);
	}

	public void OnClickTabGudetama()
	{
		if (mCurrentTab != eTab.GudetamaList)
		{
			// Coming back to the egg tab uses the default page reset, so it reopens on the first
			// page.
			mCurrentTab = eTab.GudetamaList;
			tabGudetamaList.SetTabActive(true);
			tabSerifList.SetTabActive(false);
			reflectPageDesignByTab();
		}
	}

	public void OnClickTabSerifList()
	{
		if (mCurrentTab != eTab.SerifList)
		{
			// The serif tab is built on its first visit only; later visits just reactivate it.
			if (!isInitializedSerif)
			{
				tabSerifList.Init(this);
				isInitializedSerif = true;
			}
			mCurrentTab = eTab.SerifList;
			tabGudetamaList.SetTabActive(false);
			tabSerifList.SetTabActive(true);
			reflectPageDesignByTab();
		}
	}

	public void OnClickPageLeft(int counter)
	{
		// Paging input is dropped while a popup holds the state in OPEN_POPUP.
		if (state != eState.STANDBY)
		{
			return;
		}
		switch (mCurrentTab)
		{
			case eTab.GudetamaList:
				tabGudetamaList.PageMoveLeft();
				break;
			case eTab.SerifList:
				tabSerifList.PageMoveLeft();
				break;
		}
	}

	public void OnClickPageRight(int counter)
	{
		if (state != eState.STANDBY)
		{
			return;
		}
		switch (mCurrentTab)
		{
			case eTab.GudetamaList:
				tabGudetamaList.PageMoveRight();
				break;
			case eTab.SerifList:
				tabSerifList.PageMoveRight();
				break;
		}
	}

	public void GetPageItemIndex(int currPage, int once, int total, out int startIndex, out int itemNum)
	{
		// Gives the item slice for a zero-based page. With total 45, once 20 and currPage 2,
		// pageCount goes from 2 to 3 because the remainder is 5, so on this last page itemNum is 5
		// and startIndex is 40. Other pages, and every page when total divides evenly, get itemNum
		// equal to once.
		int pageCount = total / once;
		int amari = total % once;
		itemNum = once;
		if (amari > 0)
		{
			pageCount++;
			if (currPage + 1 == pageCount)
			{
				itemNum = amari;
			}
		}
		startIndex = currPage * once;
	}

	public static DictionaryData MakeDictionaryData(DataEgg.Data egg)
	{
		DictionaryData dictionaryData = new DictionaryData();
		dictionaryData.mEgg = egg;
		dictionaryData.mRecipeEgg = DataRecipeEgg.GetRecipeEggDataById(egg.mId);
		dictionaryData.mSerifCount = 0;
		// Voice flags count only for eggs made at least once that have a user record, and each set
		// flag adds one.
		if (UserEgg.GetMadeCount(egg.mId) != 0)
		{
			UserEgg.Data eggDataById = UserEgg.GetEggDataById(egg.mId);
			if (eggDataById != null)
			{
				if (eggDataById.mIsRareUniqueVoice)
				{
					dictionaryData.mSerifCount++;
				}
				if (eggDataById.mIsUniqueVoice)
				{
					dictionaryData.mSerifCount++;
				}
			}
		}
		return dictionaryData;
	}
}
