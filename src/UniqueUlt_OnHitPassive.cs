/*
 * On-hit passive that zeroes every hit, but gives the first ultimate from each distinct hero id
 * the ratio -ceil(100 / count).
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class UniqueUlt_OnHitPassive : OnHitPassiveBase {
	int count;
	/// <summary>
	/// Hero ids already credited, kept for this instance's lifetime. Units sharing a hero id
	/// therefore count once.
	/// </summary>
	HashSet<int> alreadyHitHeroes = new HashSet<int> ();
	
	public UniqueUlt_OnHitPassive(int count)
	{
		this.count = count;
	}
	public override OFullAttackData apply (OFullAttackData attackData, BattleUnitController recieveUnit)
	{
		if(attackData.caster != recieveUnit && attackData.skillInput.triggerType == OSkillTriggerType.Ultimate )
		{
			attackData = setToZeroDamage(attackData);
			// A repeat ultimate from the same hero id keeps the zeroed ratio 0 from
			// setToZeroDamage.
			if(!alreadyHitHeroes.Contains(attackData.caster.Unit.Data.heroData.heroId))
			{
				alreadyHitHeroes.Add( attackData.caster.Unit.Data.heroData.heroId);
				float ratio = 100f / count;
				int final = -1 * Mathf.CeilToInt(ratio);
				attackData.skillAttack.damage.skillFinalRatio = final;
			}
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
		s = PanelContentExcelManager.GetContentText("UniqueUlt");
		s = string.Format (s, count);
		return s;
	}
}
