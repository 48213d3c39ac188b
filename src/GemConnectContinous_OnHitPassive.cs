/*
 * On-hit passive that lets only another unit's normal attacks count. They must connect at least
 * gemCount gems; any other hit is zeroed.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

public class GemConnectContinous_OnHitPassive : OnHitPassiveBase {
	int gemCount;
	int timeCount;

	public GemConnectContinous_OnHitPassive (int gemCount, int timeCount)
	{
		this.gemCount = gemCount;
		this.timeCount = timeCount;
	}

	public override OFullAttackData apply (OFullAttackData attackData, BattleUnitController recieveUnit)
	{
		if (attackData.caster != recieveUnit && attackData.skillInput.triggerType == OSkillTriggerType.NormalAttack) {
			// A connection that meets the threshold gets ratio -ceil(100 / timeCount). For
			// example, gemCount 5 and timeCount 4 with 6 gems gives -25.
			if (attackData.skillInput.triggerGems >= gemCount) {
				attackData = setToZeroDamage (attackData);
				float ratio = 100f / timeCount;
				int final = -1 * Mathf.CeilToInt (ratio);
				attackData.skillAttack.damage.skillFinalRatio = final;
			} else {
				// Below the threshold the hit is zeroed, its caster is replaced with the receiving
				// unit, and the final ratio is set to 100.
				attackData = setToZeroDamage (attackData);
				attackData.caster = recieveUnit;
				attackData.skillAttack.damage.skillFinalRatio = 100;
			}
		} else {
			attackData = setToZeroDamage (attackData);
		}
		return attackData;
	}

	public override string GetString ()
	{
		string s = string.Empty;
		s = PanelContentExcelManager.GetContentText("GemConnectContinous");
		s = string.Format (s, this.timeCount, this.gemCount);
		return s;
	}
}
