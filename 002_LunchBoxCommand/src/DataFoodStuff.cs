/*
 * Maps eggs to foodstuff ids through a static link table; SetData replaces it unless given null,
 * and GetFoodStuffsByEggId collects every matching mFoodStuffId in stored order, repeats included.
 */
using System.Collections.Generic;

public class DataFoodStuff
{
	#region 設定

	public static void SetData(List<Data> data_lists)
	{
		if (data_lists == null)
		{
			return;
		}
		
		mDataLists = data_lists;
	}

	#endregion

	#region	外部取得

	public static List<int> GetFoodStuffsByEggId(int egg_id)
	{
		List<int> food_stuff_ids = new List<int>();

		foreach(Data data in mDataLists)
		{
			if(data.mEggId == egg_id)
			{
				food_stuff_ids.Add(data.mFoodStuffId);
			}
		}

		return food_stuff_ids;
	}

	#endregion

	#region	local

	public class Data
	{
		public int						mId;
		public int						mEggId;
		public int						mFoodStuffId;
	}

	#endregion

	#region	local data

	private static List<Data>			mDataLists		= new List<Data>();

	#endregion
}
