/*
 * On-hit passive that zeroes the hit whenever another unit attacks outside a fever cast. Self hits
 * and fever casts pass through unchanged.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

public class FeverOnly_OnHitPassive : OnHitPassiveBase {
	public override OFullAttackData apply (OFullAttackData attackData, BattleUnitController recieveUnit)
	{
		if(attackData.caster != recieveUnit && !attackData.isFeverCast)
		{
			attackData = setToZeroDamage(attackData);
		}
		return attackData;
	}

	public override string GetString ()
	{
		string s = string.Empty;
		s = PanelContentExcelManager.GetContentText("FeverOnly");
		return s;
	}
}
