using UnityEngine;

/// <summary>
/// Keeps this object over a target (plus an offset) every frame.
/// </summary>
public class TargetFollow : MonoBehaviour
{
	public Transform m_followTarget;
	public Vector3 m_offset = Vector3.zero;

	void LateUpdate()
	{
		if (m_followTarget != null) {
			transform.position = m_followTarget.position + m_offset;
		}
	}
}
