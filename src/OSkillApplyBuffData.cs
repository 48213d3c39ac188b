using UnityEngine;

/// <summary>
/// A buff that a hit puts on its target with applyChance percent; getBuff makes a fresh buff from
/// this template for each hit.
/// </summary>
[System.Serializable]
public class OSkillApplyBuffData
{
	[SerializeField]
	protected OSkillValue m_applyChance = new OSkillValue();
	public float applyChance {
		get { return m_applyChance.realValue; }
	}
	public BuffBase buff = new BuffBase();

	/// <summary>
	/// The chance defaults to 100 percent, and the buff's values are read from the same skill.
	/// </summary>
	public void recieveRealSkillData(OSkillInput skillInput)
	{
		HandleOSkillValue.handleValue(m_applyChance, skillInput, 100);
		buff.recieveRealSkillData(skillInput);
	}

	public BuffBase getBuff(OFullAttackData attackData)
	{
		BuffBase newBuff = buff.Clone();
		newBuff.caster = attackData.caster;
		return newBuff;
	}
}
