/*
 * Ends a battle and, in Summit PVP, chains single fights into a series. The per-frame update runs
 * by the start state until the game ends. The three end coroutines (time up, lose, win) stop
 * units, report the result through endGameToPhoton, play the UI end sequence and set m_endState to
 * END. In Summit PVP each single result is appended to
 * summitPvpFightData.isAttackerSingleFightWin. The real end runs only once the wins or losses
 * reach SUMMIT_PVP_WIN_COUNT; until then summitPVPNextFight saves the enemy state, clears the
 * field and spawns the next pairing. prepareVictoryCampaignRequest turns the finished fight into
 * one request stored on DataManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;

public partial class BattleContorller : MonoBehaviour
{
    /// <summary>
    /// Spawns each enemy whose prefab is found, 6 units apart on x in table order. Entries with no
    /// prefab are skipped without using a slot, so if only the first and third entries have prefabs
    /// they land at x 0 and 6. Does nothing outside PVP and Summit PVP.
    /// </summary>
    private void enemyHeroInitializeForPVP()
    {
        if (m_gameMode == GameMode.PVP || m_gameMode == GameMode.SummitPVP)
        {
            int dataIdex = 0;
            foreach (BattleUnitData currentEnemy in EnemyDataList.DataTable.Values)
            {
                GameObject enemy = GameplayPrefabHandler.getCharacterPrefab(currentEnemy.m_prefabName);

                if (enemy != null)
                {
                    createEnemy(enemy, currentEnemy, new Vector3(6.0f * dataIdex, 0, 0), 0);
                    dataIdex++;
                }
            }
            // Runs once, after the spawn loop, passing the same enemy lists to the icon area, the
            // enemy gem energy and the passive skills.
            pvpEnemyIconInfoArea.gameObject.SetActive(true);
            pvpEnemyIconInfoArea.init(m_NonRemoveEnemyList);
            enemyGemEnergy.setUnits(m_NonRemoveEnemyList);
            PassiveHeroSkillController.applyPassive(m_enemyList, true, true);
        }
    }

    /// <summary>
    /// Clears the DPS totals, both timers and the queued damage, but only when some DPS time has
    /// built up; with a zero or negative timer nothing is reset.
    /// </summary>
    public void ResetDPS()
    {
        if (totalDuringTimeForDPSCalculate > 0)
        {
            totalDamage = 0;
            totalDuringTimeForDPSCalculate = 0;
            totalDuringTimeToPrintDPS = 0;
            damageQueue.Clear();
        }
    }

    /// <summary>
    /// Does nothing while paused; otherwise bars and layers refresh every frame. In test mode only
    /// the camera follows. Otherwise the ground tracks the camera, and while the game runs the
    /// start state picks the update.
    /// </summary>
    void Update()
    {
        if (m_isPause)
        {
            return;
        }
        battleUnitFieldBarUpdate();
        UpdateCharacterLayer();
        if (m_isTest)
        {
            cameraFollowUpdate();
        }
        else
        {
            // Only x follows the camera, so the ground keeps its own height and depth.
            m_ground.transform.position = new Vector3(m_mainCamera.transform.position.x, m_ground.transform.position.y, m_ground.transform.position.z);
            if (!m_isEndGame)
            {
                // Both sides' gem energy advance by the same frame time before the state update
                // runs.
                allyGemEnergy.syncUpdate(Time.deltaTime);
                enemyGemEnergy.syncUpdate(Time.deltaTime);
                switch (m_startState)
                {
                    case StartGameState.BEGIN:
                        gameBeginUpdate();
                        break;
                    case StartGameState.START:
                        // Pressing Z during play starts the skill focus for the first entry of
                        // m_charaList, which needs at least one character in the list.
                        if (Input.GetKeyDown(KeyCode.Z))
                        {
                            StartCoroutine(charaSkillFocus(m_charaList[0]));
                        }
                        gameUpdate();
                        break;
                    case StartGameState.WAVEINFO:
                        cameraFollowUpdate();
                        break;
                    case StartGameState.WARNING:
                        // Do nothing.
                        break;
                }
            }
            else
            {
                // After the game ends the camera keeps following while the end coroutines play
                // out.
                cameraFollowUpdate();
            }
        }
    }

    void FixedUpdate()
    {
        // The z sync runs only after init and while shouldUpdate is true; summitPVPNextFight
        // clears shouldUpdate while it swaps the teams and sets it again at the end.
        if (shouldUpdate && isInit)
        {
            SyncCharZ(BattleHeroList);
            SyncCharZ(BattleEnemyList);
        }
    }

    /// <summary>
    /// Slow the specified time.
    /// </summary>
    /// <returns>The slow.</returns>
    /// <param name="time">Time.</param>
    private IEnumerator slow(float time)
    {
        // Slows the whole game to a fifth of normal speed. WaitForSeconds counts scaled time, so a
        // time of 1 lasts about 5 real seconds before the speed is restored.
        Time.timeScale = 0.2f;
        yield return new WaitForSeconds(time);
        Time.timeScale = 1;
        yield return null;
    }

    /// <summary>
    /// Starts the game end_ times up.
    /// </summary>
    /// <returns>The game end_ times up.</returns>
    private IEnumerator startGameEnd_TimesUp()
    {
        // The time-up result is reported first; then minions are removed and the end sequence is
        // marked as begun.
        endGameToPhoton(BattleResultState.TimeUp);
        RemoveAllMinion();
        m_endState = EndGameState.BEGIN;
        // Every enemy and every hero stops acting; only heroes get timesUp.
        foreach (BattleUnitController enemy in m_enemyList)
        {
            enemy.m_moveMode = BattleUnitController.ActionMode.NONE;
        }

        foreach (BattleUnitController hero in m_charaList)
        {
            hero.m_moveMode = BattleUnitController.ActionMode.NONE;
            hero.timesUp();
        }

        RG_Ingame_BattleToGemBridge.Instance.endGame();
        slowMotion(1f);

        // Without a UI controller the wait is skipped and the state goes straight to END.
        if (IngameUIController.Instance != null)
        {
            IngameUIController.Instance.endGameTimesUpInitialize();
            IngameUIController.Instance.startTimesUp(0.5f);
            // Checks once per frame until the UI reports the time-up display is finished.
            while (!IngameUIController.Instance.IsTimesUpFinish)
                yield return null;
        }
        m_endState = EndGameState.END;
        yield return null;
    }

    /// <summary>
    /// Starts the game end_ lose.
    /// </summary>
    /// <returns>The game end_ lose.</returns>
    private IEnumerator startGameEnd_Lose()
    {
        // In Summit PVP one loss only counts toward the series. The loss is appended and all
        // recorded losses are counted. Only when they reach SUMMIT_PVP_WIN_COUNT does the real
        // lose run. For example, with a count of 2 and a record of win, loss, this new loss makes
        // 2 losses and ends the series as an attacker defeat.
        bool isRealLose = true;
        if (m_gameMode == GameMode.SummitPVP)
        {
            summitWaveController.Lose();
            isRealLose = false;
            summitPvpFightData.isAttackerSingleFightWin.Add(false);
            int totalLose = 0;
            foreach (bool isWin in summitPvpFightData.isAttackerSingleFightWin)
            {
                if (!isWin)
                {
                    totalLose++;
                }
            }
            if (totalLose >= GameDefinitions.Instance.SUMMIT_PVP_WIN_COUNT)
            {
                summitPvpFightData.isAttackerWin = false;
                isRealLose = true;
            }
        }
        if (isRealLose)
        {
            // On the last wave including the big boss, the lose story plays first and realLose
            // starts from its callback, so this coroutine does not wait for it; otherwise it waits
            // until realLose is done.
            if (m_currentWave == s_maxWaveIncludeBigBoss)
            {
                playStory(StoryPlayingTime.Lose, (int storyId) =>
                {
                    StartCoroutine(realLose());
                });
            }
            else
            {
                yield return StartCoroutine(realLose());
            }
            yield return null;
        }
        else
        {
            // The series goes on: the winning enemies stop moving and get NoDamage_OnHitPassive.
            // They finish their current attack, play victory, and then the next fight is set up.
            List<BattleUnitController> aliveCharaList = BattleEnemyList;

            //Prevent any action
            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
                aliveCharaList[i].onHitPassive = new NoDamage_OnHitPassive();
            }

            //wait until next attack
            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                // Polls each enemy in turn every 0.05 seconds, so the loop ends only once the
                // slowest one is ready.
                while (!aliveCharaList[i].IsNextAtkReady)
                    yield return new WaitForSeconds(0.05f);
            }
            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                aliveCharaList[i].victory();
            }
            StartCoroutine(summitPVPNextFight());
            yield return null;
        }
    }

    /// <summary>
    /// Same steps as the time-up end, but reports Lose and plays the game-over UI. m_endState
    /// reaches END only when that UI is done, or at once without a UI controller.
    /// </summary>
    private IEnumerator realLose()
    {
        endGameToPhoton(BattleResultState.Lose);
        RemoveAllMinion();
        m_endState = EndGameState.BEGIN;
        RG_Ingame_BattleToGemBridge.Instance.endGame();
        slowMotion(1f);

        if (IngameUIController.Instance != null)
        {
            IngameUIController.Instance.endGameOverInitialize();
            IngameUIController.Instance.startGameOver(0.75f);
            while (!IngameUIController.Instance.IsGameOverFinish)
                yield return null;
        }
        m_endState = EndGameState.END;
    }

    /// <summary>
    /// Starts the game end_ win.
    /// </summary>
    /// <returns>The game end_ win.</returns>
    private IEnumerator startGameEnd_Win()
    {
        // Mirrors the Summit PVP count in startGameEnd_Lose, counting wins: with a count of 2 and
        // a record of loss, win, this win makes 2 wins and ends the series as an attacker win.
        bool realWin = true;
        if (m_gameMode == GameMode.SummitPVP)
        {
            summitWaveController.Win();
            realWin = false;
            summitPvpFightData.isAttackerSingleFightWin.Add(true);
            int totalWins = 0;
            foreach (bool isWin in summitPvpFightData.isAttackerSingleFightWin)
            {
                if (isWin)
                {
                    totalWins++;
                }
            }
            if (totalWins >= GameDefinitions.Instance.SUMMIT_PVP_WIN_COUNT)
            {
                summitPvpFightData.isAttackerWin = true;
                realWin = true;
            }
        }
        if (realWin)
        {
            int star = 0;
            RemoveAllMinion();
            m_endState = EndGameState.BEGIN;
            RG_Ingame_BattleToGemBridge.Instance.endGame();
            // The win uses half a second of slow motion, against one second for the lose and
            // time-up ends.
            slowMotion(0.5f);

            // Heroes stop acting and get NoDamage_OnHitPassive before the win is reported.
            List<BattleUnitController> aliveCharaList = BattleHeroList;

            //Prevent any action
            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
                aliveCharaList[i].onHitPassive = new NoDamage_OnHitPassive();
            }
            endGameToPhoton(BattleResultState.Win);

            // Coop and real PVP only wait two seconds; other modes wait for each hero's attack,
            // line the heroes up and wait for them to arrive.
            if (m_gameMode == GameMode.CoopFight || m_gameMode == GameMode.RealPVP)
            {
                yield return new WaitForSeconds(2);
            }
            else
            {
                //wait until next attack
                for (int i = 0; i < aliveCharaList.Count; i++)
                {
                    // Null slots are skipped here and in the loops below, so a destroyed hero does
                    // not stall the wait.
                    while (aliveCharaList[i] != null && !aliveCharaList[i].IsNextAtkReady)
                        yield return new WaitForSeconds(0.05f);
                }

                // The first hero stays put and each later hero i walks to 6 times i units behind
                // it on x: with the first at x 10, the second goes to 4 and the third to -2.
                for (int i = 0; i < aliveCharaList.Count; i++)
                {
                    if (aliveCharaList[i] != null)
                    {
                        if (i == 0)
                        {
                            aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
                        }
                        else
                        {
                            aliveCharaList[i].moveToTarget(aliveCharaList[0].transform.position.x - 6 * i);
                        }
                    }
                }

                for (int i = 0; i < aliveCharaList.Count; i++)
                {
                    // Waits until each hero's move mode is NONE again before the victory poses
                    // start.
                    while (aliveCharaList[i] != null && aliveCharaList[i].m_moveMode != BattleUnitController.ActionMode.NONE)
                        yield return new WaitForSeconds(0.05f);
                }
            }

            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                if (aliveCharaList[i] != null)
                {
                    aliveCharaList[i].victory();
                }
            }

            // After one second of victory poses the victory UI starts. Outside raid boss fights
            // the last wave first plays the finish story, and END is set in its callback, so it
            // may come after this coroutine has ended.
            yield return new WaitForSeconds(1);
            if (normalFightData == null || normalFightData.raidBoss == null)
            {
                if (m_currentWave == s_maxWave)
                {
                    playStory(StoryPlayingTime.Finish, (int storyId) =>
                    {
                        if (IngameUIController.Instance != null)
                        {
                            IngameUIController.Instance.endVictoryInitialize();
                            IngameUIController.Instance.startVictory(0.75f);
                        }

                        m_endState = EndGameState.END;
                    });
                }
                else
                {
                    if (IngameUIController.Instance != null)
                    {
                        IngameUIController.Instance.endVictoryInitialize();
                        IngameUIController.Instance.startVictory(0.75f);
                    }
                    m_endState = EndGameState.END;
                }
            }
            else
            {
                if (IngameUIController.Instance != null)
                {
                    IngameUIController.Instance.endVictoryInitialize();
                    IngameUIController.Instance.startVictory(0.75f);
                }
                m_endState = EndGameState.END;
            }
            yield return null;
        }
        else
        {
            // The series goes on after a single win. Heroes stop, get NoDamage_OnHitPassive, line
            // up and celebrate as above. There is no end report, minion removal or slow motion
            // before the next fight.
            List<BattleUnitController> aliveCharaList = BattleHeroList;
            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                if (aliveCharaList[i] != null)
                {
                    aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
                    aliveCharaList[i].onHitPassive = new NoDamage_OnHitPassive();
                }
            }

            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                while (aliveCharaList[i] != null && !aliveCharaList[i].IsNextAtkReady)
                    yield return new WaitForSeconds(0.05f);
            }

            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                if (aliveCharaList[i] != null)
                {
                    if (i == 0)
                    {
                        aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
                    }
                    else
                    {
                        // Same line-up as in the real win: 6 units per slot behind the first hero.
                        aliveCharaList[i].moveToTarget(aliveCharaList[0].transform.position.x - 6 * i);
                    }
                }
            }

            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                while (aliveCharaList[i] != null && aliveCharaList[i].m_moveMode != BattleUnitController.ActionMode.NONE)
                    yield return new WaitForSeconds(0.05f);
            }

            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                if (aliveCharaList[i] != null)
                {
                    aliveCharaList[i].victory();
                }
            }
            StartCoroutine(summitPVPNextFight());
            yield return null;
        }
    }

    private IEnumerator summitPVPNextFight()
    {
        // Stops the fixed-step z sync and waits four seconds before the field is cleared.
        shouldUpdate = false;
        yield return new WaitForSeconds(4);
        // The number of fights played so far is the index of the next pairing: after two fights it
        // is 2, the third pairing.
        int index = summitPvpFightData.isAttackerSingleFightWin.Count;
        // Stores the state of each remaining enemy whose hero id is in the enemy team. Life and
        // mana become percentages: 300 of 1200 HP gives 25. This is float division, so a zero
        // maximum gives infinity or NaN and no exception.
        for (int i = 0; i < m_NonRemoveEnemyList.Count; i++)
        {
            for (int j = 0; j < summitPvpFightData.enemyData.heroTeam.Count; j++)
            {
                if (m_NonRemoveEnemyList[i].Unit.Data.heroData.heroId == summitPvpFightData.enemyData.heroTeam[j].heroId)
                {
                    SingleHeroFightData singleFightData = new SingleHeroFightData((int)m_NonRemoveEnemyList[i].Unit.Data.m_id, 100, 0);
                    singleFightData.lifePercentage = ((float)m_NonRemoveEnemyList[i].Unit.HP / (float)m_NonRemoveEnemyList[i].Unit.MaxHP) * 100;
                    singleFightData.manaPercentage = ((float)m_NonRemoveEnemyList[i].Unit.Energy / (float)m_NonRemoveEnemyList[i].Unit.MaxEnergy) * 100;
                    singleFightData.damageAmount = m_NonRemoveEnemyList[i].Unit.Data.fightData.damageAmount;
                    singleFightData.healAmount = m_NonRemoveEnemyList[i].Unit.Data.fightData.healAmount;
                    summitPvpFightData.enemyData.teamData.Add(summitPvpFightData.enemyData.heroTeam[j].heroId, singleFightData);
                }
            }
        }
        // The player side's state is written from CharaList before those units are destroyed
        // below.
        fillFightDataToTeam(summitPvpFightData.playerHeroTeam, CharaList);
        // A next pairing exists only if both sides have an entry at this index; otherwise the
        // coroutine ends and leaves the units on the field.
        if (index < summitPvpFightData.playerHeroes.Count && index < summitPvpFightData.enemyHeroes.Count)
        {
            // All heroes and enemies are destroyed and the lists are emptied, including
            // m_NonRemoveEnemyList, so the spawns below start from an empty field.
            foreach (BattleUnitController unit in CharaList)
            {
                unit.selfDestroy();
            }
            CharaList.Clear();
            foreach (BattleUnitController unit in m_enemyList)
            {
                unit.selfDestroy();
            }
            m_enemyList.Clear();
            m_NonRemoveEnemyList.Clear();
            List<HeroDBEntity> playerHeroTeam = summitPvpFightData.playerHeroes[index].heroes;
            List<HeroDBEntity> enemyHeroTeam = summitPvpFightData.enemyHeroes[index].heroes;
            HeroDataList.initializeWithData(playerHeroTeam);
            // Each new enemy gets a fresh SingleHeroFightData keyed by its entity, built with its
            // hero id, 100 and 0.
            Dictionary<HeroDBEntity, SingleHeroFightData> enemyDict = new Dictionary<HeroDBEntity, SingleHeroFightData>();
            foreach (HeroDBEntity hero in enemyHeroTeam)
            {
                enemyDict.Add(hero, new SingleHeroFightData(hero.heroId, 100, 0));
            }
            EnemyDataList.initializeWithData(enemyDict);

            //display enemy information
            uiStartingSummitData.gameObject.SetActive(true);
            // index + 1 is passed so the display counts fights from one.
            uiStartingSummitData.InitForSummit(summitPvpFightData.playerHeroes[index].heroes, summitPvpFightData.enemyHeroes[index].heroes, summitPvpFightData.enemyData, index + 1);
            uiPVPData.gameObject.SetActive(true);
            uiPVPData.InitForSummit(playerHeroTeam, enemyHeroTeam, summitPvpFightData.enemyData);
            // The camera goes back to x 0 so the new teams spawn in view.
            m_mainCamera.transform.localPosition = new Vector3(0, m_mainCamera.transform.localPosition.y, m_mainCamera.transform.localPosition.z);
            yield return new WaitForSeconds(2);
            playerHeroInitialize();
            enemyHeroInitializeForPVP();
            // Clears the end flag and game timer so Update runs the start states again.
            m_isEndGame = false;
            m_gameTimeCounter = 0;
            startGameBegin();
            StartCoroutine(checkStartGame());
            PVPAutoSkillController.Instance.Initialize(CharaList, m_enemyList);
            yield return null;
            // After one frame the start state is forced to START and the begin state to END, so
            // the new fight goes straight into play; fixed updates resume last.
            m_startState = StartGameState.START;
            m_beginState = BeginState.END;
            shouldUpdate = true;
        }
        else
        {
            yield return null;
        }
    }
    /// <summary>
    /// Removes all minion.
    /// </summary>
    private void RemoveAllMinion()
    {
        // Minions are collected first and destroyed in a second pass, which keeps the loop over
        // m_charaList apart from the destroy calls.
        List<BattleUnitController> minionList = new List<BattleUnitController>();
        foreach (BattleUnitController battleUnit in m_charaList)
        {
            if (battleUnit.IsMinion)
            {
                minionList.Add(battleUnit);
            }
        }

        foreach (BattleUnitController battleUnit in minionList)
        {
            battleUnitDestroy(battleUnit);
        }
    }

    /// <summary>
    /// Prepares the victory campaign request.
    /// </summary>
    /// <param name="isWin">If set to <c>true</c> is win.</param>
	/// <param name="isMeetRaidBoss">If set to <c>true</c> is meet raid boss.</param>
    private void prepareVictoryCampaignRequest(bool isWin, bool isMeetRaidBoss = false)
    {
        // Builds the request once: after isResponsePrepared is set, later calls do nothing.
        // Without fight data it returns before setting the flag.
        if (!isResponsePrepared)
        {
            int star = 0;
            List<BattleUnitController> aliveCharaList = BattleHeroList;

            // A loss scores 0 stars. A win with stage data scores the three star rules. A win with
            // fight data but no stage data scores one per hero in the list, so four heroes clamp
            // to 3. A win without fight data scores 3.
            if (!isWin)
                star = 0;
            else if (normalFightData != null)
            {
                CampaignStageExcelEntity stageData = normalFightData.stageData;
                if (stageData != null)
                {
                    normalFightData.star1 = BattleStarManager.Instance.computeStar(stageData.campaignStarRule1);
                    normalFightData.star2 = BattleStarManager.Instance.computeStar(stageData.campaignStarRule2);
                    normalFightData.star3 = BattleStarManager.Instance.computeStar(stageData.campaignStarRule3);
                    star = BattleStarManager.Instance.getTotalStar(new List<bool>() { normalFightData.star1, normalFightData.star2, normalFightData.star3 });
                }
                else
                {
                    star = aliveCharaList.Count;
                }
            }
            else
                star = 3;
            star = Mathf.Clamp(star, 0, 3);
            // Without fight data there is no campaign stage to write the result to or to request.
            if (normalFightData == null)
                return;
            normalFightData.star = star;
            normalFightData.isWin = isWin;
            fillFightDataToTeam(normalFightData.playerHeroTeam, CharaList);
            // The previous response and request are cleared before the new request is stored.
            DataManager.Instance.victoryCampaignResponse = null;
            DataManager.Instance.victoryCampaignRequest = null;
            bool isCoop = m_gameMode == GameMode.CoopFight;
            bool isHostClient = false;
            if (isCoop && coopFightData != null)
            {
                isHostClient = coopFightData.isHostClient;
            }
            LogCampaignObject log = new LogCampaignObject();
            log.isCoop = isCoop;
            log.stageId = normalFightData.id;
            log.CubeCount = CubeCount;
            log.FeverCount = FeverCount;
            log.MaxChain = MaxChain;
            log.MaxSingleDamage = MaxSingleDamage;
            log.TotalDamage = TotalDamage;

            // The raid boss key is sent only when isMeetRaidBoss is true and a raid boss exists;
            // otherwise 0 is sent.
            DataManager.Instance.victoryCampaignRequest = new VictoryCampaignStageRequest(normalFightData.id, normalFightData.star, normalFightData.playerHeroTeam, normalFightData.isWin,
                coopPlayerList, -1, (!isMeetRaidBoss || normalFightData.raidBoss == null) ? 0 : normalFightData.raidBoss.bossKey, isCoop, isHostClient, log);
            isResponsePrepared = true;
        }
    }
}
