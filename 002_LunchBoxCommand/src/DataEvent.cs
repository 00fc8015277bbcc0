/*
 * Turns server event rows into typed Data records with parsed dates, stores them in a static list
 * beside the hour tables, and answers which events apply now using GameCtrl's clock. Two windows
 * exist: notice-to-reward, used by IsWithinPeriod and the GetEnable* queries, and from-to, used by
 * IsWithinHoldingPeriod and CheckEvenetEnable. CheckEnableEventById also applies weekday and
 * hour-table rules through CheckEvenetEnable, which reads the tables stored by the same
 * SetEventData call.
 */
using System;
using System.Collections.Generic;

public class DataEvent
{
	#region event tabel

	public enum eEVENT_CATEGORY
	{
		UNKNOWN					= 0,
		GENERAL					= 1,	// 汎用　文言変えるだけイベント
		DAY_EVENT				= 2,	// 曜日イベント
		PRIOR_REGISTRATION		= 5,	// 事前登録イベント
		PRIOR_INVITATION		= 6,	// 事前招待イベント
		SERIAL_CODE_PUBLIC		= 8,	// シリアルコード公開イベント
		MAKEOVER				= 11,	// リデザインイベント
		TITLE_DECORATION		= 13,	// 称号装飾イベント
		LIMITED_RECIPES			= 14,	// 期間限定レシピ解放イベント
		TAP_GP					= 15,	// タップでGP加算イベント  
		SOY_SAUCE_GP			= 16,	// ショウユでGP加算イベント  
		VOICE_GP				= 17,	// 声でGP加算イベント   
		SMOKE_SOY_SAUCE_GP		= 18,	// 期間限定ショウユ変化イベント   
		COOKING_PARTY			= 20,	// かくし芸イベント
		ROOM_AD_MOVIE			= 21,	// ゲタマルーム広告再生イベント  
		NOTIFY_EVENT			= 24,	// 今実装してる分からイベントの中で送信アラート
		COLLABO					= 31,	// PSコラボイベント
		HIDE_AND_SEEK			= 32,	// かくれんぼイベント      
		PORORI_EVENT			= 33,	// ころりんイベント
		INCREASE_GOLD_EGG		= 34,	// 金卵出現率UPイベント
		EXTERNAL_COLLABO		= 35,	// 外部コラボイベント
	}

	/// <summary>
	/// Numbering is System.DayOfWeek plus one, matching the value computed in CheckEvenetEnable.
	/// </summary>
	public enum eDAY_OF_WEEK
	{
		UNKNOWN		= 0,
		SUNDAY		= 1,
		MONDAY		= 2,
		TUESDAY		= 3,
		WEDNESDAY	= 4,
		THURSDAY	= 5,
		FRIDAY		= 6,
		SATURDAY	= 7,
	}

	public class Data
	{
		public int									mId;
		public eEVENT_CATEGORY						mCategory;
		public string								mTitle			= string.Empty;

		public int									mUnionInt;
		public int									mUnionParam1;
		public int									mUnionParam2;

		public DateTime								mNoticeDate		= DateTime.MinValue;
		public DateTime								mFromDate		= DateTime.MinValue;
		public DateTime								mToDate			= DateTime.MinValue;
		public DateTime								mRewardDate		= DateTime.MinValue;

		public int									mDayOfWeek;
		public int									mTimeTableType;

		/// <summary>
		/// Missing dates get defaults: from becomes DateTime.MinValue, to becomes
		/// DateTime.MaxValue, notice falls back to the from date and reward to the to date, so with
		/// only from and to given the notice-to-reward window equals the holding window.
		/// </summary>
		public Data(int id, string title, eEVENT_CATEGORY category, int union_int, int union_param1, int union_param2,
					string notice_date, string from_date, string to_date, string reward_date,
					int day_of_week, int time_table_type)
		{
			this.mId							= id;
			this.mTitle							= title;

			this.mCategory						= category;
			this.mUnionInt						= union_int;
			this.mUnionParam1					= union_param1;
			this.mUnionParam2					= union_param2;

			this.mFromDate						= DateTime.MinValue;
			if (!string.IsNullOrEmpty(from_date))
			{
				// Hyphens are replaced with slashes before GDUtillity parses the string.
				this.mFromDate					= GDUtillity.ExchangeStr2DateTime(from_date.Replace("-", "/"));
			}

			this.mToDate						= DateTime.MaxValue;
			if (!string.IsNullOrEmpty(to_date))
			{
				this.mToDate					= GDUtillity.ExchangeStr2DateTime(to_date.Replace("-", "/"));
			}

			this.mNoticeDate					= this.mFromDate;
			if (!string.IsNullOrEmpty(notice_date))
			{
				this.mNoticeDate				= GDUtillity.ExchangeStr2DateTime(notice_date.Replace("-", "/"));
			}

			this.mRewardDate					= this.mToDate;
			if (!string.IsNullOrEmpty(reward_date))
			{
				this.mRewardDate				= GDUtillity.ExchangeStr2DateTime(reward_date.Replace("-", "/"));
			}

			this.mDayOfWeek						= day_of_week;
			this.mTimeTableType					= time_table_type;
		}

