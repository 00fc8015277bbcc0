using System.Collections.Generic;

/// <summary>
/// ユーザー別の所持ジュエル（サーバーの返信から保持する）
/// </summary>
public class UserJewel
{
	/// <summary>
	/// 内容
	/// </summary>
	public class Data
	{
	}

	/// <summary>
	/// ジュエルユーザーデータ
	/// </summary>
	private static List<Data> mUserJewels = new List<Data>();

	#region Public interface

	/// <summary>
	/// ジュエルユーザーデータをセット（全データを置き換える）
	/// </summary>
	/// <param name="user_jewels">受取全データ</param>
	public static void SetUserJewel(List<Data> user_jewels)
	{
		mUserJewels = new List<Data>(user_jewels);
	}

	#endregion
}
