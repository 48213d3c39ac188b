using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A triggered passive skill on a unit: when its trigger comes (the opening, each wave, the unit's
/// creation, every param1 seconds, every param1-th attack), with its chance in percent, it puts its
/// buffs on its targets: the whole side (MaxmiumArea), the units the trigger names (OnTarget), or
/// else its own unit.
/// </summary>
public class PSkillBase : MonoBehaviour
{
	public PSkillTriggerData triggerData = new PSkillTriggerData();
	public List<OSkillApplyBuffData> applyBuffList = new List<OSkillApplyBuffData>();

	protected BattleUnitController m_owner;
	protected OSkillInput m_skillInput;
	protected float m_timer;
	protected int m_attackCount;

	public void init(BattleUnitController owner, OSkillInput skillInput)
	{
		m_owner = owner;
		m_skillInput = skillInput;
		triggerData.recieveRealSkillData(skillInput);
		foreach (OSkillApplyBuffData applyData in applyBuffList) {
			applyData.recieveRealSkillData(skillInput);
		}
	}

	void Update()
	{
		if (triggerData.skillType == PSkillType.EveryKSecond && m_owner != null && !m_owner.IsDead && triggerData.param1 > 0) {
			m_timer += Time.deltaTime;
			if (m_timer >= triggerData.param1) {
				m_timer -= triggerData.param1;
				trigger(null);
			}
		}
	}

	public void onCheck(PSkillType checkType, List<BattleUnitController> inputUnits, float specialParam)
	{
		if (checkType != triggerData.skillType || m_owner == null || m_owner.IsDead) {
			return;
		}
		if (checkType == PSkillType.TriggerKAttack || checkType == PSkillType.TriggerKAttackHit) {
			m_attackCount++;
			if (m_attackCount < Mathf.Max(1, triggerData.param1)) {
				return;
			}
			m_attackCount = 0;
		}
		trigger(inputUnits);
	}

	protected void trigger(List<BattleUnitController> inputUnits)
	{
		if (triggerData.chance > 0 && triggerData.chance < 100 && Random.Range(0f, 100f) >= triggerData.chance) {
			return;
		}
		List<BattleUnitController> targets = new List<BattleUnitController>();
		if (triggerData.effectTarget == PSkillEffectTarget.MaxmiumArea && BattleContorller.Instance != null) {
			targets = (m_owner.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER ? BattleContorller.Instance.BattleHeroList : BattleContorller.Instance.BattleEnemyList).ToList();
		} else if (triggerData.effectTarget == PSkillEffectTarget.OnTarget && inputUnits != null) {
			targets = inputUnits.ToList();
		} else {
			targets.Add(m_owner);
		}
		OFullAttackData attackData = new OFullAttackData() { caster = m_owner, skillInput = m_skillInput };
		attackData.skillAttack.applyBuffList = applyBuffList;
		foreach (BattleUnitController target in targets) {
			if (target != null && !target.IsDead) {
				target.applyBuffAndDebuff(attackData);
			}
		}
	}
}
