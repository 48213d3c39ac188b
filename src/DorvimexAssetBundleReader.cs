using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the loaded asset bundles by name ("CSVData.unity3d", ...) and loads assets from them. A
/// bundle is fetched from the data server (Config.DataServerAddress) at the version and CRC of the
/// patch list; with useCache the fetched copy is kept in Application.persistentDataPath and fetched
/// again only for another version. When the server has none, the local copy is read: from
/// persistentDataPath, where patched copies go, or else from Application.streamingAssetsPath,
/// where the bundles shipped with the game are.
/// </summary>
public static class DorvimexAssetBundleReader
{
    public static Dictionary<string, AssetBundle> AssetBundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// The asset named assetName, looked up by the path that pathPattern ("{0}" takes the name)
    /// gives, then by the name itself. The bundle is loaded first when it is not yet. Null when
    /// the bundle or the asset is missing.
    /// </summary>
    public static T LoadAsset<T>(string assetName, string pathPattern, string bundleName) where T : UnityEngine.Object
    {
        AssetBundle bundle = GetOrLoad(bundleName);
        if (bundle == null)
        {
            return null;
        }
        if (!string.IsNullOrEmpty(pathPattern))
        {
            string path = string.Format(pathPattern, assetName);
            if (bundle.Contains(path))
            {
                return bundle.LoadAsset<T>(path);
            }
        }
        return bundle.Contains(assetName) ? bundle.LoadAsset<T>(assetName) : null;
    }

    /// <summary>
    /// Coroutine: loads the bundle unless it is loaded already, then calls onDone with its name,
    /// or onFail (when given) if neither the server nor a local copy has it.
    /// </summary>
    public static IEnumerator LoadAssetBundleNew(string bundleName, int version, uint crc, bool useCache, Action<string> onDone, Action onFail = null)
    {
        yield return null;
        if (!AssetBundles.ContainsKey(bundleName))
        {
            string url = Path.Combine(Config.DataServerAddress, bundleName);
            WWW www = useCache ? WWW.LoadFromCacheOrDownload(url, version, crc) : new WWW(url);
            yield return www;
            if (www.error == null && www.assetBundle != null)
            {
                AssetBundles[bundleName] = www.assetBundle;
            }
        }
        if (GetOrLoad(bundleName) != null)
        {
            if (onDone != null)
            {
                onDone(bundleName);
            }
        }
        else if (onFail != null)
        {
            onFail();
        }
    }

    public static IEnumerator LoadAssetBundle(string bundleName, int version, uint crc, bool useCache, Action<string> onDone, Action onFail = null)
    {
        return LoadAssetBundleNew(bundleName, version, crc, useCache, onDone, onFail);
    }

    public static IEnumerator LoadAssetBundleFromWWW(string bundleName, int version, uint crc, bool useCache, Action<string> onDone, Action onFail = null)
    {
        return LoadAssetBundleNew(bundleName, version, crc, useCache, onDone, onFail);
    }

    /// <summary>
    /// Unloads the bundle (assets already taken from it stay) and forgets it.
    /// </summary>
    public static void UnloadAssetBundle(string bundleName)
    {
        AssetBundle bundle;
        if (AssetBundles.TryGetValue(bundleName, out bundle))
        {
            AssetBundles.Remove(bundleName);
            if (bundle != null)
            {
                bundle.Unload(false);
            }
        }
    }

    static AssetBundle GetOrLoad(string bundleName)
    {
        AssetBundle bundle;
        if (AssetBundles.TryGetValue(bundleName, out bundle))
        {
            return bundle;
        }
        foreach (string folder in new[] { Application.persistentDataPath, Application.streamingAssetsPath })
        {
            string path = Path.Combine(folder, bundleName);
            if (Directory.Exists(path) || File.Exists(path))
            {
                using (WWW www = new WWW(path))
                {
                    bundle = www.assetBundle;
                }
                if (bundle != null)
                {
                    AssetBundles[bundleName] = bundle;
                    return bundle;
                }
            }
        }
        Debug.LogError("Asset bundle not found: " + bundleName);
        return null;
    }
}
