/*
 * On-hit passive that zeroes every incoming hit through setToZeroDamage, then, only when another
 * unit's ultimate lands, writes a negative final ratio derived from count.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

public class AnyUlt_OnHitPassive : OnHitPassiveBase {
	int count;
	public AnyUlt_OnHitPassive(int count)
	{
		this.count = count;
	}

	public override OFullAttackData apply (OFullAttackData attackData, BattleUnitController recieveUnit)
	{
		if(attackData.caster != recieveUnit && attackData.skillInput.triggerType == OSkillTriggerType.Ultimate )
		{
			attackData = setToZeroDamage(attackData);
			// The ratio is rounded up and negated, so count 3 gives 100 / 3 = 33.3, then ceiling
			// 34, then -34.
			float ratio = 100f / count;
			int final = -1 * Mathf.CeilToInt(ratio);
			attackData.skillAttack.damage.skillFinalRatio = final;
		}
		else
		{
			attackData = setToZeroDamage(attackData);
		}
		return attackData;
	}

	public override string GetString ()
	{
		string s = string.Empty;
		s = PanelContentExcelManager.GetContentText("AnyUlt");
		s = string.Format (s, count);
		return s;
	}
}
