/*
 * Caches the main asset of each asset bundle by bundle name, so later lookups reuse the loaded
 * object instead of reading the bundle again. Awake registers the singleton and fills two tables
 * keyed by preload type: the main asset name and a path pattern that is joined to the bundle's
 * folder. preloadCache loads into the cache only for types listed in those tables and only once
 * per bundle name, and sends ImageLoader-type entries to ImageLoader instead.
 * getMainAssetFromCache strips a ".unity3d" ending, looks up the bundle's data row on a miss,
 * preloads it, and then casts the cached object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;


public class AssetBundleCacheManager : MonoBehaviour
{
    private static AssetBundleCacheManager _intance;

    // 資源名稱表
    public Dictionary<AssetBundlePreloadType, string> mainAssetNameTable = new Dictionary<AssetBundlePreloadType, string>();

    // 副檔名表
    public Dictionary<AssetBundlePreloadType, string> suffixTable = new Dictionary<AssetBundlePreloadType, string>();

    // Cache 主預置檔
    public Dictionary<string, UnityEngine.Object> mainPrefabCaches = new Dictionary<string, UnityEngine.Object>();

    public static AssetBundleCacheManager Instance
    {
        get
        {
            return AssetBundleCacheManager._intance;
        }
    }

    /// <summary>
    /// 全域寫死需要抓的資源名(使用 Type)
    /// </summary>
    void Awake()
    {
        // Instance returns whichever component ran Awake last, and null before any has.
        AssetBundleCacheManager._intance = this;

        // 資源名稱表
        this.mainAssetNameTable.Clear();
        // Clearing first lets Awake run again without Dictionary.Add throwing on keys that already
        // exist.
        this.suffixTable.Clear();

        // 戰鬥內的角色
        this.mainAssetNameTable.Add(AssetBundlePreloadType.MainAsset_Character, "0_Main");
        this.suffixTable.Add(AssetBundlePreloadType.MainAsset_Character, "{0}.prefab"); // 副檔名表

        // 城鎮內裝飾品
        this.mainAssetNameTable.Add(AssetBundlePreloadType.MainAsset_Decoration, "0_Main");
        this.suffixTable.Add(AssetBundlePreloadType.MainAsset_Decoration, "{0}.prefab"); // 副檔名表
    }

    /// <summary>
    /// 清除遊戲全域 Cache 的資源
    /// </summary>
    public void clearAllCache()
    {
        // Only drops the cached references, so the next getMainAssetFromCache for a bundle loads
        // it again.
        this.mainPrefabCaches.Clear();
    }

    /// <summary>
    /// 將某個 assetBundle 內的資源 Cache 至本地
    /// </summary>
    /// <param name="abExcel">target assetBundle data</param>
    public void preloadCache(AssetBundleExcelEntity abExcel)
    {
        // A null entity does nothing and caches nothing.
        if (abExcel == null)
        {
            return;
        }

        // Types that are absent from the name table, such as ImageLoader, skip this caching step.
        if (this.mainAssetNameTable.ContainsKey(abExcel.assetBundlePreloadType) == true)
        {
            string mainAssetName = this.mainAssetNameTable[abExcel.assetBundlePreloadType];

            // Once a name is stored it is not loaded again until clearAllCache. A null load result
            // is stored too, and the key then counts as cached.
            if (this.mainPrefabCaches.ContainsKey(abExcel.assetBundleName) == false)
            {
                // The arguments are the main asset name, the entity's filePath joined with the
                // stored pattern as given, and the bundle file name, for example "hero" +
                // ".unity3d".
                UnityEngine.Object mainPrefab = DorvimexAssetBundleReader.LoadAsset<UnityEngine.Object>(this.mainAssetNameTable[abExcel.assetBundlePreloadType], Path.Combine(abExcel.filePath, this.suffixTable[abExcel.assetBundlePreloadType]), abExcel.assetBundleName + ".unity3d");
                this.mainPrefabCaches[abExcel.assetBundleName] = mainPrefab;
            }
        }

        // This check is separate from the table check above, so a type listed in both places would
        // run both.
        if (abExcel.assetBundlePreloadType == AssetBundlePreloadType.ImageLoader)
        {
            ImageLoader.LoadImage(string.Empty, string.Empty, abExcel.assetBundleName);
        }
    }

    /// <summary>
    /// 從 Cache 中取得某個 assetBundle中的 main 資源
    /// </summary>
    public T getMainAssetFromCache<T>(string abName) where T : UnityEngine.Object
    {
        string key = abName;
        // For example, "hero.unity3d" loses its last 8 characters and becomes the key "hero".
        // Names without the ending are used unchanged.
        if (abName.EndsWith(".unity3d"))
        {
            key = abName.Remove(key.Length - (".unity3d").Length);
        }

        if (this.mainPrefabCaches.ContainsKey(key) == false)
        {
            // A bundle with no data row cannot be preloaded, so the method returns null.
            AssetBundleExcelEntity excelData = DataWithIDManager<AssetBundleExcelEntity, string>.Instance.GetDataByID(key);
            if (excelData == null)
            {
                return null;
            }

            // This may still leave the key absent when the row's preload type is not in the name
            // table, which makes the check below fall through to null.
            this.preloadCache(excelData);
        }


        if (this.mainPrefabCaches.ContainsKey(key) == true)
        {
            // The `as` cast gives null when the cached object is not a T.
            return this.mainPrefabCaches[key] as T;
        }

        return null;
    }
}
