/*
 * Holds the battle controller's mode and phase enums and its presentation and positioning helpers:
 * scene exit after a battle, unit removal, camera shake, two black-mask systems that push one
 * caster's art above the darkened field, a light mask fade, depth sorting, spacing checks along x,
 * story popups, debug tuning of gem and chain values, coop room-leave handling, and skill-test
 * enemy spawning. Both black-mask systems keep an ordered caller list whose last entry is the one
 * drawn on top. A new caller demotes the previous top, and removing a caller promotes the new last
 * one. Only when the list empties does the shared fade-out coroutine start, and a later start call
 * stops that fade if it is still running.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;


public partial class BattleContorller : MonoBehaviour
{
    /// <summary>
    /// SkillTest, Test and NoMode all share value 0, so any check against one of them also matches
    /// the other two.
    /// </summary>
    public enum GameMode
    {
        SkillTest = 0,
        Test = SkillTest,
        NoMode = SkillTest,
        InfinityTest = 1,
        NormalFight = 2,
        PVP = 3,
        FarQuest = 4,
        GuildDungeon = 5,
        SummitPVP = 6,
        CoopFight = 7,
        RealPVP = 8
    }

    /// <summary>
    /// Selects which story field playStory shows.
    /// </summary>
    public enum StoryPlayingTime
    {
        Start = 0,
        BeforeLast = 1,
        Finish = 2,
        Lose = 3
    }

    public enum StartGameState
    {
        BEGIN = 0,
        START = 1,
        WAVEINFO = 2,
        WARNING = 3
    }

    public enum BeginState
    {
        STEP1 = 0,
        STEP2 = 1,
        STEP3 = 2,
        END = 3
    }

    public enum EndGameState
    {
        NONE = 0,
        BEGIN = 1,
        END = 2
    }

    /// <summary>
    /// Resets Time.timeScale first, so the next scene is not left slowed or frozen. An empty
    /// comeFromScene matches no branch, so nothing happens. The tutorial branch loads the loading
    /// scene and tells it, through DataPass, to load the new starting scene next.
    /// </summary>
    public void onClicked_FinishGame(bool isWin)
    {
        Time.timeScale = 1;
        if (comeFromScene == SceneName.GameHall.ToString()){
            this.BackToGameHall();
        }
        else if (comeFromScene == SceneName.TutorialStartingScene.ToString())
        {
            DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.StartingSceneNew.ToString(), true);
            Application.LoadLevel(SceneName.SceneLoading.ToString());
        }
        else if (comeFromScene != string.Empty) {
            DataPass.SetParameter<bool>(SceneLoadingSystem.IsFromInGame, true, true);
            ChangeSceneHelper.gotoFakeMode(comeFromScene);
        }
    }

    /// <summary>
    /// The isGoingToGameHall flag makes repeated calls a no-op, so only one scene change starts.
    /// Coop and real-time PVP also remove the three Photon handlers, so room events raised after
    /// the battle ends no longer reach this controller.
    /// </summary>
    private void BackToGameHall()
    {
        if (!this.isGoingToGameHall)
        {
            this.isGoingToGameHall = true;
            if (m_gameMode == GameMode.CoopFight || m_gameMode == GameMode.RealPVP)
            {
                DataPass.SetParameter<bool>(SceneLoadingSystem.IsFromInGame, true, true);

                CoopPhotonManager.Instance.onMasterSwitchCallback -= OnMasterSwitch_Callback;
                CoopPhotonManager.Instance.onLeftRoomCallback -= OnLeftRoom_Callback;
                CoopPhotonManager.Instance.onOtherLeftRoomCallback -= OnOtherLeaveRoom_Callback;
            }
            else
            {
                DataPass.SetParameter<bool>(SceneLoadingSystem.IsFromInGame, true, true);
            }
            ChangeSceneHelper.gotoUIGameHall();
        }

        
    }

    /// <summary>
    /// Takes the unit out of its camp's list before it destroys itself, so later scans of the lists
    /// no longer see it. A camp other than PLAYER or ENEMY matches no case, and the unit is left as
    /// it is.
    /// </summary>
    public void battleUnitDestroy(BattleUnitController controller)
    {
        switch (controller.BattleUnitCamp)
        {
            case BattleUnitController.UnitCamp.PLAYER:
                m_charaList.Remove(controller);
                controller.selfDestroy();
                break;
            case BattleUnitController.UnitCamp.ENEMY:
                m_enemyList.Remove(controller);
                controller.selfDestroy();
                break;
        }
    }

    /// <summary>
    /// Does nothing when no main camera is assigned.
    /// </summary>
    public void cameraTrembling(float time = 0.5f, float force = 0.5f)
    {
        if (m_mainCamera != null)
            m_mainCamera.startTremble(time, force);
    }

    public void slowMotion(float time)
    {
        StartCoroutine(slow(time));
    }

    /// <summary>
    /// Skips the focus effect in skill-test mode, which, through the shared value 0, also covers
    /// Test and NoMode.
    /// </summary>
    public void startCharaSkillFocus(BattleUnitController hero)
    {
        if (m_gameMode != GameMode.SkillTest)
            StartCoroutine(charaSkillFocus(hero));
    }

    //New Black Mask
    public void endNewBlackMask(NewMaskCaller previousCaller){
        // Ignores callers that are not in the list, so a second end call for the same caller does
        // nothing.
        if (m_blackMask != null && m_newMaskCallerList.Contains(previousCaller)){
            bool superIsOpen = previousCaller.isSuperFX;

            m_newMaskCallerList.Remove(previousCaller);

            if (m_newMaskCallerList.Count > 0){
                // The top-drawn flag is handed on only when the caller being removed held it. The
                // last remaining caller, the most recently added one, is given it back together
                // with its skill layer.
                if (superIsOpen){
                    NewMaskCaller lastCaller = m_newMaskCallerList.LastOrDefault();
                    if (lastCaller != null){
                        lastCaller.isSuperFX = true;
                        lastCaller.m_caster.setAllSkillsLayer(true);
                    }
                }
            }
            else{
                // When the last caller leaves, the mask fades over 0.3 seconds. The handle is
                // stored so a later startNewBlackMask can stop this fade.
                m_maskFadeOut = this.maskFadeOutWithUnit(0.3f, new List<BattleUnitController>{previousCaller.m_caster});
                StartCoroutine(m_maskFadeOut);
            }
        }
    }

    public void startNewBlackMask(NewMaskCaller nextCaller){
        if(m_blackMask != null){
            // Stops a fade that is still running, so it cannot hide the mask that is about to be
            // shown again.
            if (m_isMaskFading)
                StopCoroutine(m_maskFadeOut);

            m_blackMask.gameObject.SetActive(true);
            m_blackMask.color = new Color(0f, 0f, 0f, 0.4f);

            // Clears the top-drawn flag on every earlier caller, so only one caster draws above
            // the mask at a time.
            foreach (NewMaskCaller caller in m_newMaskCallerList){
                if (caller.isSuperFX){
                    caller.isSuperFX = false;
                    caller.m_caster.setAllSkillsLayer(false);
                }
            }

            nextCaller.isSuperFX = true;
            nextCaller.m_caster.setAllSkillsLayer(true);
            m_newMaskCallerList.Add(nextCaller);
        }
    }

    /// <summary>
    /// Sets the whole colour, alpha included. A fade left the previous colour at alpha 0, so the
    /// caller must pass the alpha it wants.
    /// </summary>
    public void startNewLightMask(Color mColor){
        if (m_yellowLightMask != null){
            m_yellowLightMask.gameObject.SetActive(true);
            m_yellowLightMask.color = mColor;
        }
    }

    public void endNewLightMask(){
        StartCoroutine(LightMaskFadeOut(0.2f));
    }

    /// <summary>
    /// Fades alpha linearly from its starting value to 0 over the given time, then hides the mask.
    /// Time advances only after each yield, so the first frame keeps the full alpha. Example: time
    /// 0.2 and start alpha 0.8 give alpha 0.4 once 0.1 s has passed.
    /// </summary>
    IEnumerator LightMaskFadeOut(float time){
        if (m_yellowLightMask != null){
            float timeCounter = 0.0f;
            Color maskColor = m_yellowLightMask.color;
            float origAlpha = maskColor.a;

            bool end = false;
            while (!end){
                if (timeCounter >= time){
                    end = true;
                    m_yellowLightMask.gameObject.SetActive(false);
                    break;
                }

                float alpha = Mathf.Lerp(origAlpha, 0.0f, timeCounter / time);
                m_yellowLightMask.color = new Color(m_yellowLightMask.color.r, m_yellowLightMask.color.g, m_yellowLightMask.color.b, alpha);
                yield return null;
                timeCounter += Time.deltaTime;
            }
        }
    }


    public void startBlackMask(MaskCaller caller){
        if(m_blackMask != null){
            if (m_isMaskFading)
                StopCoroutine(m_maskFadeOut);

            // Moves the previous top caller back down before the new one is raised: its skill goes
            // to the FX render layer and its units to the Player sorting layer.
            if (m_maskCallerList.Count > 0){
                MaskCaller recentCaller = m_maskCallerList[m_maskCallerList.Count - 1];

                if (recentCaller.m_skill != null)
                    recentCaller.m_skill.setRenderLayer("FX");

                if (recentCaller.m_units.Count > 0){
                    foreach (var unit in recentCaller.m_units){
                        string sortingLayerString = "Player";
                        switch (unit.BattleUnitCamp){
                            case BattleUnitController.UnitCamp.PLAYER:
                                sortingLayerString = "Player";
                                break;
                            case BattleUnitController.UnitCamp.ENEMY:
                                sortingLayerString = "Player";
                                break;
                        }
                        unit.setSortingLayer(sortingLayerString);
                    }
                }
            }

            m_blackMask.gameObject.SetActive(true);
            m_blackMask.color = new Color(0f, 0f, 0f, 0.4f);
            
            // The new caller's skill and units go to Super_FX, above the 0.4-alpha mask. The
            // caller is added last, making it the new top.
            if(caller.m_skill != null)
                caller.m_skill.setRenderLayer("Super_FX");
            
            if (caller.m_units.Count > 0){
                foreach (var unit in caller.m_units){
                    unit.setSortingLayer("Super_FX");
                }
            }

            m_maskCallerList.Add(caller);
        }
    }

    /// <summary>
    /// Unlike endNewBlackMask, there is no check that the caller is in the list. Removing a caller
    /// that is absent still runs the rest of the method.
    /// </summary>
    public void blackMaskFadeOut(MaskCaller caller)
    {
        if (m_blackMask != null)
        {
            m_maskCallerList.Remove(caller);
            
            if (m_maskCallerList.Count > 0)
            {
                // Returns the removed caller's units to their camp's sorting layer, Player or
                // Enemy, before the new top is raised.
                if (caller.m_units.Count > 0)
                {
                    foreach (var unit in caller.m_units)
                    {
                        string sortingLayerString = "Player";
                        switch (unit.BattleUnitCamp)
                        {
                            case BattleUnitController.UnitCamp.PLAYER:
                                sortingLayerString = "Player";
                                break;
                            case BattleUnitController.UnitCamp.ENEMY:
                                sortingLayerString = "Enemy";
                                break;
                        }
                        unit.setSortingLayer(sortingLayerString);
                    }
                }

                // The new top is the caller that was added most recently among those left. Its
                // skill and units go back to Super_FX.
                MaskCaller recentCaller = m_maskCallerList[m_maskCallerList.Count - 1];

                if (recentCaller.m_skill != null){
                    recentCaller.m_skill.setRenderLayer("Super_FX");
                }

                if (recentCaller.m_units.Count > 0){
                    foreach (var unit in recentCaller.m_units){
                        unit.setSortingLayer("Super_FX");
                    }
                }
            }
            else
            {
                // With no callers left, the mask fades over 0.3 seconds. The handle is kept so
                // startBlackMask can stop the fade.
                m_maskFadeOut = maskFadeOutWithUnit(0.3f, caller.m_units);
                StartCoroutine(m_maskFadeOut);
            }
        }
    }

    /// <summary>
    /// Looks up each material's shader again by name with Shader.Find and assigns it back. Because
    /// sharedMaterials are edited, every renderer that uses those materials is affected.
    /// </summary>
    private void resetShader(GameObject gameObject)
    {
        foreach(Renderer renderer in gameObject.GetComponentsInChildren<Renderer>())
        {
            Material[] materials = renderer.sharedMaterials;
            for (int i = 0; i < materials.Length; i++)
                materials[i].shader = Shader.Find(materials[i].shader.name);
        }
    }
    
    public void SetAllyEnergyRecoveryRatio(float ratio)
    {
        this.allyGemEnergy.SetEnergyRecoveryRatio(ratio);
    }
    

    /// <summary>
    /// Puts heroes and enemies into one list keyed by local z and sorts it by z, highest first. The
    /// sorting order is the index times 10, so units nearer the camera, with smaller z, draw on
    /// top. Example: z values 5, 0 and -5 get orders 0, 10 and 20.
    /// </summary>
    public void UpdateCharacterLayer()
    {
        List<KeyValuePair<BattleUnitController, float>> units = new List<KeyValuePair<BattleUnitController, float>>();
        foreach (BattleUnitController chara in CharaList)
        {
            if (chara != null)
            {
                units.Add(new KeyValuePair<BattleUnitController, float>(chara, chara.transform.localPosition.z));
            }
        }
        foreach (BattleUnitController enemy in this.m_enemyList)
        {
            if (enemy != null && enemy.gameObject != null)
            {
                units.Add(new KeyValuePair<BattleUnitController, float>(enemy, enemy.transform.localPosition.z));
            }
        }
        units.Sort(delegate(KeyValuePair<BattleUnitController, float> pair1, KeyValuePair<BattleUnitController, float> pair2)
        {
            return pair1.Value.CompareTo(pair2.Value) * -1;
        });
        for (int i = 0; i < units.Count; i++)
        {
            BattleUnitController unit = units[i].Key;
            unit.setSortingLayerOrder(i * 10);
        }
    }

    /// <summary>
    /// True when a living teammate with a lower ingamePos value sits at x below this unit's x plus
    /// MINIMUN_DISTANCE_BETWEEN_POSITIONS. Enemies use the mirror test: their x must be above this
    /// unit's x minus the distance. There is no bound on the other side, so a teammate far behind
    /// still counts.
    /// </summary>
    public bool IsOtherUnitInSafeDistance(BattleUnitController unit)
    {
        if (unit.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
        {
            float limitX = unit.transform.localPosition.x + MINIMUN_DISTANCE_BETWEEN_POSITIONS;
            foreach (BattleUnitController hero in this.BattleHeroList)
            {
                if (!hero.IsDead && hero != unit && (int)hero.Unit.Data.ingamePos < (int)unit.Unit.Data.ingamePos 
                    && hero.transform.localPosition.x < limitX)
                {
                    return true;
                }
            }
        }
        else
        {
            float limitX = unit.transform.localPosition.x - MINIMUN_DISTANCE_BETWEEN_POSITIONS;
            foreach (BattleUnitController enemy in this.BattleEnemyList)
            {
                if (!enemy.IsDead && enemy != unit && (int)enemy.Unit.Data.ingamePos < (int)unit.Unit.Data.ingamePos 
                    && enemy.transform.localPosition.x > limitX)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Measures to the opponent's near edge, its centre x less half its Width, and counts only
    /// opponents ahead of the unit. Example: a hero at x 0 with distance 3 reaches an enemy at x
    /// 3.5 with width 2, whose edge is at 2.5, but not one at x 4, whose edge is at 3.
    /// </summary>
    public bool IsOtherCampUnitInAttackDistance(BattleUnitController unit, float distance)
    {
        if (unit.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
        {
            float limitX = unit.transform.localPosition.x + distance;
            foreach (BattleUnitController enemy in this.BattleEnemyList)
            {
                if (!enemy.IsDead && enemy != unit 
                    && enemy.transform.localPosition.x - enemy.Width * 0.5f < limitX 
                    && enemy.transform.localPosition.x > unit.transform.localPosition.x)
                {
                    return true;
                }
            }
        }
        else
        {
            float limitX = unit.transform.localPosition.x - distance;
            foreach (BattleUnitController hero in this.BattleHeroList)
            {
                if (!hero.IsDead && hero != unit 
                    && hero.transform.localPosition.x + hero.Width * 0.5f > limitX 
                    && hero.transform.localPosition.x < unit.transform.localPosition.x)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sorts a copy, so the caller's list keeps its order. The sign comes from unitA's camp: heroes
    /// sort by rising x and enemies by falling x, so each camp starts from its rear unit.
    /// </summary>
    public void SyncCharZ(List<BattleUnitController> unitList)
    {
        List<BattleUnitController> units = new List<BattleUnitController>(unitList);
        units.Sort(delegate(BattleUnitController unitA, BattleUnitController unitB)
        {
            return unitA.transform.localPosition.x.CompareTo(unitB.transform.localPosition.x) * ((unitA.BattleUnitCamp != BattleUnitController.UnitCamp.PLAYER) ? -1 : 1);
        });

        while (units.Count > 0)
        {
            List<BattleUnitController> equalPosUnits = new List<BattleUnitController>();
            equalPosUnits.Add(units[0]);
            units.Remove(units[0]);
            //add the other units that behind the current unit but are still in the safe distance zone
            for (BattleUnitController nextUnit = this.IsOtherSamePosUnitInSafeDistance(equalPosUnits[0]); nextUnit != null && !equalPosUnits.Contains(nextUnit) && units.Contains(nextUnit); nextUnit = this.IsOtherSamePosUnitInSafeDistance(nextUnit))
            {
                equalPosUnits.Add(nextUnit);
                units.Remove(nextUnit);
            }

            equalPosUnits.Sort(delegate (BattleUnitController unitA, BattleUnitController unitB) {
                return unitA.transform.localPosition.z.CompareTo(unitB.transform.localPosition.z) * -1;
            });

            if (equalPosUnits.Count == 1)
            {
                equalPosUnits[0].SetTargetZ(0f);
            }
            else
            {
                for (int i = 0; i < equalPosUnits.Count; i++)
                {
                    // Spreads a group evenly from z 10 to z -10, and the unit with the highest
                    // current z gets 10. Example: three units get 10, 0 and -10, and two units get
                    // 10 and -10. A unit alone goes to 0, which also avoids dividing by zero.
                    equalPosUnits[i].SetTargetZ(10f - 20f * i / (float)(equalPosUnits.Count - 1));
                }
            }
        }
    }

    /// <summary>
    /// Returns the closest living unit of the same camp and ingamePos ahead of the given unit,
    /// within MINIMUN_DISTANCE_BETWEEN_POSITIONS. Heroes are searched by rising x and enemies by
    /// falling x, so the first match is the nearest one. Returns null for a null unit or when there
    /// is no match.
    /// </summary>
    public BattleUnitController IsOtherSamePosUnitInSafeDistance(BattleUnitController unit)
    {
        if (unit == null)
        {
            return null;
        }
        if (unit.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
        {
            float limitX = unit.transform.localPosition.x + MINIMUN_DISTANCE_BETWEEN_POSITIONS;
            List<BattleUnitController> orderedPlayerUnits = new List<BattleUnitController>(this.BattleHeroList);
            orderedPlayerUnits.Sort(delegate(BattleUnitController unitA, BattleUnitController unitB) {
                return unitA.transform.localPosition.x.CompareTo(unitB.transform.localPosition.x);
            });
            foreach (BattleUnitController hero in orderedPlayerUnits)
            {
                if (!hero.IsDead && hero != unit && hero.Unit.Data.ingamePos == unit.Unit.Data.ingamePos 
                    && hero.transform.localPosition.x < limitX
                    && hero.transform.localPosition.x > unit.transform.localPosition.x)
                {
                    return hero;
                }
            }
        }
        else
        {
            float limitX = unit.transform.localPosition.x - MINIMUN_DISTANCE_BETWEEN_POSITIONS;
            List<BattleUnitController> orderedEnemyUnits = new List<BattleUnitController>(this.BattleEnemyList);
            orderedEnemyUnits.Sort(delegate(BattleUnitController unitA, BattleUnitController unitB) {
                return unitA.transform.localPosition.x.CompareTo(unitB.transform.localPosition.x) * -1;
            });
            foreach (BattleUnitController enemy in orderedEnemyUnits)
            {
                if (!enemy.IsDead && enemy != unit && enemy.Unit.Data.ingamePos == unit.Unit.Data.ingamePos 
                    && enemy.transform.localPosition.x > limitX
                    && enemy.transform.localPosition.x < unit.transform.localPosition.x)
                {
                    return enemy;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Toggles the component's enabled flag, not the GameObject's active state.
    /// </summary>
    private void enableReplaceButton(bool isEnable){
        this.replaceButton.enabled = isEnable;
    }

    public void OnClick_ReplaceButton()
    {
    }
      

    /// <summary>
    /// Picks the story field for the given moment. When storyPopup is null nothing is shown and
    /// finishStoryCallback is never called, so callers must not wait on it in that case.
    /// </summary>
    private void playStory(StoryPlayingTime storyPlayingTime, Action<int> finishStoryCallback)
    {
        if (this.storyPopup != null)
        {
            pause(false);
            if (storyPlayingTime == StoryPlayingTime.Start)
            {
                storyPopup.Show(this.storyStart, finishStoryCallback);
            }
            else if (storyPlayingTime == StoryPlayingTime.BeforeLast)
            {
                storyPopup.Show(this.storyBeforeLast, finishStoryCallback);
            }
            else if (storyPlayingTime == StoryPlayingTime.Finish)
            {
                storyPopup.Show(this.storyFinish, finishStoryCallback);
            }
            else if (storyPlayingTime == StoryPlayingTime.Lose)
            {
                storyPopup.Show(this.storyLose, finishStoryCallback);
            }
        }
    }

    /// <summary>
    /// Matches the Action&lt;int&gt; signature for playStory. The story id is not used.
    /// </summary>
    private void defaultStoryFinishCallback(int storyId)
    {
        pause(false);
    }

    /// <summary>
    /// Adds value to a total stored in PlayerPrefs, so the change lasts beyond this battle. The new
    /// total is written into the first character's GemRecovery attribute, and the label shows the
    /// per-second constant plus that attribute's baseValue. Example: a stored 1.5 plus 0.5 gives
    /// 2.0. CharaList must not be empty.
    /// </summary>
    public void ChangeUnitGemRecoverySpeed(float value)
    {
        PlayerPrefs.SetFloat("GemRecoverySpeed", PlayerPrefs.GetFloat("GemRecoverySpeed") + value);
        CharaList[0].Unit.Data.totalAttr.getSingleAttr(AttributeType.GemRecovery).valueFromHero = PlayerPrefs.GetFloat("GemRecoverySpeed");
        gemRecoveryBaseText.text = (GameDefinitions.Instance.GEM_ENERGY_RECOVERY_PER_SECOND +  CharaList[0].Unit.Data.totalAttr.getSingleAttr(AttributeType.GemRecovery).baseValue).ToString();
    }

    public void ChangeChainDecreaseSpeed(float value)
    {
        // Only updates the label, with one decimal place; for example 1.26 shows as "1.3".
        chainDecreaseSpeedText.text = value.ToString("F1");
    }

    /// <summary>
    /// Does nothing while the room holds fewer than the coop minimum of players. Otherwise, if the
    /// leaving player's ID matches room property "g", the master client writes its own ID there,
    /// lets its player interact with the gem grid again and hides the grid mask.
    /// </summary>
    public void OnOtherLeaveRoom_Callback(PhotonPlayer player)
    {
        if (PhotonNetwork.room.PlayerCount < GameDefinitions.Instance.MINIMUM_COOP_PLAYER)
        {
            return;
        }
        if (PhotonNetwork.isMasterClient && (int)PhotonNetwork.room.CustomProperties["g"] == player.ID)
        {
            PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable
            {
                {
                    "g",
                    PhotonNetwork.player.ID
                }
            }, null, false);
            ReGemController.Instance.isPlayerInteractble = true;
            if (ReGemController.Instance.gridMask != null)
            {
                ReGemController.Instance.gridMask.SetActive(false);
            }
        }
    }

    public void OnMasterSwitch_Callback(PhotonPlayer player)
    {
    }
    
    public void OnLeftRoom_Callback()
    {
    }

    public void createEnemyInSkillTest(List<StageWaveEntry> wave)
    {
        // Destroy is deferred by Unity, so the old enemies stay in the scene until the end of the
        // frame. The list is cleared at once.
        for (int i = 0; i < m_enemyList.Count; i++)
            Destroy(m_enemyList[i].gameObject);

        m_enemyList.Clear();

        EnemyDataList.initializeWithWave(wave);
        for (int i = 0; i < wave.Count; i++)
        {
            int enemy_id = wave[i].id;
            // Entries whose id is not in DataTable, or that map to null data or a null prefab, are
            // skipped, but they still take their index. Enemies are placed 10 units apart in x by
            // index, so entry 2 spawns at (20, 0, 0).
            if (EnemyDataList.DataTable.ContainsKey(enemy_id))
            {
                BattleUnitData tempData = EnemyDataList.DataTable[enemy_id];
                if (tempData != null)
                {

                    long initialEnergy = 0;

                    tempData.ApplyWaveEntryData(wave[i]);
                    string prefabName = tempData.m_prefabName;
                    GameObject objectToCreate = EnemyDataList.PrefabTable[prefabName];
                    if (objectToCreate != null)
                    {
                        Vector3 pos = new Vector3(10, 0, 0);
                        Debug.Log(tempData.totalAttr.attributes[AttributeType.Life].totalValue);
                        Debug.Log(tempData.totalAttr.attributes[AttributeType.Atk].totalValue);

                        Debug.Log(tempData.unitLevel);
                        createEnemy(objectToCreate, tempData, Vector3.zero + pos * i, initialEnergy);
                    }
                }
            }
        }

        // 敵方角色無法進行操作
        for (int i = 0; i < m_enemyList.Count; i++)
        {
            // Applies to every entry then in m_enemyList, including the ones just created.
            m_enemyList[i].m_mode = BattleUnitController.AIMode.AI;
            m_enemyList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
        }
    }
}
