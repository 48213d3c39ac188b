/*
 * Ends a battle by packing its outcome into a per-mode server request, and runs the start-of-wave
 * sequences: wave banners, boss warnings and the boss cut-in. endGameToPhoton fills the fight-data
 * object for the current m_gameMode, builds a request stored on DataManager, sends it through the
 * Photon wrapper and parks the fight data in DataPass for the result scene. The two
 * fillFightDataToTeam overloads copy each unit's HP and energy percentages and its damage and heal
 * totals into team records for those requests. The start-side coroutines step m_startState through
 * WAVEINFO or WARNING and back to START. startBossWarning hands off to afterBossCutIn either
 * directly or through onClickBossCutInContinue and endOfCutIn, so afterBossCutIn runs once per
 * warning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;

public partial class BattleContorller : MonoBehaviour
{
    /**
    * Game end
    */
    private void endGameToPhoton(BattleResultState state)
    {
        // BGM speed is put back to normal before any branch, so it is reset even when the tutorial
        // check below skips the server report.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.SetBGMPlaybackSpeed(1.0f);
        }

        // Battles entered from the tutorial starting scene send no result request and store no
        // fight data.
        if (comeFromScene != SceneName.TutorialStartingScene.ToString())
        {
            DataManager.Instance.registerCampaignCallback();
            DataPass.SetParameter<GameMode>(SceneLoadingSystem.INGAME_MODE, m_gameMode);

            // Normal and co-op fights share one campaign request, read back below as
            // DataManager.Instance.victoryCampaignRequest, so prepareVictoryCampaignRequest must
            // run before that field is used.
            if (m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.CoopFight)
            {
                if (normalFightData != null)
                {
                    // A fight whose episode is "RaidBoss" prepares the request with both flags
                    // true whatever the state. Other episodes pass whether this fight was won.
                    if (normalFightData.episodeId == "RaidBoss")
                    {
                        prepareVictoryCampaignRequest(true,true);
                    }
                    else
                    {
                        prepareVictoryCampaignRequest(state == BattleResultState.Win, false);
                    }
                    // On a win the recorded damage is the boss's full HP. Otherwise it is max HP
                    // minus the HP left on the first entry of BattleEnemyList; for example 1000
                    // max and 400 left records 600.
                    if (DataManager.Instance.victoryCampaignRequest.raidBossKey > 0)
                    {
                        if (state == BattleResultState.Win)
                        {
                            DataManager.Instance.victoryCampaignRequest.raidBossDamage = raidBossMaxHP;
                            normalFightData.currentRaidDamage = raidBossMaxHP;
                        }
                        else
                        {
                            DataManager.Instance.victoryCampaignRequest.raidBossDamage = raidBossMaxHP - BattleEnemyList[0].Unit.HP;
                            normalFightData.currentRaidDamage = raidBossMaxHP - BattleEnemyList[0].Unit.HP;
                            // Only a lost raid-boss encounter outside the "RaidBoss" episode
                            // raises hasRaidBoss.
                            if (normalFightData.episodeId != "RaidBoss")
                            {
                                DataManager.Instance.hasRaidBoss = true;
                            }
                        }
                    }
                    // resultState is set and the raid damage adjusted before the send, so the
                    // request and the stored fight data agree.
                    normalFightData.resultState = state;
                    DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.victoryCampaignRequest, false);
                    DataPass.SetParameter<NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, normalFightData);
                    if (m_gameMode == GameMode.CoopFight)
                    {
                        CoopDelegateManager.Instance.setVictoryFlag(true);
                    }
                }
            }
            else if (m_gameMode == GameMode.PVP)
            {
                if (arenaFightData != null)
                {
                    arenaFightData.isAttackerWin = state == BattleResultState.Win;
                    arenaFightData.totalDamage = TotalDamage;
                    fillFightDataToTeam(arenaFightData.playerHeroTeam, CharaList);
                    fillFightDataToTeam(arenaFightData.enemyData.arenaDefendTeam, m_NonRemoveEnemyList);

                    // The old response and request are cleared before the new request is built
                    // from arenaFightData, so the result screen cannot read values left from an
                    // earlier fight.
                    DataManager.Instance.finishArenaResponse = null;
                    DataManager.Instance.finishArenaRequest = null;
                    DataManager.Instance.finishArenaRequest = new ArenaFinishFightRequest(arenaFightData);

                    DataManager.Instance.clearArenaOpponent();

                    DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishArenaRequest, false);

                    DataPass.SetParameter<ArenaFightData>(SceneLoadingSystem.ARENA_FIGHT_DATA, arenaFightData);
                }
            }
            else if (m_gameMode == GameMode.RealPVP)
            {
                if (arenaFightData != null)
                {
                    arenaFightData.isAttackerWin = state == BattleResultState.Win;
                    arenaFightData.totalDamage = TotalDamage;
                    // Kills are counted from the side that died: myKillCount is the enemies that
                    // are null or dead, enemyKillCount is the player's own units that are null or
                    // dead.
                    arenaFightData.myKillCount = m_NonRemoveEnemyList.Count(e => e == null || e.IsDead);
                    arenaFightData.enemyKillCount = CharaList.Count(e => e == null || e.IsDead);
                    fillFightDataToTeam(arenaFightData.playerHeroTeam, CharaList);
                    fillFightDataToTeam(arenaFightData.enemyData.arenaDefendTeam, m_NonRemoveEnemyList);

                    DataManager.Instance.finishRealPVPResponse = null;
                    DataManager.Instance.finishRealPVPRequest = null;
                    DataManager.Instance.finishRealPVPRequest = new RealPVPFinishFightRequest(arenaFightData);

                    DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishRealPVPRequest, false);

                    DataPass.SetParameter<ArenaFightData>(SceneLoadingSystem.ARENA_FIGHT_DATA, arenaFightData);
                    CoopDelegateManager.Instance.setVictoryFlag(true);

                    // The pre-fight rank values of both sides are captured here because the
                    // player's rank fields are changed below and the match record needs the
                    // earlier values.
                    PlayerDBEntity player = DataManager.Instance.GetPlayerData.playerDBEntity;
                    var playerPreWinStrk = player.realPVPWinSTRK;
                    var enemyPreLevel = arenaFightData.enemyData.realPVPLevel;
                    var enemyPreExp = arenaFightData.enemyData.realPVPExp;
                    var enemyPreWinStrk = arenaFightData.enemyData.realPVPWinSTRK;

                    player.preRealPVPExp = player.realPVPExp;
                    player.preRealPVPLevel = player.realPVPLevel;
                    // The outcome for rank comes from kill counts, not from state. More kills runs
                    // updateExp as a win and adds one to the streak, fewer kills runs it as a loss
                    // and resets the streak to 0, and a tie leaves exp, level and streak
                    // unchanged. The kill and fight counters below still grow on a tie.
                    var result = arenaFightData.myKillCount.CompareTo(arenaFightData.enemyKillCount);
                    if (result > 0)
                    {
                        player.realPVPWinCount += 1;
                        RealPVPRankLevelData updateLevel = RealPVPRankExcelManager.Instance.updateExp(true, player.realPVPLevel, player.realPVPExp, player.realPVPWinSTRK);
                        player.realPVPExp = updateLevel.currentExp;
                        player.realPVPLevel = updateLevel.level;
                        player.realPVPWinSTRK += 1;
                    }
                    else if (result < 0)
                    {
                        RealPVPRankLevelData updateLevel = RealPVPRankExcelManager.Instance.updateExp(false, player.realPVPLevel, player.realPVPExp, player.realPVPWinSTRK);
                        player.realPVPExp = updateLevel.currentExp;
                        player.realPVPLevel = updateLevel.level;
                        player.realPVPWinSTRK = 0;
                    }
                    // The highest level only rises, so a level lost to a defeat keeps the earlier
                    // peak.
                    if (player.realPVPLevel > player.realPVPHighestLevel)
                    {
                        player.realPVPHighestLevel = player.realPVPLevel;
                    }
                    player.realPVPKillCount += arenaFightData.myKillCount;
                    player.realPVPFightCount += 1;

                    // The record is added only when the record list is loaded. Insert(0) puts the
                    // newest match first.
                    if (DataManager.Instance.GetPlayerData.realPVPRecordList != null)
                    {
                        RealPVPRecordDBEntity realPVPRecordData = new RealPVPRecordDBEntity(DataManager.Instance.GetPlayerData, arenaFightData, new DateTime());
                        realPVPRecordData.setRankData(player.preRealPVPLevel, player.preRealPVPExp, playerPreWinStrk, enemyPreLevel, enemyPreExp, enemyPreWinStrk);
                        DataManager.Instance.GetPlayerData.realPVPRecordList.Insert(0, realPVPRecordData);
                    }
                }
            }
            else if (m_gameMode == GameMode.FarQuest)
            {
                if (farQuestFightData != null)
                {
                    farQuestFightData.isWin = state == BattleResultState.Win;
                    // The wave number sent is one less than m_currentWave, the wave index reached
                    // when the fight ended.
                    farQuestFightData.farQuestStartWave = m_currentWave - 1;
                    fillFightDataToTeam(farQuestFightData.playerHeroTeam, CharaList);

                    DataManager.Instance.finishFarQuestResponse = null;
                    DataManager.Instance.finishFarQuestRequest = null;
                    DataManager.Instance.finishFarQuestRequest = new FinishFarQuestRequest(farQuestFightData);

                    DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishFarQuestRequest, false);

                    DataPass.SetParameter<FarQuestFightData>(SceneLoadingSystem.FARQUEST_FIGHT_DATA, farQuestFightData);
                }
            }
            else if (m_gameMode == GameMode.GuildDungeon)
            {
                if (normalFightData != null)
                {
                    fillFightDataToTeam(normalFightData.playerHeroTeam, CharaList);
                    // A dungeon run counts as a win only when it gets past the wave after the
                    // start wave. With fightStartWave 2, m_currentWave must be at least 4.
                    normalFightData.isWin = m_currentWave > DataManager.Instance.fightStartWave + 1;

                    DataManager.Instance.setGuildDungeonCheckPointResponse = null;
                    DataManager.Instance.setGuildDungeonCheckPointRequest = null;
                    normalFightData.resultState = state;
                    // The checkpoint request carries normalFightData.resultState, which this
                    // branch sets from state just above.
                    DataManager.Instance.setGuildDungeonCheckPointRequest = new SetGuildDungeonCheckPointRequest(m_currentWave, DataManager.Instance.fightStartWave + 1, normalFightData.stageData.ID, normalFightData.playerHeroTeam, normalFightData.resultState.ToString());

                    DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.setGuildDungeonCheckPointRequest, false);

                    DataPass.SetParameter<NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, normalFightData);
                }
            }
            else if (m_gameMode == GameMode.SummitPVP)
            {
                if (summitPvpFightData != null)
                {
                    summitPvpFightData.isAttackerWin = state == BattleResultState.Win;
                    summitPvpFightData.totalDamage = TotalDamage;

                    // The enemy team is built by matching each surviving-list enemy to the
                    // defender's heroTeam by heroId. teamData.Add throws if the same heroId
                    // matches twice.
                    for (int i = 0; i < m_NonRemoveEnemyList.Count; i++)
                    {
                        for (int j = 0; j < summitPvpFightData.enemyData.heroTeam.Count; j++)
                        {
                            if (m_NonRemoveEnemyList[i].Unit.Data.heroData.heroId == summitPvpFightData.enemyData.heroTeam[j].heroId)
                            {
                                SingleHeroFightData sHFData = new SingleHeroFightData(m_NonRemoveEnemyList[i].Unit.Data.m_id, 100f);
                                // Percentages are current over maximum times 100, so 250 of 1000
                                // HP gives 25.
                                sHFData.lifePercentage = ((float)(m_NonRemoveEnemyList[i].Unit.HP) / (float)(m_NonRemoveEnemyList[i].Unit.MaxHP)) * 100f;
                                sHFData.manaPercentage = ((float)(m_NonRemoveEnemyList[i].Unit.Energy) / (float)(m_NonRemoveEnemyList[i].Unit.MaxEnergy)) * 100f;
                                sHFData.damageAmount = m_NonRemoveEnemyList[i].Unit.Data.fightData.damageAmount;
                                sHFData.healAmount = m_NonRemoveEnemyList[i].Unit.Data.fightData.healAmount;
                                summitPvpFightData.enemyData.teamData.Add(summitPvpFightData.enemyData.heroTeam[j].heroId, sHFData);
                            }
                        }
                    }

                    fillFightDataToTeam(summitPvpFightData.playerHeroTeam, CharaList);

                    DataManager.Instance.finishHyperArenaResponse = null;
                    DataManager.Instance.finishHyperArenaRequest = null;
                    DataManager.Instance.finishHyperArenaRequest = new HyperArenaFinishFightRequest(summitPvpFightData);

                    DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishHyperArenaRequest, false);

                    DataPass.SetParameter<SummitPVPFightData>(SceneLoadingSystem.SUMMITARENA_FIGHT_DATA, summitPvpFightData);
                }
            }
        }
    }

	/// <summary>
	/// Finds the unit whose PhotonView viewID equals photonViewID on either side and adds the
	/// damage to its fight data, from which the result requests take damageAmount. Null and dead
	/// units are skipped, and the loop does not stop at the first match.
	/// </summary>
	public void recordDamageByPhotonViewID(long damage,int photonViewID)
	{
		foreach (BattleUnitController e in CharaList)
		{
			if (e == null ||e.IsDead)
				continue;
			if (e.GetComponent<PhotonView>().viewID == photonViewID)
				e.Unit.Data.recordDamage(damage);
		}
		foreach (BattleUnitController e in m_NonRemoveEnemyList)
		{
			if (e == null|| e.IsDead)
				continue;
			if (e.GetComponent<PhotonView>().viewID == photonViewID)
				e.Unit.Data.recordDamage(damage);
		}
	}

	/// <summary>
	/// Works like recordDamageByPhotonViewID, but adds to the heal total used for healAmount.
	/// </summary>
	public void recordHealByPhotonViewID(long healPoint,int photonViewID)
	{
		foreach (BattleUnitController e in CharaList)
		{
			if (e == null || e.IsDead)
				continue;
			if (e.GetComponent<PhotonView>().viewID == photonViewID)
				e.Unit.Data.recordHeal(healPoint);
		}
		foreach (BattleUnitController e in m_NonRemoveEnemyList)
		{
			if (e == null || e.IsDead)
				continue;
			if (e.GetComponent<PhotonView>().viewID == photonViewID)
				e.Unit.Data.recordHeal(healPoint);
		}
	}

    /// <summary>
    /// Updates only heroes already keyed in heroList by m_id, overwriting their entries. Units
    /// whose m_id is not in the team are ignored, and team entries without a unit keep their old
    /// data.
    /// </summary>
    void fillFightDataToTeam(HeroTeamDBEntity heroTeam, List<BattleUnitController> units)
    {
        foreach (var unit in units)
        {
            if (heroTeam.heroList.ContainsKey(unit.Unit.Data.m_id))
            {
                SingleHeroFightData sHFData = new SingleHeroFightData(unit.Unit.Data.m_id, 100f);
                sHFData.lifePercentage = ((float)unit.Unit.HP / (float)unit.Unit.MaxHP) * 100f;
                sHFData.manaPercentage = ((float)unit.Unit.Energy / (float)unit.Unit.MaxEnergy) * 100f;
                sHFData.damageAmount = unit.Unit.Data.fightData.damageAmount;
                sHFData.healAmount = unit.Unit.Data.fightData.healAmount;
                heroTeam.heroList[unit.Unit.Data.m_id] = sHFData;
            }
        }
    }

    /// <summary>
    /// Matches team members to units through their id (heroId on the team side, m_id on the unit
    /// side). The unit lookup uses Dictionary.Add, so two units with the same m_id throw.
    /// </summary>
    void fillFightDataToTeam(Dictionary<HeroDBEntity, SingleHeroFightData> heroTeam, List<BattleUnitController> units)
    {
        Dictionary<int, BattleUnitController> dic = new Dictionary<int, BattleUnitController>();
        foreach (var unit in units)
            dic.Add(unit.Unit.Data.m_id, unit);

        // New values are gathered in tempDic first because assigning into heroTeam while
        // enumerating it would throw InvalidOperationException. They are written back in a second
        // pass.
        Dictionary<HeroDBEntity, SingleHeroFightData> tempDic = new Dictionary<HeroDBEntity, SingleHeroFightData>();
        foreach (var teamMember in heroTeam)
        {
            if (dic.ContainsKey(teamMember.Key.heroId))
            {
                BattleUnitController unit = dic[teamMember.Key.heroId];
                SingleHeroFightData sHFData = new SingleHeroFightData(teamMember.Key.heroId, 100f);
                sHFData.lifePercentage = ((float)unit.Unit.HP / (float)unit.Unit.MaxHP) * 100f;
                sHFData.manaPercentage = ((float)unit.Unit.Energy / (float)unit.Unit.MaxEnergy) * 100f;
                sHFData.damageAmount = unit.Unit.Data.fightData.damageAmount;
                sHFData.healAmount = unit.Unit.Data.fightData.healAmount;
                tempDic.Add(teamMember.Key, sHFData);
            }
        }

        foreach (var tempFightData in tempDic)
        {
            if (heroTeam.ContainsKey(tempFightData.Key))
            {
                heroTeam[tempFightData.Key] = tempFightData.Value;
            }
        }
    }

    /**
     * Game start
     */

    IEnumerator startWaveInfo()
    {
        // WAVEINFO holds the battle in the banner state. The coroutine polls every 0.05 s until
        // the UI reports the banner done, then sets START.
        m_startState = StartGameState.WAVEINFO;
        RG_Ingame_BattleToGemBridge.Instance.onNormalWave();

        if (IngameUIController.Instance != null)
        {
            IngameUIController.Instance.StartWaveInfo();
        }

        while (!IngameUIController.Instance.IsWaveInfoFinish)
            yield return new WaitForSeconds(0.05f);

        // The tutorial controller is told the wave number only after the banner has finished.
        if (NewBattleTutorialController.Instance != null)
        {
            NewBattleTutorialController.Instance.SetNextWave(m_currentWave);
        }

        RG_Ingame_BattleToGemBridge.Instance.afterNormalWave();
        m_startState = StartGameState.START;
        yield return null;
    }

    IEnumerator startBossWarning(DisplayWaveType waveType)
    {
        // BattleHeroList is fetched again at each stage below so units that die during the
        // sequence drop out of the checks.
        List<BattleUnitController> aliveCharaList = BattleHeroList;

        m_startState = StartGameState.WARNING;
        RG_Ingame_BattleToGemBridge.Instance.onBossWarning();

        if (IngameUIController.Instance != null)
        {
            if (waveType == DisplayWaveType.Boss)
            {
                IngameUIController.Instance.startWarning();
            }
            else if (waveType == DisplayWaveType.BigBoss)
            {
                // The big-boss and raid-boss warnings start 0.2 s later than the plain boss
                // warning.
                yield return new WaitForSeconds(0.2f);
                IngameUIController.Instance.startBigWarning();
            }
            else if (waveType == DisplayWaveType.RaidBoss)
            {
                yield return new WaitForSeconds(0.2f);
                IngameUIController.Instance.startRaidWarning();
            }
        }

        yield return new WaitForSeconds(0.2f);

        if (ChainTextController.Instance != null)
        {
            // Chain text stays paused for the whole warning and cut-in, and afterBossCutIn resumes
            // it.
            ChainTextController.Instance.Pause();
        }

        // Every hero is stopped first. The next loop then waits, polling each 0.05 s, until each
        // living hero reports IsNextAtkReady, with no time limit.
        for (int i = 0; i < aliveCharaList.Count; i++)
        {
            aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
        }

        bool isAllAliveCharReady = false;

        while (!isAllAliveCharReady)
        {
            isAllAliveCharReady = true;
            aliveCharaList = BattleHeroList;
            foreach (BattleUnitController unit in aliveCharaList)
            {
                if (!unit.IsNextAtkReady)
                    isAllAliveCharReady = false;
            }

            yield return new WaitForSeconds(0.05f);
        }

        aliveCharaList = BattleHeroList;
        List<BattleUnitController> sortedCharaList = new List<BattleUnitController>(aliveCharaList);
        // After sorting with HeroSequenceSortInverse, the first hero stays put and hero i walks to
        // 6*i units left of it. With the leader at x=10, the others go to 4, -2 and so on.
        sortedCharaList.Sort(delegate (BattleUnitController x, BattleUnitController y) { return HeroDBEntity.HeroSequenceSortInverse(x.Unit.Data.heroData,y.Unit.Data.heroData); });

        for (int i = 0; i < sortedCharaList.Count; i++)
        {
            if (i == 0)
            {
                sortedCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
            }
            else
            {
                sortedCharaList[i].moveToTarget(sortedCharaList[0].transform.position.x - 6 * i);
            }
        }

        isAllAliveCharReady = false;
        float time = 0;
        // Waits at most 5 s, about 100 polls of 0.05 s, for every hero to reach NORMAL or NONE.
        // Heroes that are already NORMAL are turned to face right.
        while (!isAllAliveCharReady && time < 5.0f)
        {
            isAllAliveCharReady = true;
            aliveCharaList = BattleHeroList;
            foreach (BattleUnitController unit in aliveCharaList)
            {
                if (unit.m_moveMode == BattleUnitController.ActionMode.NORMAL)
                    unit.setFacingRight(true);
                else if (unit.m_moveMode != BattleUnitController.ActionMode.NONE)
                    isAllAliveCharReady = false;
            }
            time += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }

        while (!IngameUIController.Instance.IsWarningFinish)
        {
            yield return new WaitForSeconds(0.05f);
        }

        // m_currentWave counts from 1, so wave 1 reads s_waveEnemy[0].
        StageWaveExcelEntity nextWaveData = s_waveEnemy[m_currentWave - 1];

        // The cut-in branch runs only for intro waves outside raid-boss warnings and co-op fights.
        // Other waves go straight to afterBossCutIn.
        if (waveType != DisplayWaveType.RaidBoss && m_gameMode != GameMode.CoopFight && nextWaveData.isIntro)
        {

            /**
             * Start cut In
             */

            hasBoss = false;
            MonsterExcelEntity checkMonster = null;
            // hasBoss becomes true if any listed monster found in EnemyDataList is marked isBoss.
            for (int i = 0; i < nextWaveData.stageWaveData.Count; i++)
            {
                if (EnemyDataList.DataTable.ContainsKey(nextWaveData.stageWaveData[i].id))
                {
                    checkMonster = MonsterExcelManager.Instance.GetDataByID(nextWaveData.stageWaveData[i].id);
                    if (checkMonster.isBoss)
                    {
                        hasBoss = true;
                    }
                }
            }

            if (hasBoss)
            {
                IngameUIController.Instance.UIExit();
                yield return new WaitForSeconds(0.5f);
                // Clearing player stops the camera from following while it is moved by hand, 1
                // unit per frame for 30 units. cameraFollowUpdate in afterBossCutIn restores
                // following.
                m_mainCamera.player = null;
                Vector3 oriPos = new Vector3(m_mainCamera.transform.position.x, m_mainCamera.transform.position.y, m_mainCamera.transform.position.z);
                while (m_mainCamera.transform.position.x < oriPos.x + 30)
                {
                    yield return 0;
                    m_mainCamera.transform.Translate(new Vector3(1f, 0, 0));
                }

                MonsterExcelEntity monster = null;
                Vector3 offset = m_mainCamera.transform.position - m_enemySpawner.transform.position;

                // If several bosses are listed, each one replaces monster and cutInObject, so the
                // last boss in the list is the one shown and described.
                for (int i = 0; i < nextWaveData.stageWaveData.Count; i++)
                {
                    if (EnemyDataList.DataTable.ContainsKey(nextWaveData.stageWaveData[i].id))
                    {
                        MonsterExcelEntity listedMonster = MonsterExcelManager.Instance.GetDataByID(nextWaveData.stageWaveData[i].id);
                        if (listedMonster.isBoss)
                        {
                            monster = listedMonster;
                            BattleUnitData data = EnemyDataList.DataTable[nextWaveData.stageWaveData[i].id];
                            string abName = data.m_prefabName;
                            GameObject prefab = EnemyDataList.PrefabTable[abName];
                            if (prefab != null)
                            {
                                cutInObject = createCutInEnemy(prefab, data, new Vector3(m_mainCamera.transform.position.x, 0, 0));
                                // The negative x scale mirrors the model while the wave's size
                                // factor is kept on all three axes.
                                cutInObject.transform.localScale = new Vector3(-nextWaveData.stageWaveData[i].size, nextWaveData.stageWaveData[i].size, nextWaveData.stageWaveData[i].size);
                                cutInObject.SetActive(false);
                            }
                        }
                    }
                }

                if (cutInObject != null)
                {
                    string prefabName = nextWaveData.introPrefab;
                    GameObject effectPrefab = GameplayPrefabHandler.getBossCutInEffect(prefabName);
                    GameObject effect = Instantiate(effectPrefab) as GameObject;
                    effect.transform.position = new Vector3(cutInObject.transform.position.x, 0, cutInObject.transform.position.z);

                    // The effect plays 1.25 s before the boss model is shown.
                    yield return new WaitForSeconds(1.25f);

                    cutInObject.SetActive(true);

                    if (cutInAnimator != null)
                    {
                        cutInAnimator.SetTrigger("ShowOut");
                    }

                    IngameUIController.Instance.cutInInfo.SetActive(true);
                    IngameUIController.Instance.cutInInfo.GetComponent<CutInInfoData>().init(monster);

                    yield return new WaitForSeconds(0.2f);

                    IngameUIController.Instance.cutInBack.transform.position = new Vector3(m_mainCamera.transform.position.x, 0, 0);
                    IngameUIController.Instance.cutInBack.SetActive(true);

                    yield return new WaitForSeconds(0.5f);
                }
                // Polls once a frame until a mouse click or any touch. An intro wave without a
                // boss skips this and still goes through onClickBossCutInContinue.
                while (true)
                {
                    yield return 0;
                    if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
                        break;
                }
            }

            // Continuing through endOfCutIn means the camera return runs only when hasBoss is
            // true.
            onClickBossCutInContinue();
        }
        else
        {
            afterBossCutIn();
        }

        yield return null;
    }

    /*** cut in begins here **/

    public void onClickBossCutInContinue()
    {
        // Also public, so it can be called from outside this file to start the same closing
        // sequence.
        StartCoroutine(endOfCutIn());
    }

    public IEnumerator endOfCutIn()
    {
        // Reverses the cut-in: hides the overlays, moves the camera back 30 units at 1 unit per
        // frame, brings the UI back, then destroys the cut-in model.
        if (hasBoss)
        {
            IngameUIController.Instance.cutInBack.SetActive(false);
            IngameUIController.Instance.cutInInfo.SetActive(false);
            Vector3 oriPos = new Vector3(m_mainCamera.transform.position.x, m_mainCamera.transform.position.y, m_mainCamera.transform.position.z);
            while (m_mainCamera.transform.position.x > oriPos.x - 30)
            {
                yield return 0;
                m_mainCamera.transform.Translate(new Vector3(-1f, 0, 0));
            }
            IngameUIController.Instance.UIReEnter();
            Destroy(cutInObject);
            yield return new WaitForSeconds(0.5f);
        }
        // Reached with or without a boss, so afterBossCutIn ends every cut-in path.
        afterBossCutIn();
    }

    /*** cut in ends here **/

    public void afterBossCutIn()
    {
        // Undoes the NONE mode set during the warning so all living heroes move and face right
        // again.
        List<BattleUnitController> aliveCharaList = BattleHeroList;
        for (int i = 0; i < aliveCharaList.Count; i++)
        {
            aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NORMAL;
            aliveCharaList[i].setFacingRight(true);

        }

        if (NewBattleTutorialController.Instance != null)
        {
            NewBattleTutorialController.Instance.SetNextWave(m_currentWave);
        }

        RG_Ingame_BattleToGemBridge.Instance.afterBossWarning();

        if (ChainTextController.Instance != null)
        {
            ChainTextController.Instance.Resume();
        }

        // START is set before cameraFollowUpdate, so the battle resumes and the camera follows the
        // party again.
        m_startState = StartGameState.START;
        cameraFollowUpdate();
    }

    /// <summary>
    /// Yields one frame and does nothing else.
    /// </summary>
    IEnumerator charaSkillFocus(BattleUnitController hero)
    {
        yield return null;
    }

    void startGameBegin()
    {
        // Resets the opening sequence: BEGIN state, first step, and a zeroed timer.
        m_startState = StartGameState.BEGIN;
        m_beginState = BeginState.STEP1;
        m_timeCounter = 0f;

        // Each unit in m_charaList is moved to the "FX" sorting layer for the opening.
        foreach (BattleUnitController unit in m_charaList)
        {
            unit.setSortingLayer("FX");
        }

        if (IngameUIController.Instance != null)
        {
            IngameUIController.Instance.beginGameInitialize(m_gameMode);

        }

        // checkStartGame runs one frame later, after this setup.
        StartCoroutine(checkStartGame());
    }

    /// <summary>
    /// Plays the start story. Its callback runs the default story-finish handling and then tells
    /// the tutorial controller the game has started.
    /// </summary>
    public void outerPlayerStory()
    {

        playStory(StoryPlayingTime.Start, (storyId) =>
        {
            defaultStoryFinishCallback(storyId);
            NewBattleTutorialController.Instance.OnStartGame();
        });
    }

    IEnumerator checkStartGame()
    {
        // Waiting one frame lets the state set in startGameBegin take effect before opening
        // passives fire.
        yield return null;

        // Opening passives fire for every hero first, then for every enemy.
        BattleHeroList.ForEach(delegate (BattleUnitController a)
            {
                a.checkPassive(PSkillType.Opening);
            });
        BattleEnemyList.ForEach(delegate (BattleUnitController a)
            {
                a.checkPassive(PSkillType.Opening);
            });
    }

}