		public Data Clone()
		{
			return this.MemberwiseClone() as Data;
		}
	}

	/// <summary>
	/// Raw event row with every value as a string; numeric fields default to "0" so int.Parse in
	/// SetEventData succeeds on a field that was not filled.
	/// </summary>
	public class ReceiveData
	{
		public	string	id						= "0";
		public	string	title					= string.Empty;
		public	string	category				= "0";
		public	string	union_int				= "0";
		public	string	union_param1			= "0";
		public	string	union_param2			= "0";
		public	string	description			= string.Empty;
		public	string	notice_date				= string.Empty;
		public	string	from_date				= string.Empty;
		public	string	to_date					= string.Empty;
		public	string	reward_date				= string.Empty;
		public	string	day_of_week				= "0";
		public	string	time_table_type			= "0";
	}


	#endregion

	#region	local data

	/// <summary>
	/// Hour table referenced by Data.mTimeTableType; mHourList holds the DateTime.Hour values (0 to
	/// 23) in which the event counts as enabled.
	/// </summary>
	public class TimeTableData
	{
		public int						mId;
		public List<int>				mHourList;
	}

	private static List<Data>			mEventDatas		= new List<Data>();
	private static List<TimeTableData>	mTimeTableData	= new List<TimeTableData>();

	#endregion

	#region	作成

	/// <summary>
	/// The event list is always rebuilt, so a null recieve_datas leaves no events, while a null
	/// time_table_datas keeps the previous tables. int.Parse throws on a non-numeric field, leaving
	/// only the rows before it in the list.
	/// </summary>
	public static void SetEventData(List<ReceiveData> recieve_datas, List<TimeTableData> time_table_datas)
	{
		mEventDatas = new List<Data>();

		if (recieve_datas != null)
		{
			mEventDatas.Clear();

			foreach (ReceiveData recieve_data in recieve_datas)
			{
				Data new_data = new Data(
					int.Parse(recieve_data.id),
					recieve_data.title,
					(eEVENT_CATEGORY)int.Parse(recieve_data.category),
					int.Parse(recieve_data.union_int),
					int.Parse(recieve_data.union_param1),
					int.Parse(recieve_data.union_param2),
					recieve_data.notice_date,
					recieve_data.from_date,
					recieve_data.to_date,
					recieve_data.reward_date,
					int.Parse(recieve_data.day_of_week),
					int.Parse(recieve_data.time_table_type));
				mEventDatas.Add(new_data);
			}
		}

		if(time_table_datas != null)
		{
			mTimeTableData = time_table_datas;
		}
	}

	static private bool CheckEvenetEnable(Data data)
	{
		// 曜日指定チェック
		if (data.mDayOfWeek > 0)
		{
			int now_day_of_week = (int)GameCtrl.GetNowDateTime().DayOfWeek + 1;
			
			// The weekday is matched as a digit inside mDayOfWeek's decimal text, so one value can
			// list several days: 17 passes on Sunday (now 1) and Saturday (now 7) and fails on
			// Monday (now 2).
			if(data.mDayOfWeek.ToString().Contains(now_day_of_week.ToString()) == false)
			{
				return false;
			}
		}

		// 時刻テーブル
		if (data.mTimeTableType > 0)
		{
			// テーブル取得
			TimeTableData time_table_data = mTimeTableData.Find(
			delegate(TimeTableData x)
			{
				return (x.mId == data.mTimeTableType);

			});
			// An event pointing at a table id that was not supplied is treated as disabled.
			if (time_table_data == null)
			{
				return false;
			}

			// 時刻が入っているか
			int now_time = GameCtrl.GetNowDateTime().Hour;

			if(time_table_data.mHourList.Contains(now_time) == false)
			{
				return false;
			}
		}

		// 期間検査
		if (data.mFromDate >= GameCtrl.GetNowDateTime())
		{
			return false;
		}

		if (data.mToDate <= GameCtrl.GetNowDateTime())
		{
			return false;
		}

		return true;
	}

