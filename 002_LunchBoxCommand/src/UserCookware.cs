using System.Collections.Generic;

/// <summary>
/// ユーザー別の調理器具状態（サーバーの返信から保持する）
/// </summary>
public class UserCookware
{
	/// <summary>
	/// 調理器具の状態（Data.mStatus）
	/// </summary>
	public enum eCOOKWARE_STATE
	{
		COOK_WAIT					= 1,	// 調理待ち（レシピ選択）
		COOKING						= 2,	// 調理中
		COOKING_FINISH				= 3,	// 調理完了（GP獲得）
		COOKING_RESULT				= 4,	// 調理結果（ずかん）
		ROULETTE_DOUBLE_UP			= 5,	// ダブルアップ
		COOKED_RETEY				= 6,	// 失敗後、金卵でリトライ
		ROULETTE_DOUBLE_UP_FREE		= 7,	// サーバーが決めた無料ダブルアップ
		COOKED_RETEY_MOVIE			= 8,	// 失敗後、動画広告でリトライ
	}

	/// <summary>
	/// ルーレットから見た調理器具の状態（Data.mStatusの値、eCOOKWARE_STATEと同じ値）
	/// </summary>
	public enum eDEVICE_STATE
	{
		COOKING_REMAKE_FAILURE		= eCOOKWARE_STATE.COOKED_RETEY,			// 失敗、金卵で作り直し
		COOKING_AD_RETRY_FAILURE	= eCOOKWARE_STATE.COOKED_RETEY_MOVIE,	// 失敗、動画広告でリトライ
	}

	/// <summary>
	/// 内容
	/// </summary>
	public class Data
	{
		/// <summary>
		/// 調理結果
		/// </summary>
		public class CookData
		{
			public int mResult;			// ルーレット結果（1:成功）
			public int mCreateEggId;	// できたたまご（レシピたまごID）
			public int mContentType;	// 獲得物の種類（UserPresent.eCONTENT_TYPE、0:なし）
			public int mContentId;		// 獲得物のID
			public int mContentNum;		// 獲得数
		}

		public int mCookwareId;			// 調理器具ID
		public int mGrade;				// 調理器具のグレード
		public int mStatus;				// 状態（eCOOKWARE_STATE）
		public int mRecipeId;			// 調理中のレシピID
		public int mEggId;				// 調理中のたまごID
		public int mFinishTime;			// 調理完了時刻（UNIX秒）
		public int mDoubleupId;			// ダブルアップID
		public int mDoubleupPanelId;	// ダブルアップで止まったパネルID
		public CookData mCookData = new CookData();
	}

	/// <summary>
	/// 調理器具ユーザーデータ
	/// </summary>
	private static List<Data> mUserCookwares = new List<Data>();

	#region Public interface

	/// <summary>
	/// 調理器具ユーザーデータの取得
	/// </summary>
	/// <returns>調理器具ユーザーデータ</returns>
	public static List<Data> GetUserCookWareDatas()
	{
		return mUserCookwares;
	}

	/// <summary>
	/// IDから調理器具ユーザーデータの取得
	/// </summary>
	/// <param name="cookware_id">調理器具ID</param>
	/// <returns>調理器具ユーザーデータ、無ければnull</returns>
	public static Data GetUserCookWareDataById(int cookware_id)
	{
		return mUserCookwares.Find(x => x.mCookwareId == cookware_id);
	}

	/// <summary>
	/// 調理器具を持っているか
	/// </summary>
	/// <param name="cookware_id">調理器具ID</param>
	/// <returns>true:持っている</returns>
	public static bool IsHaveUserCookwareById(int cookware_id)
	{
		return (GetUserCookWareDataById(cookware_id) != null);
	}

	/// <summary>
	/// 調理器具ユーザーデータをセット（全データを置き換える）
	/// </summary>
	/// <param name="user_cookwares">受取全データ</param>
	public static void SetUserCookWareData(List<Data> user_cookwares)
	{
		mUserCookwares = new List<Data>(user_cookwares);
	}

	/// <summary>
	/// 調理器具ユーザーデータをセット（同じIDのデータを置き換える）
	/// </summary>
	/// <param name="user_cookware">受取調理器具</param>
	public static void SetUserCookWareData(Data user_cookware)
	{
		int index = mUserCookwares.FindIndex(x => x.mCookwareId == user_cookware.mCookwareId);
		if (index < 0)
		{
			mUserCookwares.Add(user_cookware);
		}
		else
		{
			mUserCookwares[index] = user_cookware;
		}
	}

	/// <summary>
	/// 調理完了後の放置時間内か（サーバー時間で判定）
	/// </summary>
	/// <param name="finish_time">調理完了時刻</param>
	/// <returns>true:まだ時間内、false:時間切れ</returns>
	public static bool CheckCookingTimeOver(System.DateTime finish_time)
	{
		System.DateTime limit_time = finish_time.AddSeconds(GameCtrl.GetData().mLeaveLimitSec);
		return (GameCtrl.GetNowDateTime() <= limit_time);
	}

	#endregion
}
