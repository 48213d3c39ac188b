using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A piece of a cast skill (or a plain effect). It knows its caster, the cast's input, the piece
/// that made it and the skill's root. With a BoxCollider2D it hits, once each, the opposing units
/// that come into its box, with the root's skill data.
/// </summary>
public class OSkillBase : MonoBehaviour
{
	protected BattleUnitController m_caster;
	protected OSkillInput m_skillInput;
	protected OSkillBase m_parent;
	protected FullOSkill m_skillRoot;
	protected List<BattleUnitController> m_hitList = new List<BattleUnitController>();

	public BattleUnitController Caster {
		get { return m_caster; }
	}

	public virtual void init(BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot)
	{
		m_caster = caster;
		m_skillInput = skillInput;
		m_parent = parent;
		m_skillRoot = skillRoot;
		m_hitList.Clear();
	}

	/// <summary>
	/// Called when the caster's skill animation reaches its casting frame.
	/// </summary>
	public virtual void onSkillTrigger()
	{
	}

	public void setSkillLayer(bool isSuperFX)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			r.sortingLayerName = isSuperFX ? "Super_FX" : "FX";
		}
	}

	/// <summary>
	/// Hits the target with the root's skill data; the damage is copied for the hit, so what an
	/// on-hit passive changes stays with that hit.
	/// </summary>
	public bool hit(BattleUnitController target)
	{
		if (m_caster == null || m_skillRoot == null || target == null || target.IsDead) {
			return false;
		}
		OSkillFullData rootData = m_skillRoot.skillAttack;
		OFullAttackData attackData = new OFullAttackData() { caster = m_caster, skillInput = m_skillInput };
		attackData.skillAttack = new OSkillFullData() {
			damage = rootData.damage.Clone(),
			force = rootData.force,
			applyBuffList = rootData.applyBuffList,
			alterList = rootData.alterList
		};
		return target.recieveHit(attackData);
	}

	protected virtual void LateUpdate()
	{
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		if (box == null || !box.enabled || m_caster == null) {
			return;
		}
		Vector3 scale = transform.lossyScale;
		Vector2 half = new Vector2(Mathf.Abs(box.size.x * scale.x), Mathf.Abs(box.size.y * scale.y)) * 0.5f;
		Vector2 center = new Vector2(transform.position.x + box.offset.x * scale.x, transform.position.y + box.offset.y * scale.y);
		string opponentLayer = (m_caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY) ? "Player" : "Enemy";
		foreach (Collider2D target in Physics2D.OverlapAreaAll(center - half, center + half, 1 << LayerMask.NameToLayer(opponentLayer))) {
			BattleUnitController unit = target.GetComponent<BattleUnitController>();
			if (unit != null && !m_hitList.Contains(unit)) {
				m_hitList.Add(unit);
				hit(unit);
			}
		}
	}
}
