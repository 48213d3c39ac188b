using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes each vertex's index into its second UV channel, which the bling and rainbow materials
/// read to tell the corners of the picture apart.
/// </summary>
public class VertIndexAsUV1 : BaseMeshEffect
{
	public override void ModifyMesh(VertexHelper vh)
	{
		UIVertex vertex = new UIVertex();
		for (int i = 0; i < vh.currentVertCount; i++)
		{
			vh.PopulateUIVertex(ref vertex, i);
			vertex.uv1 = new Vector2(i, 0);
			vh.SetUIVertex(vertex, i);
		}
	}
}
