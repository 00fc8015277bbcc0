/*
 * Keeps the asset bundle version list received from the server in one static field.
 * SetAssetBundlesData replaces it, GetAbList returns it as stored, and GetStartupAbList builds a
 * new list with only the bundles that are downloaded at startup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataAssetBundles : MonoBehaviour
{
    /// <summary>
    /// データリスト
    /// </summary>
    private static List<ABDownloadManager.ABVersion> mAbList = null;

    #region Public interface
    /// <summary>
    /// データの取得
    /// </summary>
    /// <returns>データ</returns>
    public static List<ABDownloadManager.ABVersion> GetAbList()
    {
        // Returns the stored list itself, not a copy, and null until SetAssetBundlesData has run.
        return DataAssetBundles.mAbList;
    }
    /// <summary>
    /// スタートアップダウンロードのみのデータの取得
    /// </summary>
    /// <returns>データ</returns>
    public static List<ABDownloadManager.ABVersion> GetStartupAbList()
    {
        List<ABDownloadManager.ABVersion> datas = new List<ABDownloadManager.ABVersion>();
        // Iterates mAbList directly, so SetAssetBundlesData must have run first.
        foreach (ABDownloadManager.ABVersion data in DataAssetBundles.mAbList)
        {
            // Any nonzero mIsNoStartUpDL marks a bundle as not downloaded at startup; only entries
            // with 0 are kept.
            if (data.mIsNoStartUpDL != 0) { continue; }
            datas.Add(data);
        }
        return datas;
        
    }
    /// <summary>
    /// AssetBundlesMasterのデータをセット
    /// </summary>
    /// <param name='ab_datas'>ABの配列</param>

    public static void SetAssetBundlesData(List<ABDownloadManager.ABVersion> ab_datas)
    {
        // An empty input clears the list to a new empty one instead of keeping the earlier data.
        if (ab_datas.Count <= 0)
        {
            DataAssetBundles.mAbList = new List<ABDownloadManager.ABVersion>();
            return;
        }
        //入手話した配列を登録
        DataAssetBundles.mAbList = new List<ABDownloadManager.ABVersion>(ab_datas);
    }
    #endregion
}
