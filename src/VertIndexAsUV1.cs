using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes each vertex's place in its quad (0 to 3) into uv1, for the materials that shade a
/// graphic by corner, such as the rarity effects.
/// </summary>
public class VertIndexAsUV1 : BaseMeshEffect
{
	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
		{
			return;
		}
		UIVertex vertex = new UIVertex();
		for (int i = 0; i < vh.currentVertCount; i++)
		{
			vh.PopulateUIVertex(ref vertex, i);
			vertex.uv1 = new Vector2(i % 4, 0f);
			vh.SetUIVertex(vertex, i);
		}
	}
}
