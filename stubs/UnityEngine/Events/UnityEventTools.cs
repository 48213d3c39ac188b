// Stand-in for the engine editor's UnityEventTools (UnityEditor.Events): the start program, playing the editor,
// sets an event's persistent listeners with it.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.m_persistentCalls.Add(call); }
    }
}
