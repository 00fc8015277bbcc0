/*
 * Holds one hide-and-seek configuration of places, eggs and timing rows and draws eggs from it.
 * Whether a HIDE_AND_SEEK event is enabled per DataEvent.GetEnableDatas switches each place's
 * appearance percent and each egg's weight to their event values, and picks which timing row
 * applies. SetData stores an empty configuration for null so the queries keep working on empty
 * lists.
 */
using System.Collections.Generic;


public class DataHideSeek
{
	private static Data mData		= new Data();

	public static void SetData(Data data)
	{
		if(data == null)
		{
			mData	= new Data();
			return;
		}

		mData	= data;
	}

	#region	取得

	#region	場所

	// 場所リスト
	public static List<int> GetPlaceIds()
	{
		List<int> place_ids = new List<int>();

		foreach(DataPlace place in mData.mPlaceLists)
		{
			place_ids.Add(place.mPlaceId);
		}

		return place_ids;
	}

	#endregion

	#region	エッグ

	// エッグデータ取得
	public static DataEgg GetDataEgg(int place_id, int egg_id)
	{
		foreach(DataEgg egg in mData.mEggLists)
		{
			if(egg.mPlaceId != place_id)
			{
				continue;
			}

			if(egg.mEggId != egg_id)
			{
				continue;
			}

			return egg;
		}

		return null;
	}

	// エッグを抽選
	public static DataEgg LotteryEgg(int place_id)
	{
		// An unknown place yields no egg before any random draw is made.
		DataPlace place_data	= mData.mPlaceLists.Find(delegate (DataPlace dp) { return dp.mPlaceId ==  place_id; });

		if (place_data == null)
		{
			return null;
		}

		// 基本パーセンテージ
		int lot_percent			= place_data.mPercent;

		// イベント条件
		List<DataEvent.Data> event_datas_hideseek = DataEvent.GetEnableDatas(DataEvent.eEVENT_CATEGORY.HIDE_AND_SEEK);
		bool is_enableEvent = (event_datas_hideseek.Count == 0) ? false : true;

		// 抽選パーセンテージ確定
		if (is_enableEvent == true)
		{
			lot_percent			= place_data.mEventPercent;
		}

		// 出現率抽選
		if (!Common.RandPer(lot_percent))
        {
			return null;
        }

		// たまごリスト
		List<DataEgg> egg_datas	= mData.mEggLists.FindAll(delegate (DataEgg de) { return de.mPlaceId ==  place_id; });

		if (egg_datas.Count == 0)
		{
			return null;
		}

		// ウエイトの合計算出
		int weight_total	= 0;
		foreach(DataEgg egg in egg_datas)
		{
			if (is_enableEvent == true)
			{
				weight_total	+= egg.mEventWeight;
			}
			else
			{
				weight_total	+= egg.mWeight;
			}
		}

		// 抽選
		int rand	= Common.RandGet(weight_total);
		foreach(DataEgg egg in egg_datas)
		{
			int check_weight	= egg.mWeight;
			if (is_enableEvent == true)
			{
				check_weight	= egg.mEventWeight;
			}

			if (rand < check_weight)
			{
				return egg;
			}
			
			rand	-= check_weight;
		}

		return null;
	}

	#endregion

	#region	数値系

	// 有効な時間データ取得
	public static DataTime GetEnableTimeData()
	{
		// イベント条件
		List<DataEvent.Data> event_datas_hideseek = DataEvent.GetEnableDatas(DataEvent.eEVENT_CATEGORY.HIDE_AND_SEEK);

		// 結果
		DataTime data_time				= null;
		// The result is the first row whose mEventId names a currently enabled hide-and-seek
		// event; otherwise the last row with mEventId 0, or null when there is none.
		foreach (DataTime check_data_time in mData.mTimeLists)
		{
			// 解放条件が0ならチェックしない
			if (check_data_time.mEventId == 0)
			{
				data_time	= check_data_time;
				continue;
			}

			// イベント種類
			DataEvent.Data data_eData	= event_datas_hideseek.Find(delegate (DataEvent.Data de) { return (de.mId	== check_data_time.mEventId); });

			// お尻側のデータが無い(同じかそれより早いタイミング)
			if (data_eData != null)
			{
				data_time	= check_data_time;
				break;
			}
		}

		return data_time;
	}
	#endregion

	#endregion

	#region	local

	// 場所データ
	public class DataPlace
	{
		public int		mPlaceId;
		public int		mPercent;
		public int		mEventPercent;
	}

	// エッグデータ
	public class DataEgg
	{
		public int		mId;
		public int		mPlaceId;
		public int		mEggId;
		public string	mName		= string.Empty;
		public bool		mIsMove;
		public int		mAtlasId;
		public int		mAppearanceSec;
		public int		mWeight;
		public int		mEventWeight;
	}

	// 数値データ
	public class DataTime
	{
		public int		mId;
		public int		mEventId;
		public int		mAppearInterval;
		public int		mDefaultPercent;
		public int		mMaxPercent;
		public int		mIncreacePercent;
		public int		mIncreaceTime;
		public int		mLotInterval;
	}


	// 本データ
	public class Data
	{
		public List<DataPlace>		mPlaceLists		= new List<DataPlace>();
		public List<DataEgg>		mEggLists		= new List<DataEgg>();
		public List<DataTime>		mTimeLists		= new List<DataTime>();
	}

	#endregion
}
