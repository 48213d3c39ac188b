using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

/// <summary>
/// The opposing side of the coming battle: the data of each monster (or opposing hero) by its id,
/// and each one's character prefab by prefab name.
/// </summary>
public static class EnemyDataList
{
	public static Dictionary<int, BattleUnitData> DataTable = new Dictionary<int, BattleUnitData>();
	public static Dictionary<string, GameObject> PrefabTable = new Dictionary<string, GameObject>();

	public static void initialize()
	{
		Clear();
	}

	/// <summary>
	/// The monsters of every wave of the stage, and of the raid boss's wave.
	/// </summary>
	public static void initializeWithData(NormalFightData fightData)
	{
		Clear();
		foreach (StageWaveExcelEntity wave in fightData.stageData.stageWaveList) {
			addWave(wave.stageWaveData);
		}
		if (fightData.raidBoss != null) {
			addWave(fightData.raidBoss.getBossWaveExcelData().stageWaveData);
		}
	}

	public static void initializeWithData(FarQuestFightData fightData)
	{
		Clear();
		foreach (FarQuestWaveExcelEntity wave in fightData.enemyData.stageExcelEntity.waveExcelEntityList) {
			addWave(wave.stageWaveData);
		}
	}

	/// <summary>
	/// Opposing heroes (PvP), by hero id, with the life their entry carries.
	/// </summary>
	public static void initializeWithData(Dictionary<HeroDBEntity, SingleHeroFightData> heroes)
	{
		Clear();
		foreach (KeyValuePair<HeroDBEntity, SingleHeroFightData> hero in heroes) {
			BattleUnitData data = new BattleUnitData(hero.Key, hero.Value, false);
			DataTable[hero.Key.heroId] = data;
			addPrefab(data.m_prefabName);
		}
	}

	public static void initializeWithWave(List<StageWaveEntry> wave)
	{
		Clear();
		addWave(wave);
	}

	public static void Clear()
	{
		DataTable.Clear();
		PrefabTable.Clear();
	}

	private static void addWave(List<StageWaveEntry> wave)
	{
		foreach (StageWaveEntry entry in wave) {
			if (entry.eventType != StageWaveEventType.Monster || DataTable.ContainsKey(entry.id)) {
				continue;
			}
			MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(entry.id);
			if (monster == null) {
				continue;
			}
			BattleUnitData data = new BattleUnitData(monster);
			DataTable.Add(entry.id, data);
			addPrefab(data.m_prefabName);
		}
	}

	private static void addPrefab(string prefabName)
	{
		if (!PrefabTable.ContainsKey(prefabName)) {
			PrefabTable.Add(prefabName, GameplayPrefabHandler.getCharacterPrefab(prefabName));
		}
	}
}