	#endregion

	#region	外部取得

	/// <summary>
	/// Returns a clone of the first row with this id; id 0 is treated as no event.
	/// </summary>
	public static Data GetEventById(int id)
	{
		if (id == 0)
		{
			return null;
		}

		if (mEventDatas.Count == 0)
		{
			return null;
		}

		foreach(Data data in mEventDatas)
		{
			if(data.mId != id)
			{
				continue;
			}

			return data.Clone();
		}

		return null;
	}

	public static bool CheckEnableEventById(int id)
	{
		if (id == 0)
		{
			return false;
		}

		if (mEventDatas.Count == 0)
		{
			return false;
		}

		// Rows sharing an id are each checked, so the id counts as enabled if any one of them
		// passes.
		foreach(Data data in mEventDatas)
		{
			if(data.mId != id)
			{
				continue;
			}

			// 詳細チェック
			if (CheckEvenetEnable(data) == false)
			{
				continue;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// UNKNOWN means no category filter; stored instances are returned without cloning, so edits
	/// reach the table.
	/// </summary>
	public static List<Data> GetDatas(eEVENT_CATEGORY category = eEVENT_CATEGORY.UNKNOWN)
	{
		List<Data> event_datas = new List<Data>();
		mEventDatas.ForEach((Data event_data) =>
		{
			if (category != eEVENT_CATEGORY.UNKNOWN)		// 指定タイプのみ
			{
				if (event_data.mCategory != category)
				{
					return;
				}
			}

			event_datas.Add(event_data);
		});

		return event_datas;
	}

	/// <summary>
	/// Filters by the notice-to-reward window only; weekday and hour tables are not applied here.
	/// </summary>
	public static List<Data> GetEnableDatas(eEVENT_CATEGORY category = eEVENT_CATEGORY.UNKNOWN)
	{
		List<Data> event_datas = new List<Data>();
		mEventDatas.ForEach((Data event_data) =>
		{
			if (category != eEVENT_CATEGORY.UNKNOWN)		// 指定タイプのみ
			{
				if (event_data.mCategory != category)
				{
					return;
				}
			}
			
			// 期限切れの場合も除外
			if (IsWithinPeriod(event_data) == false)
			{
				return;
			}

			event_datas.Add(event_data);
		});

		return event_datas;
	}

	public static List<Data> GetEnableDatas(eEVENT_CATEGORY [] categorys)
	{
		List<Data> event_datas = new List<Data>();

		// Results are concatenated in the order of categorys, so a category listed twice yields
		// its events twice.
		foreach(eEVENT_CATEGORY category in categorys)
		{
			event_datas.AddRange(GetEnableDatas(category));
		}

		return event_datas;
	}

	public static Data GetEnableData(eEVENT_CATEGORY category = eEVENT_CATEGORY.UNKNOWN)
	{
		foreach (Data event_data in mEventDatas)
		{
			if (category != eEVENT_CATEGORY.UNKNOWN)		// 指定タイプのみ
			{
				if (event_data.mCategory != category)
				{
					continue;
				}
			}

			// 期限切れの場合も除外
			if (IsWithinPeriod(event_data) == false)
			{
				continue;
			}

			return event_data;
		}

		return null;
	}

	public static Data GetEnableData(eEVENT_CATEGORY [] categorys)
	{
		Data data = null;

		// Categories are tried in array order and the first one with an enabled event wins; null
		// when none has one.
		foreach(eEVENT_CATEGORY catoegory in categorys)
		{
			data = GetEnableData(catoegory);

			if(data != null)
			{
				break;
			}
		}


		return data;
	}

	public static bool IsWithinPeriod(Data event_data)
	{
		if (event_data == null)
		{
			return false;
		}

		DateTime now_time = GameCtrl.GetNowDateTime();
		// Inclusive on both ends, from mNoticeDate through mRewardDate.
		if (event_data.mNoticeDate <= now_time &&
			now_time <= event_data.mRewardDate)
		{
			return true;
		}

		return false;
	}

	public static bool IsWithinHoldingPeriod(Data event_data)
	{
		if (event_data == null)
		{
			return false;
		}

		DateTime now_time = GameCtrl.GetNowDateTime();
		// Inclusive on both ends, unlike CheckEvenetEnable, which excludes the exact from and to
		// instants.
		if (event_data.mFromDate <= now_time &&
			now_time <= event_data.mToDate)
		{
			return true;
		}

		return false;
	}



	#endregion
}
