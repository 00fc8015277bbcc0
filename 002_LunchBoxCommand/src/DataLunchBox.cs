/*
 * Keeps the lunch-box object table and one diagnostication record as statics, returning shallow
 * clones from each getter. Objects can be found by id or by the id in their Open data, and the
 * full-list getter returns null rather than an empty list while no table has been set.
 */
using System.Collections.Generic;

public class DataLunchBox
{
	#region 外部取得

	public static Data GetLunchBoxObjectById(int id)
	{
		if (mLunchBoxDatas == null)
		{
			return null;
		}

		foreach(Data data in mLunchBoxDatas)
		{
			if(data.mId == id)
			{
				return data.Clone();
			}
		}

		return	null;
	}

	/// <summary>
	/// Matches mOpen.mOpenId against id and returns a clone of the first hit.
	/// </summary>
	public static Data GetLunchBoxObjectByOpenId(int id, int open_type = (int)eOPEN_TYPE.HAVE_ITEM)
	{
		if (mLunchBoxDatas == null)
		{
			return null;
		}

		foreach(Data data in mLunchBoxDatas)
		{
			if(data.mOpen.mOpenId == id)
			{
				return data.Clone();
			}
		}

		return	null;
	}

	/// <summary>
	/// Callers must handle null here: an unset table gives null, while a set but empty table gives
	/// an empty list.
	/// </summary>
	public static List<Data> GetLunchBoxObjectDatas()
	{
		if(mLunchBoxDatas == null)
		{
			return null;
		}

		List<Data> data_list = new List<Data>();
		foreach(Data data in mLunchBoxDatas)
		{
			data_list.Add(data.Clone());
		}

		return	data_list;
	}

	#endregion

	#region 設定

	public static void SetLunchBoxObjectData(List<Data> lunchbox_datas)
	{
		if(lunchbox_datas.Count < 0)
		{
			mLunchBoxDatas	= new List<Data>();
			return;
		}
		
		// Stores the caller's list itself, not a copy.
		mLunchBoxDatas					= lunchbox_datas;
	}

	#endregion

	#region 解析

	private static DiagnosticationData mDiagnosticationData;

	public static DiagnosticationData GetDiagnosticationData()
	{
		if(mDiagnosticationData == null)
		{
			return null;
		}

		return mDiagnosticationData.Clone();
	}

	/// <summary>
	/// A null argument stores a fresh default record, so GetDiagnosticationData returns null only
	/// until the first call here.
	/// </summary>
	public static void SetDiagnosticationData(DiagnosticationData new_diagnostication)
	{
		if(new_diagnostication == null)
		{
			mDiagnosticationData	= new DiagnosticationData();
			return;
		}

		mDiagnosticationData		= new_diagnostication;
	}

	#endregion

	#region 列挙

	public enum eLUNCHBOX_CATEGORY
	{
		UNKNOW = 0,
		GUDETAMA,
		OKAZU,
		STAMP,
		LUNCHBOX_GUDETAMA,
		LUNCHBOX,
		SWEETS,
	}

	public enum eLUNCHBOX_TYPE
	{
		UNKNOW = 0,
		NORMAL,
		JOIN,
	}

	public enum eOPEN_TYPE
	{
		UNKNOW = 0,
		DEFAULT_OPEN,
		GUDETAMA_COOKING,
		HAVE_ITEM,
	}

	// 本データ
	public class Data
	{
		public int			mId;
		public int			mUnionId;

		public int			mType;
		public int			mCategory;

		public int			mDefScale;
		public int			mMinScale;
		public int			mMaxScale;

		public string		mName	= string.Empty;

		public SpData		mSpData;

		public int			mKind;

		public int			mCalorie;

		public int			mSlatContent;

		public Open			mOpen;

		/// <summary>
		/// MemberwiseClone copies references, so a clone shares its mSpData and mOpen objects with
		/// the stored entry.
		/// </summary>
		public Data Clone()
		{
			return this.MemberwiseClone() as Data;
		}

		public class SpData
		{
			public string mIconName		= string.Empty;
			public string mSpriteName1	= string.Empty;
			public string mSpriteName2	= string.Empty;
		}

		public class Open
		{
			public int	mOpenType;
			public int	mOpenId;
		}
	}



	public class DiagnosticationData
	{
		public int			mDiagnosticationId;

		public int			mDiagnosticationType;

		public int			mEggId;

		public int			mVoiceId;
		
		public DiagnosticationData Clone()
		{
			return this.MemberwiseClone() as DiagnosticationData;
		}
	}
	#endregion

	#region local

	private static List<Data> mLunchBoxDatas	= null;

	#endregion
}
