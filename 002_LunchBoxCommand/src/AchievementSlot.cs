/*
 * Represents one achievement entry. Init shows its padded number, name and progress bar from the
 * data and the user's progress, and hides the details when its prerequisite (mOpenId) is not yet
 * cleared. A click on an open slot asks the manager to open the detail popup with the stored
 * count. The static comparers order slots by display id, by category, or by completion ratio. Each
 * Desc variant swaps its arguments.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementSlot : GMonoBehaviour
{
	AchievementManager	mManager = null;
	DataAchieve.Data	mData = null;
	int mCount = 0;
	bool mIsClear = false;
	bool mIsOpen = false;

	public void Init(AchievementManager manager, DataAchieve.Data data)
	{
		mManager = manager;
		mData = data;

		// "D4" pads to four digits, so 7 shows as "0007".
		Common.ComponentFindChild<UILabel>( gameObject, "Button/Number/Value" ).text = data.mDispId.ToString("D4");

        mIsOpen = true;
        // An mOpenId of 0 or less means there is no prerequisite, so the slot stays open.
        if (mData.mOpenId > 0)
        {
            if (!UserAchieve.IsAchieveClear(mData.mOpenId))
            {
                // ロック
                mIsOpen = false;
            }
        }

		if (UserAchieve.IsAchieveClear (data.mId)) {
			Common.GoFindChild (gameObject, "Button/Slider/Clear").SetActive (true);
			Common.GoFindChild (gameObject, "Button/Slider/Foreground").SetActive (false);
			Common.GoFindChild (gameObject, "Button/Slider/Point/").SetActive (false);

            // Cleared entries take the full requirement as their count, so their ratio in
            // CompareByPercentageDesc is exactly 1.
            mCount = DataAchieve.GetNeedAchieveCount(data);
			mIsClear = true;
        }
		else {
			Common.GoFindChild (gameObject, "Button/Slider/Clear").SetActive (false);
			Common.GoFindChild (gameObject, "Button/Slider/Foreground").SetActive (true);

            mCount = UserAchieve.GetAchieveCount(data.mId, DataAchieve.GetNeedAchieveCount(data), globalObject);

            // 達成率計算
            float val = 0;
            // Locked slots keep the bar at 0 even when progress exists.
            if (mIsOpen)
            {
                val = (float)mCount / (float)DataAchieve.GetNeedAchieveCount(data);
            }

            // Clamps the bar only. With 12 of 10 the bar is full, but mCount and its label remain
            // 12.
            if (val >= 1)
            {
                val = 1;
            }
            UISlider slider = Common.ComponentFindChild<UISlider> (gameObject, "Button/Slider");
			slider.value = val;
		}

        // A locked slot hides its name and both values even if it is itself cleared.
        if (!mIsOpen)
        {
            // 実績情報を隠す処理
            Common.ComponentFindChild<UILabel>(gameObject, "Button/Name/Value").text = StaticDataLoader.GetCommonTextByKey("lock_condition_text");
            Common.ComponentFindChild<UILabel>(gameObject, "Button/Slider/Point/MaxValue").text = StaticDataLoader.GetCommonTextByKey("lock_explain");
            Common.ComponentFindChild<UILabel>(gameObject, "Button/Slider/Point/CurrentValue").text = StaticDataLoader.GetCommonTextByKey("lock_explain");
        }
        else
        {
            Common.ComponentFindChild<UILabel>(gameObject, "Button/Name/Value").text = data.mDesc;
            Common.ComponentFindChild<UILabel>(gameObject, "Button/Slider/Point/MaxValue").text = DataAchieve.GetNeedAchieveCount(data).ToString();
            Common.ComponentFindChild<UILabel>(gameObject, "Button/Slider/Point/CurrentValue").text = mCount.ToString();
        }
    }

	public void OnClickAchievementSlot()
	{
        if (!mIsOpen)
        {
			// 未開放
			return;
        }
		// The popup receives mCount, which is the full requirement for a cleared entry.
		mManager.OpenPopupAchievement (mData, mCount);
	}

    public bool IsClear()
    {
        return mIsClear;
    }

    public static int CompareByNumberAsc(AchievementSlot a, AchievementSlot b)
    {
        return a.mData.mDispId - b.mData.mDispId;
    }

    public static int CompareByNumberDesc(AchievementSlot a, AchievementSlot b)
    {
        return CompareByNumberAsc(b, a);
    }

    /// <summary>
    /// Within one type, it orders by condition, then by required count. Across types, it orders by
    /// the type's index in mSortedTypeLists. A type missing from that list gets -1 and sorts first.
    /// </summary>
    public static int CompareByCategoryAsc(AchievementSlot a, AchievementSlot b)
    {
        if (a.mData.mType == b.mData.mType)
        {
            // カテゴリ（開示ルート）が同じだった場合
            if (a.mData.mCondition == b.mData.mCondition)
            {
                // 開示方法が同じだった場合
                return DataAchieve.GetNeedAchieveCount(a.mData) - DataAchieve.GetNeedAchieveCount(b.mData);
            }
            else
            {
                return a.mData.mCondition - b.mData.mCondition;
            }
        }
        int orderA = AchievementManager.mSortedTypeLists.FindIndex(value => value == a.mData.mType);
        int orderB = AchievementManager.mSortedTypeLists.FindIndex(value => value == b.mData.mType);

        return orderA - orderB;
    }

    public static int CompareByCategoryDesc(AchievementSlot a, AchievementSlot b)
    {
        return CompareByCategoryAsc(b, a);
    }

    /// <summary>
    /// Higher ratio comes first, and ties fall back to ascending display id. For example, 3 of 4
    /// (0.75) precedes 1 of 2 (0.5). An uncleared count above its requirement can rank above a
    /// cleared entry.
    /// </summary>
    public static int CompareByPercentageDesc(AchievementSlot a, AchievementSlot b)
    {
        float aPer = (float)a.mCount / (float)DataAchieve.GetNeedAchieveCount(a.mData);
        float bPer = (float)b.mCount / (float)DataAchieve.GetNeedAchieveCount(b.mData);

        if (aPer > bPer)
        {
            return -1;
        }
        else if (aPer < bPer)
        {
            return 1;
        }
        else
        {
            return CompareByNumberAsc(a, b);
        }
    }

    public static int CompareByPercentageAsc(AchievementSlot a, AchievementSlot b)
    {
        // Swapping both arguments also reverses the tie-break, so equal ratios go by descending
        // display id.
        return CompareByPercentageDesc(b, a);
    }
}
