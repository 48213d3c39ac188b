using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// What a fighter brings into a battle: its stats (totalAttr), level, element, class, row, skills,
/// attack effects, look, and the fight record (damage and healing done) kept in fightData.
/// </summary>
public class BattleUnitData
{
	public int m_id;
	public string m_name = string.Empty;
	public string m_prefabName = string.Empty;
	public HeroDBEntity heroData;
	public SingleHeroFightData fightData;
	public HeroTotalAttribute totalAttr = new HeroTotalAttribute();
	public int unitLevel = 1;
	public ElementType elementType;
	public AttributeType abType;
	public IngamePosition ingamePos = IngamePosition.Front;
	public List<HeroSkillDBEntity> m_skillList = new List<HeroSkillDBEntity>();
	public List<MonsterAttack> attackEffectList = new List<MonsterAttack>();
	public List<string> skin = new List<string>();
	public float m_size = 1.0f;
	public float m_attackSpeed = 2.0f;
	public float m_runSpeed = 30.0f;
	public bool m_showBigHPBar;
	public int hpBarCount = 1;
	public OnHitPassiveBase tempOnHitPassive;

	/// <summary>
	/// A test fighter with fixed stats, the given skill ids and attack effect prefabs.
	/// </summary>
	public BattleUnitData(int id, string name, long life, float atk, float def, float size, int[] skillIds, string[] attackEffects)
	{
		m_id = id;
		m_name = name;
		m_prefabName = name;
		m_size = size;
		setAttr(AttributeType.Life, life);
		setAttr(AttributeType.Atk, atk);
		setAttr(AttributeType.Def, def);
		foreach (int skillId in skillIds) {
			HeroSkillDBEntity skill = new HeroSkillDBEntity();
			skill.skillId = skillId;
			skill.level = 1;
			m_skillList.Add(skill);
		}
		foreach (string attackEffect in attackEffects) {
			attackEffectList.Add(new MonsterAttack(attackEffect, MonsterAttack.SkillType.None));
		}
	}

	/// <summary>
	/// A hero of the player (or of the opponent in PvP), at the life its fight data carries; a
	/// friend's hero is marked so in the fight data.
	/// </summary>
	public BattleUnitData(HeroDBEntity hero, SingleHeroFightData heroFightData, bool isFriend)
	{
		heroData = hero;
		fightData = heroFightData;
		if (isFriend) {
			fightData.isFriendCharater = true;
		}
		m_id = hero.heroId;
		HeroExcelEntity excel = hero.heroExcelEntity;
		m_name = excel.getName;
		m_prefabName = excel.heroPrefab;
		elementType = excel.elementType;
		abType = excel.heroType;
		ingamePos = excel.ingamePosition;
		unitLevel = hero.levelData.level;
		totalAttr = hero.getHeroAttributes(false, DataManager.Instance.GetPlayerData).clone();
		m_skillList = hero.getAllSkills(DataManager.Instance.GetPlayerData);
		foreach (string attackPrefab in excel.attackPrefabs) {
			attackEffectList.Add(new MonsterAttack(attackPrefab));
		}
		if (hero.heroAwakenExcelEntity != null && hero.heroAwakenExcelEntity.skin != null) {
			skin = new List<string>(hero.heroAwakenExcelEntity.skin);
		}
	}

	/// <summary>
	/// A monster of a stage; its stats come with the wave entry (ApplyWaveEntryData).
	/// </summary>
	public BattleUnitData(MonsterExcelEntity monster)
	{
		m_id = monster.id;
		m_name = monster.getName;
		m_prefabName = monster.prefab;
		elementType = monster.elementType;
		abType = monster.monsterType;
		unitLevel = monster.level;
		m_size = monster.size > 0 ? monster.size : 1f;
		m_showBigHPBar = monster.isBoss;
		fightData = new SingleHeroFightData(monster.id, 100, 0);
		attackEffectList = new List<MonsterAttack>(monster.monsterAttackList);
		if (monster.skin != null) {
			skin = new List<string>(monster.skin);
		}
		setAttr(AttributeType.Life, monster.Life);
		setAttr(AttributeType.Atk, monster.Atk);
		setAttr(AttributeType.Def, monster.Def);
		setAttr(AttributeType.Agi, monster.Agi);
		setAttr(AttributeType.Dex, monster.Dex);
		setAttr(AttributeType.Res, monster.Res);
		tempOnHitPassive = createOnHitPassive(monster.onHitPassiveStr);
	}

	/// <summary>
	/// Sets the monster up for one wave entry: its level, size and on-hit passive, and the stats
	/// that the monster level, type and count tables give (Life also takes the level's hp
	/// coefficient); without a row for the wave's monster count the stats are not scaled by it.
	/// </summary>
	public void ApplyWaveEntryData(StageWaveEntry entry)
	{
		unitLevel = entry.realLevel;
		if (entry.size > 0) {
			m_size = entry.size;
		}
		OnHitPassiveBase passive = createOnHitPassive(entry.onHitPassiveStr);
		if (passive != null) {
			tempOnHitPassive = passive;
		}

		MonsterLevelExcelEntity levelExcel = DataWithIDManager<MonsterLevelExcelEntity, int>.Instance.GetDataByID(entry.realLevel);
		MonsterTypeExcelEntity typeExcel = DataWithIDManager<MonsterTypeExcelEntity, int>.Instance.GetDataByID(entry.type);
		MonsterCountExcelEntity countExcel = DataWithIDManager<MonsterCountExcelEntity, int>.Instance.GetDataByID(entry.waveCount);
		if (levelExcel == null || typeExcel == null) {
			return;
		}
		foreach (KeyValuePair<AttributeType, float> baseValue in typeExcel.monsterTypeAttributeBase) {
			float levelCoef = levelExcel.monsterLevelCoeff * (baseValue.Key == AttributeType.Life ? levelExcel.hpCoeff : 1f);
			levelCoef = Mathf.Floor(levelCoef * 100) / 100;
			float countCoef = (countExcel != null && countExcel.monsterCountCoeff.ContainsKey(baseValue.Key)) ? countExcel.monsterCountCoeff[baseValue.Key] : 1f;
			setAttr(baseValue.Key, Mathf.Floor(levelCoef * baseValue.Value * countCoef));
		}
	}

	/// <summary>
	/// A raid boss has the life its level gives.
	/// </summary>
	public void ApplyRaidBossHPBuff(RaidBossDBEntity raidBoss)
	{
		setAttr(AttributeType.Life, raidBoss.maxHp);
	}

	public void recordDamage(long damage)
	{
		if (fightData != null) {
			fightData.damageAmount += damage;
		}
	}

	public void recordHeal(long heal)
	{
		if (fightData != null) {
			fightData.healAmount += heal;
		}
	}

	private void setAttr(AttributeType type, float value)
	{
		HeroSingleAttribute attr = totalAttr.getSingleAttr(type);
		attr.valueFromHero = value;
	}

	private static OnHitPassiveBase createOnHitPassive(string passiveName)
	{
		if (string.IsNullOrEmpty(passiveName) || passiveName == "None") {
			return null;
		}
		return OnHitPassiveController.createPassive(passiveName);
	}
}
