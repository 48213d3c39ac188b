using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// A fighter's state during a battle: life, ultimate energy, the buffs and enhancements on it, and
/// its current stats (the data's stats with the buffs added and the enhancements applied).
/// </summary>
public class BattleUnit
{
	private BattleUnitData m_data;
	private long m_hp;
	private long m_maxHp;
	private int m_energy;
	private int m_maxEnergy = 5;
	private float m_energyCounter;
	private List<BuffBase> m_buffList = new List<BuffBase>();
	private List<Enhancement> m_enhancementList = new List<Enhancement>();
	private Dictionary<Enhancement, float> m_enhancementTime = new Dictionary<Enhancement, float>();

	public BuffViewController buffController;

	public BattleUnit(BattleUnitData data)
	{
		m_data = data;
		if (data.heroData != null && data.heroData.heroExcelEntity != null) {
			m_maxEnergy = data.heroData.heroExcelEntity.ultimateRequireGems;
		}
		m_maxHp = (long)getCurrentAttrValue(AttributeType.Life);
		float lifePercentage = (data.fightData != null) ? data.fightData.lifePercentage : 100f;
		m_hp = (long)Mathf.Ceil(m_maxHp * lifePercentage * 0.01f);
		float manaPercentage = (data.fightData != null) ? data.fightData.manaPercentage : 0f;
		m_energy = Mathf.FloorToInt(m_maxEnergy * manaPercentage * 0.01f);
	}

	/// <summary>
	/// An enemy of a wave; its callers pass the wave's number, and the unit keeps its data's level.
	/// </summary>
	public BattleUnit(BattleUnitData data, int level) : this(data)
	{
	}

	public BattleUnitData Data {
		get { return m_data; }
	}

	public long HP {
		get { return m_hp; }
	}

	public long MaxHP {
		get { return m_maxHp; }
		set { m_maxHp = value; }
	}

	/// <summary>
	/// Life as a share of the maximum (0 to 1); setting it keeps the share on a new maximum.
	/// </summary>
	public float HP_Rate {
		get { return (m_maxHp > 0) ? (float)m_hp / m_maxHp : 0f; }
		set { m_hp = (long)Mathf.Ceil(m_maxHp * Mathf.Clamp01(value)); }
	}

	public int Energy {
		get { return m_energy; }
	}

	public int MaxEnergy {
		get { return m_maxEnergy; }
	}

	/// <summary>
	/// Seconds between normal attacks; AttackSpeed (percent) shortens it.
	/// </summary>
	public float AtkSpeed {
		get { return m_data.m_attackSpeed * 100f / Mathf.Max(1f, 100f + getCurrentAttrValue(AttributeType.AttackSpeed)); }
	}

	public float RunSpeed {
		get { return m_data.m_runSpeed * Mathf.Max(0f, 100f + getCurrentAttrValue(AttributeType.MoveSpeed)) * 0.01f; }
	}

	/// <summary>
	/// The share of gems (GemRecovery, percent) this hero adds to the board's supply.
	/// </summary>
	public float GemRecoverySpeed {
		get { return getCurrentAttrValue(AttributeType.GemRecovery) * 0.01f; }
	}

	public bool isAbleToDodge {
		get { return !isHeld(); }
	}

	public bool isAbleToParry {
		get { return !isHeld(); }
	}

	public bool isAbleToKnock {
		get { return !m_data.m_showBigHPBar && !m_buffList.Exists(b => b.isStoned); }
	}

	private bool isHeld()
	{
		return m_buffList.Exists(b => b.isDazed || b.isFreeze || b.isStoned);
	}

	public void hpVariation(long value)
	{
		m_hp = (long)Mathf.Clamp(m_hp + value, 0, m_maxHp);
	}

	public void increaseEnergy(int gems)
	{
		m_energy = Mathf.Min(m_energy + gems, m_maxEnergy);
	}

	public void removeUltimateEnergy()
	{
		m_energy = 0;
	}

	/// <summary>
	/// UltEnergyRecovery gives energy per second.
	/// </summary>
	public void energyUpdate(float deltaTime)
	{
		m_energyCounter += getCurrentAttrValue(AttributeType.UltEnergyRecovery) * deltaTime;
		int whole = Mathf.FloorToInt(m_energyCounter);
		if (whole > 0) {
			m_energyCounter -= whole;
			increaseEnergy(whole);
		}
	}

