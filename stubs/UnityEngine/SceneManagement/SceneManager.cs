// Stand-in for the game engine's SceneManager, Scene and AsyncOperation (UnityEngine.SceneManagement): loading a
// scene destroys the current scene's objects (DontDestroyOnLoad ones stay) and runs the builder the start program
// gave to Engine.RegisterScene. A load asked for during a frame, or asynchronously, happens at the next frame's start.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        // The order the scene was registered in.
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene s_active = new Scene { name = "" };
        static readonly List<KeyValuePair<string, AsyncOperation>> s_pending = new List<KeyValuePair<string, AsyncOperation>>();

        public static Scene GetActiveScene() { return s_active; }

        public static void LoadScene(string sceneName)
        {
            if (Engine.InFrame) s_pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, new AsyncOperation()));
            else Load(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { progress = 0.9f };
            s_pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void LoadPending()
        {
            foreach (var load in s_pending.ToArray())
            {
                if (!load.Value.allowSceneActivation) break;
                s_pending.Remove(load);
                Load(load.Key);
                load.Value.progress = 1f;
                load.Value.isDone = true;
            }
        }

        static void Load(string sceneName)
        {
            int index = Engine.Scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in Engine.Objects.ToArray())
                if (go && go.transform.parent == null && !go.m_keepOnLoad) go.DestroyNow();
            s_active = new Scene { name = sceneName, buildIndex = index };
            Engine.Scenes[index].Value();
        }

        internal static void Clear()
        {
            s_pending.Clear();
            s_active = new Scene { name = "" };
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
