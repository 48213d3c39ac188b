/*
 * On-hit passive that lets a hit through only when another unit lands a non-normal attack and its
 * element ratio against the receiver exceeds 1. Every other hit is zeroed.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using System;

public class RestraintElementOnly_OnHitPassive : OnHitPassiveBase {
	public override OFullAttackData apply (OFullAttackData attackData, BattleUnitController recieveUnit)
	{
		float picthersResult = Math.Max (0,
			                       1 + attackData.caster.Unit.getCurrentAttrValue(AttributeType.ElementEffectUp) - attackData.caster.Unit.getCurrentAttrValue(AttributeType.ElementEffectDown) +
			                       recieveUnit.Unit.getCurrentAttrValue(AttributeType.ElementEffectUp) - recieveUnit.Unit.getCurrentAttrValue(AttributeType.ElementEffectDown));

		// Passes the caster's element, the receiver's element, whether the battle mode is RealPVP,
		// and 1f. The result decides whether the element is strong enough.
		float result = recieveUnit.GetElementRatio (attackData.caster.Unit.Data.elementType, 
			               recieveUnit.Unit.Data.elementType, 
			               BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP, 
			               1f);

		// All three conditions must hold to keep the attack data unchanged. A ratio of exactly 1
		// still zeroes the hit.
		if (attackData.caster != recieveUnit && result > 1 && attackData.skillInput.triggerType != OSkillTriggerType.NormalAttack) {
			
		} else {
			attackData = setToZeroDamage (attackData);
		}
		return attackData;
	}

	public override string GetString ()
	{
		string s = string.Empty;
		s = PanelContentExcelManager.GetContentText("RestraintElementOnly");
		return s;
	}
}
