using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The root of a skill (or of an attack effect), loaded as a prefab. A cast makes a copy at the
/// caster; when the caster's animation triggers it, it hits its targets with skillAttack and puts
/// its child pieces on them.
/// </summary>
public class FullOSkill : OSkillLeafBase
{
	public enum TargetType
	{
		NearestOpponent,
		AllOpponents,
		Self,
		AllAllies,
		LowestLifeAlly
	}

	public TargetType targetType = TargetType.NearestOpponent;
	public OSkillFullData skillAttack = new OSkillFullData();
	public List<OSkillChildInput> childs = new List<OSkillChildInput>();

	public OSkillBase castSkill(BattleUnitController caster, OSkillInput skillInput)
	{
		FullOSkill skill = Instantiate(this, caster.transform.position, Quaternion.identity) as FullOSkill;
		skill.skillAttack.recieveRealSkillData(skillInput);
		skill.init(caster, skillInput, null, skill);
		caster.registerSkillEffect(skill);
		return skill;
	}

	public override void onSkillTrigger()
	{
		foreach (BattleUnitController target in getTargets(m_caster)) {
			hit(target);
			foreach (OSkillChildInput child in childs) {
				child.nonSerial.targetPosition = target.transform.position;
				createChilds(child);
			}
		}
	}

	/// <summary>
	/// The living units this skill would hit if the caster cast it now.
	/// </summary>
	public List<BattleUnitController> getTargets(BattleUnitController caster)
	{
		List<BattleUnitController> targets = new List<BattleUnitController>();
		if (caster == null || BattleContorller.Instance == null) {
			return targets;
		}
		bool isPlayer = caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER;
		List<BattleUnitController> allies = (isPlayer ? BattleContorller.Instance.BattleHeroList : BattleContorller.Instance.BattleEnemyList).Where(u => u != null && !u.IsDead).ToList();
		List<BattleUnitController> opponents = (isPlayer ? BattleContorller.Instance.BattleEnemyList : BattleContorller.Instance.BattleHeroList).Where(u => u != null && !u.IsDead).ToList();
		switch (targetType) {
		case TargetType.NearestOpponent:
			if (opponents.Count > 0) {
				targets.Add(opponents.OrderBy(u => Mathf.Abs(u.transform.position.x - caster.transform.position.x)).First());
			}
			break;
		case TargetType.AllOpponents:
			targets.AddRange(opponents);
			break;
		case TargetType.Self:
			targets.Add(caster);
			break;
		case TargetType.AllAllies:
			targets.AddRange(allies);
			break;
		case TargetType.LowestLifeAlly:
			if (allies.Count > 0) {
				targets.Add(allies.OrderBy(u => u.Unit.HP_Rate).First());
			}
			break;
		}
		return targets;
	}
}
