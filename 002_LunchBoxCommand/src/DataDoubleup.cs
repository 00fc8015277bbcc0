/*
 * Holds the double-up panel table as a static list and looks panels up by group id or by panel id;
 * both lookups return the stored instances themselves, so a caller's edits show up in every later
 * lookup.
 */
using System.Collections.Generic;

public class DataDoubleup
{
	#region 外部取得

	/// <summary>
	/// Returns every panel whose mDoubleupId matches, in stored order; an unset table or no match
	/// gives an empty list.
	/// </summary>
	public static List<Data> GetDoubleupDatasByDoubleupId(int doubleup_id)
	{
		if (mDoubleupDatas == null)
		{
			return new List<Data>();
		}

		return mDoubleupDatas.FindAll(
			delegate(Data data)
			{
				return (data.mDoubleupId == doubleup_id);
			}
		);
	}

	public static Data GetDoubleupDataByDoubleupPanelId(int doubleup_panel_id)
	{
		if (mDoubleupDatas == null)
		{
			return null;
		}

		return mDoubleupDatas.Find(
			delegate(Data data)
			{
				return (data.mId == doubleup_panel_id);
			}
		);
	}

	#endregion

	#region 設定

	public static void SetDoubleUpData(List<Data> doubleup_datas)
	{
		if (doubleup_datas.Count < 0)
		{
			mDoubleupDatas = new List<Data>();
			return;
		}

		mDoubleupDatas = doubleup_datas;
	}

	#endregion

	#region local

	public class Data
	{
		public int mId;
		public int mDoubleupId;

		public int mAngle;

		public int mIconId;

		public int mColorR;
		public int mColorG;
		public int mColorB;

		public int mGPRate;

		public Data Clone()
		{
			return this.MemberwiseClone() as Data;
		}
	}

	#endregion

	#region 変数

	private static List<Data> mDoubleupDatas = null;

	#endregion
}
