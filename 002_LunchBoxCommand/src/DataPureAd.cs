/*
 * Holds ad slot data in static fields: banner entries as a list and a single interstitial entry,
 * each replaced wholesale by its setter and read back by the getters. It also keeps a static
 * request counter that changes only through AddPureAdReqCount. The getters hand out the stored
 * objects themselves, not copies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// PUREAD枠データ
/// </summary>
public class DataPureAd
{
	/// <summary>
	/// PUREADタイプ
	/// </summary>
	public enum eAD_TYPE
	{
		UNNOWN,

		BANNER,			//バナー(ホーム画面のバナーに表示される)
		INTERSTITIAL,	//インタースティシャル(ホーム画面,広告停止申請に表示される)
	}

	/// <summary>
	/// PUREADデータ
	/// </summary>
	public class Data
	{
		public int mId = 0;
		public int mAdId = 0;
		/// <summary>
		/// Compared against the eAD_TYPE values; GetBannerPureAdDatas keeps only the entries equal
		/// to BANNER.
		/// </summary>
		public int mAdType = 0;
        public string mTitle = string.Empty;
		public string mAbName = string.Empty;
		public string mAtlasName = string.Empty;
		public int mSizeWidth = 0;
		public int mSizeHeight = 0;
		public string mUrl = string.Empty;
		public string mStrFromDate = string.Empty;
		public string mStrToDate = string.Empty;
        /// <summary>
        /// Recomputed on each read: dashes become slashes before GDUtillity.ExchangeStr2DateTime
        /// parses the text, and an empty or null string yields DateTime.MinValue without parsing.
        /// </summary>
        public DateTime mFromDate
        {
            get
            {
                if (string.IsNullOrEmpty(mStrFromDate))
                {
                    return DateTime.MinValue;
                }
                return GDUtillity.ExchangeStr2DateTime(mStrFromDate.Replace("-", "/"));
            }
        }
        public DateTime mToDate
		{
			get
            {
                if (string.IsNullOrEmpty(mStrToDate))
                {
                    return DateTime.MinValue;
                }
                return GDUtillity.ExchangeStr2DateTime(mStrToDate.Replace("-", "/"));
            }
        }

		/// <summary>
		/// データを複製
		/// </summary>
		public Data Clone()
		{
			// MemberwiseClone copies fields shallowly; every field here is a value type or an
			// immutable string, so the copy does not change with the original.
			return (Data)MemberwiseClone();
		}
	}

    private static List<Data> mPureAdBannerDatas = null;	//バナー
	private static Data mPureAdInterStitialDatas = null;	//インタースティシャル

	//フィールドで使用するリクエスト回数
	private static int mPureAdReqCount = 0;

	/// <summary>
	/// リクエスト回数の取得
	/// </summary>
	public static int GetPureAdReqCount()
	{
		return mPureAdReqCount;
	}

	/// <summary>
	/// リクエスト回数を加算
	/// </summary>
	public static void AddPureAdReqCount( int add_count = 1 )
	{
		// The default step is one; a negative argument lowers the count.
		mPureAdReqCount += add_count;
	}

	/// <summary>
	/// バナーのデータを取得
	/// </summary>
    public static List<Data> GetBannerPureAdDatas()
	{
		// A fresh list comes back even when nothing is set, so callers can iterate without a null
		// check; the entries inside are the stored objects.
		List<Data> ret_data = new List<Data>();
		
		if( mPureAdBannerDatas == null )
		{
			return ret_data;
		}
		
		foreach( Data data in mPureAdBannerDatas )
		{
			// Entries of any other type stay in the stored list but are left out of the result.
			if( data.mAdType != (int)eAD_TYPE.BANNER ) continue;
			
			ret_data.Add( data );
		}
		return ret_data;
	}

	/// <summary>
	/// インタースティシャルのデータを取得
	/// </summary>
	public static Data GetInterStitialPureAdData()
	{
		if( mPureAdInterStitialDatas == null )
		{
			return null;
		}
		return mPureAdInterStitialDatas;
	}
	
	/// <summary>
	/// バナーのデータを設定
	/// </summary>
    public static void SetBannerPureAdData(List<Data> pure_ad_datas)
	{
		if(pure_ad_datas.Count < 0)
		{
            mPureAdBannerDatas = new List<Data>();
			return;
		}
		mPureAdBannerDatas = pure_ad_datas;
	}

	/// <summary>
	/// インタースティシャルのデータを設定
	/// </summary>
	public static void SetPureAdInterStitialData(Data pure_ad_data)
	{
		// Clearing first means that a null argument leaves no interstitial set.
		mPureAdInterStitialDatas = null;
		
		if( pure_ad_data == null )
		{
			return;
		}
		mPureAdInterStitialDatas = pure_ad_data;
	}
}
