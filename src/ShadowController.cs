using UnityEngine;

/// <summary>
/// A unit's shadow: it stays on the ground under the unit, at the unit's size, and goes with it.
/// </summary>
public class ShadowController : MonoBehaviour
{
	private BattleUnitController m_unit;
	private float m_groundY;

	public void Init(BattleUnitController unit)
	{
		m_unit = unit;
		m_groundY = unit.transform.position.y;
		LateUpdate();
	}

	void LateUpdate()
	{
		if (m_unit == null) {
			Destroy(gameObject);
			return;
		}
		Vector3 unitPosition = m_unit.transform.position;
		transform.position = new Vector3(unitPosition.x, m_groundY, unitPosition.z + 0.1f);
		transform.localScale = Vector3.one * m_unit.Size;
		if (gameObject.activeSelf != m_unit.gameObject.activeInHierarchy) {
			gameObject.SetActive(m_unit.gameObject.activeInHierarchy);
		}
	}
}
