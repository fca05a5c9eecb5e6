/*
 * Tints a UI graphic's mesh vertically, from bottomColor at its lowest vertex to topColor at its
 * highest. ModifyMesh reads the mesh as a flat triangle list, recolours each vertex by its height
 * within that list, then rebuilds the mesh from the recoloured triangles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
 
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;
 
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }
 
        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
 
        int count = vertexList.Count;
        if (count == 0)
        {
            return;
        }
        ApplyGradient(vertexList, 0, count);
 
        // The stream holds one copy of each vertex per triangle, so the mesh is cleared and
        // rebuilt as a triangle stream.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }
 
    /// <summary>
    /// The first pass finds the lowest and highest y and the second lerps each colour by its
    /// fraction of that height; e.g. bottom 0 and top 20 give a vertex at y 5 a colour 25% of the
    /// way from bottomColor to topColor.
    /// </summary>
    private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
    {
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;
        for (int i = start; i < end; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }
        float uiElementHeight = topY - bottomY;
 
        for (int i = start; i < end; i++)
        {
            UIVertex uiVertex = vertexList[i];
            uiVertex.color = Color32.Lerp(bottomColor, topColor, uiElementHeight > 0 ? (uiVertex.position.y - bottomY) / uiElementHeight : 0);
            vertexList[i] = uiVertex;
        }
    }
}
