using System.Collections.Generic;

/// <summary>
/// ユーザー別のプレゼント（サーバーの返信から保持する）
/// </summary>
public class UserPresent
{
	/// <summary>
	/// プレゼント内容の種類
	/// </summary>
	public enum eCONTENT_TYPE
	{
		UNKNOWN		= 0,	// 未定義
		GP			= 1,	// GP
		GOLD_EGG	= 2,	// 金卵
		SILVER_EGG	= 3,	// 上質卵
		ITEM		= 4,	// アイテム
		GUDETAMA	= 5,	// たまご
		COOKWARE	= 6,	// 調理器具
		RECIPE		= 7,	// レシピ
	}

	/// <summary>
	/// シェアでプレゼントをもらう場所（サーバーへ送る値）
	/// </summary>
	public enum eSHARE_PRESENT_PLACE
	{
		UNKNOWN					= 0,	// 未定義（プレゼントなし）
		COOKING_SHARE			= 1,	// 調理画面
		ROOM_SHARE				= 2,	// 部屋画面
		LUNCHBOX_SHARE			= 3,	// ランチボックス画面
		PANEL_FLIP_SHARE		= 4,	// 海鮮まつり（パネルめくりゲーム）
		EXTERNAL_COLLABO_SHARE	= 5,	// 外部コラボ
		EVENT_PAGE_SHARE		= 6,	// イベント告知
	}

	/// <summary>
	/// 内容
	/// </summary>
	public class Data
	{
		public int mId;								// ユーザープレゼントID
		public string mTitle = string.Empty;		// タイトル
		public string mDeleteDate = string.Empty;	// 受取期限
	}

	/// <summary>
	/// プレゼント一覧
	/// </summary>
	private static List<Data> mUserPresents = new List<Data>();

	/// <summary>
	/// 受け取ったプレゼント（受取演出を出すまで持つ）
	/// </summary>
	private static Data mReceivePresent = null;

	#region Public interface

	/// <summary>
	/// プレゼント一覧の取得
	/// </summary>
	/// <returns>プレゼント一覧</returns>
	public static List<Data> GetUserPresentDatas()
	{
		return mUserPresents;
	}

	/// <summary>
	/// プレゼント一覧の初期化
	/// </summary>
	public static void InitUserPresentDatas()
	{
		mUserPresents = new List<Data>();
	}

	/// <summary>
	/// プレゼント一覧をセット（全データを置き換える）
	/// </summary>
	/// <param name="user_presents">受取全データ</param>
	public static void SetUserPresentData(List<Data> user_presents)
	{
		mUserPresents = new List<Data>(user_presents);
	}

	/// <summary>
	/// プレゼント一覧から削除
	/// </summary>
	/// <param name="id">ユーザープレゼントID</param>
	public static void RemoveUserPresentsById(int id)
	{
		mUserPresents.RemoveAll(x => x.mId == id);
	}

	/// <summary>
	/// 受け取ったプレゼントをセット
	/// </summary>
	/// <param name="receive_present">受け取ったプレゼント</param>
	public static void SetReceivePresentData(Data receive_present)
	{
		mReceivePresent = receive_present;
	}

	/// <summary>
	/// 受け取ったプレゼントを取り出す（取り出したら空になる）
	/// </summary>
	/// <returns>受け取ったプレゼント、無ければnull</returns>
	public static Data GetReceivePresentData()
	{
		Data receive_present = mReceivePresent;
		mReceivePresent = null;
		return receive_present;
	}

	#endregion
}
