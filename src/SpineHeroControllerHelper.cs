using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

/// <summary>
/// Runs a Spine unit's normal attacks: the unit's attack effects are used in turn (NextMonsterAttack,
/// moved on by AddAtkIndex), and the animation's attack events turn the unit's hit boxes on and off
/// with the current effect.
/// </summary>
public class SpineHeroControllerHelper
{
	public BattleUnitController m_colliderParent;

	private List<NormalAttack> m_normalAttackList = new List<NormalAttack>();
	private List<MonsterAttack> m_attackEffectList = new List<MonsterAttack>();
	private int m_atkIndex;

	public MonsterAttack NextMonsterAttack {
		get {
			if (m_attackEffectList.Count == 0) {
				return new MonsterAttack(string.Empty, MonsterAttack.SkillType.None);
			}
			return m_attackEffectList[m_atkIndex % m_attackEffectList.Count];
		}
	}

	public void setAttackEffects(List<NormalAttack> normalAttackList, List<MonsterAttack> attackEffectList)
	{
		m_normalAttackList = normalAttackList;
		m_attackEffectList = attackEffectList;
		m_atkIndex = 0;
	}

	public void AddAtkIndex()
	{
		m_atkIndex++;
	}

	public void StartNormalAtk()
	{
		StartIndexNormalAtk(0);
	}

	public void EndNormalAttack()
	{
		EndIndexNormalAtk(0);
	}

	/// <summary>
	/// The attack that was just started is the one before the moved-on index.
	/// </summary>
	public void StartIndexNormalAtk(int index)
	{
		if (index < 0 || index >= m_normalAttackList.Count || m_colliderParent == null || OSkillController.Instance == null) {
			return;
		}
		MonsterAttack attack = (m_attackEffectList.Count > 0) ? m_attackEffectList[(m_atkIndex + m_attackEffectList.Count - 1) % m_attackEffectList.Count] : null;
		FullOSkill effect = (attack != null) ? OSkillController.Instance.GetSkillBase(attack.prefabName) : null;
		OSkillInput skillInput = new OSkillInput() {
			triggerType = OSkillTriggerType.NormalAttack,
			isCastingRight = m_colliderParent.IsFacingRight,
		};
		m_normalAttackList[index].activate(m_colliderParent, effect, skillInput);
	}

	public void EndIndexNormalAtk(int index)
	{
		if (index >= 0 && index < m_normalAttackList.Count && m_normalAttackList[index] != null) {
			m_normalAttackList[index].deactivate();
		}
	}

	public void InactiveAllAtkCollider()
	{
		foreach (NormalAttack normalAttack in m_normalAttackList) {
			if (normalAttack != null) {
				normalAttack.deactivate();
			}
		}
	}
}
