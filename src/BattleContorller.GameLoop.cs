/*
 * Runs the battle frame by frame. An opening state machine times the intro and then starts the
 * wave banner. The main update keeps the camera on the living hero with the smallest x, enforces
 * the match timer and detects defeat. Depending on the game mode, it then spawns scheduled wave
 * entries or checks for an enemy wipe. Wave progress is shared state: m_currentWave is 1-based,
 * s_waveEnemy holds each wave's entries, and an entry's isSummon flag lets it spawn once per wave.
 * In co-op only the master client spawns, broadcasting buffered RPCs that every client applies.
 * reStart calls playerHeroInitialize before waveInitialize because wave setup reads m_charaList to
 * aim the camera.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.IngameData;
using Facebook.Unity;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Spine.Unity;
using System;
using System.Linq;
using System.Collections;
using UnityEngine.UI;
using Dorvimex.Core.Photon.Operations;
using ExitGames.Client.Photon;

public partial class BattleContorller : MonoBehaviour
{
    #region gameBeginUpdate
    /// <summary>
    /// Steps the opening sequence once per frame. Every state transition zeroes m_timeCounter, so
    /// each step measures its own wait from the moment it began.
    /// </summary>
    void gameBeginUpdate()
    {
        // Nothing advances, and no time accumulates, until isInit is set.
        if (!isInit)
        {
            return;
        }

        m_timeCounter += Time.deltaTime;

        switch (m_beginState)
        {
            case BeginState.STEP1:
                // STEP1 waits 1.5 seconds in most modes but only 0.5 in the three PVP modes, so a
                // PVP match reaches STEP2 after half a second.
                float gotoStepTwoTime = 1.5f;
                if (m_gameMode == GameMode.PVP || m_gameMode == GameMode.SummitPVP || m_gameMode == GameMode.RealPVP)
                {
                    gotoStepTwoTime = 0.5f;
                }
                if (m_timeCounter >= gotoStepTwoTime)
                {
                    m_timeCounter = 0;
                    m_beginState = BeginState.STEP2;
                }
                break;
            case BeginState.STEP2:
                // STEP2 holds one more second before layering the units and starting the UI intro.
                if (m_timeCounter >= 1)
                {
                    m_timeCounter = 0;
                    m_beginState = BeginState.STEP3;

                    // Active and bench characters both move to the Player sorting layer and are
                    // ordered by list index, so later entries draw above earlier ones. Both loops
                    // start at order 0.
                    for (int i = 0; i < m_charaList.Count; i++)
                    {
                        m_charaList[i].setSortingLayer("Player");
                        m_charaList[i].setSortingLayerOrder(i);
                    }

                    for (int i = 0; i < m_benchCharaList.Count; i++)
                    {
                        m_benchCharaList[i].setSortingLayer("Player");
                        m_benchCharaList[i].setSortingLayerOrder(i);
                    }

                    if (IngameUIController.Instance != null)
                    {
                        // The UI intro gets a 0.5 argument. From here on, STEP3 polls
                        // IsBeginGameFinish instead of counting time.
                        IngameUIController.Instance.startBeginGame(0.5f);
                    }
                }
                break;
            case BeginState.STEP3:
                // Advances only once the UI reports its intro finished. The wave banner coroutine
                // then starts and the state settles on END.
                if (IngameUIController.Instance.IsBeginGameFinish)
                {
                    m_timeCounter = 0;
                    m_beginState = BeginState.END;

                    StartCoroutine(startWaveInfo());
                }
                break;
            case BeginState.END:
                {
                    // END is the resting state: while this method keeps being called, both
                    // counters stay pinned at zero, so the battle clock in gameUpdate starts from
                    // zero.
                    m_timeCounter = 0;
                    m_gameTimeCounter = 0;
                }
                break;
            default:
                break;
        }
    }
    #endregion

    #region gameUpdate
    /// <summary>
    /// Per-frame battle logic, skipped entirely while shouldUpdate is false. The steps run in
    /// order: camera, timer, defeat check, then the mode-specific wave or wipe checks. Each path
    /// that starts an ending coroutine also sets m_isEndGame, and the earlier ones return so that
    /// no second ending starts in the same frame.
    /// </summary>
    void gameUpdate()
    {
        if (shouldUpdate)
        {
            // Runs before any ending check, so the camera also reacts to a hero that died this
            // frame.
            cameraFollowUpdate();

            m_gameTimeCounter += Time.deltaTime;

            #region matchTimeCounter
            // In the three PVP modes, reaching s_waveTime decides the match by survivors. More
            // living heroes than living enemies wins; anything else loses, including a tie such as
            // 2 against 2.
            if (m_gameMode == GameMode.SummitPVP || m_gameMode == GameMode.PVP || m_gameMode == GameMode.RealPVP)
            {
                if (m_gameTimeCounter >= s_waveTime)
                {
                    int enemyCount = 0;
                    foreach (BattleUnitController battleUnit in m_enemyList)
                    {
                        if (battleUnit != null && !battleUnit.IsDead)
                        {
                            enemyCount++;
                        }
                    }
                    int heroCount = 0;
                    foreach (BattleUnitController battleUnit in m_charaList)
                    {
                        if (battleUnit != null && !battleUnit.IsDead)
                        {
                            heroCount++;
                        }
                    }
                    if (heroCount > enemyCount)
                    {
                        StartCoroutine(startGameEnd_Win());
                    }
                    else
                    {
                        StartCoroutine(startGameEnd_Lose());
                    }
                    m_isEndGame = true;
                    return;
                }
            }
            else if (m_gameMode != GameMode.InfinityTest && m_gameTimeCounter >= s_waveTime)
            {
                // All other modes except InfinityTest end with the times-up sequence; InfinityTest
                // has no time limit here.
                this.StartCoroutine(startGameEnd_TimesUp());
                m_isEndGame = true;
                return;
            }
            #endregion

            // Defeat is assumed until the loop below finds a non-null hero that is not dead.
            m_isEndGame = true;
            #region endGameCheck

            foreach (BattleUnitController battleUnit in m_charaList)
            {
                if (battleUnit != null && !battleUnit.IsDead)
                {
                    m_isEndGame = false;
                    break;
                }
            }

            if (m_isEndGame)
            {
                // On defeat, surviving enemies have their movement set to NONE and the camera
                // loses its target before the lose sequence starts.
                foreach (BattleUnitController battleUnit in m_enemyList)
                {
                    if (!battleUnit.IsDead)
                    {
                        battleUnit.m_moveMode = BattleUnitController.ActionMode.NONE;
                    }
                }
                m_mainCamera.player = null;

                StartCoroutine(startGameEnd_Lose());
                return;
            }
            #endregion

            #region wavesCheckEveryUpdate
            // In wave modes, m_currentWave is 1-based: the current wave's data sits at index
            // m_currentWave - 1 and the next wave's at m_currentWave. For example, with three
            // waves and m_currentWave at 3, current is index 2 and next is null.
            if (m_gameMode == GameMode.InfinityTest || m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.FarQuest || m_gameMode == GameMode.GuildDungeon)
            {
                m_waveTimeCounter += Time.deltaTime;

                StageWaveExcelEntity currentWaveEnemy = null;
                StageWaveExcelEntity nextWaveEnemy = null;
                if (m_currentWave - 1 < s_waveEnemy.Count)
                {
                    currentWaveEnemy = s_waveEnemy[m_currentWave - 1];
                }

                if (m_currentWave < s_waveEnemy.Count)
                {
                    nextWaveEnemy = s_waveEnemy[m_currentWave];
                }

                // Both flags are measured against s_maxWave rather than the list size. isBoss
                // holds on the second-to-last wave, isVictory on the last.
                bool isBoss = m_currentWave == s_maxWave - 1;
                bool isVictory = m_currentWave == s_maxWave;

                // A wave counts as finished only when no enemy is alive and every entry has been
                // summoned, so entries scheduled for later keep the wave open. If the index runs
                // past s_waveEnemy, currentWaveEnemy stays null and the wave counts as finished.
                // The next wave is then null too, which leads to the win branch.
                bool currentWaveEnd = true;
                if (currentWaveEnemy != null)
                {
                    foreach (BattleUnitController battleUnit in m_enemyList)
                    {
                        if (battleUnit != null && !battleUnit.IsDead)
                        {
                            currentWaveEnd = false;
                            break;
                        }
                    }

                    // This check is needed because a wave with a long gap between entries can
                    // briefly have zero living enemies.
                    foreach (StageWaveEntry stageWaveEntry in currentWaveEnemy.stageWaveData)
                    {
                        if (stageWaveEntry.isSummon == false)
                        {
                            currentWaveEnd = false;
                            break;
                        }
                    }
                }

                if (currentWaveEnd)
                {
                    if (nextWaveEnemy != null)
                    {
                        #region playerStoryOnWave
                        // The story hooks fire at the moment a wave is cleared and another
                        // follows. The story is chosen from the wave just finished.
                        if (isBoss)
                        {
                            playStory(StoryPlayingTime.BeforeLast, (int storyId) =>
                            {
                                defaultStoryFinishCallback(storyId);
                            });
                        }
                        else if (isVictory)
                        {
                            playStory(StoryPlayingTime.Finish, (int storyId) =>
                            {
                                defaultStoryFinishCallback(storyId);
                            });
                        }
                        #endregion
                       
                        
                        m_isEndGame = false;

                        // waveInitialize increments m_currentWave, so on the next frame
                        // nextWaveEnemy becomes the current wave.
                        waveInitialize();

                        // The next wave's display type picks its banner. Boss, RaidBoss and
                        // BigBoss show the boss warning, and Wave shows the wave info. RaidBoss
                        // and BigBoss also prepare the victory campaign request, differing only in
                        // the second flag. Any other type shows no banner.
                        if (nextWaveEnemy.displayWaveType == DisplayWaveType.Boss)
                        {
                            StartCoroutine(startBossWarning(nextWaveEnemy.displayWaveType));
                        }
                        else if (nextWaveEnemy.displayWaveType == DisplayWaveType.Wave)
                        {
                            StartCoroutine(startWaveInfo());
                        }
                        else if (nextWaveEnemy.displayWaveType == DisplayWaveType.RaidBoss)
                        {
                            prepareVictoryCampaignRequest(true, true);
                            StartCoroutine(startBossWarning(nextWaveEnemy.displayWaveType));
                        }
                        else if (nextWaveEnemy.displayWaveType == DisplayWaveType.BigBoss)
                        {
                            prepareVictoryCampaignRequest(true, false);
                            StartCoroutine(startBossWarning(nextWaveEnemy.displayWaveType));
                        }
                    }
                    else
                    {
                        // No further wave exists, so clearing this one wins the stage.
                        m_isEndGame = true;
                        StartCoroutine(startGameEnd_Win());
                    }
                }
                else
                {
                    // currentWaveEnemy is non-null here, because a null current wave forces
                    // currentWaveEnd to true above. Every unsummoned entry whose start time has
                    // passed spawns this frame. With m_waveTimeCounter at 4.2, entries at 0 and 4
                    // seconds spawn while one at 6 waits.
                    foreach (StageWaveEntry stageWaveEntry in currentWaveEnemy.stageWaveData)
                    {
                        if (stageWaveEntry.isSummon == false && m_waveTimeCounter >= stageWaveEntry.seconds)
                        {
                            #region tutorial
                            // The first spawn after pauseWhenWaveStart is set schedules a single
                            // delayed pause. The flag is cleared at once, so later entries queue
                            // no further pauses.
                            if (pauseWhenWaveStart)
                            {
                                pauseWhenWaveStart = false;
                                StartCoroutine(pauseWithoutUI(2.5f));
                            }
                            #endregion
                            // Marked before spawning, so the entry fires once per wave even if
                            // some units below are skipped.
                            stageWaveEntry.isSummon = true;
                            for (int i = 0; i < stageWaveEntry.count; ++i)
                            {
                                int currentEntryId = stageWaveEntry.id;
                                // An id of -1 picks a random enemy. The int overload of
                                // Random.Range excludes its upper bound, so the entry's last unit
                                // draws from 0 to 4 and the others from 5 to 11.
                                if (currentEntryId == -1) {
                                    if (i == stageWaveEntry.count - 1) {
                                        currentEntryId = UnityEngine.Random.Range(0, 5);
                                    }
                                    else {
                                        currentEntryId = UnityEngine.Random.Range(5, 12);
                                    }
                                }
                                // Ids missing from EnemyDataList are skipped without error, so
                                // fewer units than stageWaveEntry.count can appear.
                                if (EnemyDataList.DataTable.ContainsKey(currentEntryId))
                                {
                                    BattleUnitData monsterData = EnemyDataList.DataTable[currentEntryId];
                                    if (monsterData != null)
                                    {
                                        long raidBossHP = 0;
                                        monsterData.ApplyWaveEntryData(stageWaveEntry);
                                        // Raid handling applies only when the current wave is
                                        // displayed as RaidBoss and normalFightData carries raid
                                        // info. The bar count grows by one every four levels:
                                        // level 1 gives 1 bar, level 5 gives 2, level 9 gives 3.
                                        // raidBossMaxHP becomes maxHp minus the dealt damage, so
                                        // 1000 minus 300 leaves 700. That damage is also passed to
                                        // createEnemy.
                                        if (normalFightData != null && normalFightData.raidBoss != null && currentWaveEnemy.displayWaveType == DisplayWaveType.RaidBoss)
                                        {
                                            raidBossHP = normalFightData.raidBoss.damage;
                                            monsterData.ApplyRaidBossHPBuff(normalFightData.raidBoss);
                                            monsterData.m_showBigHPBar = true;
                                            monsterData.hpBarCount = Mathf.FloorToInt((normalFightData.raidBoss.level - 1) * 0.25f) + 1 ;
                                            raidBossMaxHP = normalFightData.raidBoss.maxHp - raidBossHP;
                                        }
                                        string unitName = monsterData.m_prefabName;
                                        GameObject unitPrefab = EnemyDataList.PrefabTable[unitName];
                                        if (unitPrefab != null) {
                                            // Units of one entry are spread 10 apart along x from
                                            // the origin: i = 0 lands at x 0 and i = 2 at x 20.
                                            Vector3 offset = new Vector3(10, 0, 0);
                                            createEnemy(unitPrefab, monsterData, Vector3.zero + offset * i,raidBossHP);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            else if (m_gameMode == GameMode.PVP || m_gameMode == GameMode.SummitPVP || m_gameMode == GameMode.RealPVP)
            {
                // The PVP wipe check reports a win only after isInit is set and once every
                // non-null enemy has HP at or below zero. It reads HP rather than IsDead, and null
                // slots are passed over.
                bool IsEnemyAllDead = true;

                if (isInit == false) {
                    IsEnemyAllDead = false;
                }
                else {
                    foreach (BattleUnitController battleUnit in m_enemyList)
                    {
                        if (battleUnit != null)
                        {
                            if (battleUnit.Unit.HP > 0)
                            {
                                IsEnemyAllDead = false;
                                break;
                            }
                        }
                    }
                }

                if (IsEnemyAllDead)
                {
                    m_isEndGame = true;
                    StartCoroutine(startGameEnd_Win());
                }
            }
            else if (m_gameMode == GameMode.CoopFight)
            {
                #region coopWavesCheckEveryUpdate
                // Co-op follows the same wave flow as above but without the story hooks or the
                // tutorial pause. Its loops don't break early, which gives the same result.
                m_waveTimeCounter += Time.deltaTime;

                StageWaveExcelEntity currentWaveEnemy = null;
                StageWaveExcelEntity nextWaveEnemy = null;
                if (m_currentWave - 1 < s_waveEnemy.Count)
                {
                    currentWaveEnemy = s_waveEnemy[m_currentWave - 1];
                }

                if (m_currentWave < s_waveEnemy.Count)
                {
                    nextWaveEnemy = s_waveEnemy[m_currentWave];
                }

                bool currentWaveEnd = true;
                if (currentWaveEnemy != null)
                {
                    foreach (BattleUnitController battleUnit in m_enemyList)
                    {
                        if (battleUnit != null && !battleUnit.IsDead)
                        {
                            currentWaveEnd = false;
                        }
                    }

                    foreach (StageWaveEntry stageWaveEntry in currentWaveEnemy.stageWaveData)
                    {
                        if (stageWaveEntry.isSummon == false)
                        {
                            currentWaveEnd = false;
                        }
                    }
                }

                if (currentWaveEnd)
                {
                    if (nextWaveEnemy != null)
                    {
                        m_isEndGame = false;

                        waveInitialize();

                        if (nextWaveEnemy.displayWaveType == DisplayWaveType.Boss)
                        {
                            StartCoroutine(startBossWarning(nextWaveEnemy.displayWaveType));
                        }
                        else if (nextWaveEnemy.displayWaveType == DisplayWaveType.Wave)
                        {
                            StartCoroutine(startWaveInfo());
                        }
                        else if (nextWaveEnemy.displayWaveType == DisplayWaveType.RaidBoss)
                        {
                            prepareVictoryCampaignRequest(true, true);
                            StartCoroutine(startBossWarning(nextWaveEnemy.displayWaveType));
                        }
                        else if (nextWaveEnemy.displayWaveType == DisplayWaveType.BigBoss)
                        {
                            prepareVictoryCampaignRequest(true, false);
                            StartCoroutine(startBossWarning(nextWaveEnemy.displayWaveType));
                        }
                    }
                    else
                    {
                        m_isEndGame = true;
                        StartCoroutine(startGameEnd_Win());
                    }
                }
                else
                {
                    // Only the master client spawns. Other clients learn of new enemies and
                    // summoned entries through the buffered RPCs, which Photon also replays to
                    // players who join later.
                    if (PhotonNetwork.isMasterClient)
                    {
                        foreach (StageWaveEntry stageWaveEntry in currentWaveEnemy.stageWaveData)
                        {
                            // isSummoning stops the master from sending the same entry again on
                            // following frames. It stays set until SetWaveEntrySummon comes back
                            // through the server and flips isSummon.
                            if (stageWaveEntry.isSummon == false && stageWaveEntry.isSummoning == false && m_waveTimeCounter >= stageWaveEntry.seconds)
                            {
                                stageWaveEntry.isSummoning = true;
                                for (int i = 0; i < stageWaveEntry.count; ++i)
                                {
                                    // Same -1 rule as above: the last unit draws from 0 to 4 and
                                    // the rest from 5 to 11.
                                    int currentEntryId = stageWaveEntry.id;
                                    if (currentEntryId == -1) {
                                        if (i == stageWaveEntry.count - 1) {
                                            currentEntryId = UnityEngine.Random.Range(0, 5);
                                        }
                                        else {
                                            currentEntryId = UnityEngine.Random.Range(5, 12);
                                        }
                                    }
                                    if (EnemyDataList.DataTable.ContainsKey(currentEntryId))
                                    {
                                        BattleUnitData monsterData = EnemyDataList.DataTable[currentEntryId];
                                        if (monsterData != null)
                                        {
                                            long raidBossHP = 0;
                                            monsterData.ApplyWaveEntryData(stageWaveEntry);
                                            // The raid fields are filled on the master's copy of
                                            // the data here, but the RPC below carries only
                                            // indices, the view id and the unit index.
                                            if (normalFightData != null && normalFightData.raidBoss != null && currentWaveEnemy.displayWaveType == DisplayWaveType.RaidBoss)
                                            {
                                                raidBossHP = normalFightData.raidBoss.damage;
                                                monsterData.ApplyRaidBossHPBuff(normalFightData.raidBoss);
                                                monsterData.m_showBigHPBar = true;
                                                monsterData.hpBarCount = Mathf.FloorToInt((normalFightData.raidBoss.level - 1) * 0.25f) + 1;
                                                raidBossMaxHP = normalFightData.raidBoss.maxHp - raidBossHP;
                                            }
                                            string unitName = monsterData.m_prefabName;
                                            GameObject unitPrefab = EnemyDataList.PrefabTable[unitName];
                                            if (unitPrefab != null)
                                            {
                                                // A scene view id is allocated for each unit so that
                                                // every client binds the same PhotonView. The wave
                                                // and entry are sent as indices, with the entry
                                                // position found again through IndexOf.
                                                int enemyViewID = PhotonNetwork.AllocateSceneViewID();
                                                GetComponent<PhotonView>().RPC("createPunEnemy", PhotonTargets.AllBufferedViaServer, (m_currentWave - 1), currentWaveEnemy.stageWaveData.IndexOf(stageWaveEntry), enemyViewID, i);
                                            }
                                        }
                                    }
                                }
                                // After the unit loop, every client, this one included, marks the
                                // entry summoned through the buffered RPC.
                                GetComponent<PhotonView>().RPC("SetWaveEntrySummon", PhotonTargets.AllBufferedViaServer, (m_currentWave - 1), currentWaveEnemy.stageWaveData.IndexOf(stageWaveEntry));
                            }
                        }
                    }
                }
                #endregion
            }
        }
    }
    #endregion

    #region spawner

    /// <summary>
    /// RPC target that records an entry as summoned and clears its in-flight flag. Missing lists
    /// and out-of-range wave or entry indices are ignored rather than throwing.
    /// </summary>
    [PunRPC]
    public void SetWaveEntrySummon(int waveIndex, int entryIndex)
    {
        if (s_waveEnemy == null || waveIndex < 0 || waveIndex >= s_waveEnemy.Count)
        {
            return;
        }
        if (s_waveEnemy[waveIndex] == null || s_waveEnemy[waveIndex].stageWaveData == null
            || entryIndex < 0 || entryIndex >= s_waveEnemy[waveIndex].stageWaveData.Count)
        {
            return;
        }
        s_waveEnemy[waveIndex].stageWaveData[entryIndex].isSummon = true;
        s_waveEnemy[waveIndex].stageWaveData[entryIndex].isSummoning = false;
    }
    #endregion

    #region startGame
    /// <summary>
    /// Tears the battle down and starts again from wave one. Every hero and enemy is destroyed and
    /// both lists are emptied, along with all effects. Summon flags on every wave entry are reset
    /// so the waves spawn again, and the end-of-game panels are reset before the heroes are
    /// recreated.
    /// </summary>
    void reStart()
    {
        foreach (BattleUnitController battleUnit in m_charaList)
        {
            battleUnit.selfDestroy();
        }
        m_charaList.Clear();

        foreach (BattleUnitController battleUnit in m_enemyList)
        {
            battleUnit.selfDestroy();
        }
        m_enemyList.Clear();

        FXHandler.Instance.destroyAllFx();
        if (s_waveEnemy != null)
        {
            foreach (StageWaveExcelEntity stageWaveExcelEntity in s_waveEnemy)
            {
                foreach (StageWaveEntry stageWaveEntry in stageWaveExcelEntity.stageWaveData)
                {
                    stageWaveEntry.isSummon = false;
                }
            }
        }
        m_ground.transform.position = m_groundInitPosition;
        IngameUIController.Instance.endGameTimesUpReset();
        IngameUIController.Instance.endGameOverReset();
        IngameUIController.Instance.endVictoryReset();
        // Heroes must exist before waveInitialize runs, because it reads m_charaList to choose the
        // camera target.
        playerHeroInitialize();
        m_isEndGame = false;
        m_gameTimeCounter = 0;

        startGameBegin();
        // Set to 0 so the increment in waveInitialize lands on wave 1 and takes the first-wave
        // camera reset path.
        m_currentWave = 0;
        waveInitialize();
        if (ChainTextController.Instance != null)
        {
            ChainTextController.Instance.Resume();
        }
    }
    #endregion

    #region waves
    /// <summary>
    /// Waits in scaled time, then freezes the game by setting Time.timeScale to 0. That also makes
    /// Time.deltaTime zero, which halts the counters in the update methods. Any tutorial listener
    /// is then notified.
    /// </summary>
    private IEnumerator pauseWithoutUI(float delayTime)
    {

        yield return new WaitForSeconds(delayTime);
        Time.timeScale = 0;

        if (onTutorialPause != null)
        {
            onTutorialPause();
        }
    }

    /// <summary>
    /// Advances to the next wave, restarts its spawn clock, adjusts the camera, and triggers the
    /// EveryWave passives one frame later.
    /// </summary>
    void waveInitialize()
    {
        m_currentWave++;
        m_waveTimeCounter = 0;

        if (m_currentWave > 1)
        {
            // Later waves widen the camera's right bound by how far the hero in slot 0 has moved
            // from the spawner. A hero at x 30 with the spawner at x 5 adds 25.
            float playerX = m_charaList[0].transform.position.x;
            float playerOffsetX = playerX - m_characterSpawner.transform.position.x;
            m_mainCamera.maxXAndY.x += playerOffsetX;
        }
        else
        {
            // On the first wave, the ground and the camera x go back to their start. The camera
            // targets the living hero with the smallest x, using the offset for that hero's front,
            // middle or rear position. The x bounds then return to m_origCameraXRegion, whose x is
            // the minimum and y the maximum.
            m_ground.transform.position = m_groundInitPosition;
            m_mainCamera.transform.position = new Vector3(0, m_mainCamera.transform.position.y, m_mainCamera.transform.position.z);
            BattleUnitController frontMostChar = null;
            foreach (BattleUnitController battleUnit in m_charaList)
            {
                if (battleUnit == null || battleUnit.IsDead)
                {
                    continue;
                }

                if (frontMostChar == null)
                {
                    frontMostChar = battleUnit;
                }
                else if (frontMostChar.transform.position.x > battleUnit.transform.position.x)
                {
                    frontMostChar = battleUnit;
                }
            }
            if (frontMostChar != null)
            {
                m_mainCamera.player = frontMostChar.transform;
                switch (frontMostChar.Unit.Data.ingamePos)
                {
                    case IngamePosition.Front:
                        {
                            m_mainCamera.playerOffset = CAMERA_OFFSET_FRONT;
                        }
                        break;
                    case IngamePosition.Middle:
                        {
                            m_mainCamera.playerOffset = CAMERA_OFFSET_MIDDLE;
                        }
                        break;
                    case IngamePosition.Rear:
                        {
                            m_mainCamera.playerOffset = CAMERA_OFFSET_REAR;
                        }
                        break;
                }
            }
            else
            {
                // With no living hero, the camera gets no target before tracking.
                m_mainCamera.player = null;
            }
            m_mainCamera.TrackPlayer();
            m_mainCamera.maxXAndY.x = m_origCameraXRegion.y;
            m_mainCamera.minXAndY.x = m_origCameraXRegion.x;
        }

        StartCoroutine(checkStartGame(m_currentWave));
    }

    /// <summary>
    /// Yields one frame first, so the passives trigger on the next frame rather than inside
    /// waveInitialize. Every unit in BattleHeroList and BattleEnemyList then receives the 1-based
    /// wave number.
    /// </summary>
    IEnumerator checkStartGame(int waveIndex)
    {
        yield return null;
        BattleHeroList.ForEach(a =>
        {
            a.checkPassive(PSkillType.EveryWave, null, waveIndex);
        });
        BattleEnemyList.ForEach(a =>
        {
            a.checkPassive(PSkillType.EveryWave, null, waveIndex);
        });
    }

    #endregion

    #region cameraFollow
    /// <summary>
    /// Each frame the camera follows the living hero with the smallest x, using the offset for that
    /// hero's position type. With no living hero it has no target. A position type outside the
    /// three handled cases keeps the previous offset.
    /// </summary>
    void cameraFollowUpdate()
    {
        BattleUnitController frontMostChar = null;
        foreach (BattleUnitController battleUnit in m_charaList)
        {
            if (battleUnit == null || battleUnit.IsDead)
            {
                continue;
            }
            if (frontMostChar == null)
            {
                frontMostChar = battleUnit;
            }
            else if (frontMostChar.transform.position.x > battleUnit.transform.position.x)
            {
                frontMostChar = battleUnit;
            }
        }
        if (frontMostChar != null)
        {
            m_mainCamera.player = frontMostChar.transform;
            switch (frontMostChar.Unit.Data.ingamePos)
            {
                case IngamePosition.Front:
                    {
                        m_mainCamera.playerOffset = CAMERA_OFFSET_FRONT;
                    }
                    break;
                case IngamePosition.Middle:
                    {
                        m_mainCamera.playerOffset = CAMERA_OFFSET_MIDDLE;
                    }
                    break;
                case IngamePosition.Rear:
                    {
                        m_mainCamera.playerOffset = CAMERA_OFFSET_REAR;
                    }
                    break;
            }
        }
        else
        {
            m_mainCamera.player = null;
        }

        // The zoom adjustment is skipped when the camera has no IngameCameraSizeAdjust component.
        IngameCameraSizeAdjust cameraSize = m_mainCamera.GetComponent<IngameCameraSizeAdjust>();
        if (cameraSize != null)
        {
            // Zoom grows only for tall units. ratio is the largest Height * 0.2 across heroes and
            // enemies, never below 1, and only a quarter of the excess is applied. A unit of
            // height 10 gives ratio 2 and a target size of 1.25; height 4 gives 0.8, so the size
            // stays 1.
            float ratio = 1;
            foreach (BattleUnitController a in CharaList)
            {
                if (a.Height * 0.2f > ratio)
                {
                    ratio = a.Height * 0.2f;
                }
            }
            foreach (BattleUnitController a in BattleEnemyList)
            {
                if (a.Height * 0.2f > ratio)
                {
                    ratio = a.Height * 0.2f;
                }
            }
            cameraSize.SetTargetSize(1 + (ratio - 1) * 0.25f);
        }
    }
    #endregion
    /// <summary>
    /// Creates a local hero at the spawner, placed 6 further left per order step, so order 2 sits
    /// at spawner x - 12. The hero is parented to the character container, set to normal movement
    /// under AI, initialized with heroData and tagged as a player unit.
    /// </summary>
    private BattleUnitController createHero(GameObject prefab, BattleUnitData heroData, int order = 0)
    {
        GameObject character = (GameObject)Instantiate(prefab,
                                                       m_characterSpawner.transform.position + new Vector3(-6, 0.0f, 0.0f) * order,
                                                       Quaternion.Euler(0.0f, 0.0f, 0.0f));
        character.transform.SetParent(m_characterContainer.transform);

        BattleUnitController character_script = character.GetComponent<BattleUnitController>();
        character_script.m_moveMode = BattleUnitController.ActionMode.NORMAL;

        character_script.m_mode = BattleUnitController.AIMode.AI;
        character_script.unitInitialzie(heroData);

        character_script.setUnitCamp(BattleUnitController.UnitCamp.PLAYER);
        resetShader(character_script.gameObject);

		// Outside NoMode, friend characters are created but left out of m_charaList. That keeps
		// them out of the camera target, the defeat check, the PVP survivor count and the intro
		// sorting.
		if(m_gameMode == GameMode.NoMode)
		{
			m_charaList.Add(character_script);
		}
		else
		{
	        if(!heroData.fightData.isFriendCharater)
			{
		        m_charaList.Add(character_script);
			}
		}

        // Each skin name found in the skeleton data is applied in list order. A later match
        // replaces an earlier one, so the last valid name is what shows.
        var skins = heroData.skin;
        var skeletonAnimation = character_script.getSkeleton();
        for (int i = 0; i < skins.Count; i++)
        {
            var skin = skeletonAnimation.skeleton.data.FindSkin(skins[i]);
            if (skin != null)
            {
                skeletonAnimation.skeleton.SetSkin(skins[i]);
            }
        }

        computeIngamePosition(BattleUnitController.UnitCamp.PLAYER);
        return character_script;
    }

    /// <summary>
    /// RPC that builds a co-op hero from the serialized HeroData custom property of the given
    /// player. The hero is placed like createHero's, 6 further left per order step.
    /// </summary>
    [PunRPC]
    private BattleUnitController createPunHero(PhotonPlayer player, int index, int viewId, int order)
    {
        HeroDBEntity heroEntry = OperationBase.Deserialize<HeroDBEntity>((string)player.CustomProperties["HeroData"]);
        GameObject prefab = GameplayPrefabHandler.getCharacterPrefab(heroEntry.heroExcelEntity.heroPrefab);
        BattleUnitData heroData = new BattleUnitData(heroEntry, new SingleHeroFightData(heroEntry.heroId, 100, 0), false);
        GameObject character = (GameObject)Instantiate(prefab,
                                                       m_characterSpawner.transform.position + new Vector3(-6, 0.0f, 0.0f) * order,
                                                       Quaternion.Euler(0.0f, 0.0f, 0.0f));
        PhotonView[] newViewIds = character.GetComponentsInChildren<PhotonView>();
        // The first PhotonView in the new hierarchy takes the view id allocated by the sender, so
        // all clients address the same object.
        newViewIds[0].viewID = viewId;

        character.transform.SetParent(m_characterContainer.transform);

        BattleUnitController character_script = character.GetComponent<BattleUnitController>();
        character_script.m_moveMode = BattleUnitController.ActionMode.NORMAL;
        character_script.m_mode = BattleUnitController.AIMode.AI;
        character_script.unitInitialzie(heroData);
        character_script.setUnitCamp(BattleUnitController.UnitCamp.PLAYER);
        resetShader(character_script.gameObject);
        var skins = heroData.skin;
        var skeletonAnimation = character_script.getSkeleton();
        for (int i = 0; i < skins.Count; i++)
        {
            var skin = skeletonAnimation.skeleton.data.FindSkin(skins[i]);
            if (skin != null)
            {
                skeletonAnimation.skeleton.SetSkin(skins[i]);
            }
        }
        // On first use, the hero list is filled with one null slot per player in the room, so
        // heroes can arrive in any order and land at their index. An index outside the slots
        // destroys the new object and returns null.
        if (m_charaList == null || m_charaList.Count == 0)
        {
            m_charaList = new List<BattleUnitController>();
            for (int i = 0; i < PhotonNetwork.playerList.Count(); i++)
            {
                m_charaList.Add(null);
            }
        }
        if (index < 0 || index >= m_charaList.Count)
        {
            Destroy(character);
            return null;
        }
        m_charaList[index] = character_script;

        computeIngamePosition(BattleUnitController.UnitCamp.PLAYER);
        return character_script;
    }
    /// <summary>
    /// RPC for real-time PVP that builds both sides' heroes; player.IsLocal decides the side. Local
    /// heroes start at the character spawner and step left by 6 per order. The opponent's start at
    /// the enemy spawner and step right by 6, so order 2 puts an opponent at enemy spawner x + 12.
    /// </summary>
    [PunRPC]
    private void createRealPVPHero(PhotonPlayer player, int order, int viewId, string heroString)
    {
        HeroDBEntity heroEntry = OperationBase.Deserialize<HeroDBEntity>(heroString);
        GameObject prefab = GameplayPrefabHandler.getCharacterPrefab(heroEntry.heroExcelEntity.heroPrefab);
        BattleUnitData heroData = new BattleUnitData(heroEntry, new SingleHeroFightData(heroEntry.heroId, 100, 0), false);
        Vector3 position = Vector3.zero;
        if (player.IsLocal)
        {
            position = m_characterSpawner.transform.position + new Vector3(-6, 0.0f, 0.0f) * order;
        }
        else
        {
            position = m_enemySpawner.transform.position - new Vector3(-6, 0.0f, 0.0f) * order;
        }
        GameObject character = (GameObject)Instantiate(prefab,
                                                       position,
                                                       Quaternion.Euler(0.0f, 0.0f, 0.0f));
        // Any PhotonTransformView on the new hero is destroyed, so that component no longer runs
        // on these units.
        var transformView = character.GetComponent<PhotonTransformView>();
        if (transformView != null)
        {
            Destroy(transformView);
        }
        PhotonView[] newViewIds = character.GetComponentsInChildren<PhotonView>();
        // The hero takes the view id from the sender, as in createPunHero.
        newViewIds[0].viewID = viewId;
        BattleUnitController character_script = character.GetComponent<BattleUnitController>();
        character_script.m_moveMode = BattleUnitController.ActionMode.NORMAL;
        character_script.m_mode = BattleUnitController.AIMode.AI;
        character_script.unitInitialzie(heroData);
        resetShader(character_script.gameObject);
        var skins = heroData.skin;
        var skeletonAnimation = character_script.getSkeleton();
        for (int i = 0; i < skins.Count; i++)
        {
            var skin = skeletonAnimation.skeleton.data.FindSkin(skins[i]);
            if (skin != null)
            {
                skeletonAnimation.skeleton.SetSkin(skins[i]);
            }
        }

        // order doubles as the slot index. A list created fresh here has three null slots, so the
        // valid slots are 0 to 2, and an order outside the list destroys the new object.
        if (player.IsLocal)
        {
            character.transform.SetParent(m_characterContainer.transform);
            character_script.setUnitCamp(BattleUnitController.UnitCamp.PLAYER);
            if (m_charaList == null || m_charaList.Count == 0)
            {
                m_charaList = new List<BattleUnitController>();
                for (int i = 0; i < 3; i++)
                {
                    m_charaList.Add(null);
                }
            }
            if (order < 0 || order >= m_charaList.Count)
            {
                Destroy(character);
                return;
            }
            m_charaList[order] = character_script;
            computeIngamePosition(BattleUnitController.UnitCamp.PLAYER);
            UnityEngine.Debug.Log("MyHero: " + heroEntry.ToString());
        }
        else
        {
            character.transform.SetParent(m_enemyContainer.transform);
            character_script.setUnitCamp(BattleUnitController.UnitCamp.ENEMY);
            if (m_enemyList == null || m_enemyList.Count == 0)
            {
                m_enemyList = new List<BattleUnitController>();
                for (int i = 0; i < 3; i++)
                {
                    m_enemyList.Add(null);
                }
            }
            if (order < 0 || order >= m_enemyList.Count)
            {
                Destroy(character);
                return;
            }
            m_enemyList[order] = character_script;
            // Opponent heroes are also appended to m_NonRemoveEnemyList, in addition to their slot
            // in m_enemyList.
            m_NonRemoveEnemyList.Add(character_script);
            computeIngamePosition(BattleUnitController.UnitCamp.ENEMY);
            UnityEngine.Debug.Log("OppHero: " + heroEntry.ToString());
        }
    }
}
