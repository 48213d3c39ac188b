using UnityEngine;

/// <summary>
/// A unit's normal attack hit box. While on, the opposing units in its box are hit once each with
/// the attack effect it was turned on with.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class NormalAttack : OSkillBase
{
	void Awake()
	{
		GetComponent<BoxCollider2D>().enabled = false;
	}

	public void activate(BattleUnitController caster, FullOSkill attackEffect, OSkillInput skillInput)
	{
		if (attackEffect != null) {
			attackEffect.skillAttack.recieveRealSkillData(skillInput);
		}
		init(caster, skillInput, null, attackEffect);
		GetComponent<BoxCollider2D>().enabled = true;
	}

	public void deactivate()
	{
		GetComponent<BoxCollider2D>().enabled = false;
	}
}
