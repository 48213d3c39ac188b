// Stand-in for the game engine's player loop (UnityEngine); the real engine has no such class. The start program and
// the tests play the engine's part: RegisterScene gives a builder per scene name, RunFrame runs one frame
// (pending scene load, Start, FixedUpdate, Update, coroutines, animators, LateUpdate, due destroys, end of frame),
// Reset destroys everything, forgets the registered scenes and prefabs and sets the clock back for the next test. RegisterPrefab gives what a prefab under
// Resources/ holds (prefabs are not written as files either).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        internal static bool InFrame;
        static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>();
        internal static bool BuildingPrefab;

        public static void RegisterScene(string name, Action build)
        {
            Scenes.RemoveAll(s => s.Key == name);
            Scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Resources.Load(path) builds the prefab with it: the objects it makes stay outside the scene, as an asset's do.
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabs[path] = build; }

        internal static GameObject BuildPrefab(string path)
        {
            Func<GameObject> build;
            if (!s_prefabs.TryGetValue(path, out build)) return null;
            BuildingPrefab = true;
            try { return build(); }
            finally { BuildingPrefab = false; }
        }

        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            InFrame = true;
            try
            {
                Time.Advance(deltaTime);
                SceneManager.LoadPending();
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.m_live && !mb.m_started)
                    {
                        mb.m_started = true;
                        mb.Send("Start");
                    }
                // FixedUpdate runs exactly once per frame here, whatever deltaTime and
                // Time.fixedDeltaTime are, so a WaitForFixedUpdate also resumes once a frame.
                // Unity instead runs it once for each fixed step that fits in the elapsed time,
                // which can be zero, one or several times a frame.
                Message("FixedUpdate");
                RunCoroutines(Phase.Fixed);
                Message("Update");
                RunCoroutines(Phase.Normal);
                foreach (Animator animator in Objects.ToArray().SelectMany(go => go.m_components.OfType<Animator>()).ToArray())
                    if (animator) animator.Step(deltaTime);
                Message("LateUpdate");
                foreach (var d in s_destroys.ToArray())
                    if (d.Value <= Time.time)
                    {
                        s_destroys.Remove(d);
                        if (d.Key) d.Key.DestroyNow();
                    }
                RunCoroutines(Phase.EndOfFrame);
            }
            finally { InFrame = false; }
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
                if (go && go.transform.parent == null) go.DestroyNow();
            Objects.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            SceneManager.Clear();
            Time.Clear();
            Scenes.Clear();
            s_prefabs.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects.ToArray().SelectMany(go => go.m_components.OfType<MonoBehaviour>().ToArray());
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.m_live && mb.m_started && !mb.m_destroyed) mb.Send(name);
        }

        internal static void QueueDestroy(Object obj, float due) { s_destroys.Add(new KeyValuePair<Object, float>(obj, due)); }

        // Coroutines: each runs at once up to its first yield, then resumes when what it yielded is over.
        enum Phase { Fixed, Normal, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_routine = routine };
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                bool more;
                try { more = co.m_routine.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more || co.m_done)
                {
                    co.m_done = true;
                    s_coroutines.Remove(co);
                    foreach (Coroutine waiting in s_coroutines.Where(w => w.m_wait == co).ToArray()) Step(waiting);
                    return;
                }
                object yielded = co.m_routine.Current;
                if (yielded is IEnumerator)
                {
                    yielded = StartCoroutine(co.m_owner, (IEnumerator)yielded);
                    if (yielded == null) continue;
                }
                if (yielded is Coroutine && ((Coroutine)yielded).m_done) continue;
                if (yielded is WaitForSeconds) co.m_until = Time.time + ((WaitForSeconds)yielded).m_seconds;
                co.m_wait = yielded;
                co.m_frame = Time.frameCount;
                return;
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.m_wait;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Normal) return false;
            if (w is Coroutine) return ((Coroutine)w).m_done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (co.m_frame >= Time.frameCount) return false;
            return !(w is WaitForSeconds) || Time.time >= co.m_until;
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (!co.m_owner || !co.m_owner.gameObject.activeInHierarchy)
                {
                    co.m_done = true;
                    s_coroutines.Remove(co);
                }
                else if (Ready(co, phase)) Step(co);
            }
        }

        // what: null for all of the owner's, or a Coroutine or an IEnumerator.
        internal static void StopCoroutines(MonoBehaviour owner, object what)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
                if (co.m_owner == owner && (what == null || what == co || what == co.m_routine))
                {
                    co.m_done = true;
                    s_coroutines.Remove(co);
                }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal object m_wait;
        internal int m_frame;
        internal float m_until;
        internal bool m_done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Yielded as a nested routine: it is asked each frame whether to keep waiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;

        public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Here realtimeSinceStartup is only the sum of the unscaled steps given to RunFrame, and
        /// Reset sets it back to zero, so WaitForSecondsRealtime waits on that sum. In Unity it
        /// follows the real clock. For example, two RunFrame(0.5f) calls make it 1 second however
        /// long they took.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Clear()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
