/*
 * Holds notice entries as a static list; reads return clones, while SetRecieveInfoPresent flags
 * the stored entry itself so later reads show it as received. InitInformationDatas empties the
 * list.
 */
using System.Collections.Generic;

public class DataInformation
{
	#region 作成

	public static void InitInformationDatas()
	{
		mInfoDatas = new List<Data>();
	}

	#endregion

	#region 外部取得

	public static List<Data> GetInformationDatas()
	{
		if (mInfoDatas == null || mInfoDatas.Count <= 0)
		{
			return new List<Data>();
		}

		List<Data> data_list = new List<Data>();
		
		foreach (Data data in mInfoDatas)
		{
			data_list.Add(data.Clone());
		}
		
		return	data_list;
	}

	#endregion

	#region 設定

	/// <summary>
	/// Returns false when the table is unset or no entry has this id; only the first matching entry
	/// is flagged.
	/// </summary>
	public static bool SetRecieveInfoPresent(int id)
	{
		if (mInfoDatas == null)
		{
			return false;
		}

		Data data = mInfoDatas.Find(
			delegate(Data x)
			{
				return (x.mId == id);
			}
		);

		if (data == null)
		{
			return false;
		}

		data.mIsReceived = true;

		return true;
	}

	// nowで使われていない
	public static void SetInfoData(List<Data> info_datas)
	{
		if (info_datas.Count <= 0)
		{
			mInfoDatas = new List<Data>();
			return;
		}

		// The list is copied but the entries are not, so the description rewrite below edits the
		// caller's objects too; each call wraps the text in the fixed markup again.
		mInfoDatas	= new List<Data>(info_datas);

		foreach (Data data in mInfoDatas)
		{
			data.mDescription = "[3F1D0CFF]" + data.mDescription + "[-]";
		}
	}

	#endregion

	#region

	public enum eCATEGORY
	{
		UNKNOWN			= 0,
		NEWS			= 1,
		EVENT			= 2,
		VERSION_UP		= 3,
		MAINTENANCE		= 4,
		OBSTACLE		= 5,
	}

	public class Data
	{
		public int mId;
		public int mCategory;
		public int mFromDate;
		public int mToDate;
		public int mPresentId;
		public bool mIsReceived;

		public string mTitle		= string.Empty;
		public string mDate			= string.Empty;
		public string mDescription	= string.Empty;

		public Data Clone()
		{
			return this.MemberwiseClone() as Data;
		}
	}

	#endregion

	#region	変数

	private static List<Data> mInfoDatas = null;

	#endregion
}
