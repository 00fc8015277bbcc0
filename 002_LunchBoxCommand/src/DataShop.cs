/*
 * Holds the shop catalogue in a static list that SetShopData stores and decorates, and answers
 * lookups by id, category, open condition and contained item. The ownership and purchase checks
 * combine entry data with the user's items, achievements, level and cookware. Some lookups return
 * shallow clones and others the stored entries. Even a clone shares its Open object and content
 * list with the stored entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ショップデータ
/// </summary>
public class DataShop : MonoBehaviour
{
	/// <summary>
	/// ショップカテゴリ
	/// </summary>
	public enum eCATEGORY
	{
		UNKNOWN,							// 不明

		PURCHASE,							// 通貨購入
		COOK_ITEM,							// 調理アイテム購入
		USEFUL_ITEM,						// 便利アイテム購入
		COOK_GRADEUP,						// レシピグレードアップ
		OKAZU,								// おかずの開放
		REFORM,								// 改装
		ITEM_CHANGE,						// 交換
		LUNCHBOX_SAVE_SLOT,					// 弁当セーブ・スロット拡張
		LUNCHBOX_LIMIT_OPEN,				// 弁当解放
		ROT_AVOVIDANCE,						// 調理回避
		CUTLERY_ITEM,						// 食器アイテム購入
	}
	/// <summary>
	/// 支払いタイプ
	/// </summary>
	public enum ePAY_TYPE
	{
		UNKNOWN,							// 不明

		GP,									// GP消費
		GOLD_EGG,							// 金卵消費
	}
	/// <summary>
	/// 商品アイコン横表示タイプ
	/// </summary>
	public enum eEMP_TYPE
	{
		UNKNOWN,							// 不明

		NEW,								// NEW!!表示
		SEAL,								// 売り切れ
	}

	/// <summary>
	/// ショップデータ
	/// </summary>
	public class Data
	{
		public int mId = 0;
		public int mImageId = 0;
		public int mCategory = 0;
		public string mTitle = string.Empty;
		public int mPayType = 0;
		public int mPrice = 0;
		public int mPriority = 0;
		public Open mOpen = new Open();
		public List<ContentData> mContentData = new List<ContentData>();
		public int mFromDate = 0;
		public int mToDate = 0;
		/// <summary>
		/// ショップ開放
		/// </summary>
		public class Open
		{
			public int mOpenType = (int)DataShop.eOPEN_TYPE.UNKNOWN;
			public int mOpenId = 0;
			public string mOpenDesc = string.Empty;
		}
		/// <summary>
		/// 中身データ
		/// </summary>
		public class ContentData
		{
			public int mContentType = 0;
			public int mContentId = 0;
			public int mContentNum = 0;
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
	/// 商品開放タイプ
	/// </summary>
	public enum eOPEN_TYPE
	{
		UNKNOWN,							// 不明

		DEFAULT_OPEN,						// 最初から開放
		ITEM_HAVE,							// アイテム所持で開放
		ACHIEVE_CLEAR,						// 実績達成で開放
		LEVEL_CLEAR,						// レベルで開放
		COOKWARE_HAVE,						// 調理器具保持
	}

	private static List<Data> mShopDatas = null;

	/// <summary>
	/// ショップデータをIDで取得
	/// </summary>
	public static Data GetShopDataById( int id )
	{
		if( mShopDatas == null )
		{
			return null;
		}
		Data data = mShopDatas.Find(x => x.mId == id);
		if( data != null )
		{
			return data.Clone();
		}
		return null;
	}

	/// <summary>
	/// ショップ一覧を取得
	/// </summary>
	public static List<Data> GetShopDatas( eCATEGORY category = eCATEGORY.UNKNOWN )
	{
		List<Data> ret_datas = new List<Data>();
		if( mShopDatas == null )
		{
			return ret_datas;
		}

		foreach( Data data in mShopDatas )
		{
			// UNKNOWN works as a wildcard that returns every entry; any other category returns
			// only the entries with exactly that category.
			if( (int)category == data.mCategory )
			{
				ret_datas.Add( data.Clone() );
			}
			else if( (int)category == (int)eCATEGORY.UNKNOWN )
			{
				ret_datas.Add( data.Clone() );
			}
		}

		return ret_datas;
	}

    public static bool IsHaveShopItemById(int id)
    {
        if (mShopDatas == null)
        {
            return false;
        }
        Data data = mShopDatas.Find(x => x.mId == id);
        if (data == null)
        {
            return false;
        }
        // USEFUL_ITEM is never reported as owned. OKAZU counts as owned once any contained item
        // reaches the lunch box limit, e.g. a limit of 3 with 3 held returns true. COOK_ITEM,
        // COOK_GRADEUP and REFORM check only the first content entry. Every other category gives
        // false.
        switch (data.mCategory)
        {
			case (int)DataShop.eCATEGORY.USEFUL_ITEM:
            return false;

            case (int)DataShop.eCATEGORY.OKAZU:
			foreach (DataShop.Data.ContentData content in data.mContentData)
            {
				UserItem.Data item = UserItem.GetItemDataById(content.mContentId);
                if (item == null)
                {
                    continue;
                }
                if (item.mNum >= GameCtrl.GetData().mLunchBoxLimitMax)
                {
                    return true;
                }
            }
            break;

			case (int)DataShop.eCATEGORY.COOK_ITEM:
			case (int)DataShop.eCATEGORY.COOK_GRADEUP:
			case (int)DataShop.eCATEGORY.REFORM:
			{
				if( data.mContentData.Count <= 0 )
                {
                    Debug.LogError( "商品が登録さてません ID = " + data.mId );
                    return false;
                }
				return UserItem.IsHave( data.mContentData[0].mContentId );
			}
        }
        return false;
    }

    public static bool IsBuyableShopData(DataShop.Data shop_data)
    {
        if (shop_data == null)
        {
            return false;
        }

		bool ret = false;
		// Open types outside the five cases, including UNKNOWN, leave ret false.
		switch( (eOPEN_TYPE)(shop_data.mOpen.mOpenType) )
		{
			case eOPEN_TYPE.DEFAULT_OPEN:
			ret = true;
			break;
			
			case eOPEN_TYPE.ACHIEVE_CLEAR:
			ret = UserAchieve.IsAchieveClear( shop_data.mOpen.mOpenId );
			break;
			
			case eOPEN_TYPE.ITEM_HAVE:
			ret = UserItem.IsHave( shop_data.mOpen.mOpenId );
			break;
			
			case eOPEN_TYPE.LEVEL_CLEAR:
			// The open id doubles as the required level: an open id of 10 accepts level 10 or
			// higher.
			ret = g2User.GetUserData().mLevel >= shop_data.mOpen.mOpenId;
			break;
			
			case eOPEN_TYPE.COOKWARE_HAVE:
			ret = UserCookware.IsHaveUserCookwareById(shop_data.mOpen.mOpenId);
			break;
		}
		return ret;
	}

	public static bool IsBuyableShopDataById(int id)
	{
		if( mShopDatas == null )
		{
			return false;
		}
		// An unknown id makes Find return null, which IsBuyableShopData turns into false.
		Data find_data = mShopDatas.Find(x => x.mId == id);
		return IsBuyableShopData(find_data);
	}

	/// <summary>
	/// 商品開放IDで商品を取得
	/// </summary>
	public static List<Data> GetShopDataByOpenId(eOPEN_TYPE open_type, int open_id)
    {
        List<Data> result_datas = new List<Data>();
        if (mShopDatas == null)
        {
            return result_datas;
        }
        foreach (Data data in mShopDatas)
        {
            if (data.mOpen == null)
            {
                continue;
            }
            if (data.mOpen.mOpenType != (int)open_type)
            {
                continue;
            }
            if (data.mOpen.mOpenId != open_id)
            {
                continue;
            }
            // Adds the stored entry itself, not a clone.
            result_datas.Add(data);
        }
        return result_datas;
    }

    /// <summary>
    /// アイテムIDで商品情報を取得
    /// </summary>
	public static Data GetShopDataByItemId( int item_id )
	{
		if( mShopDatas == null )
		{
			return new Data();
		}
		foreach( Data data in mShopDatas )
		{
			foreach( Data.ContentData content in data.mContentData )
			{
				// Only ITEM contents count; the first shop entry in list order that contains the
				// item is cloned and returned.
				if( content.mContentType != (int)UserItem.eTYPE.ITEM ) continue;
				if( content.mContentId != item_id ) continue;
				return data.Clone();
			}
		}
		return null;
	}

    /// <summary>
    /// アイテムIDで商品情報を取得
    /// </summary>
	public static List<Data> GetShopDatasByItemId( int item_id )
	{
		List<Data> datas = new List<Data>();
		if( mShopDatas == null )
		{
			return datas;
		}
		foreach( Data data in mShopDatas )
		{
			foreach( Data.ContentData content in data.mContentData )
			{
				if( content.mContentType != (int)UserItem.eTYPE.ITEM ) continue;
				if( content.mContentId != item_id ) continue;
				datas.Add(data);
				// Stops at the first matching content, so each shop entry is added only once, as
				// the stored object.
				break;
			}
		}
		return datas;
	}

	/// <summary>
	/// ショップデータを設定
	/// </summary>
	public static void SetShopData( List<Data> shop_datas )
	{
		if( shop_datas.Count < 0 )
		{
			mShopDatas = new List<Data>();
			return;
		}
		mShopDatas = shop_datas;

		foreach ( Data data in mShopDatas )
		{
			if (data.mOpen == null)
			{
				continue;
			}
			// Changes the stored Open objects in place, so passing the same entries in again wraps
			// each description a second time.
			data.mOpen.mOpenDesc = "[3F1D0CFF]" + data.mOpen.mOpenDesc + "[-]";
		}
	}
}
