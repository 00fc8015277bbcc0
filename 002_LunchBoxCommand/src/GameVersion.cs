using System;

/// <summary>
/// サーバーから受け取ったアプリとマスターデータのバージョン
/// </summary>
public class GameVersion
{
	/// <summary>
	/// バージョン情報
	/// </summary>
	public class Data
	{
		public int mAppVersion;			// 最新のアプリバージョン（Constants.APP_VERSIONと比べる）
		public int mDataVersion;		// 最新のマスターデータバージョン
	}

	/// <summary>
	/// 前回の確認から、この秒数が経てばバージョンを確認する
	/// </summary>
	private const double CHECK_INTERVAL_SEC = 60 * 60;

	private static Data mData = null;							// 最後に受け取ったバージョン
	private static int mLoadDataVersion = -1;					// 起動時に読んだマスターデータのバージョン（-1:不明）
	private static DateTime mLastCheckTime = DateTime.MinValue;	// 最後に確認した時刻

	#region Public interface

	/// <summary>
	/// バージョン情報をセット
	/// </summary>
	/// <param name="data">バージョン情報</param>
	public static void SetData(Data data)
	{
		if (data == null) { return; }

		// 起動後に初めて受け取ったバージョンを、読み込んだデータのバージョンとする
		if (mLoadDataVersion < 0)
		{
			mLoadDataVersion = data.mDataVersion;
		}
		mData = data;
		mLastCheckTime = GameCtrl.GetNowDateTime();
	}

	/// <summary>
	/// 最終確認時刻をセット（起動時、マスターデータを読んだ時）
	/// </summary>
	/// <param name="time">時刻</param>
	public static void SetLastCheckTime(DateTime time)
	{
		mLastCheckTime = time;
		mLoadDataVersion = (mData == null) ? -1 : mData.mDataVersion;
	}

	/// <summary>
	/// 最新のアプリバージョン
	/// </summary>
	/// <returns>アプリバージョン、未取得なら0</returns>
	public static int GetAppVersion()
	{
		if (mData == null) { return 0; }

		return mData.mAppVersion;
	}

	/// <summary>
	/// バージョンを確認する時期か
	/// </summary>
	/// <returns>true:前回の確認から時間が経った</returns>
	public static bool IsNeedCheck()
	{
		return (GameCtrl.GetNowDateTime() >= mLastCheckTime.AddSeconds(CHECK_INTERVAL_SEC));
	}

	/// <summary>
	/// マスターデータの更新（再起動）が必要か
	/// </summary>
	/// <returns>true:読み込んだ後にマスターデータが更新された</returns>
	public static bool IsNeedUpdate()
	{
		if (mData == null || mLoadDataVersion < 0) { return false; }

		return (mData.mDataVersion > mLoadDataVersion);
	}

	#endregion
}
