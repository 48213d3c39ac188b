// Stand-in for the game engine's Application, SystemInfo, Screen, SleepTimeout, Caching and PlayerPrefs
// (UnityEngine): paths are folders on this machine (the program's folder for shipped data, the user's
// ~/.local/share/GameClient for saved data); PlayerPrefs live in a file there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        static readonly string s_home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameClient");

        // The program's folder: Resources/ and StreamingAssets/ that ship with the game sit in it.
        public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static string persistentDataPath { get { return Directory.CreateDirectory(Path.Combine(s_home, "persistent")).FullName; } }

        internal static string prefsFile { get { return Path.Combine(Directory.CreateDirectory(s_home).FullName, "playerprefs"); } }

        public static string version
        {
            get
            {
                Version v = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
                return v.Major + "." + v.Minor + "." + v.Build;
            }
        }

        public static bool runInBackground { get; set; }

        // The loop's driver stops when this turns false (after Quit).
        public static bool isPlaying { get; private set; } = true;

        public static void Quit()
        {
            foreach (GameObject go in Engine.Objects.ToArray())
                foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToArray()) mb.Send("OnApplicationQuit");
            isPlaying = false;
        }

        /// <summary>
        /// This only logs the address, where the engine opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }

        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var sha = SHA1.Create())
                    return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName)).Select(b => b.ToString("x2")));
            }
        }

        // Megabytes of memory on this machine.
        public static int systemMemorySize
        {
            get
            {
                string line = File.Exists("/proc/meminfo") ? File.ReadLines("/proc/meminfo").FirstOrDefault(l => l.StartsWith("MemTotal:")) : null;
                // Without /proc/meminfo this gives a fixed 4096, unlike the engine, which reports
                // the real amount. The kB figure is divided by 1024, so "MemTotal: 16384000 kB"
                // gives 16000.
                return line == null ? 4096 : (int)(long.Parse(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[1]) / 1024);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1280 by 720 here, where the engine reports the real screen
        /// resolution.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Caching
    {
        // Removes the bundle copies that WWW.LoadFromCacheOrDownload keeps (each beside its "<bundle>.version").
        public static bool CleanCache()
        {
            foreach (string versionFile in Directory.GetFiles(Application.persistentDataPath, "*.version"))
            {
                string cached = versionFile.Substring(0, versionFile.Length - ".version".Length);
                if (Directory.Exists(cached)) Directory.Delete(cached, true);
                File.Delete(versionFile);
            }
            return true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, object>();
                if (File.Exists(Application.prefsFile))
                    foreach (string line in File.ReadAllLines(Application.prefsFile))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), value = Unescape(p[2]);
                        s_values[key] = p[0] == "i" ? int.Parse(value) : p[0] == "f" ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : (object)value;
                    }
                return s_values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each Set writes the whole file at once here, where the engine keeps changes in
            // memory until Save or quit.
            Save();
        }

        static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(Application.prefsFile, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t"
                + Escape(p.Value is float ? ((float)p.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));
        }
    }
}
