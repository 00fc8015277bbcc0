using System.Collections.Generic;

/// <summary>
/// ユーザー別の所持アイテム（サーバーの返信から保持する）
/// </summary>
public class UserItem
{
	/// <summary>
	/// 内容の種類（ショップ等のmContentTypeの値、UserPresent.eCONTENT_TYPEと同じ値）
	/// </summary>
	public enum eTYPE
	{
		ITEM = UserPresent.eCONTENT_TYPE.ITEM,	// アイテム
	}

	/// <summary>
	/// 内容
	/// </summary>
	public class Data
	{
		public int mItemId;		// アイテムID
		public int mNum;		// 所持数
	}

	/// <summary>
	/// アイテムユーザーデータ
	/// </summary>
	private static List<Data> mUserItems = new List<Data>();

	#region Public interface

	/// <summary>
	/// IDからアイテムユーザーデータの取得
	/// </summary>
	/// <param name="item_id">アイテムID</param>
	/// <returns>アイテムユーザーデータ、無ければnull</returns>
	public static Data GetItemDataById(int item_id)
	{
		return mUserItems.Find(x => x.mItemId == item_id);
	}

	/// <summary>
	/// カテゴリーのアイテムユーザーデータの取得
	/// </summary>
	/// <param name="item_category">アイテムカテゴリー</param>
	/// <returns>アイテムユーザーデータ</returns>
	public static List<Data> GetItemDatas(DataItem.eITEM_CATEGORY item_category)
	{
		return mUserItems.FindAll(x =>
		{
			DataItem.Data item = DataItem.GetItemDataById(x.mItemId);
			return (item != null && item.mCategory == (int)item_category);
		});
	}

	/// <summary>
	/// アイテムの所持数
	/// </summary>
	/// <param name="item_id">アイテムID</param>
	/// <returns>所持数、無ければ0</returns>
	public static int GetItemHaveCountById(int item_id)
	{
		Data data = GetItemDataById(item_id);
		if (data == null) { return 0; }

		return data.mNum;
	}

	/// <summary>
	/// アイテムを持っているか
	/// </summary>
	/// <param name="item_id">アイテムID</param>
	/// <returns>true:1つ以上持っている</returns>
	public static bool IsHave(int item_id)
	{
		return (GetItemHaveCountById(item_id) > 0);
	}

	/// <summary>
	/// アイテムユーザーデータをセット（全データを置き換える）
	/// </summary>
	/// <param name="user_items">受取全データ</param>
	public static void SetItemData(List<Data> user_items)
	{
		mUserItems = new List<Data>(user_items);
	}

	#endregion
}
