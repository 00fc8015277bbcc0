/*
 * Holds the achievement master table in one static list and answers lookups on it. SetAchieveData
 * stores the list and wraps every description in a fixed markup prefix and the "[-]" suffix. Until
 * it has run, every getter returns null. Most getters return clones of the stored entries, so
 * callers can change them without touching the table. GetAchieveDatasByCategory is the exception
 * and returns the stored instances. GetClientCheckAchieveDatas and GetHideSeekAchieveDatas select
 * fixed groups of types and can skip entries that UserAchieve already reports as cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataAchieve
{
    /// <summary>
    /// カテゴリ
    /// </summary>
    public enum eACHIEVE_CATEGORY
    {
        /// <summary>
        /// 不定
        /// </summary>
        UNKNOWN = 0,
        /// <summary>
        /// 通常
        /// </summary>
        NORMAL = 1,
        /// <summary>
        /// デイリー
        /// </summary>
        DAILY = 2,
    }
    
    /// <summary>
    /// 状態タイプ
    /// </summary>
    public enum eACHIEVE_TYPE
    {
        /// <summary>
        /// 不定
        /// </summary>
        UNKNOWN = 0,
        /// <summary>
        /// 卵料理取得数
        /// </summary>
        COOKING_EGG_COUNT = 1,
        /// <summary>
        /// 特定系統達成
        /// </summary>
        EGG_LINEAGE_COUNT = 2,
        /// <summary>
        /// 特定卵取得
        /// </summary>
        PARTICULAR_EGG = 3,
        /// <summary>
        /// 特定卵料理取得
        /// </summary>
        PARTICULAR_RECIPE = 4,
        /// <summary>
        /// 卵コレクション数
        /// </summary>
        COLLECT_EGG_COUNT = 5,
        /// <summary>
        /// 科白コレクション数
        /// </summary>
        COLLECT_SERIF_COUNT = 6,
        /// <summary>
        /// 卵食材取得数
        /// </summary>
        FOOD_STUFF_COUNT = 7,
        /// <summary>
        /// 化物攻略クリア数
        /// </summary>
        CHALLENGE_CLEAR_COUNT = 8,
        /// <summary>
        /// 特定診断取得
        /// </summary>
        PARTICULAR_DIAGNOSIS_GET = 9,
        /// <summary>
        /// ランチボックス料理完成数
        /// </summary>
        LUNCH_BOX_FINISH_COUNT = 10,
        /// <summary>
        /// 調理失敗数
        /// </summary>
        COOKING_FAILURE_COUNT = 11,
        /// <summary>
        /// GP推移（ゾロ目GP出現　道が開かれましたでの判断）
        /// </summary>
        GP_REPDIGIT = 12,
        /// <summary>
        /// 醤油くれ取得数
        /// </summary>
        SOY_SAUCE_GET_COUNT = 13,
        /// <summary>
        /// 獲得GP（外部保存）
        /// </summary>
        GP_SAVE_TOTAL = 14,
        /// <summary>
        /// 直触り累計回数（ターゲットを含む、ユーザー毎でカウント）
        /// </summary>
        TAP_COUNT = 15,
        /// <summary>
        /// 直触り累計回数（*で指定されたターゲットのみ、エッグ毎でカウント）
        /// </summary>
        PARTICULAR_EGG_TAP_COUNT = 16,
        /// <summary>
        /// ランチボックス特殊イベント施行回数
        /// </summary>
        COLLECT_LUNCHBOX_OBJECT_COUNT = 17,
        /// <summary>
        /// 特定のカロリーでランチボックスを終了
        /// </summary>
        PARTICULAR_CALORIE_LUNCHBOX = 18,
        /// <summary>
        /// 指定以上のカロリーでランチボックスを終了
        /// </summary>
        CALORIE_OVER_LUNCHBOX = 19,
        /// <summary>
        /// かくれんぼ卵発見数
        /// </summary>
        HIDE_SEEK_DISCOVER_TOTAL = 20,
        /// <summary>
        /// かくれんぼ卵発見数（卵版）
        /// </summary>
        HIDE_SEEK_DISCOVER_EGG_TOTAL = 21,
        /// <summary>
        /// かくれんぼ卵発見数（系統版）
        /// </summary>
        HIDE_SEEK_DISCOVER_LINEAGE_TOTAL = 22,
        /// <summary>
        /// 累計ログイン数
        /// </summary>
        TOTAL_LONGIN_COUNT = 23,
        /// <summary>
        /// リフォーム達成数<指定アイテム>
        /// </summary>
        PARTICULAR_REFORM = 24,
        /// <summary>
        /// リフォームで取得できるアイテムの取得数
        /// </summary>
        COLLECT_REFORM_ITEM = 25,

        // デイリー
        /// <summary>
        /// 卵料理取得数<バージョン2移行処理対象外>
        /// </summary>
        DAILY_COOKING_EGG_COUNT = 101,
        /// <summary>
        /// 特定系統達成<バージョン2移行処理対象外>
        /// </summary>
        DAILY_EGG_LINEAGE_COUNT = 102,
        /// <summary>
        /// 特定卵取得<バージョン2移行処理対象外>
        /// </summary>
        DAILY_PARTICULAR_EGG = 103,
        /// <summary>
        /// 特定卵料理取得<バージョン2移行処理対象外>
        /// </summary>
        DAILY_PARTICULAR_RECIPE = 104,
        /// <summary>
        /// 卵食材取得数<バージョン2移行処理対象外>
        /// </summary>
        DAILY_FOOD_STUFF_COUNT = 105,
        /// <summary>
        /// 特定診断取得<バージョン2移行処理対象外>
        /// </summary>
        DAILY_PARTICULAR_DIAGNOSIS_GET = 106,
        /// <summary>
        /// ランチボックス料理完成数<バージョン2移行処理対象外>
        /// </summary>
        DAILY_LUNCH_BOX_FINISH_COUNT = 107,
        /// <summary>
        /// 調理失敗数<バージョン2移行処理対象外>
        /// </summary>
        DAILY_COOKING_FAILURE_COUNT = 108,
        /// <summary>
        /// GP推移（ゾロ目GP出現　道が開かれましたでの判断）
        /// </summary>
        DAILY_GP_REPDIGIT = 109,
        /// <summary>
        /// 醤油くれ取得数
        /// </summary>
        DAILY_SOY_SAUCE_GET_COUNT = 110,
        /// <summary>
        /// 獲得GP（外部保存）
        /// </summary>
        DAILY_GP_SAVE = 111,
        /// <summary>
        /// 直触り累計回数（ターゲットを含む、ユーザー毎でカウント）
        /// </summary>
        DAILY_TAP_COUNT = 112,
        /// <summary>
        /// 直触り累計回数（*で指定されたターゲットのみ、エッグ毎でカウント）
        /// </summary>
        DAILY_PARTICULAR_EGG_TAP_COUNT = 113,
        /// <summary>
        /// ランチボックス特殊イベント施行回数<バージョン2移行処理対象外>
        /// </summary>
        DAILY_PARTICULAR_CALORIE_LUNCHBOX = 114,
        /// <summary>
        /// ランチボックス特殊イベント施行回数<バージョン2移行処理対象外>
        /// </summary>
        DAILY_CALORIE_OVER_LUNCHBOX = 115,
        /// <summary>
        /// 化物攻略全制覇<バージョン2移行処理対象外>
        /// </summary>
        DAILY_CHALLENGE_CLEAR_ALL = 116,
        /// <summary>
        /// かくれんぼ卵発見数
        /// </summary>
        DAILY_HIDE_SEEK_DISCOVER_TOTAL = 117,
        /// <summary>
        /// かくれんぼ卵発見数（卵版）
        /// </summary>
        DAILY_HIDE_SEEK_DISCOVER_EGG_TOTAL = 118,
    }

    /// <summary>
    /// クライアント集計の状態タイプ（Data.mType）。同じ集計をする eACHIEVE_TYPE と同じ番号、対応のないものは 201 から
    /// </summary>
    public enum eCONTENTS_TYPE
    {
        /// <summary>
        /// Each member that aliases an eACHIEVE_TYPE takes that member's number, so casting between
        /// the two enums keeps the value: NUMBER_TEM is 12, the same as GP_REPDIGIT, and
        /// OWN_TOTAL_GP is 109, the same as DAILY_GP_REPDIGIT.
        /// </summary>
        NUMBER_TEM = eACHIEVE_TYPE.GP_REPDIGIT,
        OWN_TOTAL_GP = eACHIEVE_TYPE.DAILY_GP_REPDIGIT,
        OWN_TOTAL_GP_BALANCE = eACHIEVE_TYPE.GP_SAVE_TOTAL,
        OWN_TOTAL_GP_NUMBER = eACHIEVE_TYPE.DAILY_GP_SAVE,
        OWN_TAP_COUNT_TOTAL = eACHIEVE_TYPE.TAP_COUNT,
        OWN_TAP_COUNT_TABLEEGG_NUMBER = eACHIEVE_TYPE.DAILY_TAP_COUNT,
        OWN_TAP_COUNT_TABLEEGG_BALANCE = eACHIEVE_TYPE.PARTICULAR_EGG_TAP_COUNT,
        OWN_TAP_COUNT_TABLEEGG_FIXOK_NUMBER = eACHIEVE_TYPE.DAILY_PARTICULAR_EGG_TAP_COUNT,
        OWN_SOY_SAUCE_TOTAL = eACHIEVE_TYPE.SOY_SAUCE_GET_COUNT,
        OWN_SOY_SAUCE_TOTAL_NUMBER = eACHIEVE_TYPE.DAILY_SOY_SAUCE_GET_COUNT,
        ITEM_DERICIOUS_COUNT = eACHIEVE_TYPE.COLLECT_REFORM_ITEM,
        EGG_GET = eACHIEVE_TYPE.HIDE_SEEK_DISCOVER_TOTAL,
        EGG_GET_FIX = eACHIEVE_TYPE.HIDE_SEEK_DISCOVER_EGG_TOTAL,
        /// <summary>
        /// From here on the numbers are set by hand from 201 upward, which stays clear of every
        /// eACHIEVE_TYPE value (the highest is 118).
        /// </summary>
        ITEM_COMP = 201,
        EGG_COMP = 202,
        USE_BONUS_CODE = 203,
        DELIVERY_NIPPON_HAM = 204,
        NO_USE_GP_MONEY_SAME_LUNCHBOX = 205,
        USE_GP_MONEY_SAME_LUNCHBOX = 206,
        GET_GUDETAMA_LUNCHBOX = 207,
        GET_GUDETAMA24_LUNCHBOX = 208,
        GET_GUDETAMA48_LUNCHBOX = 209,
        GET_GUDETAMA_LUNCHBOX_NUMBER = 210,
        GET_GUDETAMA24_LUNCHBOX_NUMBER = 211,
        GET_GUDETAMA48_LUNCHBOX_NUMBER = 212,
    }

    /// <summary>
    /// 内容
    /// </summary>
    public class Data
    {
        /// <summary>
        /// The reward granted when the achievement is cleared; Clone does not copy it, so an
        /// achievement and its clones share one Present.
        /// </summary>
        public class Present
        {
            public int		mContentType;		//報酬種類	1：汎用アイテム	2：化物	3：新料理	4：新診断	5:調理器
            public int		mContentId;			//報酬対象ID	汎用アイテムID	ターゲットID	小計診断タイプ	新料理ID	新診断ID 調理器ID
            public int		mContentNum;		//報酬数量
            public bool		mIsDirect;			//タマキチGetボタン表示 0：alert化（GetボタンOFF）		1：アイテム入手（GetボタンON）

            public Present(){}
        }

        /// <summary>
        /// Lookup key for GetAchieveDataById and the id passed to UserAchieve.IsAchieveClear in the
        /// clear-check filters.
        /// </summary>
        public int mId;                                                 //ID
        public int mDispId;                                             //表示順
        /// <summary>
        /// Stores an eACHIEVE_CATEGORY as an int; GetAchieveDatasByCategory compares it after
        /// casting the requested category.
        /// </summary>
        public int mCategory;											//カテゴリ
        /// <summary>
        /// Stores an eACHIEVE_TYPE number; it decides which filter lists include the entry and
        /// whether GetNeedAchieveCount uses mConditionValue.
        /// </summary>
        public int mType;                                               //状態タイプ
        public int mCondition;                                          //達成条件
        /// <summary>
        /// Target count returned by GetNeedAchieveCount for every type except the calorie and
        /// reform types.
        /// </summary>
        public int mConditionValue;                                     //達成条件値
        public int mOpenId;                                             //開放可否ID
        public int mPriority;                                           //優先度
        /// <summary>
        /// After SetAchieveData this holds the text wrapped in the markup prefix and "[-]", not the
        /// raw text.
        /// </summary>
        public string mDesc = string.Empty;                             //表示テキスト
        public int mFromDate;                                           //有効日時From
        public int mToDate;                                             //有効日時To
        public Present mPresent;                                        //報酬

        public Data() { }

        /// <summary>
        /// クローンの作成
        /// </summary>
        /// <returns>このインスタンスのクローン</returns>
        public Data Clone()
        {
            // Shallow copy: value fields and mDesc are per copy, but mPresent still points at the
            // same object as the stored entry.
            return (Data)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// データリスト
    /// </summary>
    private static List<Data> mAchieveDatas = null;

    #region Public interface

    /// <summary>
    /// 指定IDをチェックするために必要な要求回数を取得する（ターゲットごとの指定で破綻していたもの修正）
    /// </summary>
    /// <param name="data">データ</param>
    /// <returns>物によっては1固定、それ以外は条件値</returns>
    public static int GetNeedAchieveCount(Data data)
    {
        // A missing entry counts as needing a single occurrence instead of throwing.
        if (data == null) { return 1; }
        // The int type is cast to the enum; a number that is not one of the listed members falls
        // through to mConditionValue.
        switch ((eACHIEVE_TYPE)data.mType)
        {
            case eACHIEVE_TYPE.PARTICULAR_CALORIE_LUNCHBOX:
            case eACHIEVE_TYPE.CALORIE_OVER_LUNCHBOX:
            case eACHIEVE_TYPE.DAILY_PARTICULAR_CALORIE_LUNCHBOX:
            case eACHIEVE_TYPE.DAILY_CALORIE_OVER_LUNCHBOX:
            case eACHIEVE_TYPE.PARTICULAR_REFORM:
            {//特定カロリー取得、リフォーム取得
                // These five types are met by one qualifying event, so mConditionValue is not used
                // as a count for them; for example CALORIE_OVER_LUNCHBOX with mConditionValue 800
                // still returns 1.
                return 1;
            }
        }
        // All other types need mConditionValue occurrences; for example COOKING_EGG_COUNT with
        // mConditionValue 5 returns 5.
        return data.mConditionValue;
    }

    /// <summary>
    /// データの取得
    /// </summary>
    /// <param name='id'>ID</param>
    /// <returns>データ</returns>
    public static Data GetAchieveDataById(int id)
    {
        // Not loaded yet, so there is nothing to search.
        if(mAchieveDatas == null){ return null; }

        foreach(Data data in DataAchieve.mAchieveDatas)
        {
            // Linear scan by id; if ids repeat, the first entry in list order wins.
            if (data.mId != id) { continue; }
            // A clone is returned so the caller's edits to value fields do not reach the master
            // list.
            return data.Clone();
        }
        // Also reached when the table is loaded but has no entry with this id.
        return null;
    }

    /// <summary>
    /// データの取得
    /// </summary>
    /// <param name='type'>Type</param>
    /// <returns>データ</returns>
    public static List<Data> GetAchieveDatas(eACHIEVE_TYPE type = eACHIEVE_TYPE.UNKNOWN)
    {
        // Null means "not loaded"; a loaded table with no matches returns an empty list instead.
        if (mAchieveDatas == null) { return null; }

        // Filled with clones, so the stored entries are never handed out.
        List<Data> datas = new List<Data>();

        foreach (Data data in DataAchieve.mAchieveDatas)
        {
            // UNKNOWN (the default argument) acts as "no filter" and copies the whole table; any
            // other value keeps only entries whose mType equals it.
            if ((type != eACHIEVE_TYPE.UNKNOWN) && (type != (eACHIEVE_TYPE)data.mType)) { continue; }
            datas.Add(data.Clone());
        }
        return datas;
    }

    /// <summary>
    /// データの取得
    /// </summary>
    /// <param name='category'>カテゴリ</param>
    /// <returns>データ</returns>
    public static List<Data> GetAchieveDatasByCategory(eACHIEVE_CATEGORY category)
    {
        // Null only when nothing is loaded; an unmatched category gives an empty list from
        // FindAll.
        if (mAchieveDatas == null) { return null; }

        // Unlike the other getters this returns the stored instances, not clones, so changing them
        // changes the master data.
        List<Data> datas = mAchieveDatas.FindAll(data => data.mCategory == (int)category);
        return datas;
    }

    /// <summary>
    /// クライアントにてチェックを行う実績情報を取得
    /// </summary>
    /// <param name="is_clear_check">クリアしているかチェックする</param>
    /// <returns>クライアントチェックの実績情報一覧</returns>
    public static List<Data> GetClientCheckAchieveDatas(bool is_clear_check = true)
    {
        // Same null-when-unloaded rule as the other getters.
        if(DataAchieve.mAchieveDatas == null){ return null; }

        List<Data> datas = new List<Data>();
        foreach (Data data in DataAchieve.mAchieveDatas)
        {
            // These 14 types are the ones the client counts itself (GP, tap, soy sauce, lunch box
            // object, challenge and reform item counters), so only they are handed to the local
            // checker.
            if (
                    (data.mType == (int)eACHIEVE_TYPE.GP_REPDIGIT) ||
                    (data.mType == (int)eACHIEVE_TYPE.GP_SAVE_TOTAL) ||
                    (data.mType == (int)eACHIEVE_TYPE.TAP_COUNT) ||
                    (data.mType == (int)eACHIEVE_TYPE.PARTICULAR_EGG_TAP_COUNT) ||
                    (data.mType == (int)eACHIEVE_TYPE.DAILY_GP_REPDIGIT) ||
                    (data.mType == (int)eACHIEVE_TYPE.DAILY_GP_SAVE) ||
                    (data.mType == (int)eACHIEVE_TYPE.DAILY_TAP_COUNT) ||
                    (data.mType == (int)eACHIEVE_TYPE.DAILY_PARTICULAR_EGG_TAP_COUNT) ||
                    (data.mType == (int)eACHIEVE_TYPE.SOY_SAUCE_GET_COUNT) ||
                    (data.mType == (int)eACHIEVE_TYPE.DAILY_SOY_SAUCE_GET_COUNT) ||
                    (data.mType == (int)eACHIEVE_TYPE.COLLECT_LUNCHBOX_OBJECT_COUNT) ||
                    (data.mType == (int)eACHIEVE_TYPE.CHALLENGE_CLEAR_COUNT) ||
                    (data.mType == (int)eACHIEVE_TYPE.DAILY_CHALLENGE_CLEAR_ALL) ||
                    (data.mType == (int)eACHIEVE_TYPE.COLLECT_REFORM_ITEM)
            )
            {
                // With is_clear_check true, achievements that UserAchieve reports as cleared are
                // left out, so only those still in progress are returned; pass false to get the
                // whole group.
                if((is_clear_check) && UserAchieve.IsAchieveClear(data.mId)){ continue; }
                datas.Add(data.Clone());
            }
        }
        return datas;
    }
    /// <summary>
    /// かくれんぼ卵実績情報を取得
    /// </summary>
    /// <param name="is_clear_check">クリアしているかチェックする</param>
    /// <returns>かくれんぼ卵の実績情報一覧</returns>
    public static List<Data> GetHideSeekAchieveDatas(bool is_clear_check = true)
    {
        // Returns null until SetAchieveData has stored a table.
        if (DataAchieve.mAchieveDatas == null) { return null; }

        List<Data> datas = new List<Data>();
        foreach (Data data in DataAchieve.mAchieveDatas)
        {
            // The five hide-and-seek discovery types, covering both the normal and the daily
            // counters.
            if (
                    (data.mType == (int)eACHIEVE_TYPE.HIDE_SEEK_DISCOVER_TOTAL) ||
                    (data.mType == (int)eACHIEVE_TYPE.HIDE_SEEK_DISCOVER_EGG_TOTAL) ||
                    (data.mType == (int)eACHIEVE_TYPE.HIDE_SEEK_DISCOVER_LINEAGE_TOTAL) ||
                    (data.mType == (int)eACHIEVE_TYPE.DAILY_HIDE_SEEK_DISCOVER_TOTAL) ||
                    (data.mType == (int)eACHIEVE_TYPE.DAILY_HIDE_SEEK_DISCOVER_EGG_TOTAL)
                )
            {
                // Cleared entries are skipped only when is_clear_check is true, the same as in the
                // client-check list.
                if((is_clear_check) && UserAchieve.IsAchieveClear(data.mId)){ continue; }
                datas.Add(data.Clone());
            }
        }
        return datas;
    }
    /// <summary>
    /// 状態マスターデータをセット
    /// </summary>
    /// <param name='achieve_datas'>受取全データ</param>
    public static void SetAchieveData(List<Data> achieve_datas)
    {
        // An empty input still replaces the table with an empty list, so the getters return empty
        // results rather than null.
        if (achieve_datas.Count <= 0)
        {
            DataAchieve.mAchieveDatas = new List<Data>();
            return;
        }
        // The list itself is new, but it holds the same Data objects as the argument.
        DataAchieve.mAchieveDatas = new List<Data>(achieve_datas);
        foreach (Data data in DataAchieve.mAchieveDatas)
        {
            // Because those objects are shared with the caller's list, the caller's items also get
            // the wrapped description.
            data.mDesc = "[3F1D0CFF]" + data.mDesc + "[-]";
        }
    }
    #endregion
}
