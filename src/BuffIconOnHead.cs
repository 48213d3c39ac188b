using UnityEngine;

/// <summary>
/// A buff's icon over a unit's head. A unit with several shows them in turn (registerHeadIcon);
/// the icon draws in the skill layer while its unit casts.
/// </summary>
public class BuffIconOnHead : MonoBehaviour
{
	public Renderer m_renderer;

	public bool gameObjectActive {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public void setSkillLayer(bool isSuperFX)
	{
		if (m_renderer != null) {
			m_renderer.sortingLayerName = isSuperFX ? "Super_FX" : "Player";
		}
	}
}
