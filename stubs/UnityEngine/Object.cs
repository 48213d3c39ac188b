// Stand-in for the game engine's Object (UnityEngine): names, destroy (deferred to the frame's end), Instantiate
// cloning a GameObject hierarchy with its components and remapped references, and "== null" for destroyed objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] int m_id = ++s_lastId;
        static int s_lastId;
        string m_name = "";

        public string name { get { return GetName(); } set { SetName(value); } }

        internal virtual string GetName() { return m_name; }

        internal virtual void SetName(string value) { m_name = value; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }

        public override int GetHashCode() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, Time.time + t);
        }

        /// <summary>
        /// The allowDestroyingAssets argument is ignored here, unlike Unity, which refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() { m_destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object, or a component on one, marks its whole root hierarchy here, whereas
            // Unity's DontDestroyOnLoad only works for root GameObjects or components on them and
            // only logs a warning for others.
            if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original) { return Clone(original, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, Tuple.Create(position, rotation)); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T clone = Instantiate(original);
            ((clone as GameObject)?.transform ?? ((Component)(Object)clone).transform).SetParent(parent, false);
            return clone;
        }

        static Object Clone(Object original, Tuple<Vector3, Quaternion> placement)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A non-GameObject object is copied shallowly here, so lists and other reference
                // fields stay shared with the original, whereas Unity's Instantiate gives the copy
                // its own serialized field values.
                var copy = (Object)original.MemberwiseClone();
                copy.m_id = ++s_lastId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) FieldCopier.CopyFields(pair.Key, pair.Value, map);
            if (placement != null)
            {
                clone.transform.position = placement.Item1;
                clone.transform.rotation = placement.Item2;
            }
            clone.EnterScene();
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, true);
            go.m_activeSelf = source.m_activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            foreach (Component c in source.m_components)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.m_children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }
    }

    sealed class ReferenceEqualityComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
        public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
        public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
    }
}
