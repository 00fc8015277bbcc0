/*
 * Holds trade entries in a static list set by SetTradeData and answers lookups by id or for the
 * whole list. GetTradeDataById and GetTradeDatas return shallow clones. A clone shares its
 * mContentData list with the stored entry, while its scalar fields can be changed freely.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 交換データ
/// </summary>
public class DataTrade
{
    /// <summary>
    /// 交換データ
    /// </summary>
    public class Data
    {
		public int mId = 0;
		public int mImageId = 0;
		public bool mIsUnique = false;
		public string mTitle = string.Empty;
		public List<ContentData> mContentData = new List<ContentData>();
		public int mPayContentType = 0;
		public int mPayContent = 0;
		public int mPayValue = 0;
		public int mPriority = 0;
		public int mFromDate = 0;
		public int mToDate = 0;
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

	private static List<Data> mTradeDatas = null;

	/// <summary>
	/// 交換データをIDで取得
	/// </summary>
	public static Data GetTradeDataById( int id )
	{
		if( mTradeDatas == null )
		{
			return null;
		}
		// When ids repeat, the first match in list order wins; null comes back when no entry has
		// the id.
		Data data = mTradeDatas.Find(x => x.mId == id);
		if( data != null )
		{
			return data.Clone();
		}
		return null;
	}

	/// <summary>
	/// 交換一覧を取得
	/// </summary>
	public static List<Data> GetTradeDatas()
	{
		// An empty list, not null, comes back when no data has been set.
		List<Data> ret_datas = new List<Data>();
		if( mTradeDatas == null )
		{
			return ret_datas;
		}

		foreach( Data data in mTradeDatas )
		{
			ret_datas.Add( data.Clone() );
		}

		return ret_datas;
	}

	/// <summary>
	/// すでに持っているかどうか判定
	/// </summary>
	public static bool IsHaveShopItemById(int id)
    {
        if (mTradeDatas == null)
        {
            return false;
        }
        Data data = mTradeDatas.Find(x => x.mId == id);
        if (data == null)
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// 商品を購入できるかチェック
    /// </summary>
    public static bool IsBuyableTradeData(DataTrade.Data trade_data)
    {
        if (trade_data == null)
        {
            return false;
        }

		bool ret = false;
		return ret;
	}
	/// <summary>
	/// 商品を購入できるかチェック
	/// ID指定
	/// </summary>
	public static bool IsBuyableTradeDataById(int id)
	{
		if( mTradeDatas == null )
		{
			return false;
		}
		
		// Looks up a clone by id; an unknown id passes null, which the check treats as not
		// buyable.
		Data find_data = GetTradeDataById(id);
		return IsBuyableTradeData( find_data );
	}

	/// <summary>
	/// 交換データを設定
	/// </summary>
	public static void SetTradeData( List<Data> trade_datas )
	{
		if( trade_datas.Count < 0 )
		{
			mTradeDatas = new List<Data>();
			return;
		}
		// The caller's list is stored by reference, so later changes the caller makes to it show
		// up in every lookup.
		mTradeDatas = trade_datas;
	}
}
