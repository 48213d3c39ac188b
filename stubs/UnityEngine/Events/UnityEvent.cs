// Stand-in for the game engine's UnityEvent and UnityAction (UnityEngine.Events): a list of listeners that Invoke
// calls in the order they were added, after the persistent ones the editor set (UnityEventTools, the start
// program's part), which Instantiate copies to the clone as the engine does; AddListener's stay on this one.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        internal List<UnityAction> m_persistentCalls = new List<UnityAction>();

        readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_calls.Add(call); }

        public int GetPersistentEventCount() { return m_persistentCalls.Count; }

        public void RemoveListener(UnityAction call) { m_calls.Remove(call); }

        public void RemoveAllListeners() { m_calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in m_persistentCalls.ToArray()) call();
            foreach (UnityAction call in m_calls.ToArray()) call();
        }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { m_calls.Remove(call); }

        public void RemoveAllListeners() { m_calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_calls.ToArray()) call(arg0);
        }
    }
}
