using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using ProtoBuf;

/// <summary>
/// A timed effect on a battle unit, put there by a skill hit (OSkillApplyBuffData) or by the
/// battle's environment. While it lasts it adds its stat changes to the unit, may stun, freeze,
/// stone or silence it, hurts or heals it every tickTime seconds (tickDamage, as a hit of the
/// caster), and puts its gem buffs on the board.
/// </summary>
[System.Serializable]
[ProtoContract]
public class BuffBase
{
	[System.Serializable]
	[ProtoContract]
	public class BuffAttribute
	{
		[ProtoMember(10)]
		public AttributeType attributeType;
		[ProtoMember(20)]
		[SerializeField]
		public OSkillValue value = new OSkillValue();
	}

	[ProtoMember(10)]
	public string buffName = string.Empty;
	[ProtoMember(15)]
	public string headIconName = string.Empty;
	[ProtoMember(20)]
	public BuffCategory buffCategory = BuffCategory.Buff;
	[ProtoMember(30)]
	[SerializeField]
	public OSkillValue duration = new OSkillValue();
	[ProtoMember(40)]
	public List<BuffAttribute> attributeList = new List<BuffAttribute>();
	[ProtoMember(50)]
	public bool isDazed;
	[ProtoMember(60)]
	public bool isFreeze;
	[ProtoMember(70)]
	public bool isStoned;
	[ProtoMember(80)]
	public bool isSilence;
	[ProtoMember(90)]
	public bool isImmuneToDebuff;
	[ProtoMember(100)]
	public OSkillDamageData tickDamage;
	[ProtoMember(110)]
	public float tickTime = 1.0f;
	[ProtoMember(120)]
	public List<GemBuffEffect> gemBuffList = new List<GemBuffEffect>();
	[ProtoMember(130)]
	public OSkillInput skillInput = new OSkillInput();

	[System.NonSerialized]
	public BattleUnitController caster;

	[System.NonSerialized]
	public float remainTime;
	[System.NonSerialized]
	private float m_tickCounter;

	public bool IsFinished {
		get { return remainTime <= 0; }
	}

	/// <summary>
	/// The duration (seconds) and the stat values may come from the casting skill's params.
	/// </summary>
	public void recieveRealSkillData(OSkillInput input)
	{
		skillInput = input;
		HandleOSkillValue.handleValue(duration, input);
		foreach (BuffAttribute attr in attributeList) {
			HandleOSkillValue.handleValue(attr.value, input);
		}
		if (tickDamage != null) {
			tickDamage.recieveRealSkillData(input);
		}
	}

	public BuffBase Clone()
	{
		BuffBase copy = (BuffBase)MemberwiseClone();
		copy.duration = new OSkillValue() { replaceType = duration.replaceType, inspectorValue = duration.inspectorValue, realValue = duration.realValue };
		copy.attributeList = new List<BuffAttribute>();
		foreach (BuffAttribute attr in attributeList) {
			BuffAttribute attrCopy = new BuffAttribute() { attributeType = attr.attributeType };
			attrCopy.value = new OSkillValue() { replaceType = attr.value.replaceType, inspectorValue = attr.value.inspectorValue, realValue = attr.value.realValue };
			copy.attributeList.Add(attrCopy);
		}
		copy.tickDamage = (tickDamage != null) ? tickDamage.Clone() : null;
		copy.gemBuffList = new List<GemBuffEffect>(gemBuffList);
		return copy;
	}

	public float getAttrValue(AttributeType type)
	{
		float value = 0;
		foreach (BuffAttribute attr in attributeList) {
			if (attr.attributeType == type) {
				value += attr.value.realValue;
			}
		}
		return value;
	}

	public virtual void onApply(BattleUnitController reciever)
	{
		remainTime = duration.realValue;
		m_tickCounter = 0;
		if (isDazed) {
			reciever.startBuffDazed();
		}
		if (isFreeze) {
			reciever.startBuffFreeze();
		}
		if (isStoned) {
			reciever.startBuffStoned();
		}
		if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER && ReGemController.Instance != null) {
			foreach (GemBuffEffect gemBuff in gemBuffList) {
				gemBuff.parentBuff = this;
				gemBuff.onApply(reciever);
			}
		}
	}

	/// <summary>
	/// Counts the buff down and hurts or heals its unit each full tickTime.
	/// </summary>
	public virtual void onUpdate(BattleUnitController reciever, float deltaTime)
	{
		remainTime -= deltaTime;
		if (tickDamage != null && caster != null && tickTime > 0) {
			m_tickCounter += deltaTime;
			while (m_tickCounter >= tickTime) {
				m_tickCounter -= tickTime;
				OFullAttackData tickData = new OFullAttackData() { caster = caster, skillInput = skillInput };
				tickData.skillAttack.damage = tickDamage.Clone();
				reciever.recieveHit(tickData);
			}
		}
	}

	public virtual void onRemove(BattleUnitController reciever)
	{
		if (isDazed) {
			reciever.endBuffDazed();
		}
		if (isFreeze) {
			reciever.endBuffFreeze();
		}
		if (isStoned) {
			reciever.endBuffStoned();
		}
		if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER && ReGemController.Instance != null) {
			foreach (GemBuffEffect gemBuff in gemBuffList) {
				gemBuff.onRemove(reciever);
			}
		}
	}
}
