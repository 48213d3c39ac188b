// Stand-in for the game engine's MonoBehaviour (UnityEngine): the game's scripts. Their messages (Awake, OnEnable,
// Start, Update, ...) are found by name, private or public, and called by Engine; coroutines run there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_live, m_started;
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        internal void Wake()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                Send("Awake");
            }
            if (enabled && !m_live && !m_destroyed && gameObject.activeInHierarchy)
            {
                m_live = true;
                Send("OnEnable");
            }
        }

        // Disabling keeps the coroutines; deactivating the object (Sleep) stops them.
        internal void Disable()
        {
            if (!m_live) return;
            m_live = false;
            Send("OnDisable");
        }

        internal void Sleep()
        {
            Disable();
            Engine.StopCoroutines(this, null);
        }

        internal void Unload()
        {
            if (m_awoken) Send("OnDestroy");
            Engine.StopCoroutines(this, null);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return s_methods[key] = m;
        }

        internal object Send(string message)
        {
            MethodInfo m = FindMethod(GetType(), message);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(this, null);
                // Any message that returns an IEnumerator is started as a coroutine here, while
                // Unity does this for Start but not, for example, for Awake or Update.
                if (result is IEnumerator) return StartCoroutine((IEnumerator)result);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutines(this, routine); }

        public void StopCoroutine(IEnumerator routine) { if (routine != null) Engine.StopCoroutines(this, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
    }
}
