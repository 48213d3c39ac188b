/*
 * Each Update, while a parent and a listener are both set, the box's world area is tested against
 * the opposing layer and each new unit found is reported; setParent starts a fresh list of hits.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A skill's hit box: while active, each opposing unit that comes into its box is reported once to
/// m_onHit.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class SkillAttackCollider : MonoBehaviour
{
	public delegate void OnHit(GameObject target);
	public OnHit m_onHit;

	protected BattleUnitController m_parent;
	protected List<GameObject> m_hitList = new List<GameObject>();

	public void setParent(BattleUnitController parent)
	{
		m_parent = parent;
		// Clearing lets units already hit under an earlier parent be reported again.
		m_hitList.Clear();
	}

	protected virtual void Update()
	{
		if (m_parent == null || m_onHit == null) {
			return;
		}
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		Vector3 scale = transform.lossyScale;
		// Half extents are box size times world scale, made positive so a mirrored unit still
		// gives a real area; size 2×1 at scale (-3,1) gives half (3,0.5).
		Vector2 half = new Vector2(Mathf.Abs(box.size.x * scale.x), Mathf.Abs(box.size.y * scale.y)) * 0.5f;
		Vector2 center = new Vector2(transform.position.x + box.offset.x * scale.x, transform.position.y + box.offset.y * scale.y);
		// A parent of the ENEMY camp hits the Player layer; any other camp hits Enemy.
		string opponentLayer = (m_parent.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY) ? "Player" : "Enemy";
		foreach (Collider2D target in Physics2D.OverlapAreaAll(center - half, center + half, 1 << LayerMask.NameToLayer(opponentLayer))) {
			GameObject targetObject = target.gameObject;
			if (targetObject.GetComponent<BattleUnitController>() != null && !m_hitList.Contains(targetObject)) {
				m_hitList.Add(targetObject);
				m_onHit(targetObject);
			}
		}
	}
}
