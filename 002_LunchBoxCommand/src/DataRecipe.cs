/*
 * Keeps the recipe master list in a static field set by SetRecipeData and answers lookups by id,
 * egg id, cookware id and open condition. The list lookups keep only recipes whose date window
 * contains GameCtrl's current time; that window merges an enabled event's dates with the recipe's
 * own dates. GetRecipeDatasByCookwareId also checks whether the user owns the needed recipe, egg
 * or item. Results are shallow clones, so the nested Condition and the id list stay shared with
 * the master entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// レシピデータ
/// </summary>
public class DataRecipe
{
	/// <summary>
	/// レシピデータ
	/// </summary>
	public class Data
	{
		public int mId = 0;
		public int mCookWareId = 0;
        public int mGrade = 0;
        public int mCookwareIcon = 0;
        public string mName = string.Empty;
        public string mShortName = string.Empty;
        public int mNeedCollectionNum = 0;
		public int mNeedSeconds = 0;
		/// <summary>
		/// Shared between a clone and its source, because Clone copies only the reference.
		/// </summary>
		public Condition mCondition = null;
		public int mDoubleupPrice = 0;
		public int mFailureRetryPrice = 0;
		public int mEventId = 0;
		public int mFromDate = 0;
		public int mToDate = 0;
        public List<int> mNeedOpenRecipeIds = null;
        /// <summary>
        /// レシピ開放条件
        /// </summary>
        public class Condition
        {
            public int mOpenCondition = 0;
            public int mOpenConditionValue = 0;
            public int mOpenConditionValue2 = 0;
            public int mCookingCondition = 0;
            public int mCookingConditionValue = 0;
		}
        /// <summary>
        /// データを複製
        /// </summary>
        public Data Clone()
        {
            return (Data)MemberwiseClone();
        }
	}
	
	/// <summary>
	/// 比較タイプ
	/// </summary>
	public enum eCOMP_TYPE
	{
		UNKOWN = 0,
		
		OPEN = 1,
		SILVER_COMP = 2,
		GOLD_COMP = 3,
	}

    /// <summary>
    /// レシピ開放タイプ
    /// </summary>
	public enum eOPEN_CONDITION
	{
		UNKOWN = 0,

		DEFAULT_OPEN = 1,
		HAVE_RECIPE = 2,
		COMP_RECIPES = 3,
		HAVE_SERVER_DATA = 4,
		HAVE_GUDETAMA = 5,
		HAVE_ITEM = 6,
		SEL_RECIPE_COOK_COUNT = 7,
	}
    /// <summary>
    /// コスト判定タイプ
    /// </summary>
	public enum eCOOKING_CONDITION
	{
		UNKOWN = 0,
		
		DEFAULT_OPEN = 1,
		NEED_COIN = 2,
		NEED_JEWEL = 3,
	}
	/// <summary>
	/// レシピ検索条件
	/// </summary>
	public enum eSEARCH_TYPE
	{
		DEFAULT,
		RECIPE_ID,
		COOKWARE_ID,
	}

	private static List<Data> mRecipeDatas = null;

	/// <summary>
	/// レシピデータをIDで取得
	/// </summary>
    public static Data GetRecipeDataById(int id)
	{
		if( mRecipeDatas == null )
		{
			return null;
		}
		// Find returns the first match, so when ids repeat, the later entries are never returned.
		Data data = mRecipeDatas.Find(delegate(Data x) { return x.mId == id; });
		if( data != null )
		{
			return data.Clone();
		}
		return null;
	}

	/// <summary>
	/// レシピデータを卵IDで取得
	/// </summary>
	public static Data GetRecipeByEggId( int egg_id )
	{
		// Goes through the egg table: the egg entry supplies mRecipeId, which is then looked up
		// here; an unknown egg id or an unset table yields null.
		DataRecipeEgg.Data data = DataRecipeEgg.GetRecipeEggDataById( egg_id );
		if (data == null)
		{
			return null;
		}
		return GetRecipeDataById( data.mRecipeId );
	}

    /// <summary>
    /// 調理用レシピデータを取得
    /// 引数なし：全件
    /// id指定：特殊調理のダブルアップ・失敗リトライ用
    /// </summary>
    public static List<Data> GetRecipeDatas(int id = 0, eSEARCH_TYPE type = eSEARCH_TYPE.DEFAULT)
	{
		if( mRecipeDatas == null )
		{
			return null;
		}
		DateTime now = GameCtrl.GetNowDateTime();
		
		List<Data> result_data = new List<Data>();
        foreach (Data data in mRecipeDatas)
        {
			// MinValue means there is no bound on that side; an event's dates are used only when
			// the event is enabled.
			DateTime open_date = DateTime.MinValue;
			DateTime close_date = DateTime.MinValue;
			if( data.mEventId != 0 &&
				DataEvent.CheckEnableEventById( data.mEventId ) == true )
			{
				DataEvent.Data check_data = DataEvent.GetEventById( data.mEventId );
				open_date = check_data.mFromDate;
				close_date = check_data.mToDate;
			}

			// The recipe's own dates widen the window rather than narrow it. With an event running
			// from day 10 to day 20 and recipe dates for day 5 and day 15, open becomes day 5 and
			// close stays day 20.
			if( data.mFromDate > 0 ||
				data.mToDate > 0 )
			{
				if( data.mFromDate > 0 )
				{
					DateTime from_date = Common.GetDateTime( data.mFromDate );
					if( open_date == DateTime.MinValue || open_date > from_date )
					{
						open_date = from_date;
					}
				}
				if( data.mToDate > 0 )
				{
					DateTime to_date = Common.GetDateTime( data.mToDate );
					if( close_date == DateTime.MinValue || close_date < to_date )
					{
						close_date = to_date;
					}
				}
			}
			if( open_date != DateTime.MinValue &&
				open_date > now )
			{
				continue;
			}
			if( close_date != DateTime.MinValue &&
				close_date < now )
			{
				continue;
			}

			// With DEFAULT the id argument is ignored and every recipe inside its window is
			// returned.
			switch (type)
            {
				case eSEARCH_TYPE.COOKWARE_ID:
				if (data.mCookWareId == id)
				{
					result_data.Add( data.Clone() );
				}
				break;
				case eSEARCH_TYPE.RECIPE_ID:
				if (data.mId == id)
				{
					result_data.Add( data.Clone() );
				}
				break;
				default:
				result_data.Add( data.Clone() );
				break;
			}
        }
		return result_data;
	}

	/// <summary>
	/// レシピデータを調理器具IDで取得
	/// </summary>
    public static List<Data> GetRecipeDatasByCookwareId(int cookware_id, int grade = -1)
	{
		if( mRecipeDatas == null )
		{
			return null;
		}
		DateTime now = GameCtrl.GetNowDateTime();
		
		List<Data> result_data = new List<Data>();
        foreach (Data data in mRecipeDatas)
        {
            if (data.mCookWareId != cookware_id)
            {
                continue;
            }

			DateTime open_date = DateTime.MinValue;
			DateTime close_date = DateTime.MinValue;
			if( data.mEventId != 0 &&
				DataEvent.CheckEnableEventById( data.mEventId ) == true )
			{
				DataEvent.Data check_data = DataEvent.GetEventById( data.mEventId );
				open_date = check_data.mFromDate;
				close_date = check_data.mToDate;
			}

			if( data.mFromDate > 0 ||
				data.mToDate > 0 )
			{
				if( data.mFromDate > 0 )
				{
					DateTime from_date = Common.GetDateTime( data.mFromDate );
					if( open_date == DateTime.MinValue || open_date > from_date )
					{
						open_date = from_date;
					}
				}
				if( data.mToDate > 0 )
				{
					DateTime to_date = Common.GetDateTime( data.mToDate );
					if( close_date == DateTime.MinValue || close_date < to_date )
					{
						close_date = to_date;
					}
				}
			}
			if( open_date != DateTime.MinValue &&
				open_date > now )
			{
				continue;
			}
			if( close_date != DateTime.MinValue &&
				close_date < now )
			{
				continue;
			}

            // mCondition must be set here. Open conditions that are not listed, such as
            // DEFAULT_OPEN or COMP_RECIPES, add no ownership check.
            switch (data.mCondition.mOpenCondition)
            {
                case (int)eOPEN_CONDITION.HAVE_RECIPE:
				case (int)eOPEN_CONDITION.HAVE_SERVER_DATA:
				if (UserRecipe.IsHaveRecipe(data.mId) == false)
				{
					continue;
				}
				break;

				case (int)eOPEN_CONDITION.HAVE_GUDETAMA:
				if (UserEgg.IsHaveEggById(data.mCondition.mOpenConditionValue) == false)
				{
					continue;
				}
				break;

				case (int)eOPEN_CONDITION.HAVE_ITEM:
				if (UserItem.IsHave(data.mCondition.mOpenConditionValue) == false)
				{
					continue;
				}
				break;
			}
			// The default grade of -1 accepts every grade.
			if (grade < 0 || grade == data.mGrade)
			{
				result_data.Add(data.Clone());
			}
        }
		return result_data;
	}
	
    // 新規開放レシピが無いかチェック (受け取りが必要なぐでたま、アイテム開放用)
    public static int CheckNewOpenRecipe(int id, UserPresent.eCONTENT_TYPE type)
	{
		if( mRecipeDatas == null )
		{
			return 0;
		}
		// Present types other than GUDETAMA or ITEM leave UNKOWN, so only recipes whose open
		// condition is 0 can match.
		DataRecipe.eOPEN_CONDITION open_condition = DataRecipe.eOPEN_CONDITION.UNKOWN;
		switch (type)
		{
			case UserPresent.eCONTENT_TYPE.GUDETAMA:
			open_condition = DataRecipe.eOPEN_CONDITION.HAVE_GUDETAMA;
			break;
			case UserPresent.eCONTENT_TYPE.ITEM:
			open_condition = DataRecipe.eOPEN_CONDITION.HAVE_ITEM;
			break;
		}
		
        foreach (Data data in mRecipeDatas)
        {
			if (data.mCondition.mOpenCondition != (int)open_condition)
			{
				continue;
			}
            if (id == data.mCondition.mOpenConditionValue)
            {
                // Returns the id of the first matching recipe in list order, or 0 below when none
                // match.
                return data.mId;
            }
        }
        return 0;
	}
	
	/// <summary>
	/// レシピデータを設定
	/// </summary>
    public static void SetRecipeData(List<Data> recipe_datas)
	{
		if(recipe_datas.Count < 0)
		{
			mRecipeDatas = new List<Data>();
			return;
		}
		mRecipeDatas = recipe_datas;
	}
}
