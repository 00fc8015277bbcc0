/*
 * Downloads asset bundles into a data folder and opens them from there. A static list holds the
 * pending downloads and a static table holds the open bundles. SetUp adds the component whose
 * Update advances every download each frame. On an error or a time-out, Update marks the download
 * done without success. On completion it saves the bytes and a version file, then calls the
 * callback. Callers poll IsDoneDownload and IsSuccessDownload, then call FinishDownload to drop
 * the entry. Load opens a saved bundle on first use and caches it; Close unloads it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// アセットバンドルの読み込み管理
/// ダウンロードしたアセットバンドルをデータフォルダへ保存し（バージョン付き）、そこから開いてアセットを読む
/// </summary>
public class ABLoader : MonoBehaviour
{
	//---------------------------------------------------------------------
	//Public Class&Def
	//---------------------------------------------------------------------
	public delegate void OnCompleteDownload(string ab_name);

	//---------------------------------------------------------------------
	//Private Class&Def
	//---------------------------------------------------------------------
	private const string VERSION_FILE_EXT = ".ver";		// バージョンファイルの拡張子

	/// <summary>
	/// ダウンロード1件の状態
	/// </summary>
	private class Download
	{
		public string mAbName = string.Empty;
		public int mVersion = 0;
		public WWW mWww = null;
		public bool mIsDone = false;
		public bool mIsSuccess = false;
		public float mProgress = 0;
		/// <summary>
		/// Reset whenever progress changes, so the time-out counts from the last progress, not from
		/// the request.
		/// </summary>
		public float mTimeOutStart = 0;
		public OnCompleteDownload mOnComplete = null;
	}

	//---------------------------------------------------------------------
	//Private Menber
	//---------------------------------------------------------------------
	private static ABLoader mInstance = null;
	private static string mDataPath = null;				// 保存先フォルダ
	private static string mDlUrl = string.Empty;		// ダウンロード元URL
	private static uint mTimeOutSec = 0;				// ダウンロードの時間切れ（秒、0:無し）
	/// <summary>
	/// Keyed by bundle name; Load adds entries and Close removes them.
	/// </summary>
	private static Dictionary<string, AssetBundle> mOpenBundles = new Dictionary<string, AssetBundle>();
	/// <summary>
	/// An entry stays here after it finishes until FinishDownload removes it, and while it stays,
	/// ReqDownload refuses the same name.
	/// </summary>
	private static List<Download> mDownloads = new List<Download>();

	//---------------------------------------------------------------------
	//Private Method
	//---------------------------------------------------------------------
	private static string getPath(string ab_name)
	{
		return GDUtillity.PathCombine(mDataPath, ab_name);
	}

	private static Download searchDownload(string ab_name)
	{
		// Holds at most one entry per name, because ReqDownload refuses duplicates.
		return mDownloads.Find(x => x.mAbName == ab_name);
	}

	/// <summary>
	/// ダウンロードしたデータを保存する
	/// </summary>
	private static bool save(Download dl)
	{
		try
		{
			// 古いバージョンを開いていたら閉じる
			Close(dl.mAbName);

			string path = getPath(dl.mAbName);
			string dir = Path.GetDirectoryName(path);
			if (!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			// The version goes into a plain-text file beside the bundle, which IsExist reads back
			// to compare.
			File.WriteAllBytes(path, dl.mWww.bytes);
			File.WriteAllText(path + VERSION_FILE_EXT, dl.mVersion.ToString());
			return true;
		}
		catch (System.Exception e)
		{
			// Any IO failure makes save return false, so the download ends as done but
			// unsuccessful.
			Debug.LogWarning("ABLoader/save/Exception=[" + e.ToString() + "]");
		}
		return false;
	}

	//=====================================================================
	//MonoBehaviour Function
	//=====================================================================
	void Awake()
	{
		mInstance = this;
	}

	void Update()
	{
		// 終了時のコールバックが要求を増減できるよう、複製を回す
		foreach (Download dl in new List<Download>(mDownloads))
		{
			// Finished entries are skipped, so each callback fires only once per download.
			if (dl.mIsDone || dl.mWww == null) { continue; }

			// The error is checked before isDone, so a failed request is never saved.
			if (dl.mWww.error != null)
			{
				Debug.LogWarning("ABLoader/Download error " + dl.mAbName + " : " + dl.mWww.error);
				dl.mIsDone = true;
			}
			else if (dl.mWww.isDone)
			{
				dl.mIsSuccess = save(dl);
				dl.mProgress = 1.0f;
				dl.mIsDone = true;
			}
			else if (dl.mProgress != dl.mWww.progress)
			{
				// 進んでいれば時間を更新する
				dl.mProgress = dl.mWww.progress;
				// Example: with mTimeOutSec 30 and progress stuck since time 100, the entry times
				// out at 130 or later.
				dl.mTimeOutStart = Time.realtimeSinceStartup;
			}
			else if (mTimeOutSec != 0 && Time.realtimeSinceStartup >= dl.mTimeOutStart + mTimeOutSec)
			{
				Debug.LogWarning("ABLoader/Download time out " + dl.mAbName);
				dl.mIsDone = true;
			}

			// Runs in the same frame the download ends, whether it succeeded or failed.
			if (dl.mIsDone && dl.mOnComplete != null)
			{
				dl.mOnComplete(dl.mAbName);
			}
		}
	}

	void OnDestroy()
	{
		// Only the registered component clears the reference, so destroying some other ABLoader
		// leaves it set.
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	//=====================================================================
	//Public Method
	//=====================================================================
	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="go_parent">ダウンロードを進めるコンポーネントを付けるオブジェクト</param>
	/// <param name="data_path">保存先フォルダ</param>
	/// <param name="dl_url">ダウンロード元URL（後からSetAbDownLoadUrlでも指定できる）</param>
	/// <param name="time_out_sec">ダウンロードの時間切れ（秒、0:無し）</param>
	public static void SetUp(GameObject go_parent, string data_path, string dl_url, uint time_out_sec)
	{
		mDataPath = data_path;
		mTimeOutSec = time_out_sec;
		SetAbDownLoadUrl(dl_url);

		// No component is added when go_parent is null, and IsReady then stays false.
		if (mInstance == null && go_parent != null)
		{
			go_parent.AddComponent<ABLoader>();
		}
	}

	/// <summary>
	/// 使えるか（セットアップ済みか）
	/// </summary>
	public static bool IsReady()
	{
		return (mInstance != null && !string.IsNullOrEmpty(mDataPath));
	}

	/// <summary>
	/// ダウンロード元URLの指定
	/// </summary>
	public static void SetAbDownLoadUrl(string dl_url)
	{
		mDlUrl = (dl_url == null) ? string.Empty : dl_url;
	}

	/// <summary>
	/// 指定バージョンのアセットバンドルが保存されているか
	/// </summary>
	public static bool IsExist(string ab_name, int version)
	{
		if (string.IsNullOrEmpty(mDataPath)) { return false; }

		string path = getPath(ab_name);
		if (!File.Exists(path) || !File.Exists(path + VERSION_FILE_EXT)) { return false; }

		try
		{
			// Trim tolerates a trailing newline, so a file holding "3" followed by a newline
			// matches version 3.
			return (File.ReadAllText(path + VERSION_FILE_EXT).Trim() == version.ToString());
		}
		catch (System.Exception e)
		{
			Debug.LogWarning("ABLoader/IsExist/Exception=[" + e.ToString() + "]");
		}
		return false;
	}

	/// <summary>
	/// ダウンロード要求
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <param name="version">バージョン</param>
	/// <param name="hash_code">ハッシュ</param>
	/// <param name="on_complete_download">終わった時（成否を問わず）</param>
	/// <returns>true:要求した、false:セットアップ前か同じものをダウンロード中</returns>
	public static bool ReqDownload(string ab_name, int version, string hash_code, OnCompleteDownload on_complete_download = null)
	{
		if (!IsReady()) { return false; }
		// This also refuses a name whose download is finished but not yet passed to
		// FinishDownload.
		if (searchDownload(ab_name) != null) { return false; }

		Download dl = new Download();
		dl.mAbName = ab_name;
		dl.mVersion = version;
		// The name is appended as is, so the base URL needs its own trailing separator.
		dl.mWww = new WWW(mDlUrl + ab_name);
		dl.mTimeOutStart = Time.realtimeSinceStartup;
		dl.mOnComplete = on_complete_download;
		mDownloads.Add(dl);
		return true;
	}

	/// <summary>
	/// ダウンロードの進捗（0～1）
	/// </summary>
	public static float GetProgressDownload(string ab_name)
	{
		Download dl = searchDownload(ab_name);
		if (dl == null) { return 0; }

		return dl.mProgress;
	}

	/// <summary>
	/// ダウンロードが終わったか（要求が無ければ終わっている）
	/// </summary>
	public static bool IsDoneDownload(string ab_name)
	{
		Download dl = searchDownload(ab_name);
		// An unknown name counts as done, so polling after FinishDownload does not hang.
		if (dl == null) { return true; }

		return dl.mIsDone;
	}

	/// <summary>
	/// ダウンロードして保存できたか
	/// </summary>
	public static bool IsSuccessDownload(string ab_name)
	{
		Download dl = searchDownload(ab_name);
		if (dl == null) { return false; }

		return dl.mIsSuccess;
	}

	/// <summary>
	/// ダウンロードの後始末
	/// </summary>
	public static void FinishDownload(string ab_name)
	{
		Download dl = searchDownload(ab_name);
		if (dl == null) { return; }

		if (dl.mWww != null)
		{
			// After removal, queries on this name fall back to done true, success false and
			// progress 0.
			dl.mWww.Dispose();
			dl.mWww = null;
		}
		mDownloads.Remove(dl);
	}

	/// <summary>
	/// アセットバンドルを開いているか
	/// </summary>
	public static bool IsOpen(string ab_name)
	{
		return mOpenBundles.ContainsKey(ab_name);
	}

	/// <summary>
	/// アセットの読み込み（アセットバンドルが開いていなければ開く）
	/// </summary>
	/// <param name="ab_name">アセットバンドル名</param>
	/// <param name="asset_name">アセット名</param>
	/// <returns>アセット、無ければnull（GameObjectは呼び出し側がそのまま配置するので複製を返す）</returns>
	public static T Load<T>(string ab_name, string asset_name) where T : Object
	{
		AssetBundle bundle = null;
		if (!mOpenBundles.TryGetValue(ab_name, out bundle))
		{
			if (string.IsNullOrEmpty(mDataPath)) { return null; }

			// This reads the file that save wrote. On failure nothing is cached, so a later call
			// tries again.
			bundle = AssetBundle.LoadFromFile(getPath(ab_name));
			if (bundle == null) { return null; }

			mOpenBundles.Add(ab_name, bundle);
		}
		T asset = bundle.LoadAsset<T>(asset_name);
		// Each call returns a new copy of a GameObject, while any other asset comes back as
		// loaded.
		if (asset is GameObject)
		{
			return Object.Instantiate(asset);
		}
		return asset;
	}

	/// <summary>
	/// アセットバンドルを閉じる（読み込んだアセットは残る）
	/// </summary>
	public static void Close(string ab_name)
	{
		AssetBundle bundle = null;
		if (!mOpenBundles.TryGetValue(ab_name, out bundle)) { return; }

		if (bundle != null)
		{
			// Unload(false) keeps assets already loaded from this bundle alive.
			bundle.Unload(false);
		}
		mOpenBundles.Remove(ab_name);
	}
}
