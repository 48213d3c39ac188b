// Stand-in for the game engine's Component and Behaviour (UnityEngine): a part attached to a GameObject, reaching
// its siblings through GetComponent; Behaviour adds enabled, which sends OnEnable/OnDisable to a MonoBehaviour.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }

        internal override string GetName() { return m_gameObject == null ? base.GetName() : m_gameObject.name; }

        internal override void SetName(string value) { if (m_gameObject == null) base.SetName(value); else m_gameObject.name = value; }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>
        /// A tag that is not defined simply gives false here, unlike the engine, which reports an
        /// error for it.
        /// </summary>
        public bool CompareTag(string tag) { return m_gameObject.tag == tag; }

        internal override void DestroyNow()
        {
            // Destroying a Transform is quietly ignored here, where the engine refuses it with an
            // error.
            if (m_destroyed || this is Transform) return;
            var mb = this as MonoBehaviour;
            if (mb != null)
            {
                mb.Sleep();
                mb.Unload();
            }
            if (m_gameObject != null) m_gameObject.m_components.Remove(this);
            m_destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                var mb = this as MonoBehaviour;
                if (mb == null || gameObject == null || !gameObject.activeInHierarchy) return;
                if (value) mb.Wake(); else mb.Disable();
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }
}
