/*
 * Loads assets by name from Resources and, outside development mode, falls back to asset bundles
 * downloaded over HTTP with WWW caching. Each request is an AssetBundleData kept in one of three
 * Hashtables keyed by asset name: reserved, loading (at most five at once) and assetBundles
 * (finished). Update moves entries forward each frame. Reading an entry's Asset property is what
 * detects completion, errors and timeouts. Init must run first because it creates the tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ABManager : MonoBehaviour
{
    /// <summary>
    /// When true, AssetBundleData looks only in Resources and builds no bundle URL.
    /// </summary>
    [SerializeField] private bool isDevelopment = true;
    
    /// <summary>
    /// Load state of one asset: a non-null asset means it is finished, otherwise bundleWWW holds
    /// the current download attempt.
    /// </summary>
    private class AssetBundleData
    {
        private Object asset;
        private IEnumerator downloadAndCache;
        private WWW bundleWWW;
        private string assetName;
        private string bundleUrl;
        private float startLoadTime;
        private int tryCount;
        private float TIME_OUT_SECOND = 10.0f;
        private int MAX_TRY_COUNT = 3;
        
        public AssetBundleData(string targetPlatform, string path, string name, bool isDevelopment)
        {
            assetName = name;
            if(isDevelopment) {
                asset = Resources.Load (path + "/" + assetName);
            } else {
                asset = Resources.Load (path + "/" + assetName);
                if (asset == null) {
                    // .../Hoge用のAssetが存在しない場合は
                    // asset_bundles/以下のアセットバンドルをダウンロードする
                    char[] delimiterChars = {'/'};
                    // The bundle is named after the last path segment in lower case; for path
                    // "Chara/Hoge" and prefix "android" the URL is Config.serverUrl +
                    // "asset_bundles/android/Chara/Hoge/hoge.unity3d".
                    string [] splitPath = path.Split(delimiterChars);
                    string bundleName = splitPath[splitPath.Length - 1].ToLower();
                    
                    string fileName = targetPlatform + "/" + path + "/" + bundleName + ".unity3d";
                    bundleUrl = Config.serverUrl + "asset_bundles/" + fileName;
                }
            }
           
        }

        /// <summary>
        /// Runs the coroutine only to its first yield, which records the start time and starts the
        /// request; it is not advanced again in this class, so Asset polls bundleWWW.isDone
        /// instead.
        /// </summary>
        public void Load()
        {
            downloadAndCache = _DownloadAndCache(bundleUrl);
            downloadAndCache.MoveNext ();
        }

        private IEnumerator _DownloadAndCache(string bundleUrl)
        {
            // ダウンロード開始時間
            startLoadTime = Time.time;

            // バージョン
            int assetVersion = 1;
            using (bundleWWW = WWW.LoadFromCacheOrDownload(bundleUrl, assetVersion))
            {
                // Wait for download to complete
                yield return bundleWWW;
            }
            yield return null;
        }

        /// <summary>
        /// Unload(false) keeps objects already loaded from the bundle, so an asset extracted before
        /// this call survives it.
        /// </summary>
        public void Unload()
        {
            if(bundleWWW == null) return;

            if (bundleWWW.assetBundle != null) {
                // アセットバンドルだけ破棄を試みる
                // この時点ではアセットは残る
                bundleWWW.assetBundle.Unload (false);
            }
            bundleWWW.Dispose ();
            bundleWWW = null;
        }

        private void ReDownload()
        {
            // Unload(true) also destroys objects loaded from the bundle; the restart resets
            // startLoadTime and counts one more try.
            if (bundleWWW.assetBundle != null) {
                bundleWWW.assetBundle.Unload (true);
            }
            bundleWWW.Dispose ();
            bundleWWW = null;

            // 再度ダウンロード
            downloadAndCache = _DownloadAndCache(bundleUrl);
            downloadAndCache.MoveNext();
            ++tryCount;
        }

        public Object Asset
        {
            get {
                if(asset != null) return asset;
                
                if (bundleWWW != null &&bundleWWW.isDone)
                {
                    // ともかくエラーならダウンロードをやり直す
                    if (!string.IsNullOrEmpty (bundleWWW.error)) {
                        // Needs a scene object named TestErrorLabel with a UILabel; this error
                        // path retries on every poll regardless of tryCount.
                        GameObject.Find("TestErrorLabel").GetComponent<UILabel>().text = "Error Download " + assetName + "//" + bundleWWW.error;
                        ReDownload();
                        return null;
                    }
                    
                    AssetBundle ab = bundleWWW.assetBundle;

                    // After the asset is loaded by name the bundle is released, and later reads
                    // return at the first check.
                    asset = ab.LoadAsset(assetName);
                    Unload ();
                    return asset;
                }
                
                // ダウンロードは続いてるけど時間切れ
                if (bundleWWW != null && startLoadTime + TIME_OUT_SECOND <= Time.time) {
                    // Example: an attempt started at 2.0 s times out at 12.0 s; while tryCount is
                    // under 3 a new attempt starts, afterwards each poll only updates the label
                    // and returns null.
                    if (tryCount < MAX_TRY_COUNT) {
                        ReDownload ();
                    }
                    GameObject.Find("TestErrorLabel").GetComponent<UILabel>().text = "TIME OUT " + assetName + "///" + tryCount;
                    
                    return null;
                }
                
                return null;
            }
        }
    }

    // HTTPで同時に読み込むアセット数
    private int MAX_LOAD_COUNT = 5;

    // 登録するだけのBundle群
    private Hashtable reservedAssetBundles;

    // ロード中のBundle群
    private Hashtable loadingAssetBundles;

    // ロード完了したBundle群
    private Hashtable assetBundles;
    
    /// <summary>
    /// Blocks until the cache is ready, then releases earlier entries if asked and creates empty
    /// tables.
    /// </summary>
    public void Init(bool isNeedUnload = true) {

        // ネット接続前に実行しないとはじかれる
        while(!Caching.ready)
        {
        }

        if (isNeedUnload) {
            Unload ();
        }

        assetBundles = new Hashtable ();
        reservedAssetBundles = new Hashtable();	
        loadingAssetBundles = new Hashtable();	
    }

    /**
     * アセットを読み込む
     */
    public void LoadAsset(string path, string assetName)
    {
        // すでにAsset済み
        if (assetBundles.ContainsKey (assetName))
        {
            return;
        }

        // asset読込中
        if (loadingAssetBundles.ContainsKey(assetName)) {
            return;
        }
        
        if (reservedAssetBundles.ContainsKey(assetName)) {
            return;
        }

        // Requests are deduplicated by assetName alone, so the same name under another path is
        // ignored; a Resources hit goes straight to the finished table, anything else waits in
        // reserved.
        AssetBundleData bundleData = new AssetBundleData(getBundlePrefix(), path, assetName, isDevelopment);

        if(bundleData.Asset == null ) {
            reservedAssetBundles.Add (assetName, bundleData);
        } else {
            assetBundles.Add (assetName, bundleData);
        }
    }
    
    void Update()
    {
        if (reservedAssetBundles == null) {
			return;
		}

        if (reservedAssetBundles.Count <= 0 && loadingAssetBundles.Count <= 0) {
            return;
        }
        
        // Fills up to five loading slots; with eight reserved and none loading, five start now and
        // three wait for later frames.
        foreach (string key in reservedAssetBundles.Keys) {
            if (loadingAssetBundles.Count >= MAX_LOAD_COUNT) {
                break;
            }

            AssetBundleData data = (AssetBundleData) reservedAssetBundles[key];
            data.Load ();
            loadingAssetBundles.Add (key, data);
        }

        // Bundleとして登録されたら、使用可
        foreach (string key in loadingAssetBundles.Keys) {
            AssetBundleData assetBundle = (AssetBundleData)loadingAssetBundles [key];
            // This read of Asset is the poll that drives each download.
            if (assetBundle.Asset != null && !assetBundles.ContainsKey (key)) {
                assetBundles.Add (key, assetBundle);
            }
        }

        // Removals run in separate passes because a Hashtable cannot change while its Keys are
        // enumerated; moved entries leave reserved, finished ones leave loading.
        foreach (string key in  loadingAssetBundles.Keys) {
            if (reservedAssetBundles.ContainsKey (key)) {
                reservedAssetBundles.Remove (key);
            }
        }
        
        foreach (string key in assetBundles.Keys) {
            if (loadingAssetBundles.ContainsKey (key)) {
                loadingAssetBundles.Remove (key);
            }
        }
    }

    // グローバルにあるアセットを取得する
    public Object GetAsset(string assetName)
    {    
        // Returns null while the asset is waiting or downloading, and for unknown names, since the
        // Hashtable indexer returns null for a missing key.
        if (reservedAssetBundles.ContainsKey(assetName)) {
            return null;
        }

        if (loadingAssetBundles.ContainsKey(assetName)) {
            return null;
        }
        
        AssetBundleData assetBundleData = (AssetBundleData)assetBundles[assetName];
        if (assetBundleData == null) {
            return null;
        }

        return assetBundleData.Asset;
    }

    // ターゲットプラットフォームに応じて接頭辞を決める
    public string getBundlePrefix() {
        // アンドロイドのみ
        string prefix = "";
        // Always "android", so bundle URLs use that folder on every platform.
        prefix = "android";
        return prefix;
    }

    // 読み込みのキャンセル・解放
    public void Unload() {
        DeleteBundleList(assetBundles);
        DeleteBundleList(loadingAssetBundles);
        DeleteBundleList(reservedAssetBundles);
    }

    private void DeleteBundleList(Hashtable list) {
        if (list != null) {
            foreach (string key in list.Keys) {
                AssetBundleData bundle = (AssetBundleData)list[key];

                bundle.Unload();
            }
            list.Clear ();
        }
    }

    void OnDestroy()
    {
        Debug.Log ("[Asset Bundle]Auto free all assets on destroy");

        Unload ();
    }
}
