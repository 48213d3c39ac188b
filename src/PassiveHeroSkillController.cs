using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// Puts the heroes' passive skills on their team: each learnt passive adds its value (by skill
/// level) to the stat it names, on every unit of the team of its class and element (None and
/// Normal take any). Team passives and permanent passives are chosen separately.
/// </summary>
public static class PassiveHeroSkillController
{
	public static void applyPassive(List<BattleUnitController> units, bool applyTeamPassive, bool applyPermanentPassive)
	{
		foreach (BattleUnitController source in units) {
			if (source == null || source.Unit == null) {
				continue;
			}
			foreach (HeroSkillDBEntity skill in source.Unit.Data.m_skillList) {
				if (skill.level <= 0 || skill.excelData == null || !skill.excelData.isPassive) {
					continue;
				}
				PassiveHeroSkillExcelEntity passive = skill.excelData.passiveExcel;
				if (passive == null || !(passive.isPermanentPassive ? applyPermanentPassive : applyTeamPassive)) {
					continue;
				}
				foreach (BattleUnitController target in units) {
					if (target == null || target.Unit == null) {
						continue;
					}
					BattleUnitData data = target.Unit.Data;
					if ((passive.classType == AttributeType.None || passive.classType == data.abType)
						&& (passive.elementType == ElementType.Normal || passive.elementType == data.elementType)) {
						data.totalAttr.getSingleAttr(passive.attributeType).valueFromHero += passive.getValue(skill.level);
					}
				}
			}
		}
	}
}
