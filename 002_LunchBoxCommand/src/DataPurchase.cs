/*
 * Holds purchase products as a static list stored by reference, with descriptions wrapped in fixed
 * markup when set; GetPurchaseDatas hands out shallow clones, or an empty list while unset.
 */
using System.Collections.Generic;

public class DataPurchase
{
	#region 外部取得

	public static List<Data> GetPurchaseDatas()
	{
		List<Data> data_list = new List<Data>();

		if (mPurchaseDatas == null)
		{
			return data_list;
		}
		
		foreach (Data data in mPurchaseDatas)
		{
			data_list.Add(data.Clone());
		}
		
		return	data_list;
	}

	#endregion

	#region 設定

	// nowで使われていない
	public static void SetPurchaseData(List<Data> purchase_datas)
	{
		if (purchase_datas.Count < 0)
		{
			mPurchaseDatas = new List<Data>();
			return;
		}

		mPurchaseDatas		= purchase_datas;
		
		// The caller's own objects are edited here, and every call wraps the text again.
		foreach (Data data in mPurchaseDatas)
		{
			data.mDescription = "[3F1D0CFF]" + data.mDescription + "[-]";
		}
	}

	#endregion

	#region local

	public class Data
	{
		public int mId;
		public int mPrice;
		public int mJewelNum;
		public int mBonusJewelNum;
		public int mFirstBonusJewelNum;

		public string mName			= string.Empty;
		public string mProductId	= string.Empty;
		public string mDescription	= string.Empty;

		public Data Clone()
		{
			return this.MemberwiseClone() as Data;
		}
	}

	#endregion

	#region 変数

	private static List<Data> mPurchaseDatas	= null;

	#endregion
}
