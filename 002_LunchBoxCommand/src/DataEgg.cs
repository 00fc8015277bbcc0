/*
 * Keeps the egg master table as a static list and hands out clones, so callers may edit results
 * without touching it; GetEggDatas can also hide eggs whose start date is still ahead of
 * GameCtrl's clock.
 */
using System.Collections.Generic;

public class DataEgg
{
	#region 外部取得

	/// <summary>
	/// A missing table or unknown id yields a default Data with mId 0 instead of null, so a null
	/// check cannot detect a miss.
	/// </summary>
	public static Data GetEggDataById(int id)
	{
		if (mEggDatas == null)
		{
			return new Data();
		}

		Data data = mEggDatas.Find(
			delegate(Data x)
			{
				return (x.mId == id);
			}
		);

		if(data != null)
		{
			return data.Clone();
		}

		return	new Data();
	}

	public static List<Data> GetEggDatas(bool check_enable_date = true)
	{
		List<Data> egg_list = new List<Data>();

		if(mEggDatas == null)
		{
			return egg_list;
		}

		foreach(Data data in mEggDatas)
		{
			// An egg with empty mStrFromDate has mFromDate of DateTime.MinValue and always passes
			// this check.
			if(check_enable_date == true && data.mFromDate > GameCtrl.GetNowDateTime())
			{
				continue;
			}

			egg_list.Add(data.Clone());
		}

		return egg_list;
	}

	#endregion

	#region 設定

	public static void SetEggData(List<Data> egg_datas)
	{
		// An empty list is ignored and the previous table kept; otherwise the list is copied, so
		// later changes to the caller's list do not reach the table.
		if(egg_datas.Count <= 0)
		{
			return;
		}

		mEggDatas = new List<Data>(egg_datas);
	}

	#endregion

	#region local

	public class Data
	{
		public string mName = string.Empty;
		public string mShortName = string.Empty;

		public int mId;

		public int mRarity;

		public int mCategory;

		public int mDictionaryId;

		public int mAnimeId;

		public int mOffsetX;
		public int mOffsetY;

		public string mStrFromDate = string.Empty;

		public bool mIsDish;

		public int mVoiceTableId;

		public int mUniqueVoiceId;
		public int mRareUniqueVoiceId;

		// ------------------------------------------ //

		public System.DateTime mFromDate
		{
			get
			{
				if (string.IsNullOrEmpty(mStrFromDate))
				{
					return System.DateTime.MinValue;
				}

				// Hyphens become slashes before parsing, and the string is parsed again on every
				// read.
				return GDUtillity.ExchangeStr2DateTime(mStrFromDate.Replace("-", "/"));
			}
		}

		public Data Clone()
		{
			return this.MemberwiseClone() as Data;
		}
	}

	public enum eSIZE
	{
		UNKOWN = 0,
		SMALL,
		MEDIUM,
		LARGE,
		HEIGHT_LONG,
		WIDTH_LONG,
	}

	#endregion

	#region 変数

	private static List<Data>	mEggDatas = null;

	#endregion
}
