/*
 * Saves objects as encrypted JSON files, one per cache name with the .dat extension, under
 * DC_FILE_PATH. It also keeps an index file, dc_info.dat, that records a version number for each
 * name. The index is read lazily into mDcFileInfo and then kept in memory. EntryCache writes a
 * data file and then updates and rewrites the index. GetVersion reads versions from the index, and
 * GetCache reads and decrypts a data file on every call. CleanCache deletes every data file listed
 * in the index and, only if all deletes succeed, deletes the index itself.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class DataCache
{
    /// <summary>
    /// This name lives in the same folder as the data files, so no cache entry should use the name
    /// "dc_info".
    /// </summary>
    private const string DC_FILE_INFO_NAME = "dc_info.dat"; //キャッシュファイル情報ファイル名
    private const string DC_FILE_EXT = ".dat";              //キャッシュファイル拡張子
    /// <summary>
    /// One index entry: a cache name and the version stored with it.
    /// </summary>
    private class DcFile
    {
        public int mVer;                //キャッシュファイルバージョン
        public string mDcName = string.Empty;    //キャッシュファイル名

        public DcFile() { }
        public DcFile(string dc_name, int ver)
        {
            this.mDcName = dc_name;
            this.mVer = ver;
        }
    }
    /// <summary>
    /// The serialized shape of the index file; its list holds at most one entry per name, because
    /// renewFileInfo updates an existing entry before it adds one.
    /// </summary>
    private class DcFileInfo                //キャッシュファイル情報
    {
        public List<DcFile> mDcFiles = new List<DcFile>();
    }

    //キャッシュファイル情報ファイルパス
    private static readonly string DC_FILE_PATH = Constants.CacheDataPath + "/DcData";
    //キャッシュファイル情報
    private static DcFileInfo mDcFileInfo = null;
    /// <summary>
    /// キャッシュファイル情報の取得
    /// </summary>
    /// <param name="is_reload">再読み込み判定</param>
    /// <returns></returns>
    private static DcFileInfo getFileInfo(bool is_reload = false)
    {
        // Dropping the cached index forces the file to be read again.
        if (is_reload) { DataCache.mDcFileInfo = null; }
        // After the first load, every caller shares this one in-memory index.
        if (DataCache.mDcFileInfo != null) { return DataCache.mDcFileInfo; }

        string file_path = GDUtillity.PathCombine(DC_FILE_PATH, DC_FILE_INFO_NAME);
        if (File.Exists(file_path))
        {
            try
            {
                string json_str = File.ReadAllText(file_path);
                string e_str = ABEncrypt.DecryptString(json_str);
                // The file is decrypted with ABEncrypt before it is parsed, matching the
                // encryption in saveFileInfo.
                DataCache.mDcFileInfo = MiniJsonWrapper.ToObject<DcFileInfo>(e_str);
                // An unparsable file is replaced in memory by an empty index, so callers always
                // get a non-null object.
                if (DataCache.mDcFileInfo == null)
                {
                    Debug.LogWarning("DataCache/getFileInfo/file load error!");
                    DataCache.mDcFileInfo = new DcFileInfo();
                }
                return DataCache.mDcFileInfo;
            }
            catch (System.Exception e)
            {
                // Read or decrypt failures fall through to the empty index below, so the file on
                // disk is ignored until it is overwritten.
                Debug.LogWarning("DataCache/getFileInfo/Exception=[" + e.ToString() + "]");
            }
        }
        DataCache.mDcFileInfo = new DcFileInfo();
        return DataCache.mDcFileInfo;
    }

    /// <summary>
    ///キャッシュファイル情報の保存
    /// </summary>
    /// <returns></returns>
    private static bool saveFileInfo()
    {
        // Nothing to write if the index was never loaded or created.
        if (DataCache.mDcFileInfo == null) { return false; }

        // The folder is created on demand, because the first save may come before any data file is
        // written.
        if (!System.IO.Directory.Exists(DC_FILE_PATH))
        {
            System.IO.Directory.CreateDirectory(DC_FILE_PATH);
        }

        try
        {
            string json_str = MiniJsonWrapper.ToJson(DataCache.mDcFileInfo);
            string file_path = GDUtillity.PathCombine(DC_FILE_PATH, DC_FILE_INFO_NAME);
            // Rewrites the whole index each time; the in-memory object is the only source of
            // truth.
            File.WriteAllText(file_path, ABEncrypt.EncryptString(json_str));
            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("DataCache/saveFileInfo/Exception=[" + e.ToString() + "]");
        }
        return false;
    }

    /// <summary>
    /// キャッシュファイル情報の更新
    /// </summary>
    /// <param name="dc_name">キャッシュファイル名</param>
    /// <param name="ver">キャッシュファイル情報のバージョン</param>
    /// <returns></returns>
    private static bool renewFileInfo(string dc_name, int ver)
    {
        // Updates the version of the first entry with this name; for example, an index holding
        // ("recipe", 3) becomes ("recipe", 4) after renewFileInfo("recipe", 4).
        bool is_entry = false;
        DcFileInfo info = getFileInfo();
        foreach(DcFile file in info.mDcFiles)
        {
            if(file.mDcName != dc_name){ continue; }
            file.mVer = ver;
            is_entry = true;
            break;
        }

        if(!is_entry)
        {
            // A new name is appended; for example, renewFileInfo("egg", 1) adds ("egg", 1).
            info.mDcFiles.Add(new DcFile(dc_name, ver));
        }

        // The in-memory change stays even when the save fails; only the return value reports the
        // failure.
        return saveFileInfo();
    }

    /// <summary>
    /// キャッシュファイル情報ファイルの削除
    /// </summary>
    /// <returns></returns>
    private static bool removeFileInfo()
    {
        bool is_result = false;

        string file_path = GDUtillity.PathCombine(DC_FILE_PATH, DC_FILE_INFO_NAME);
        // With no index file there is nothing to remove, which counts as success.
        if (!System.IO.File.Exists(file_path)){ return true; }

        //情報を削除
        DataCache.mDcFileInfo = new DcFileInfo();
        // The empty index is written before the delete, so if the delete fails the file left on
        // disk already lists no entries, and the save result is returned.
        if(saveFileInfo()){ is_result = true; }

        try
        {
            // Deleting after the save leaves memory empty and no index file on disk.
            System.IO.File.Delete(file_path);
            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("DataCache/removeFileInfo/Exception=[" + e.ToString() + "]");
        }
        return is_result;
    }

    /// <summary>
    /// Like GetVersion(string), but it reports a version only when the data file can also be read
    /// as T, so an index entry whose file is missing or unreadable gives 0.
    /// </summary>
    public static int GetVersion<T>(string dc_name)
    {
        DcFileInfo info = getFileInfo();
        foreach(DcFile file in info.mDcFiles)
        {
            if(file.mDcName != dc_name){ continue; }
            //キャッシュがあるか確認してから。
            if(DataCache.GetCache<T>(dc_name) != null)
            {
                return file.mVer;
            }
        }
        // Zero means "no usable cache", so any real version must be greater than 0 to be told
        // apart from a missing entry.
        return 0;
    }
    /// <summary>
    /// キャッシュファイルバージョンの取得
    /// </summary>
    /// <param name="dc_name">キャッシュファイル名</param>
    /// <returns></returns>
    public static int GetVersion(string dc_name)
    {
        DcFileInfo info = getFileInfo();
        foreach(DcFile file in info.mDcFiles)
        {
            if(file.mDcName != dc_name){ continue; }
            // Checks only the index; the data file may be missing even when this returns a
            // version.
            return file.mVer;
        }
        return 0;
    }

    /// <summary>
    /// キャッシュファイルの取得
    /// </summary>
    /// <param name="dc_name">キャッシュファイル名</param>
    /// <returns></returns>
    public static T GetCache<T>(string dc_name)
    {
        string file_path = GDUtillity.PathCombine(DC_FILE_PATH, dc_name + DC_FILE_EXT);
        // A missing file gives default(T), which is null for reference types.
        if (!File.Exists(file_path)) { return default(T); }

        try
        {
            string json_str = File.ReadAllText(file_path);
            string e_str = ABEncrypt.DecryptString(json_str);
            // The file is read and decrypted on every call; no parsed object is cached.
            return MiniJsonWrapper.ToObject<T>(e_str);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("DataCache/GetCache/Exception=[" + e.ToString() + "]");
        }
        return default(T);
    }

    /// <summary>
    /// キャッシュファイルエントリー
    /// </summary>
    /// <param name="dc_name">登録するキャッシュファイル名</param>
    /// <param name="ver">登録する情報のバージョン</param>
    /// <param name="obj">登録するオブジェクト</param>
    /// <returns></returns>
    public static bool EntryCache<T>(string dc_name, int ver, T obj)
    {
        if (!Directory.Exists(DC_FILE_PATH))
        {
            Directory.CreateDirectory(DC_FILE_PATH);
        }

        try
        {
            string file_path = GDUtillity.PathCombine(DC_FILE_PATH, dc_name + DC_FILE_EXT);

            string json_str = MiniJsonWrapper.ToJson(obj);
            // The data file is written before the index, so the index never names a version whose
            // file write failed.
            File.WriteAllText(file_path, ABEncrypt.EncryptString(json_str));

            // The result depends on the index save; if it fails, the data file stays on disk
            // without a matching index entry.
            return DataCache.renewFileInfo(dc_name, ver);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("DataCache/EntryCache/Exception=[" + e.ToString() + "]");
        }
        return false;
    }

    /// <summary>
    /// キャッシュファイルのクリア
    /// </summary>
    /// <returns></returns>
    public static bool CleanCache()
    {
        bool is_result = true;
        DcFileInfo info = getFileInfo();
        foreach (DcFile file in info.mDcFiles)
        {
            try
            {
                // Paths come from the index, so data files not listed there are left on disk.
                File.Delete(GDUtillity.PathCombine(DC_FILE_PATH, file.mDcName + DC_FILE_EXT));
            }
            catch (System.Exception e)
            {
                is_result = false;
                Debug.LogWarning("DataCache/CleanCache/Exception=[" + e.ToString() + "]");
            }
        }

        // After any failed delete the index is kept, so a later CleanCache can try the same files
        // again.
        if(!is_result){ return is_result; }

        // Only after every listed file is gone is the index cleared from memory and deleted from
        // disk.
        return removeFileInfo();
    }
}
