// Stand-in for the game engine's GameObject (UnityEngine): a named node holding components, with its active state,
// tag and layer; adding a component or activating the object wakes its MonoBehaviours as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_inScene, m_keepOnLoad;
        internal bool m_activeSelf = true;
        [NonSerialized] Transform m_transform;

        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        /// <summary>
        /// While Engine.BuildingPrefab is set, the new object is left pending outside the scene,
        /// with no messages and never active in the hierarchy, whereas Unity always places a newly
        /// constructed GameObject in the active scene.
        /// </summary>
        public GameObject(string name) : this(name, false, Engine.BuildingPrefab) { }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, Engine.BuildingPrefab)
        {
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        // A pending object (a clone being built, or an asset) stays out of the scene: no messages, never active.
        internal GameObject(string name, bool rect, bool pending)
        {
            this.name = name;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!pending)
            {
                m_inScene = true;
                Engine.Objects.Add(this);
            }
        }

        public Transform transform { get { return m_transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy { get { return m_inScene && !m_destroyed && activeChain; } }

        // Active itself and up its parents; prefab assets (outside the scene) count it too.
        internal bool activeChain { get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeChain); } }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            var states = ActiveStates();
            m_activeSelf = value;
            ApplyActiveChanges(states);
        }

        internal List<KeyValuePair<GameObject, bool>> ActiveStates()
        {
            return m_transform.Subtree().Select(t => new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy)).ToList();
        }

        internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var pair in before)
            {
                GameObject go = pair.Key;
                if (go.m_destroyed || go.activeInHierarchy == pair.Value) continue;
                foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToArray())
                {
                    if (go.activeInHierarchy != !pair.Value) break;
                    if (pair.Value) mb.Sleep(); else mb.Wake();
                }
            }
        }

        // Puts a built clone into the scene and wakes what is active in it.
        internal void EnterScene()
        {
            var states = ActiveStates();
            foreach (Transform t in m_transform.Subtree())
            {
                t.gameObject.m_inScene = true;
                Engine.Objects.Add(t.gameObject);
            }
            ApplyActiveChanges(states);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(m_transform is RectTransform))
            {
                var rect = new RectTransform();
                rect.m_gameObject = this;
                rect.TakePlaceOf(m_transform);
                m_components[m_components.IndexOf(m_transform)] = rect;
                m_transform = rect;
                return rect;
            }
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour) ((MonoBehaviour)c).Wake();
            return c;
        }

        public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_transform.Subtree().Where(t => includeInactive || t.gameObject.activeChain).SelectMany(t => t.gameObject.m_components.OfType<T>()).ToArray();
        }

        public static GameObject Find(string name)
        {
            var active = Engine.Objects.Where(go => go.activeInHierarchy).ToList();
            if (!name.Contains("/")) return active.FirstOrDefault(go => go.name == name);
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in active.Where(go => go.transform.parent == null && go.name == parts[0]))
            {
                Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            List<Transform> tree = m_transform.Subtree();
            foreach (Transform t in tree)
                foreach (MonoBehaviour mb in t.gameObject.m_components.OfType<MonoBehaviour>().ToArray()) mb.Sleep();
            foreach (Transform t in tree)
                foreach (MonoBehaviour mb in t.gameObject.m_components.OfType<MonoBehaviour>().ToArray()) mb.Unload();
            foreach (Transform t in tree)
            {
                foreach (Component c in t.gameObject.m_components) c.m_destroyed = true;
                t.gameObject.m_destroyed = true;
                Engine.Objects.Remove(t.gameObject);
            }
            if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
            m_transform.m_parent = null;
        }
    }
}
