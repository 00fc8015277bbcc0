/*
 * Holds the recipe egg table in a static list that SetRecipeEggData sorts by priority, then by id,
 * so each scan below sees entries in that order. Lookups find eggs by egg id, item id or recipe
 * id. They filter hidden eggs against the user's items, eggs, achievements and enabled events, and
 * pick the failure roulette entry. Most lookups return clones, but GetRecipeEggDataByRecipeId(int)
 * and the failure lookup return the stored objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// レシピ抽選データ
/// </summary>
public class DataRecipeEgg
{
	/// <summary>
	/// レシピ抽選データ
	/// </summary>
	public class Data
	{
		public int mId = 0;
		public int mRecipeId = 0;
		public int mEggId = 0;
		public int mRouletteId = 0;
		public int mNeedGp = 0;
		public int mGetGp = 0;
		public int mDispType = 0;
        public int mRouletteType = 0;
		public int mHiddenType = 0;
		public int mHiddenUnionInt = 0;
		public int mPriority = 0;
		/// <summary>
		/// データを複製
		/// </summary>
		public Data Clone()
		{
			return (Data)MemberwiseClone();
		}
	}
	/// <summary>
	/// 出現タイプ
	/// </summary>
	public enum eDISP_TYPE
	{
		UNKNOWN = 0,

		NORMAL = 1,
		HAPPENING = 2,
		SECRET = 3,
	}
    /// <summary>
    /// ルーレットタイプ
    /// </summary>
    public enum eROULLETE_TYPE
	{
		UNKNOWN = 0,
		
		SUCCESS = 1,
		HAPPENING = 2,
		FAILURE = 3,
	}
	public enum eHIDDEN_TYPE
	{
		UNKNOWN = 0,

		COOKWARE = 1,
		ACHIEVEMENT = 2,
		ITEM = 3,
		HAVE_DATA = 4,

		EVENT = 10,
	}

	private static List<Data> mRecipeEggDatas = null;

	/// <summary>
	/// 抽選データを抽選IDで取得
	/// </summary>
	public static Data GetRecipeEggDataById( int egg_id )
	{
		if( mRecipeEggDatas == null )
		{
			return null;
		}
		// Because the list is sorted, repeated egg ids resolve to the entry with the lowest
		// priority value.
		foreach( Data data in mRecipeEggDatas )
		{
			if( data.mEggId != egg_id ) continue;
			return data.Clone();
		}
		return null;
	}

	public static Data GetRecipeEggDataByItemId( int item_id )
	{
		if( mRecipeEggDatas == null )
		{
			return null;
		}
		// Matches only entries hidden behind an item, where mHiddenUnionInt holds the item id.
		Data data = mRecipeEggDatas.Find( delegate(Data x) { return x.mHiddenType == (int)eHIDDEN_TYPE.ITEM && x.mHiddenUnionInt == item_id; } );
		if( data != null )
		{
			return data.Clone();
		}
		return null;
	}

	/// <summary>
	/// 抽選データをレシピIDで取得
	/// </summary>
	public static List<Data> GetRecipeEggDataByRecipeId( int recipe_id )
	{
		if( mRecipeEggDatas == null )
		{
			return null;
		}
		// FindAll builds a new list, but its entries are the stored objects, so edits to them
		// reach the master table.
		return mRecipeEggDatas.FindAll( delegate(Data x) { return x.mRecipeId == recipe_id; } );
	}
	/// <summary>
	/// 抽選データをレシピIDで取得 (条件によってnullを返す場合がある)
	/// </summary>
    public static List<Data> GetRecipeEggDataByRecipeId(int recipe_id, int disp_type)
    {
        if (mRecipeEggDatas == null)
        {
            return null;
        }

        List<Data> result_datas = new List<Data>();
        foreach (Data data in mRecipeEggDatas)
        {
            if (data.mRecipeId != recipe_id)
            {
                continue;
            }
            if (data.mDispType != disp_type)
            {
                continue;
            }
            // Hidden-type checks apply only when NORMAL display is requested; entries of other
            // display types are returned once their recipe and display type match.
            if (disp_type == (int)eDISP_TYPE.NORMAL)
            {
                // 限定卵を隠しコマンドで表示
                switch (data.mHiddenType)
                {
                    case (int)eHIDDEN_TYPE.ITEM:
                        if (UserItem.IsHave(data.mHiddenUnionInt) == false)
                        {
                            continue;
                        }
                        break;

                    case (int)eHIDDEN_TYPE.HAVE_DATA:
                        if (UserEgg.IsHaveEggById(data.mEggId) == false)
                        {
                            continue;
                        }
                        break;

                    case (int)eHIDDEN_TYPE.ACHIEVEMENT:
                        if (UserAchieve.IsAchieveClear(data.mHiddenUnionInt) == false)
                        {
                            continue;
                        }
                        break;
                    case (int)eHIDDEN_TYPE.EVENT:
                        if (DataEvent.CheckEnableEventById(data.mHiddenUnionInt) == false)
                        {
                            continue;
                        }
                        break;

                    default:
                        break;
                }
            }
            result_datas.Add(data.Clone());
        }
        return result_datas;
    }

	/// <summary>
	/// 抽選データを取得
	/// </summary>
	public static List<Data> GetRecipeEggDatas()
	{
		if( mRecipeEggDatas == null )
		{
			return null;
		}
        List<Data> result_datas = new List<Data>();
        foreach (Data data in mRecipeEggDatas)
        {
            result_datas.Add(data.Clone());
        }
        return result_datas;
	}

	/// <summary>
	/// 失敗抽選データを取得
	/// </summary>
    public static Data GetFailureRecipeEggDataByRecipeId(int recipe_id)
    {
        // Scans the uncloned list, so the entry returned is the stored object.
        List<Data> recipe_eggs = GetRecipeEggDataByRecipeId(recipe_id);
        if (recipe_eggs == null)
        {
            return null;
        }
        foreach (Data data in recipe_eggs)
        {
            if (data.mRouletteType != (int)eROULLETE_TYPE.FAILURE)
            {
                continue;
            }
            return data;
        }
        return null;
	}

	/// <summary>
	/// 抽選データを設定
	/// </summary>
	public static void SetRecipeEggData( List<Data> recipe_egg_data )
	{
		if( recipe_egg_data.Count < 0 )
		{
			mRecipeEggDatas = new List<Data>();
			return;
		}
		mRecipeEggDatas = recipe_egg_data;
		// Sorts the caller's list in place, since the field holds that same reference.
		mRecipeEggDatas.Sort((a, b) => CompareByPriorityAsc(a, b));
	}

	public static bool IsLimitedEggById( int egg_id )
	{
		if( mRecipeEggDatas == null )
		{
			return false;
		}
		// Only the first entry with this egg id decides: the loop breaks after it, so a later
		// EVENT entry for the same egg is never seen.
		foreach( Data data in mRecipeEggDatas )
		{
			if( data.mEggId != egg_id ) continue;
			if( data.mHiddenType == (int)eHIDDEN_TYPE.EVENT )
			{
				return true;
			}
			break;
		}
		return false;
	}

	public static bool IsOpenEgg( Data data )
	{
		bool is_open = true;
		// Eggs that are not SECRET are always open; a SECRET egg whose hidden type falls outside
		// the four cases also stays open.
		if (data.mDispType == (int)eDISP_TYPE.SECRET)
		{
			switch( (eHIDDEN_TYPE)(data.mHiddenType) )
			{
				case eHIDDEN_TYPE.EVENT:
				is_open = DataEvent.CheckEnableEventById( data.mHiddenUnionInt );
				break;
				
				case eHIDDEN_TYPE.ACHIEVEMENT:
				is_open = UserAchieve.IsAchieveClear( data.mHiddenUnionInt );
				break;
				
				case eHIDDEN_TYPE.HAVE_DATA:
				is_open = UserEgg.IsHaveEggById( data.mEggId );
				break;
				
				case eHIDDEN_TYPE.ITEM:
				is_open = UserItem.IsHave( data.mHiddenUnionInt );
				break;
			}
		}
		return is_open;
	}

	/// <summary>
	/// Sorts ascending by priority, with ties broken by id. Priorities 1 and 3 give -2, so a sorts
	/// first; equal priorities with ids 5 and 2 give 3, so b sorts first.
	/// </summary>
	public static int CompareByPriorityAsc(Data a, Data b)
	{
		if (a.mPriority == b.mPriority)
		{
			return a.mId - b.mId;
		}
		return a.mPriority - b.mPriority;
	}
}
