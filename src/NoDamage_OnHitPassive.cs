/*
 * On-hit passive that zeroes every hit, whoever the caster, and has no description text.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

public class NoDamage_OnHitPassive : OnHitPassiveBase {
	public override OFullAttackData apply (OFullAttackData attackData, BattleUnitController recieveUnit)
	{
		attackData = setToZeroDamage (attackData);
		return attackData;
	}

	public override string GetString ()
	{
		return string.Empty;
	}
}
