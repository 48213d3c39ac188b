// Stand-in for the game engine's AssetBundle and WWW (UnityEngine). Bundle format: a plain folder named like the
// bundle, e.g. "CSVData.unity3d/" holding "<Entity>.bytes" files (subfolders allowed). An asset is found by its
// path inside the folder, its file name or its file name without extension (any case); a text asset holds the
// file's bytes; a prefab entry ("<name>.prefab", an empty file) is built by the prefab registered under its path
// in the folder or its name (Engine.RegisterPrefab); other kinds are blank placeholders. WWW reads a local path, a
// file:// URL or an http(s) URL at once; its assetBundle is the bundle folder at a local URL.
// LoadFromCacheOrDownload keeps a copy of a bundle folder at a local URL in Application.persistentDataPath, with
// its version beside it ("<bundle>.version"), and copies it again when the version asked differs; the CRC is not
// checked (a folder has none).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> m_entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

        AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var bundle = new AssetBundle { name = Path.GetFileName(path.TrimEnd('/', '\\')) };
            foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                bundle.m_entries[file.Substring(path.Length).TrimStart('/', '\\').Replace('\\', '/')] = File.ReadAllBytes(file);
            return bundle;
        }

        string Entry(string name)
        {
            name = name.Replace('\\', '/');
            return m_entries.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase))
                ?? m_entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase))
                ?? m_entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Contains(string name) { return Entry(name) != null; }

        public string[] GetAllAssetNames() { return m_entries.Keys.Select(k => k.ToLowerInvariant()).ToArray(); }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            string entry = Entry(name);
            if (entry == null || m_destroyed) return null;
            string key = type.FullName + ":" + entry;
            Object asset;
            if (m_assets.TryGetValue(key, out asset)) return asset;
            asset = type.IsAssignableFrom(typeof(TextAsset)) && (type == typeof(TextAsset) || !entry.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
                ? new TextAsset(m_entries[entry]) { name = Path.GetFileNameWithoutExtension(entry) }
                : Prefab(entry, type) ?? Resources.Placeholder(Path.GetFileNameWithoutExtension(entry), type);
            return m_assets[key] = asset;
        }

        // A prefab entry is what the start program registered (Engine.RegisterPrefab) under its path in the bundle or its name.
        static Object Prefab(string entry, Type type)
        {
            if (!entry.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase) || !(type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))) return null;
            GameObject prefab = Engine.BuildPrefab(entry) ?? Engine.BuildPrefab(Path.GetFileNameWithoutExtension(entry));
            if (prefab == null) return null;
            prefab.name = Path.GetFileNameWithoutExtension(entry);
            return typeof(Component).IsAssignableFrom(type) ? (Object)prefab.GetComponent(type) : prefab;
        }

        public Object[] LoadAllAssets() { return m_entries.Keys.Select(k => LoadAsset(k)).ToArray(); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object asset in m_assets.Values) DestroyImmediate(asset);
            m_assets.Clear();
            m_entries.Clear();
            m_destroyed = true;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_path;
        AssetBundle m_bundle;

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                    using (var client = new WebClient()) bytes = client.DownloadData(url);
                else
                {
                    m_path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
                    bytes = Directory.Exists(m_path) ? new byte[0] : File.ReadAllBytes(m_path);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        public byte[] bytes { get; private set; }
        public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return !isDone; } }

        public AssetBundle assetBundle { get { return m_bundle ?? (m_bundle = m_path != null && error == null ? AssetBundle.LoadFromFile(m_path) : null); } }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            string source = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            string cached = Path.Combine(Application.persistentDataPath, Path.GetFileName(source.TrimEnd('/', '\\')));
            string versionFile = cached + ".version";
            if (File.Exists(versionFile) && File.ReadAllText(versionFile) == version.ToString()) return new WWW(cached);
            if (!Directory.Exists(source)) return new WWW(source);
            if (Directory.Exists(cached)) Directory.Delete(cached, true);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(cached, file.Substring(source.Length).TrimStart('/', '\\'));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            File.WriteAllText(versionFile, version.ToString());
            return new WWW(cached);
        }

        public void Dispose() { }
    }
}
