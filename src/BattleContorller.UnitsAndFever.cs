/*
 * Creates battle units and registers them in the shared lists: field heroes in m_charaList,
 * benched heroes in m_benchCharaList, and enemies and minions in m_enemyList. It also stacks HP
 * bars so they do not overlap, runs the fever state and toggles pause. Every unit creation path
 * initializes the unit, sets its camp, resets its shader, applies skins and then starts
 * checkPassiveOnCreateUnit, which fires OnCreate passives one frame later. The shared flag
 * forceNewCreateEnemyMoveToNone is set by StartFever and cleared by the non-RealPVP branch of
 * EndFever; enemy and minion creation read it so units spawned during fever stay still. In
 * RealPVP, fever start and end go out as buffered Photon RPCs, and each client applies the effect
 * to its own heroes or its enemy list depending on who cast it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;
using Spine;
using System.Runtime.CompilerServices;

public partial class BattleContorller : MonoBehaviour
{
    ///////////////////////
    // Unit manipulation //
    ///////////////////////
    private BattleUnitController createBenchHero(GameObject prefab, BattleUnitData heroData)
    {
        // Bench heroes are spaced 6 units to the left per hero already benched, measured before
        // the Add below. For example, with two heroes already on the bench, the new one spawns at
        // the container position plus (-12, 0, 0).
        GameObject hero = Instantiate(prefab, m_benchCharacterContainer.transform.position + new Vector3(-6, 0, 0) * m_benchCharaList.Count, Quaternion.Euler(0, 0, 0)) as GameObject;

        hero.transform.SetParent(m_benchCharacterContainer.transform);

        BattleUnitController unitController = hero.GetComponent<BattleUnitController>();
        // NONE keeps the benched hero from walking while it waits off the field.
        unitController.m_moveMode = BattleUnitController.ActionMode.NONE;
        unitController.m_mode = BattleUnitController.AIMode.AI;
        // Initialization runs after the modes are set and before the camp is assigned. The same
        // order is used in every creation path here.
        unitController.unitInitialzie(heroData);
        unitController.setUnitCamp(BattleUnitController.UnitCamp.PLAYER);
        resetShader(unitController.gameObject);

        m_benchCharaList.Add(unitController);

        // Each listed skin name that exists in the skeleton data is applied in list order. SetSkin
        // replaces the current skin, so the last name found wins, and names not found are skipped.
        List<string> skinList = heroData.skin;
        SkeletonRenderer skeleton = unitController.getSkeleton();
        for (int i = 0; i < skinList.Count; i++)
        {
            Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
            if (skin != null)
            {
                skeleton.skeleton.SetSkin(skinList[i]);
            }
        }

        // OnCreate passives and environment buffs are applied one frame later by this coroutine,
        // not immediately.
        StartCoroutine(checkPassiveOnCreateUnit(unitController));

        return unitController;
    }

    public void SwitchHeroFromBench(int fieldHeroIndex, int benchHeroIndex)
    {
        // Both heroes are read before removal because the RemoveAt calls shift the later indices.
        var fieldHero = m_charaList[fieldHeroIndex];
        var benchHero = m_benchCharaList[benchHeroIndex];
        // Removing and then reinserting at the same indices keeps both lists the same length and
        // order, with only the two heroes swapping slots.
        m_charaList.RemoveAt(fieldHeroIndex);
        m_benchCharaList.RemoveAt(benchHeroIndex);

        // The field position is captured before reparenting, because SetParent keeps the world
        // position and so changes localPosition.
        Vector3 fieldHeroPosition = fieldHero.transform.localPosition;

        fieldHero.m_moveMode = BattleUnitController.ActionMode.NONE; // 다른 캐릭터가 빈칸을 채우지 않도록
        fieldHero.transform.SetParent(m_benchCharacterContainer.transform);
        // The slot offset matches the -6-per-index spacing used when bench heroes are created.
        fieldHero.transform.localPosition = new Vector3(-6, 0, 0) * benchHeroIndex;

        benchHero.transform.SetParent(m_characterContainer.transform);

        // When the hero leaving the field is dead, its spot is not reused: the replacement enters
        // from the spawner and only inherits the target Z.
        if (fieldHero.IsDead)
        {
            benchHero.transform.position = m_characterSpawner.transform.position;
            benchHero.SetTargetZ(fieldHero.GetTargetZ());
        }
        else
        {
            benchHero.transform.localPosition = fieldHeroPosition;
        }
        benchHero.m_moveMode = BattleUnitController.ActionMode.NORMAL;

        m_charaList.Insert(fieldHeroIndex, benchHero);
        m_benchCharaList.Insert(benchHeroIndex, fieldHero);

        // The fever UI is told to refresh its character data after the swap.
        if (FeverUIController.Instance != null)
        {
            FeverUIController.Instance.RenewCharacterData();
        }
    }

    public BattleUnitController createMinion(BattleUnitController.UnitCamp unitCamp, GameObject prefab, BattleUnitData data, Vector3 position)
    {
        GameObject minion = Instantiate(prefab, position, Quaternion.Euler(0, 0, 0)) as GameObject;

        BattleUnitController minionController = minion.GetComponent<BattleUnitController>();

        // Enemy minions face left and join m_enemyList, but not m_NonRemoveEnemyList. Player
        // minions join m_charaList and keep their default facing.
        if (unitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            minion.transform.SetParent(m_enemyContainer.transform);
            minionController.setFacingRight(false);
            m_enemyList.Add(minionController);
        }
        else
        {
            minion.transform.SetParent(m_characterContainer.transform);

            m_charaList.Add(minionController);
        }
        minionController.SetAsMinion();
        minionController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
        minionController.m_mode = BattleUnitController.AIMode.AI;
        // During fever, enemy minions start with NONE movement. Player minions are left on NORMAL.
        if (unitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            if (forceNewCreateEnemyMoveToNone)
            {
                minionController.m_moveMode = BattleUnitController.ActionMode.NONE;
            }
        }
        minionController.unitInitialzie(data);
        minionController.setUnitCamp(unitCamp);
        resetShader(minionController.gameObject);

        List<string> skinList = data.skin;
        SkeletonRenderer skeleton = minionController.getSkeleton();
        for (int i = 0; i < skinList.Count; i++)
        {
            Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
            if (skin != null)
            {
                skeleton.skeleton.SetSkin(skinList[i]);
            }
        }
        // Passive skills with a level above 0 are applied at once, in addition to the deferred
        // OnCreate check below.
        foreach (var item in data.m_skillList)
        {
            if (item.level > 0 && item.excelData.isPassive)
            {
                PSkillController.Instance.applyPassive(minionController, item);
            }
        }

        StartCoroutine(checkPassiveOnCreateUnit(minionController));

        return minionController;
    }

    public BattleUnitController switchHero(GameObject prefab, BattleUnitData heroData)
    {
        // The spawn offset uses the hero count before the list is cleared below. For example, with
        // one hero present, the new hero spawns 6 units left of the spawner.
        GameObject hero = Instantiate(prefab, m_characterSpawner.transform.position + new Vector3(-6, 0, 0) * m_charaList.Count, Quaternion.Euler(0, 0, 0)) as GameObject;

        hero.transform.SetParent(m_characterContainer.transform);

        BattleUnitController unitController = hero.GetComponent<BattleUnitController>();
        unitController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
        unitController.m_mode = BattleUnitController.AIMode.AI;
        unitController.unitInitialzie(heroData);
        unitController.setUnitCamp(BattleUnitController.UnitCamp.PLAYER);
        resetShader(unitController.gameObject);

        // Only the entry at index 0 is killed and destroyed. Clear then leaves the new hero as the
        // list's single member.
        if (m_charaList.Count > 0)
        {
            m_charaList[0].dead();
            Destroy(m_charaList[0].gameObject);
        }
        m_charaList.Clear();

        m_charaList.Add(unitController);

        // 유닛의 위치에 대한 재계산
        this.computeIngamePosition(BattleUnitController.UnitCamp.PLAYER);

        // The one player hero is switched to manual control, overriding the AI mode set above.
        m_charaList[0].m_mode = BattleUnitController.AIMode.Manual;

        m_mainCamera.player = m_charaList.Last().transform;
        // 최전방 역할군의 카메라 위치를 반영
        switch (m_charaList.Last().Unit.Data.ingamePos)
        {
            case IngamePosition.Front:
                m_mainCamera.playerOffset = CAMERA_OFFSET_FRONT;
                break;
            case IngamePosition.Middle:
                m_mainCamera.playerOffset = CAMERA_OFFSET_MIDDLE;
                break;
            case IngamePosition.Rear:
                m_mainCamera.playerOffset = CAMERA_OFFSET_REAR;
                break;
        }

        m_mainCamera.TrackPlayer();
        if (IngameUIController.Instance != null)
        {
            IngameUIController.Instance.closeAllUI();
        }

        return unitController;
    }

    /// <summary>
    /// 유닛 진영에 따라 Ingame 위치를 계산한다.
    /// </summary>
    public void computeIngamePosition(BattleUnitController.UnitCamp unitCamp)
    {
        // Only the player camp is handled; any other camp leaves every position unchanged.
        if (unitCamp == BattleUnitController.UnitCamp.PLAYER)
        {
            // The SortedDictionary iterates groups in IngamePosition enum order, and within a
            // group heroes keep their m_charaList order. Null and dead heroes are skipped.
            SortedDictionary<IngamePosition, List<BattleUnitController>> homoIngamePositionHeroes = new SortedDictionary<IngamePosition, List<BattleUnitController>>();

            foreach (var hero in m_charaList)
            {
                if (hero != null && !hero.IsDead)
                {
                    if (!homoIngamePositionHeroes.ContainsKey(hero.Unit.Data.ingamePos))
                    {
                        homoIngamePositionHeroes.Add(hero.Unit.Data.ingamePos, new List<BattleUnitController>());
                    }
                    homoIngamePositionHeroes[hero.Unit.Data.ingamePos].Add(hero);
                }
            }

            // The pivot becomes the first hero of the lowest-ordered position group. If no hero is
            // alive, the previous pivot is kept.
            bool bFirstFrontUnit = true;
            foreach (var kv in homoIngamePositionHeroes)
            {
                int heroCntr = 0;
                foreach (var heroController in kv.Value)
                {
                    if (bFirstFrontUnit == true)
                    {
                        bFirstFrontUnit = false;
                        PlayerSide_Pivot = heroController;
                    }

                    if (this.IngamePositionRangeTable.ContainsKey(heroController.Unit.Data.ingamePos))
                    {
                        // The slot comes from the index within the group and the group size. For
                        // example, two heroes sharing one position get getPosition(0, 2) and
                        // getPosition(1, 2). If the position has no table entry, the hero's target
                        // is left unchanged.
                        heroController.m_TargetIngamePosition = this.IngamePositionRangeTable[heroController.Unit.Data.ingamePos].getPosition(heroCntr, (int)kv.Value.Count);
                    }
                    heroCntr++;
                }
            }
        }
    }

    public void SetGroundInitPosition(Vector3 pos)
    {
        // The position is stored for later use, and the ground is also moved there now.
        m_groundInitPosition = pos;
        m_ground.position = pos;
    }

    /// <summary>
    /// For a player unit this returns the pivot's x minus the unit's x. For example, a pivot at x=4
    /// and a unit at x=1 gives 3. Enemies, or a missing pivot, give 0.
    /// </summary>
    public float getIngamePosByPivot(BattleUnitController unit)
    {
        if (unit.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
        {
            if (PlayerSide_Pivot != null)
            {
                var pos = PlayerSide_Pivot.transform.position;
                return (pos.x - unit.transform.position.x);
            }
        }
        return 0;
    }


    private void createEnemy(
        GameObject prefab,
        BattleUnitData enemyData,
        Vector3 offset,
        long defaultDamage = 0)
    {
        GameObject enemy = Instantiate(prefab, m_enemySpawner.transform.position + offset, Quaternion.Euler(0, 0, 0)) as GameObject;

        enemy.transform.SetParent(m_enemyContainer.transform);

        BattleUnitController enemyController = enemy.GetComponent<BattleUnitController>();
        enemyController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
        enemyController.m_mode = BattleUnitController.AIMode.AI;
        // Enemies are initialized with the current wave, unlike heroes and minions.
        enemyController.unitInitialzie(enemyData, this.m_currentWave);
        enemyController.setUnitCamp(BattleUnitController.UnitCamp.ENEMY);
        enemyController.setFacingRight(false);
        enemyController.setSortingLayer("Player");
        // The HP change is negated, so a defaultDamage of 500 lowers HP by 500. The default of 0
        // leaves HP as it is.
        enemyController.Unit.hpVariation(-defaultDamage);
        // The fever flag overrides the NORMAL movement mode set above.
        if (forceNewCreateEnemyMoveToNone)
        {
            enemyController.m_moveMode = BattleUnitController.ActionMode.NONE;
        }
        resetShader(enemyController.gameObject);

        List<string> skinList = enemyData.skin;
        SkeletonRenderer skeleton = enemyController.getSkeleton();
        for (int i = 0; i < skinList.Count; i++)
        {
            Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
            if (skin != null)
            {
                skeleton.skeleton.SetSkin(skinList[i]);
            }
        }

        // Enemies go into both lists; m_NonRemoveEnemyList is the one that also tracks created
        // enemies.
        m_enemyList.Add(enemyController);
        m_NonRemoveEnemyList.Add(enemyController);

        foreach (var item in enemyData.m_skillList)
        {
            if (item.level > 0 && item.excelData.isPassive)
            {
                PSkillController.Instance.applyPassive(enemyController, item);
            }
        }

        StartCoroutine(checkPassiveOnCreateUnit(enemyController));
    }



    private GameObject createCutInEnemy(GameObject prefab, BattleUnitData enemyData, Vector3 position)
    {
        GameObject enemy = Instantiate(prefab, position, Quaternion.Euler(0, 0, 0)) as GameObject;

        enemy.transform.SetParent(m_enemyContainer.transform);
        BattleUnitController enemyController = enemy.GetComponent<BattleUnitController>();
        // Only the animator is kept, in cutInAnimator. The controller component is then destroyed,
        // so the object is display-only.
        cutInAnimator = enemyController.m_animator;
        enemyController.setUnitCamp(BattleUnitController.UnitCamp.ENEMY);
        // Unity carries out Destroy after the current frame's update, so the controller can still
        // reach its skeleton below.
        Destroy(enemyController);

        List<string> skinList = enemyData.skin;
        SkeletonRenderer skeleton = enemyController.getSkeleton();
        for (int i = 0; i < skinList.Count; i++)
        {
            Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
            if (skin != null)
            {
                skeleton.skeleton.SetSkin(skinList[i]);
            }
        }

        return enemy;
    }

    [PunRPC]
    public void createPunEnemy(int waveIndex, int waveEntryIndex, int viewId, int enemyCount)
    {
        // Both indices must be valid for s_waveEnemy and its stageWaveData, because they are used
        // without bounds checks.
        StageWaveExcelEntity currentWave = s_waveEnemy[waveIndex];
        StageWaveEntry currentWaveEntry = s_waveEnemy[waveIndex].stageWaveData[waveEntryIndex];
        int heroExcelId = currentWaveEntry.id;
        GameObject enemyPrefab = null;
        // Each enemy in the wave is placed 10 units further right; for example, an enemyCount of 2
        // spawns at the spawner plus (20, 0, 0).
        Vector3 enemyOffset = new Vector3(10 * enemyCount, 0, 0);

        BattleUnitData enemyData = null;
        long FirstDamage = 0;
        if (EnemyDataList.DataTable.ContainsKey(heroExcelId))
        {
            enemyData = EnemyDataList.DataTable[heroExcelId];
            if (enemyData != null)
            {
                enemyData.ApplyWaveEntryData(currentWaveEntry);
                // Raid boss waves carry damage already dealt into the spawn. The boss starts at
                // maxHp minus damage, and that value is also stored as raidBossMaxHP.
                if (normalFightData != null && normalFightData.raidBoss != null && currentWave.displayWaveType == DisplayWaveType.RaidBoss)
                {
                    FirstDamage = normalFightData.raidBoss.damage;
                    enemyData.ApplyRaidBossHPBuff(normalFightData.raidBoss);
                    enemyData.m_showBigHPBar = true;
                    // One extra HP bar is added for every four levels. Level 1 through 4 gives 1
                    // bar, level 5 gives floor(1.0)+1 = 2, and level 9 gives 3.
                    enemyData.hpBarCount = Mathf.FloorToInt(((normalFightData.raidBoss.level - 1) * 0.25f)) + 1;
                    raidBossMaxHP = normalFightData.raidBoss.maxHp - normalFightData.raidBoss.damage;
                }
                string prefabName = enemyData.m_prefabName;
                enemyPrefab = EnemyDataList.PrefabTable[prefabName];
            }
        }
        GameObject enemy = Instantiate(enemyPrefab, m_enemySpawner.transform.position + enemyOffset, Quaternion.Euler(0, 0, 0)) as GameObject;
        PhotonView[] pvs = enemy.GetComponentsInChildren<PhotonView>();

        // The RPC's view id is assigned to the first PhotonView found, so every client refers to
        // this enemy with the same id.
        pvs[0].viewID = viewId;

        enemy.transform.SetParent(m_enemyContainer.transform);

        BattleUnitController enemyController = enemy.GetComponent<BattleUnitController>();
        // From here on, setup matches createEnemy, with FirstDamage in place of defaultDamage.
        enemyController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
        enemyController.m_mode = BattleUnitController.AIMode.AI;
        enemyController.unitInitialzie(enemyData, this.m_currentWave);
        enemyController.setUnitCamp(BattleUnitController.UnitCamp.ENEMY);
        enemyController.setFacingRight(false);
        enemyController.setSortingLayer("Player");
        enemyController.Unit.hpVariation(-FirstDamage);
        if (forceNewCreateEnemyMoveToNone)
        {
            enemyController.m_moveMode = BattleUnitController.ActionMode.NONE;
        }
        resetShader(enemyController.gameObject);

        List<string> skinList = enemyData.skin;
        SkeletonRenderer skeleton = enemyController.getSkeleton();
        for (int i = 0; i < skinList.Count; i++)
        {
            Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
            if (skin != null)
            {
                skeleton.skeleton.SetSkin(skinList[i]);
            }
        }

        m_enemyList.Add(enemyController);
        m_NonRemoveEnemyList.Add(enemyController);

        foreach (var item in enemyData.m_skillList)
        {
            if (item.level > 0 && item.excelData.isPassive)
            {
                PSkillController.Instance.applyPassive(enemyController, item);
            }
        }

        StartCoroutine(checkPassiveOnCreateUnit(enemyController));
    }

    IEnumerator checkPassiveOnCreateUnit(BattleUnitController unit)
    {
        // Waits one frame, then fires OnCreate passives with no target and a value of 0. After
        // that it applies the environment buffs for the current game mode.
        yield return null;
        unit.checkPassive(PSkillType.OnCreate, null, 0f);
        EnvironmentBuffController.Instance.applyBuffs(m_gameMode, unit);
    }

    private void battleUnitFieldBarUpdate()
    {
        // Bars are keyed by the x of their anchor and ordered by PositionFloat's comparison. This
        // makes the stacking pass below visit them along the x axis.
        SortedList<PositionFloat, KeyValuePair<Vector3, BarControl>> barControlList = new SortedList<PositionFloat, KeyValuePair<Vector3, BarControl>>();

        foreach (var item in m_charaList)
        {
            // Dead or null field heroes are skipped entirely. Bench heroes below are always
            // included but are not given barUpdate.
            if (item == null || item.IsDead) continue;

            item.barUpdate();
            BarControl hpBar = item.HpBar;
            if (hpBar == null) continue;
            Vector3 unitPosition = item.transform.position + item.BarOffset;
            KeyValuePair<Vector3, BarControl> pair2 = new KeyValuePair<Vector3, BarControl>(unitPosition, hpBar);
            PositionFloat pos = new PositionFloat();
            pos.Pos = unitPosition.x;
            barControlList.Add(pos, pair2);
        }
        foreach (var item in m_benchCharaList)
        {
            BarControl hpBar = item.HpBar;
            if (hpBar == null) continue;
            Vector3 unitPosition = item.transform.position + item.BarOffset;
            KeyValuePair<Vector3, BarControl> pair2 = new KeyValuePair<Vector3, BarControl>(unitPosition, hpBar);
            PositionFloat pos = new PositionFloat();
            pos.Pos = unitPosition.x;
            barControlList.Add(pos, pair2);
        }

        foreach (var item in m_enemyList)
        {
            if (item == null) continue;

            // Dead enemies still get barUpdate but take no part in layout. Enemies with a big HP
            // bar are also left out of stacking.
            if (item.IsDead)
            {
                item.barUpdate();
                continue;
            }

            item.barUpdate();
            var hpBar = item.HpBar;
            if (hpBar == null || item.Unit.Data.m_showBigHPBar)
                continue;
            var unitPosition = item.transform.position + item.BarOffset;
            KeyValuePair<Vector3, BarControl> pair2 = new KeyValuePair<Vector3, BarControl>(unitPosition, hpBar);
            PositionFloat pos = new PositionFloat();
            pos.Pos = unitPosition.x;
            barControlList.Add(pos, pair2);
        }

        List<BarControl> barListForPosition = new List<BarControl>();

        foreach (var item in barControlList)
        {
            BarControl hpBar = item.Value.Value;
            Vector3 barPosition = item.Value.Key;
            // The bar's height is raised by a tenth of the anchor's z, and z is flattened to 0.
            // For example, an anchor at (3, 2, 5) gives (3, 2.5, 0).
            Vector3 newPosition = new Vector3(barPosition.x, item.Value.Key.y + (item.Value.Key.z * 0.1f), 0f);

            if (hpBar == null)
                continue;

            //오브젝트의 위치에 따른 순위 정렬해놓은 리스트에서,
            //같은 리스트 위치에서 높이를 증가시키면서 새로운 리스트에 순서대로 저장해둠.
            //현재 리스트에서 뒷부분이 우선순위가 높아짐
            if (barListForPosition.Count > 0)
            {
                float yPos = newPosition.y;
                float xPos = newPosition.x;
                int listCount = 0;

                while (listCount < barListForPosition.Count)
                {
                    Vector3 searchList = barListForPosition[listCount].transform.position;
                    float searchY = searchList.y;
                    Vector3 serachList2 = barListForPosition[listCount].transform.position;
                    float searchX = serachList2.x;

                    if (Mathf.Abs(searchY - yPos) <= barListForPosition[listCount].transform.localScale.y)
                    {
                        // Example with bars of scale (1, 0.2): A is placed at (0, 1). B at (2,
                        // 1.05) overlaps A because dy is 0.05 and dx is 2, so B is lifted to y 1.2
                        // and appended.
                        if (Mathf.Abs(searchX - xPos) <= 4.5f * barListForPosition[listCount].transform.localScale.x)
                        {
                            Vector3 getY = barListForPosition[listCount].transform.position;
                            yPos = getY.y + barListForPosition[listCount].transform.localScale.y;
                            listCount++;
                            if (listCount >= barListForPosition.Count)
                            {
                                barListForPosition.Add(hpBar);
                                hpBar.transform.position = new Vector3(newPosition.x, yPos, newPosition.z);
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    // If the very first stacked bar does not overlap, the stack is restarted with
                    // this bar at its own height. For example, a bar at (10, 1) after A at (0, 1)
                    // has dx 10, above 4.5, so it restarts the stack.
                    if (listCount == 0)
                    {
                        barListForPosition.Clear();
                        barListForPosition.Add(hpBar);
                        hpBar.transform.position = newPosition;
                        break;
                    }
                    else
                    {
                        // The walk stopped at an entry that does not overlap. If that entry lies
                        // to the right, the bar is placed at the lifted height without joining the
                        // stack. Otherwise it replaces that entry, and the new bar is appended at
                        // the end.
                        if (searchX > xPos)
                        {
                            hpBar.transform.position = new Vector3(newPosition.x, yPos, newPosition.z);
                            break;
                        }
                        else
                        {
                            barListForPosition.RemoveAt(listCount);
                            barListForPosition.Add(hpBar);
                            hpBar.transform.position = new Vector3(newPosition.x, yPos, newPosition.z);
                            break;
                        }
                    }
                }
            }
            else
            {
                // The first bar visited starts the stack at its unadjusted position.
                barListForPosition.Add(hpBar);
                hpBar.transform.position = newPosition;
            }
        }
    }

    IEnumerator maskFadeOutWithUnit(float time, List<BattleUnitController> unitList)
    {
        // m_isMaskFading stays true from the start of the fade until the units' layers have been
        // reset.
        m_isMaskFading = true;
        float timeCounter = 0f;
        float origAlpha = m_blackMask.color.a;
        bool end = false;

        while (!end)
        {
            // A time of 0 hides the mask on the first pass, without dividing by it.
            if (timeCounter >= time)
            {
                end = true;
                m_blackMask.gameObject.SetActive(false);
                break;
            }
            // Alpha falls linearly from the mask's current alpha to 0. Because it uses
            // Time.deltaTime, the fade stalls while timeScale is 0.
            float alpha = Mathf.Lerp(origAlpha, 0f, timeCounter / time);
            m_blackMask.color = new Color(0f, 0f, 0f, alpha);
            yield return null;

            timeCounter += Time.deltaTime;
        }
        // After the fade, each listed unit's sorting layer is set back to "Player", whatever its
        // camp.
        if (unitList.Count > 0)
        {
            foreach (var unit in unitList)
            {
                string origLayer = "Player";
                switch (unit.BattleUnitCamp)
                {
                    case BattleUnitController.UnitCamp.PLAYER:
                        origLayer = "Player";
                        break;
                    case BattleUnitController.UnitCamp.ENEMY:
                        origLayer = "Player";
                        break;
                }
                unit.setSortingLayer(origLayer);
            }
        }
        m_isMaskFading = false;
    }

    public void pauseToQuitBattle()
    {
        // pause() toggles the pause state, so calling this while already paused resumes the game
        // before the lose sequence starts.
        pause();
        StartCoroutine(startGameEnd_Lose());
    }

    public void pauseToDirectWin()
    {
        // Uses the same toggle as pauseToQuitBattle, followed by the win sequence.
        pause();
        StartCoroutine(startGameEnd_Win());
    }

    public void pauseAndSetMusic()
    {

    }
    public void pauseAndSetSound()
    {

    }

    public void StartFever()
    {
        // The flag makes enemies and enemy minions created during fever start with NONE movement.
        // EndFever clears it outside RealPVP.
        this.forceNewCreateEnemyMoveToNone = true;
        foreach (var item in this.CharaList)
        {
            item.m_moveMode = BattleUnitController.ActionMode.NONE;
        }
        foreach (var item in this.BattleEnemyList)
        {
            item.m_moveMode = BattleUnitController.ActionMode.NONE;
        }
        // FeverCount is incremented on every call, in any game mode.
        FeverCount++;
    }

    public void RealStartFever()
    {
        if (this.m_gameMode == GameMode.RealPVP)
        {
            // RealPVP sends the start as a buffered RPC to all clients, with the local player as
            // caster. Other modes only start the casting animation on this client's heroes.
            GetComponent<PhotonView>().RPC("RealPVPStartFever", PhotonTargets.AllBuffered, PhotonNetwork.player);
        }
        else
        {
            foreach (var item in this.CharaList)
            {
                item.startCastingAnimate();
            }
        }
    }

    [PunRPC]
    public void RealPVPStartFever(PhotonPlayer caster)
    {
        // On the caster's own client, its living heroes are protected and halted. Every other
        // client applies the same effect to its enemy list, where the caster's heroes appear.
        if (caster.IsLocal)
        {
            foreach (var item in this.CharaList)
            {
                if (item != null && !item.IsDead)
                {
                    // 상대방의 공격 막음
                    item.onHitPassive = new RealPVP_NoDamage_OnHitPassive();
                    item.m_moveMode = BattleUnitController.ActionMode.NONE;
                    item.startCastingAnimate();
                }
            }
            if (ChainTextController.Instance != null)
            {
                // 누군가 자체 방어를 사용하면 컨티뉴를 깎음
                ChainTextController.Instance.AddChain(GameDefinitions.Instance.REALPVP_DEFENSE_CHAIN_PUNISH * -1);
            }
        }
        else
        {
            foreach (var item in this.m_enemyList)
            {
                if (item != null && !item.IsDead)
                {
                    // 상대방의 공격 막음
                    item.onHitPassive = new RealPVP_NoDamage_OnHitPassive();
                    item.m_moveMode = BattleUnitController.ActionMode.NONE;
                    item.startCastingAnimate();
                }
            }
        }

    }

    public void EndFever()
    {
        // In RealPVP the end is broadcast as an RPC, and forceNewCreateEnemyMoveToNone is not
        // cleared on that path.
        if (this.m_gameMode == GameMode.RealPVP)
        {
            GetComponent<PhotonView>().RPC("RealPVPEndFever", PhotonTargets.AllBuffered, PhotonNetwork.player);
        }
        else
        {
            this.forceNewCreateEnemyMoveToNone = false;
            // The casting animation ends for every hero before movement returns to NORMAL for
            // heroes and enemies.
            foreach (var item in this.CharaList)
            {
                item.endCastingAnimate();
            }
            foreach (var item in this.CharaList)
            {
                item.m_moveMode = BattleUnitController.ActionMode.NORMAL;
            }
            foreach (var item in this.BattleEnemyList)
            {
                item.m_moveMode = BattleUnitController.ActionMode.NORMAL;
            }
        }
    }

    [PunRPC]
    public void RealPVPEndFever(PhotonPlayer caster)
    {
        if (caster.IsLocal)
        {
            foreach (var item in this.CharaList)
            {
                if (item != null && !item.IsDead)
                {
                    // Setting this to null removes the no-damage protection, along with any other
                    // on-hit passive the unit held.
                    item.onHitPassive = null;
                    item.endCastingAnimate();
                    item.m_moveMode = BattleUnitController.ActionMode.NORMAL;
                }
            }
        }
        else
        {
            // Mirrors the caster's branch on the other clients, using the enemy list that shows
            // the caster's heroes.
            foreach (var item in this.m_enemyList)
            {
                if (item != null && !item.IsDead)
                {
                    item.onHitPassive = null;
                    item.endCastingAnimate();
                    item.m_moveMode = BattleUnitController.ActionMode.NORMAL;
                }
            }
        }

    }

    // ReSharper disable once InconsistentNaming
    public void pause(bool isShowUI = true)
    {
        // Once the game has ended, calls are ignored, including the UI update.
        if (!m_isEndGame)
        {
            if (!m_isPause)
            {
                m_isPause = true;
                // Pausing sets timeScale to 0, which freezes deltaTime-based motion. The chain
                // text is paused along with it.
                Time.timeScale = 0f;
                if (ChainTextController.Instance != null)
                {
                    ChainTextController.Instance.Pause();
                }
            }
            else
            {
                m_isPause = false;
                if (IngameUIController.Instance != null)
                {
                    // On resume, the UI controller restores the chosen battle speed when present;
                    // otherwise timeScale returns to 1.
                    IngameUIController.Instance.ResetBattleSpeed();
                }
                else
                {
                    Time.timeScale = 1;
                }
                if (ChainTextController.Instance != null)
                {
                    ChainTextController.Instance.Resume();
                }


            }

            if (isShowUI)
            {
                // The UI is given the new state after the toggle, so it shows paused only when
                // m_isPause is now true.
                IngameUIController.Instance.changePause(m_isPause);
            }
        }
    }
}
