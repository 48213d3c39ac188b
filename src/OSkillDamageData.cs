/*
 * Describes the damage of a skill hit for protobuf and the Unity inspector. Each number is kept in
 * an OSkillValue; recieveRealSkillData has HandleOSkillValue fill its realValue from the cast's
 * OSkillInput, and the float properties read and write that realValue only. Clone gives a copy
 * whose OSkillValue objects are new, so filling or changing one copy's numbers leaves the other's
 * alone.
 */
using UnityEngine;
using ProtoBuf;

/// <summary>
/// How a skill hit is worked out: the kind of damage, the stat it comes from, and its ratios and
/// values (percent), each of which may be read from the skill's params.
/// </summary>
[System.Serializable]
[ProtoContract]
public class OSkillDamageData
{
	/// <summary>
	/// The ProtoMember numbers name each field in the serialized form; changing or reusing one
	/// breaks reading data written with the old number.
	/// </summary>
	[ProtoMember(10)]
	public DamageType damageType = DamageType.PhysicalDamage;
	[ProtoMember(20)]
	public DamageType fromDamageType = DamageType.PhysicalDamage;
	[ProtoMember(30)]
	public HitType hitType = HitType.Normal;
	[ProtoMember(40)]
	public bool isAbleToCritical = true;
	[ProtoMember(50)]
	public bool isAbleToPenetrate = true;
	[ProtoMember(60)]
	public bool isAbleToLeech;
	[ProtoMember(70)]
	public LeechTarget leechTarget = LeechTarget.Caster;

	/// <summary>
	/// Kept protected, so outside code reaches these values only through the float properties
	/// below, which expose realValue and not inspectorValue or replaceType.
	/// </summary>
	[ProtoMember(80)]
	[SerializeField]
	protected OSkillValue m_skillAttackValue = new OSkillValue();
	[ProtoMember(90)]
	[SerializeField]
	protected OSkillValue m_skillAttackRatio = new OSkillValue();
	[ProtoMember(100)]
	[SerializeField]
	protected OSkillValue m_skillFinalRatio = new OSkillValue();
	[ProtoMember(110)]
	[SerializeField]
	protected OSkillValue m_skillAdjustRatio = new OSkillValue();
	[ProtoMember(120)]
	[SerializeField]
	protected OSkillValue m_skillAdjustValue = new OSkillValue();
	[ProtoMember(130)]
	[SerializeField]
	protected OSkillValue m_additionalDamageChance = new OSkillValue();
	[ProtoMember(140)]
	[SerializeField]
	protected OSkillValue m_additionalDamagePercentage = new OSkillValue();
	[ProtoMember(150)]
	[SerializeField]
	protected OSkillValue m_skillLeechLife = new OSkillValue();

	/// <summary>
	/// Setting one of these changes the OSkillValue in place, so every holder of this object sees
	/// it, but a Clone taken earlier does not.
	/// </summary>
	public float skillAttackValue { get { return m_skillAttackValue.realValue; } set { m_skillAttackValue.realValue = value; } }
	public float skillAttackRatio { get { return m_skillAttackRatio.realValue; } set { m_skillAttackRatio.realValue = value; } }
	public float skillFinalRatio { get { return m_skillFinalRatio.realValue; } set { m_skillFinalRatio.realValue = value; } }
	public float skillAdjustRatio { get { return m_skillAdjustRatio.realValue; } set { m_skillAdjustRatio.realValue = value; } }
	public float skillAdjustValue { get { return m_skillAdjustValue.realValue; } set { m_skillAdjustValue.realValue = value; } }
	public float additionalDamageChance { get { return m_additionalDamageChance.realValue; } set { m_additionalDamageChance.realValue = value; } }
	public float additionalDamagePercentage { get { return m_additionalDamagePercentage.realValue; } set { m_additionalDamagePercentage.realValue = value; } }
	public float skillLeechLife { get { return m_skillLeechLife.realValue; } set { m_skillLeechLife.realValue = value; } }

	/// <summary>
	/// Ratios default to 100 percent, values to 0.
	/// </summary>
	public void recieveRealSkillData(OSkillInput skillInput)
	{
		// The eight calls do not depend on each other, so adding a value means adding a field, a
		// property, a call here and a line in Clone.
		HandleOSkillValue.handleValue(m_skillAttackValue, skillInput);
		HandleOSkillValue.handleValue(m_skillAttackRatio, skillInput, 100);
		HandleOSkillValue.handleValue(m_skillFinalRatio, skillInput, 100);
		HandleOSkillValue.handleValue(m_skillAdjustRatio, skillInput);
		HandleOSkillValue.handleValue(m_skillAdjustValue, skillInput);
		HandleOSkillValue.handleValue(m_additionalDamageChance, skillInput);
		HandleOSkillValue.handleValue(m_additionalDamagePercentage, skillInput);
		HandleOSkillValue.handleValue(m_skillLeechLife, skillInput);
	}

	public OSkillDamageData Clone()
	{
		// MemberwiseClone copies the enum and bool fields by value but the OSkillValue fields by
		// reference; each of those is replaced below, so the two objects share none.
		OSkillDamageData copy = (OSkillDamageData)MemberwiseClone();
		copy.m_skillAttackValue = CloneValue(m_skillAttackValue);
		copy.m_skillAttackRatio = CloneValue(m_skillAttackRatio);
		copy.m_skillFinalRatio = CloneValue(m_skillFinalRatio);
		copy.m_skillAdjustRatio = CloneValue(m_skillAdjustRatio);
		copy.m_skillAdjustValue = CloneValue(m_skillAdjustValue);
		copy.m_additionalDamageChance = CloneValue(m_additionalDamageChance);
		copy.m_additionalDamagePercentage = CloneValue(m_additionalDamagePercentage);
		copy.m_skillLeechLife = CloneValue(m_skillLeechLife);
		return copy;
	}

	/// <summary>
	/// Throws NullReferenceException when value is null, so any field set to null makes Clone fail.
	/// </summary>
	static OSkillValue CloneValue(OSkillValue value)
	{
		return new OSkillValue() { replaceType = value.replaceType, inspectorValue = value.inspectorValue, realValue = value.realValue };
	}
}
