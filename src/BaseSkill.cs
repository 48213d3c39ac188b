using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the hand-made skill effects (storm arrow, torrential water, ...): the casting unit, the
/// target, the side it faces, the damage it multiplies and adds, and the hit that turns these into a
/// skill hit on a unit.
/// </summary>
public class BaseSkill : MonoBehaviour
{
	public enum AtkAttri
	{
		NORMAL,
		MAGIC
	}

	/// <summary>
	/// Where a skill goes: units first, else positions.
	/// </summary>
	public class SkillTarget
	{
		public List<GameObject> ObjectList = new List<GameObject>();
		public List<Vector3> PosList = new List<Vector3>();
	}

	public BattleUnitController m_parentController;
	public SkillTarget m_skillTarget;
	public System.Action m_skillFinish;
	public float m_skillDamageMultiple = 1.0f;
	public float m_skillDamageAdd = 0.0f;
	protected bool m_facingRight = true;
	protected bool m_isFinished;

	public virtual void initialize()
	{
	}

	public virtual void setRenderLayer(string layerName)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			r.sortingLayerName = layerName;
		}
	}

	/// <summary>
	/// Hits the target with the caster's attack: a magic or physical hit at multiple (x100 percent)
	/// of the attack plus add.
	/// </summary>
	public void hitFunction(BattleUnitController caster, BattleUnitController target, float multiple, float add, AtkAttri attri)
	{
		if (caster == null || target == null) {
			return;
		}
		OFullAttackData attackData = new OFullAttackData() { caster = caster };
		attackData.skillInput.triggerType = OSkillTriggerType.GemConnection;
		attackData.skillInput.isCastingRight = m_facingRight;
		OSkillDamageData damage = attackData.skillAttack.damage;
		damage.damageType = (attri == AtkAttri.MAGIC) ? DamageType.MagicDamage : DamageType.PhysicalDamage;
		damage.fromDamageType = damage.damageType;
		damage.skillAttackRatio = multiple * 100f;
		damage.skillFinalRatio = 100f;
		damage.skillAttackValue = add;
		target.recieveHit(attackData);
	}
}
