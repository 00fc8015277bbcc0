/*
 * Drives an achievement screen with two tabs: one for regular challenges and one for daily ones.
 * Init loads the achievement data and sorts it by display id. It stores each type, in order of
 * first appearance, in the static mSortedTypeLists, gives both AchievementTab components the same
 * list, then selects the tab held in gReserveAchievementTab and may start a tutorial scene.
 * Switching tabs toggles which page counter and page buttons are visible, and page clicks go to
 * the active tab object. mState blocks a second detail popup until SetState returns it to IDLE.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : GMonoBehaviour
{
	/// <summary>
	/// Static, so it can be set before this screen runs Init. Init forces it back to USUALLY when
	/// the user level is below the daily open level.
	/// </summary>
	public static AchievementManager.eTab gReserveAchievementTab = AchievementManager.eTab.USUALLY;

	/// <summary>
	/// Each cached lookup below finds its child by hierarchy path on first read and reuses it
	/// afterwards. A lookup that comes back null is retried on the next read.
	/// </summary>
	GameObject mButtonIconPageRight = null;
	GameObject buttonIconPageRight {
		get {
			if (mButtonIconPageRight == null) {
				mButtonIconPageRight = Common.GoFindChild (gameObject, "Tab/Page/Buttons/PageRight/Challenge");
			}
			return mButtonIconPageRight;
		}
	}

	GameObject mButtonIconPageLeft = null;
	GameObject buttonIconPageLeft {
		get {
			if (mButtonIconPageLeft == null) {
				mButtonIconPageLeft = Common.GoFindChild (gameObject, "Tab/Page/Buttons/PageLeft/Challenge");
			}
			return mButtonIconPageLeft;
		}
	}

	GameObject mButtonDailyIconPageRight = null;
	GameObject buttonDailyIconPageRight {
		get {
			if (mButtonDailyIconPageRight == null) {
				mButtonDailyIconPageRight = Common.GoFindChild (gameObject, "Tab/Page/Buttons/PageRight/Daily");
			}
			return mButtonDailyIconPageRight;
		}
	}

	GameObject mButtonDailyIconPageLeft = null;
	GameObject buttonDailyIconPageLeft {
		get {
			if (mButtonDailyIconPageLeft == null) {
				mButtonDailyIconPageLeft = Common.GoFindChild (gameObject, "Tab/Page/Buttons/PageLeft/Daily");
			}
			return mButtonDailyIconPageLeft;
		}
	}

	GameObject mGoChallengeCount = null;
	GameObject goChallengeCount {
		get {
			if (mGoChallengeCount == null) {
				mGoChallengeCount = Common.GoFindChild(gameObject, "Tab/Page/PageCount/Challenge");
			}
			return mGoChallengeCount;
		}
	}

	GameObject mGoDailyCount = null;
	GameObject goDailyCount {
		get {
			if (mGoDailyCount == null) {
				mGoDailyCount = Common.GoFindChild (gameObject, "Tab/Page/PageCount/Daily");
			}
			return mGoDailyCount;
		}
	}

	UILabel mLabelChallengePageCount = null;
	UILabel labelPageCurrent{
		get {
			if (mLabelChallengePageCount == null) {
				mLabelChallengePageCount = Common.ComponentFindChild<UILabel> (gameObject, "Tab/Page/PageCount/Challenge/CurrentValue");
			}
			return mLabelChallengePageCount;
		}
	}

	UILabel mLabelChallengePageMax = null;
	UILabel labelPageMax{
		get {
			if (mLabelChallengePageMax == null) {
				mLabelChallengePageMax = Common.ComponentFindChild<UILabel>(gameObject, "Tab/Page/PageCount/Challenge/MaxValue");
			}
			return mLabelChallengePageMax;
		}
	}

	UILabel mLabelDailyPageCount = null;
	UILabel labelDailyPageCurrent {
		get {
			if (mLabelDailyPageCount == null) {
				mLabelDailyPageCount = Common.ComponentFindChild<UILabel> (gameObject, "Tab/Page/PageCount/Daily/CurrentValue");
			}
			return mLabelDailyPageCount;
		}
	}

	UILabel mLabelDailyPageMax = null;
	UILabel labelDailyPageMax {
		get {
			if (mLabelDailyPageMax == null) {
				mLabelDailyPageMax = Common.ComponentFindChild<UILabel> (gameObject, "Tab/Page/PageCount/Daily/MaxValue");
			}
			return mLabelDailyPageMax;
		}
	}

	AchievementTab mTabUsually = null;
	AchievementTab tabUsually {
		get {
			if (mTabUsually == null) {
				mTabUsually = Common.ComponentFindChild<AchievementTab>(gameObject, "Tab/TabUsually");
			}
			return mTabUsually;
		}
	}

	AchievementTab mTabDaily = null;
	AchievementTab tabDaily {
		get {
			if (mTabDaily == null) {
				mTabDaily = Common.ComponentFindChild<AchievementTab>(gameObject, "Tab/TabDaily");
			}
			return mTabDaily;
		}
	}

	UnityEngine.GameObject mDaialyObj = null;
	UnityEngine.GameObject daialyObj {
		get {
			if (mDaialyObj == null) {
				// Searched under the usually tab rather than the manager root, so this is the
				// switch button inside the challenge tab.
				mDaialyObj = Common.GoFindChild (tabUsually.gameObject, "ButtonChangeDaily");
			}
			return mDaialyObj;
		}
	}
    UnityEngine.GameObject mDaialyNewObj = null;
    UnityEngine.GameObject daialyNewObj
    {
        get
        {
            if (mDaialyNewObj == null)
            {
                // New-arrival marker on that switch button; only SetTabUsually sets its
                // visibility.
                mDaialyNewObj = Common.GoFindChild(tabUsually.gameObject, "ButtonChangeDaily/NewIcon");
            }
            return mDaialyNewObj;
        }
    }

	UILabel mAcheiveCountMax = null;
	UILabel acheiveCountMax {
		get {
			if (mAcheiveCountMax == null) {
				mAcheiveCountMax = Common.ComponentFindChild<UILabel> (gameObject, "Tab/DiscoverCount/MaxValue");
			}
			return mAcheiveCountMax;
		}
	}
	UILabel mAchieveClearCount = null;
	UILabel achieveClearCount {
		get {
			if (mAchieveClearCount == null) {
				mAchieveClearCount = Common.ComponentFindChild<UILabel> (gameObject, "Tab/DiscoverCount/CurrentValue");
			}
			return mAchieveClearCount;
		}
	}

    /// <summary>
    /// Init fills this with each distinct type in display-id order.
    /// AchievementSlot.CompareByCategoryAsc uses a type's index here as its category rank, so
    /// category sorting depends on Init having run.
    /// </summary>
    public static List<int> mSortedTypeLists;

	/// <summary>
	/// Starts at the enum default INVALID (0), so the first SetTabUsually or SetTabDaily call is
	/// not skipped by its early return.
	/// </summary>
	AchievementManager.eTab mCurrentTab;
	/// <summary>
	/// Set to POPUP when a detail popup opens. Only SetState puts it back to IDLE.
	/// </summary>
	AchievementManager.eState mState = AchievementManager.eState.IDLE;

	AchievementTab mCurrentTabObject = null;
	List<DataAchieve.Data> mAchievementDatas = null;

    public class AchievementItemData
    {
		public int      id;
        public int      type;
        public int      detail;
		public int		count;
		public string	titleText;
    }

	public enum eState
	{
		IDLE = 0,
		POPUP = 1,
	}

	public enum eTab
	{
		INVALID = 0,
		USUALLY = 1,
		DAILY = 2,
		MAX = 3,
	}

	/// <summary>
	/// Comparison for List.Sort, ascending by mDispId. For ids 3 and 7 it returns -4, so 3 sorts
	/// first.
	/// </summary>
	static int CompareByDispId(DataAchieve.Data a, DataAchieve.Data b)
	{
		return a.mDispId - b.mDispId;
	}

	/// <summary>
	/// Must run before any tab switch or page click, since those use the tab objects and
	/// mCurrentTabObject it sets up.
	/// </summary>
	public void Init()
	{
		mAchievementDatas = DataAchieve.GetAchieveDatas(DataAchieve.eACHIEVE_TYPE.UNKNOWN);

		// Sorting first means the type list below follows the lowest display id of each type. For
		// example, id 1 with type 5, id 2 with type 3 and id 3 with type 5 give [5, 3].
		mAchievementDatas.Sort(CompareByDispId);
		mSortedTypeLists = new List<int>();

		foreach (DataAchieve.Data achieveData in mAchievementDatas) {
			if (!mSortedTypeLists.Contains(achieveData.mType)) {
				mSortedTypeLists.Add(achieveData.mType);
			}
		}

		tabUsually.Init (this, mAchievementDatas, AchievementManager.eTab.USUALLY);
		tabDaily.Init (this, mAchievementDatas, AchievementManager.eTab.DAILY);

        // The daily switch button is shown only from the configured open level upward.
        if (g2User.GetUserData().mLevel >= GameCtrl.GetData().mDailyAchieveOpenLevel)
        {
			daialyObj.SetActive (true);
        }
        else {
			daialyObj.SetActive (false);
			gReserveAchievementTab = AchievementManager.eTab.USUALLY;
		}

		// Any other value (INVALID, MAX) selects no tab and leaves mCurrentTabObject null.
		switch (gReserveAchievementTab) {
			case eTab.USUALLY:
				SetTabUsually();
				break;
			case eTab.DAILY:
				SetTabDaily();
				break;
		}
        // At most one tutorial opens per Init. The challenge tutorial runs until its end flag is
        // 1. After that, the daily tutorial runs once daily challenges are unlocked and its own
        // end flag is not yet 1.
        if (globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_CHALLENGE_END)) != 1) {
            SceneManager.Search().OpenTScene("TSceneChallenge");
        }
        else if (globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.UNLOCK_DAILY_CHALLENGE)) == 1
            && globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_DAILY_CHALLENGE_END)) != 1)
        {
            SceneManager.Search().OpenTScene("TSceneDailyChallenge");
        }
    }

    public void OpenPopupAchievement(DataAchieve.Data achievementData, int count)
	{
		// While a popup is open, further slot clicks are ignored.
		if (this.mState != eState.IDLE) {
			return;
		}
		
		this.mState = eState.POPUP;
		// Loads the popup prefab from Resources, opens it as a child and passes it this manager,
		// the data and the displayed count.
		var popup = Resources.Load<PopupController>( "Panels/PopupAchievement" );
		GameObject popupObject = popup.OpenByChildAndGetInstance();
		PopupAchievement popupController = popupObject.GetComponent<PopupAchievement>();
		popupController.Init( this, achievementData, count );
	}

	public void SetState(AchievementManager.eState state)
	{
		mState = state;
	}

	/// <summary>
	/// Both page handlers forward to whichever tab is current, so a tab must already be selected.
	/// </summary>
	public void OnClickPageLeft()
	{
		mCurrentTabObject.PageLeft ();
	}

	public void OnClickPageRight()
	{
		mCurrentTabObject.PageRight ();
	}

	/// <summary>
	/// Writes only the counter labels of the current tab. With no tab selected, nothing is written.
	/// </summary>
	public void SetPageNumLabel(int current, int max)
	{
		if (mCurrentTab == eTab.USUALLY) {
			labelPageCurrent.text = current.ToString ();
			labelPageMax.text = max.ToString ();
		} else if (mCurrentTab == eTab.DAILY) {
			labelDailyPageCurrent.text = current.ToString ();
			labelDailyPageMax.text = max.ToString ();
		}
	}

    public void SetTabUsually()
    {
        // Re-selecting the current tab does nothing, which also skips the new-icon check.
        if (mCurrentTab == eTab.USUALLY) {
            return;
        }

        // 挑戦タブ以外は新着判定をしない
        daialyNewObj.SetActive(DialyNewIconCheckTime(false));

        mCurrentTab = eTab.USUALLY;
        tabDaily.SetTabActive(false);
        tabUsually.SetTabActive(true);
        mCurrentTabObject = tabUsually;


        goChallengeCount.SetActive(true);
        buttonIconPageRight.SetActive(true);
        buttonIconPageLeft.SetActive(true);

        goDailyCount.SetActive(false);
        buttonDailyIconPageRight.SetActive(false);
        buttonDailyIconPageLeft.SetActive(false);

		SetAchieveDiscoverCount (tabUsually);
    }

    public void SetTabDaily()
    {
        if (mCurrentTab == eTab.DAILY)
        {
            return;
        }

        // Passing true stores the current time when the change boundary has passed. The icon is
        // then off the next time SetTabUsually runs. The return value is not needed here.
        DialyNewIconCheckTime(true);

        mCurrentTab = eTab.DAILY;
        tabUsually.SetTabActive(false);
        tabDaily.SetTabActive(true);
        mCurrentTabObject = tabDaily;

        goChallengeCount.SetActive(false);
        buttonIconPageRight.SetActive(false);
        buttonIconPageLeft.SetActive(false);

        goDailyCount.SetActive(true);
        buttonDailyIconPageRight.SetActive(true);
        buttonDailyIconPageLeft.SetActive(true);

		SetAchieveDiscoverCount (tabDaily);
    }

	/// <summary>
	/// Looks up the tab's own count labels on every call rather than caching them, then writes its
	/// total and cleared counts.
	/// </summary>
	public void SetAchieveDiscoverCount(AchievementTab achieve_tab)
	{
		Common.ComponentFindChild<UILabel> (achieve_tab.gameObject, "DiscoverCount/MaxValue").text = achieve_tab.GetAchieveCountMax ().ToString ();
		Common.ComponentFindChild<UILabel> (achieve_tab.gameObject, "DiscoverCount/CurrentValue").text = achieve_tab.GetClearAchieveCount ().ToString ();
	}

    /////////////////////////////////////////////////////////////////////////////
    ///						デイリー系
    /////////////////////////////////////////////////////////////////////////////
    // 新着時間チェック用処理
    bool DialyNewIconCheckTime(bool is_time_update = false)
    {
        // 最終達成時間を取得
        DateTime lastDate = globalObject.cacheSave.GetDailyAchieveNewCtrlTime();

        // いまの日付
        DateTime changeDate = StaticDataLoader.GetChangeDateTime();
        DateTime nowDate = GameCtrl.GetNowDateTime();

        //処理時刻をチェックする
        if (lastDate.Hour >= StaticDataLoader.GetConstantById((int)Constants.eConstants.CHANGE_DATE_HOUR))
        {
            //最終達成時刻が夕方より遅い場合、処理日を翌日にする
            changeDate = changeDate.AddDays(1);
        }

        // The icon is due only when the change time falls strictly between the stored time and
        // now. A stored time before the boundary with now after it returns true. Both before, or
        // both after, returns false and stores nothing.
        if(lastDate < changeDate && changeDate < nowDate)
        {
            if(is_time_update)
            {
                globalObject.cacheSave.SetDailyAchieveNewCtrlTime(nowDate);
                globalObject.cacheSave.ReqSaveLocal();
            }
            return true;
        }
        return false;
    }
}
