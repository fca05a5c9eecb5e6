// Stand-in for Unity's UI mesh modification: BaseMeshEffect (the base of effects that rewrite a
// graphic's mesh), VertexHelper (a mesh as vertices and triangle indices) and UIVertex. Nothing
// builds a mesh by itself: an effect works on the VertexHelper it is given.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        /// <summary>Writes one vertex per triangle corner (shared vertices repeat).</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in m_Indices) stream.Add(m_Vertices[i]);
        }

        /// <summary>Adds the vertices; each three in a row make a triangle.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = m_Vertices.Count;
            m_Vertices.AddRange(verts);
            for (int i = 0; i + 2 < verts.Count; i += 3)
            {
                m_Indices.Add(start + i);
                m_Indices.Add(start + i + 1);
                m_Indices.Add(start + i + 2);
            }
        }
    }
}