	/// <summary>
	/// The data's stat plus what the buffs add; Atk is then multiplied by the enhancements.
	/// </summary>
	public float getCurrentAttrValue(AttributeType type)
	{
		float value = m_data.totalAttr.attributes.ContainsKey(type) ? m_data.totalAttr.attributes[type].totalValue : 0f;
		foreach (BuffBase buff in m_buffList) {
			value += buff.getAttrValue(type);
		}
		if (type == AttributeType.Atk) {
			foreach (Enhancement en in m_enhancementList) {
				foreach (Enhance enhance in en.enhances) {
					if (enhance.type == Enhance.EnhancementType.ATK_MUTIPLE) {
						value *= enhance.value;
					}
				}
			}
		}
		return value;
	}

	public float getAdjustAtkRatio(DamageType damageType)
	{
		return getCurrentAttrValue(adjustType(damageType, AttributeType.FAdj_AR_Physical, AttributeType.FAdj_AR_Magic, AttributeType.FAdj_AR_True, AttributeType.FAdj_AR_Heal));
	}

	public float getAdjustAtkValue(DamageType damageType)
	{
		return getCurrentAttrValue(adjustType(damageType, AttributeType.FAdj_AV_Physical, AttributeType.FAdj_AV_Magic, AttributeType.FAdj_AV_True, AttributeType.FAdj_AV_Heal));
	}

	public float getAdjustDefRatio(DamageType damageType)
	{
		return getCurrentAttrValue(adjustType(damageType, AttributeType.FAdj_DR_Physical, AttributeType.FAdj_DR_Magic, AttributeType.FAdj_DR_True, AttributeType.FAdj_DR_Heal));
	}

	public float getAdjustDefValue(DamageType damageType)
	{
		return getCurrentAttrValue(adjustType(damageType, AttributeType.FAdj_DV_Physical, AttributeType.FAdj_DV_Magic, AttributeType.FAdj_DV_True, AttributeType.FAdj_DV_Heal));
	}

	private static AttributeType adjustType(DamageType damageType, AttributeType physical, AttributeType magic, AttributeType trueDamage, AttributeType heal)
	{
		switch (damageType) {
		case DamageType.MagicDamage:
		case DamageType.MagicOverTime:
			return magic;
		case DamageType.TrueDamage:
			return trueDamage;
		case DamageType.Heal:
		case DamageType.HealOverTime:
			return heal;
		default:
			return physical;
		}
	}

	/// <summary>
	/// A debuff does not hold on a unit that a buff makes immune; every other buff is put on and
	/// started.
	/// </summary>
	public bool attachBuff(BuffBase buff, BattleUnitController reciever)
	{
		if (buff.buffCategory == BuffCategory.Debuff && m_buffList.Exists(b => b.isImmuneToDebuff)) {
			return false;
		}
		m_buffList.Add(buff);
		buff.onApply(reciever);
		if (buffController != null) {
			buffController.addBuff(buff);
		}
		return true;
	}

	/// <summary>
	/// Counts the buffs down (taking off those that are over), and the enhancements past their
	/// duration.
	/// </summary>
	public void buffUpdate(BattleUnitController reciever)
	{
		foreach (Enhancement en in m_enhancementList.ToArray()) {
			m_enhancementTime[en] = m_enhancementTime[en] + Time.deltaTime;
			if (m_enhancementTime[en] >= en.duration) {
				m_enhancementList.Remove(en);
				m_enhancementTime.Remove(en);
			}
		}
		foreach (BuffBase buff in m_buffList.ToArray()) {
			buff.onUpdate(reciever, Time.deltaTime);
			if (buff.IsFinished) {
				removeBuff(buff, reciever);
			}
		}
	}

	/// <summary>
	/// Takes off the oldest buff of one of the given categories.
	/// </summary>
	public void cleanOneBuff(BattleUnitController reciever, List<BuffCategory> categories)
	{
		BuffBase buff = m_buffList.Find(b => categories.Contains(b.buffCategory));
		if (buff != null) {
			removeBuff(buff, reciever);
		}
	}

	public void clearAllBuffs(BattleUnitController reciever)
	{
		foreach (BuffBase buff in m_buffList.ToArray()) {
			removeBuff(buff, reciever);
		}
	}

	private void removeBuff(BuffBase buff, BattleUnitController reciever)
	{
		m_buffList.Remove(buff);
		buff.onRemove(reciever);
		if (buffController != null) {
			buffController.removeBuff(buff);
		}
	}

	/// <summary>
	/// An enhancement with the same id replaces the one before.
	/// </summary>
	public bool enhancementAttach(Enhancement en)
	{
		foreach (Enhancement old in m_enhancementList.FindAll(e => e.id == en.id)) {
			m_enhancementList.Remove(old);
			m_enhancementTime.Remove(old);
		}
		m_enhancementList.Add(en);
		m_enhancementTime[en] = 0;
		return true;
	}

	public void enhancementRemoveAll()
	{
		m_enhancementList.Clear();
		m_enhancementTime.Clear();
	}
}
