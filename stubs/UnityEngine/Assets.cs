// Stand-in for the game engine's assets (UnityEngine): Resources, TextAsset, Sprite, AudioClip, Material and
// Shader. Resources.Load builds a prefab the start program registered (Engine.RegisterPrefab), else reads the
// files shipped in the program's Resources/ folder: a text
// asset holds the file's bytes (null when there is no file); missing art, sounds and prefabs are blank
// placeholders named after the path (a prefab placeholder is an object outside the scene, to Instantiate).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (s_loaded.TryGetValue(key, out asset) && asset) return asset;
            GameObject prefab = typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAssignableFrom(typeof(GameObject)) ? Engine.BuildPrefab(path) : null;
            if (prefab != null)
            {
                asset = typeof(Component).IsAssignableFrom(systemTypeInstance) ? (Object)prefab.GetComponent(systemTypeInstance) : prefab;
                s_loaded[key] = asset;
                return asset;
            }
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            asset = file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))
                ? new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) }
                : Placeholder(Path.GetFileName(path), systemTypeInstance);
            if (asset != null) s_loaded[key] = asset;
            return asset;
        }

        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(TextAsset) || type.IsAbstract && !typeof(Component).IsAssignableFrom(type)) return null;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var prefab = new GameObject(name, false, true);
                if (typeof(Component).IsAssignableFrom(type)) return prefab.AddComponent(type);
                return prefab;
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            s_loaded.Clear();
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset() : this(new byte[0]) { }

        public TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes { get { return m_bytes; } }

        public string text { get { return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF'); } }

        public override string ToString() { return text; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Shader : Object
    {
        // Every shader the game names is there: a placeholder carrying the name.
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader = new Shader();
        readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { m_floats[name] = value; }

        public Vector2 GetTextureOffset(string name) { Vector2 v; return m_offsets.TryGetValue(name, out v) ? v : Vector2.zero; }

        public void SetTextureOffset(string name, Vector2 value) { m_offsets[name] = value; }
    }
}
