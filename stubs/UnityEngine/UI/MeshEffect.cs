// Stand-in for the game engine's BaseMeshEffect, VertexHelper and UIVertex (UnityEngine.UI): a mesh effect edits the
// vertices of a graphic's mesh held by a VertexHelper (as triangles of indices into its vertex list).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_verts = new List<UIVertex>();
        readonly List<int> m_indices = new List<int>();

        public int currentVertCount { get { return m_verts.Count; } }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_verts[i]; }

        public void SetUIVertex(UIVertex vertex, int i) { m_verts[i] = vertex; }

        // The stream lists each triangle's vertices in turn.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_indices) stream.Add(m_verts[i]);
        }
    }
}

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv1;
    }
}
