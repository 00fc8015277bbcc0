using System;

/// <summary>
/// サーバーから受け取ったゲーム制御情報とサーバー時間
/// </summary>
public class GameCtrl
{
	/// <summary>
	/// ゲーム制御情報
	/// </summary>
	public class Data
	{
		public class AdFooterBanner
		{
			public int mNendDisptime;			// nendの表示時間（秒）
			public int mIMobileDisptime;		// i-mobileの表示時間（秒）
			public int mPureAdDisptime;			// 純広告の表示時間（秒）
			public int mAmoadDisptime;			// AMoAdの表示時間（秒）
			public int mPureAdRotationTime;		// 純広告の切り替え時間（秒）
		}

		public class PureAdInterstitial
		{
			public int mPureAdCountMax;			// 純広告インタースティシャルの最大表示回数
			public int mPureAdWeight;			// 純広告インタースティシャルの表示率（％）
		}

		public class AdInterstitialPer
		{
			public int mPerNend;				// nendインタースティシャルの比率
			public int mPerIMobile;				// i-mobileインタースティシャルの比率
		}

		public bool mIsCacheStaticData = false;			// マスターデータをキャッシュするか
		public bool mIsCompressCacheSaveSR = false;		// セーブデータを圧縮して送るか
		public bool mIsReviewEnable = false;			// レビュー誘導をするか
		public bool mIsRouletteDoubleup = false;		// ルーレットのダブルアップ
		public bool mIsSerial = false;					// シリアルコード入力
		public bool mIsEnableSmartBeat = false;			// SmartBeat

		public int mLeaveLimitSec = 0;					// 調理完了後の放置できる時間（秒）
		public int mCutTimeSec = 0;						// 金卵1個で短縮する調理時間（秒）
		public int mDailyAchieveOpenLevel = 0;			// デイリー実績の開放レベル
		public int mLunchBoxLimitMax = 0;				// ランチボックスの陳列数上限
		public int mLunchBoxSaveSlotMax = 0;			// ランチボックスの保存スロット上限
		public int mRouletteRetryMax = 0;				// ルーレットのリトライ回数上限
		public int mRouletteRetryRate = 0;				// ルーレット動画リトライの抽選率（％）
		public int mRouletteRetryCoolTime = 0;			// ルーレット動画リトライのクールタイム（秒）
		public int mTvCoolTime = 0;						// テレビ動画のクールタイム（秒）
		public int mTvCountMax = 0;						// テレビ動画の視聴回数上限

		public int mAdBannerLog = 0;					// バナー広告のログ送信（1以上で送る）
		public int mAdInterStitialLog = 0;				// インタースティシャル広告のログ送信
		public int mAdMovieLog = 0;						// 動画広告のログ送信
		public int mEnableAdBunner = 0;					// フッターバナー（1桁ごとに広告の種類、0以下で無効）
		public int mEnableAdColony = 0;					// AdColony動画（0:無効）
		public int mEnableMaio = 0;						// maio動画（0:無効）
		public int mEnableTapjoy = 0;					// Tapjoy動画（0:無効）
		public int mEnableVungle = 0;					// Vungle動画（0:無効）

		public bool mIsOfferWallBuyRecipe = false;		// オファーウォール　レシピ購入
		public bool mIsOfferWallGacha = false;			// オファーウォール　ガチャ
		public bool mIsOfferWallPurchasePop = false;	// オファーウォール　金卵購入
		public int mOpenOfferWallRecipeLv = 0;			// オファーウォール開放レベル　レシピ購入
		public int mOpenOfferWallGachaLv = 0;			// オファーウォール開放レベル　ガチャ
		public int mOpenOfferWallPurchaseLv = 0;		// オファーウォール開放レベル　金卵購入

		public AdFooterBanner mAdFooterBanner = new AdFooterBanner();
		public PureAdInterstitial mPureAdInterstitial = new PureAdInterstitial();
		public AdInterstitialPer mAdInterstitialPer = new AdInterstitialPer();
	}

	/// <summary>
	/// 前回の同期から、この秒数が経てば再同期する
	/// </summary>
	private const double SYNC_INTERVAL_SEC = 60 * 10;

	private static Data mData = new Data();
	private static string mAbDlUrl = string.Empty;			// アセットバンドルのダウンロードURL
	private static string mStoreUrl = string.Empty;			// ストアのURL

	private static long mServerTime = 0;						// 最後に同期したサーバー時間（UNIX秒）
	private static DateTime mSyncDeviceTime = DateTime.MinValue;	// 同期した時の端末時間（UTC）
	private static DateTime mKeepDeviceTime = DateTime.MinValue;	// KeepSyncTimeした時の端末時間（UTC）

	#region Public interface

	/// <summary>
	/// ゲーム制御情報の取得
	/// </summary>
	public static Data GetData()
	{
		return mData;
	}

	/// <summary>
	/// ゲーム制御情報をセット
	/// </summary>
	/// <param name="data">ゲーム制御情報</param>
	public static void SetGameCtrlData(Data data)
	{
		mData = data;
	}

	/// <summary>
	/// ゲーム制御情報とサーバー時間、URLをセット
	/// </summary>
	/// <param name="data">ゲーム制御情報</param>
	/// <param name="server_time">サーバー時間（UNIX秒）</param>
	/// <param name="ab_dl_url">アセットバンドルのダウンロードURL</param>
	/// <param name="store_url">ストアのURL</param>
	public static void SetGameCtrlData(Data data, long server_time, string ab_dl_url, string store_url)
	{
		SetGameCtrlData(data);
		SetServerTime(server_time);
		if (ab_dl_url != null) { mAbDlUrl = ab_dl_url; }
		if (store_url != null) { mStoreUrl = store_url; }
	}

	/// <summary>
	/// サーバー時間をセット（端末時間とのずれを覚える）
	/// </summary>
	/// <param name="server_time">サーバー時間（UNIX秒）</param>
	public static void SetServerTime(long server_time)
	{
		if (server_time <= 0) { return; }

		mServerTime = server_time;
		mSyncDeviceTime = DateTime.UtcNow;
		mKeepDeviceTime = mSyncDeviceTime;
	}

	/// <summary>
	/// 現在のゲーム内時刻（サーバー時間＋同期からの経過時間、未同期なら端末時間）
	/// </summary>
	public static DateTime GetNowDateTime()
	{
		if (mServerTime <= 0) { return DateTime.Now; }

		return Common.GetDateTime(mServerTime).Add(DateTime.UtcNow - mSyncDeviceTime);
	}

	/// <summary>
	/// バックグラウンドへ行く前の端末時間を覚えておく
	/// </summary>
	public static void KeepSyncTime()
	{
		mKeepDeviceTime = DateTime.UtcNow;
	}

	/// <summary>
	/// サーバー時間の同期が必要か
	/// </summary>
	/// <returns>true:未同期、前回の同期から時間が経った、端末時間が戻された</returns>
	public static bool IsSyncTime()
	{
		if (mServerTime <= 0) { return true; }

		DateTime now = DateTime.UtcNow;
		if (now < mKeepDeviceTime || now < mSyncDeviceTime) { return true; }

		return ((now - mSyncDeviceTime).TotalSeconds >= SYNC_INTERVAL_SEC);
	}

	/// <summary>
	/// アセットバンドルのダウンロードURL
	/// </summary>
	public static string GetAbDlUrl()
	{
		return mAbDlUrl;
	}

	/// <summary>
	/// ストアのURL
	/// </summary>
	public static string GetStoreUrl()
	{
		return mStoreUrl;
	}

	#endregion
}
