// Stand-in for the game engine's MonoBehaviour (UnityEngine): the game's scripts. Their messages (Awake, OnEnable,
// Start, Update, ...) are found by name, private or public, and called by Engine; coroutines and Invoke run there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_live, m_started;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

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
            Engine.CancelInvokes(this, null);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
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
                if (result is IEnumerator) return StartCoroutine((IEnumerator)result);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = null;
            for (Type t = GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutines(this, routine); }

        public void StopCoroutine(IEnumerator routine) { if (routine != null) Engine.StopCoroutines(this, routine); }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Engine.CancelInvokes(this, null); }

        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
