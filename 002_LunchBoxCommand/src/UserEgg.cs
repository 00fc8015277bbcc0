using System.Collections.Generic;

/// <summary>
/// ユーザー別のたまご（化物）状態（サーバーの返信から保持する）
/// </summary>
public class UserEgg
{
	/// <summary>
	/// 内容
	/// </summary>
	public class Data
	{
		public int mEggId;					// たまごID
		public int mMakeCount;				// 作った数
		public int mTapCount;				// タップ回数
		public int mHideSeekDiscover;		// かくれんぼで見つけた数
		public bool mIsUniqueVoice;			// 限定台詞を聞いたか
		public bool mIsRareUniqueVoice;		// レア限定台詞を聞いたか
	}

	/// <summary>
	/// たまごユーザーデータ
	/// </summary>
	private static List<Data> mUserEggs = new List<Data>();

	#region Public interface

	/// <summary>
	/// たまごユーザーデータの取得
	/// </summary>
	/// <returns>たまごユーザーデータ</returns>
	public static List<Data> GetEggData()
	{
		return mUserEggs;
	}

	/// <summary>
	/// IDからたまごユーザーデータの取得
	/// </summary>
	/// <param name="egg_id">たまごID</param>
	/// <returns>たまごユーザーデータ、無ければnull</returns>
	public static Data GetEggDataById(int egg_id)
	{
		return mUserEggs.Find(x => x.mEggId == egg_id);
	}

	/// <summary>
	/// たまごを持っているか
	/// </summary>
	/// <param name="egg_id">たまごID</param>
	/// <returns>true:持っている</returns>
	public static bool IsHaveEggById(int egg_id)
	{
		return (GetEggDataById(egg_id) != null);
	}

	/// <summary>
	/// たまごを作った数
	/// </summary>
	/// <param name="egg_id">たまごID</param>
	/// <returns>作った数、無ければ0</returns>
	public static int GetMadeCount(int egg_id)
	{
		Data data = GetEggDataById(egg_id);
		if (data == null) { return 0; }

		return data.mMakeCount;
	}

	/// <summary>
	/// レシピで作ったたまごの総数
	/// </summary>
	/// <param name="recipe_id">レシピID</param>
	/// <returns>レシピのたまごを作った数の合計</returns>
	public static int GetMakeCountByRecipeId(int recipe_id)
	{
		int count = 0;
		List<DataRecipeEgg.Data> recipe_eggs = DataRecipeEgg.GetRecipeEggDataByRecipeId(recipe_id);
		if (recipe_eggs == null) { return count; }

		foreach (DataRecipeEgg.Data recipe_egg in recipe_eggs)
		{
			count += GetMadeCount(recipe_egg.mEggId);
		}
		return count;
	}

	/// <summary>
	/// 持っているたまごIDのJson（サーバー送信用）
	/// </summary>
	/// <returns>たまごIDの配列のJson</returns>
	public static string GetEggIdsInJson()
	{
		List<int> egg_ids = new List<int>();
		foreach (Data data in mUserEggs)
		{
			egg_ids.Add(data.mEggId);
		}
		return MiniJsonWrapper.ToJson(egg_ids);
	}

	/// <summary>
	/// たまごユーザーデータをセット（全データを置き換える）
	/// </summary>
	/// <param name="user_eggs">受取全データ</param>
	public static void SetEggData(List<Data> user_eggs)
	{
		mUserEggs = new List<Data>(user_eggs);
	}

	/// <summary>
	/// たまごユーザーデータをセット（同じIDのデータを置き換える）
	/// </summary>
	/// <param name="user_egg">受取たまご</param>
	public static void SetEggData(Data user_egg)
	{
		int index = mUserEggs.FindIndex(x => x.mEggId == user_egg.mEggId);
		if (index < 0)
		{
			mUserEggs.Add(user_egg);
		}
		else
		{
			mUserEggs[index] = user_egg;
		}
	}

	#endregion
}
