// Stand-in for the game engine's Transform and RectTransform (UnityEngine): the object hierarchy with local and
// world position, rotation and scale; a RectTransform also keeps its UI rectangle (size, anchors, pivot).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }

        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }

        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? inParent : m_parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            var states = gameObject.ActiveStates();
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = parent;
            if (parent != null) parent.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            GameObject.ApplyActiveChanges(states);
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_children.ToArray()) child.SetParent(null);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        /// <summary>
        /// A root transform always reports 0 here, and SetSiblingIndex leaves roots untouched,
        /// whereas Unity also orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Mathf.Clamp(index, 0, m_parent.m_children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>
        /// The loop runs over a snapshot of the children, so reparenting children inside a foreach
        /// visits each one, unlike Unity's enumerator, which reads the live child list and can skip
        /// children removed during the loop.
        /// </summary>
        public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

        // This node and all below it, parents first.
        internal List<Transform> Subtree()
        {
            var list = new List<Transform> { this };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].m_children);
            return list;
        }

        internal virtual void CopyLocal(Transform source)
        {
            m_localPosition = source.m_localPosition;
            m_localRotation = source.m_localRotation;
            m_localScale = source.m_localScale;
        }

        internal void TakePlaceOf(Transform old)
        {
            CopyLocal(old);
            m_parent = old.m_parent;
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(old)] = this;
            m_children = old.m_children;
            foreach (Transform child in m_children) child.m_parent = this;
            old.m_destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // Stand-in: the anchored position is the local position's x and y.
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

        /// <summary>
        /// The size is sizeDelta alone here, whereas Unity adds the parent's size times the
        /// anchors' spread: with anchors 0 to 1 on x, a 200-wide parent and sizeDelta.x of -20,
        /// Unity's width is 180 but this gives -20, so the two agree only when anchorMin equals
        /// anchorMax.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal override void CopyLocal(Transform source)
        {
            base.CopyLocal(source);
            var r = source as RectTransform;
            if (r == null) return;
            sizeDelta = r.sizeDelta;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
            pivot = r.pivot;
        }
    }
}
