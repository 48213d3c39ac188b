/*
 * Base for passives that rewrite an attack as it lands on a unit, returning the possibly altered
 * data. onStartPassive and onFinishPassive give subclasses hooks around the passive's active span.
 * GetString supplies the description text.
 */
using UnityEngine;

public abstract class OnHitPassiveBase {

	public virtual OFullAttackData apply (OFullAttackData attackData, BattleUnitController recieveUnit)
	{
		return attackData;
	}

	public abstract string GetString();

	/// <summary>
	/// Changes the passed data in place and returns it. The hit becomes a non-critical normal
	/// attack of type RatioOfMaxLife, with every ratio and value set to 0. Callers may then write
	/// their own skillFinalRatio.
	/// </summary>
	protected OFullAttackData setToZeroDamage(OFullAttackData attackData)
	{
		attackData.skillInput.triggerType = OSkillTriggerType.NormalAttack;
		attackData.skillAttack.damage.isAbleToCritical = false;
		attackData.skillAttack.damage.damageType = DamageType.RatioOfMaxLife;
		attackData.skillAttack.damage.fromDamageType = DamageType.None;
		attackData.skillAttack.damage.skillFinalRatio = 0;
		attackData.skillAttack.damage.skillAttackRatio = 0;
		attackData.skillAttack.damage.skillAttackValue = 0;
		attackData.skillAttack.damage.skillAdjustRatio = 0;
		attackData.skillAttack.damage.skillAttackValue = 0;
		return attackData;
	}

	public virtual void onStartPassive(BattleUnitController recieveUnit)
	{
	}

	public virtual void onFinishPassive(BattleUnitController recieveUnit)
	{
	}
}
