/*
 * Builds the list of asset bundles each destination scene needs and records them, with the target
 * scene and fight data, as DataPass parameters before switching scenes. Each public method follows
 * the same path: clear loaded UI prefabs, gather bundle names into a HashSet, add a loading-screen
 * picture through setSceneloading, map the names to version and CRC entries with
 * convertNamesToABToLoad, store the DataPass parameters, log the screen and call
 * Application.LoadLevel. Most methods load the SceneLoading scene; gotoCoopDisconnectScene loads
 * CoopDisconnect and goToTimeOutScene loads TimeOutDisconnect. Two static fields carry state
 * between calls: the current stage id and the chosen loading picture.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public static class ChangeSceneHelper
{
    /// <summary>
    /// Set by the tutorial, starting-scene and battle methods, and read by setLoadingPicture. No
    /// method here clears it, so gotoUIGameHall, gotoCoopDisconnectScene and gotoFakeMode pick
    /// their loading picture from whichever stage was set last.
    /// </summary>
    private static string m_curStage = string.Empty;            //紀錄當前關卡，利於Loading頁Loading畫面根據關卡屬性顯示
    /// <summary>
    /// Rewritten on every setLoadingPicture call. Outside code reads it through getLoadingPicture.
    /// </summary>
    private static string m_curLoadingPicture = string.Empty;   //目前Loading頁顯示的Loading畫面
    #region 轉換場景
    //收集所有大廳會用到的assetBunlde名稱
    public static void gotoUIGameHall()
    {
        // The hall loads every UI bundle name, the CSV data bundle and the player's two decoration
        // prefabs. A HashSet keeps each name once.
        HashSet<string> set = new HashSet<string>();

        //View design下的幾個基本Prefab
        foreach (string name in UI_AsseteBundleName.GetAllNames().Values){
            if (!set.Contains(name))
            {
                set.Add(name);
            }
        }

        set.Add("CSVData");

        //背景裝飾
        int decorationBackgroundId = DataManager.Instance.GetPlayerData.playerDBEntity.decorationBackground;
        // An id with no decoration row gives null, and no "Decoration_" bundle is added for it.
        DecorationExcelEntity decorationBackgroundData = DecorationExcelManager.Instance.GetDataByID(decorationBackgroundId);
        if (decorationBackgroundData != null)
        {
            set.Add("Decoration_" + decorationBackgroundData.prefabName);
        }
        int decorationCharacterId = DataManager.Instance.GetPlayerData.playerDBEntity.decorationCharacter;
        DecorationExcelEntity decorationCharacterData = DecorationExcelManager.Instance.GetDataByID(decorationCharacterId);
        if (decorationCharacterData != null)
        {
            set.Add("Decoration_" + decorationCharacterData.prefabName);
        }

        // In the hall path, prefabs are cleared after the names are collected. The battle paths
        // clear them first, inside getBaseBattleBundleNames.
        UI_PrefabLoader.Instance.changeSceneClear();

        // Adds the loading-screen picture bundle to the set, so the loading scene can show it
        // while the other bundles download.
        set = setSceneloading(set);
        // Names with no entry in the patcher's version table are left out of the dictionary.
        Dictionary<string, UnityAssetBundleInformation> loadingDictionary = convertNamesToABToLoad(set);

        DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, SceneName.GameHall.ToString());
        // The IsUIOnline flag is set only here and in gotoFakeMode.
        DataPass.SetParameter(SceneLoadingSystem.IsUIOnline, true);
        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);

        // The screen is logged before LoadLevel is called, so the analytics event records the
        // loading scene, not the final destination.
        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }

    public static void gotoTutorial()
    {
        // A fixed stage key, so setLoadingPicture can look up a stage-specific picture for the
        // tutorial.
        m_curStage = "Tutorial";

        UI_PrefabLoader.Instance.changeSceneClear();

        HashSet<string> set = new HashSet<string>();

        set = setSceneloading(set);
        Dictionary<string, UnityAssetBundleInformation> loadingDictionary = convertNamesToABToLoad(set);

        DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, SceneName.TutorialStartingScene.ToString());
        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);


        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }

    public static void gotoStartingScene()
    {
        m_curStage = "StartingScene";

        // The chat icon singleton may not exist yet. The null check lets this method run without
        // it.
        if (FloatingChatIconController.Instance != null)
        {
            FloatingChatIconController.Instance.SetActive(false);
        }
        // Leaving for the starting scene also drops the co-op network session.
        CoopPhotonManager.Instance.Disconnect();

        UI_PrefabLoader.Instance.changeSceneClear();

        HashSet<string> set = new HashSet<string>();

        set = setSceneloading(set);
        Dictionary<string, UnityAssetBundleInformation> loadingDictionary = convertNamesToABToLoad(set);

        DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, SceneName.StartingSceneNew.ToString());
        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);


        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }


    public static void gotoCoopDisconnectScene(SceneName nextScene)
    {
        // Resets Time.timeScale to 1 in case the co-op match left it paused or scaled.
        Time.timeScale = 1;
        UI_PrefabLoader.Instance.changeSceneClear();

        HashSet<string> set = new HashSet<string>();

        set = setSceneloading(set);
        Dictionary<string, UnityAssetBundleInformation> loadingDictionary = convertNamesToABToLoad(set);

        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);
        // Here SceneToLoad holds the SceneName value itself, while the other methods store its
        // string.
        DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, nextScene);

        GoogleAnalyticsV4.instance.LogScreen(SceneName.CoopDisconnect.ToString(), DataManager.Instance.GetDimensionDic());
        // Unlike the other methods, this loads the CoopDisconnect scene directly rather than
        // SceneLoading.
        Application.LoadLevel(SceneName.CoopDisconnect.ToString());
    }

    public static void gotoFakeMode(string nextScene)
    {
        UI_PrefabLoader.Instance.changeSceneClear();

        HashSet<string> set = new HashSet<string>();

        // Called for its side effects: it picks the loading picture and may store a
        // SceneLoadingNext hero. The returned set is not used to build the load list.
        set = setSceneloading(set);
        Dictionary<string, UnityAssetBundleInformation> loadingDictionary = new Dictionary<string,UnityAssetBundleInformation>();

        // The load list has a single entry, keyed by the CSV bundle's file name, with a new
        // UnityAssetBundleInformation. It skips the version-table lookup used elsewhere.
        loadingDictionary.Add("CSVData.unity3d",new UnityAssetBundleInformation());

        DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, nextScene);
        DataPass.SetParameter(SceneLoadingSystem.IsUIOnline, true);
        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);

        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }
    #endregion

    #region 收集戰鬥需要的assetBundle名稱
    /// <summary>
    /// Every battle type starts from this shared set. It clears UI prefabs, adds the fixed battle
    /// UI, effect, shadow, sound and icon bundles, then adds the loading picture.
    /// </summary>
    static private HashSet<string> getBaseBattleBundleNames()
    {
        UI_PrefabLoader.Instance.changeSceneClear();
        HashSet<string> abNames = new HashSet<string>();

        //語系
        abNames.Add("CSVData");
        //玩家選擇頭像圖片
        abNames.Add("UI_AB_PlayerIcon");
        //其他圖片
        abNames.Add("UI_AB_OtherPicture");
        //英雄技能圖示
        abNames.Add("UI_AB_HeroSkill");
        //英雄1,2,3技能圖示
        abNames.Add("UI_AB_HeroIcon");
        //橡皮圖章
        abNames.Add("UI_AB_Stamp");
        //CutInEffect
        abNames.Add("CutInEffect");
        //影子
        abNames.Add("Ingame_Shadow");
        //Ingame音效(Boss 出現/死亡)
        abNames.Add("Ingame_Sound");
        //英雄Icon
        abNames.Add("Character_Icon");
        //英雄Skill0 共用部分
        abNames.Add("OSkill_Common");
        //英雄Skill0 共用部分
        abNames.Add("OSkill_HeadEffect");

        abNames = setSceneloading(abNames);
        return abNames;
    }

    /// <summary>
    /// Adds the hero's model, its "P_" companion bundle, its attack prefabs and each skill's
    /// function name. The model and its "P_" bundle are added together, only when the model name is
    /// not already in the set.
    /// </summary>
    static private void collectHeroData(HeroDBEntity hero, ref HashSet<string> abNames)
    {
        if (!abNames.Contains(hero.heroExcelEntity.heroPrefab))
        {
            abNames.Add(hero.heroExcelEntity.heroPrefab);
            abNames.Add("P_" + hero.heroExcelEntity.heroPrefab);
        }


        foreach (string attackPrefab in hero.heroExcelEntity.attackPrefabs)
        {
            if (!abNames.Contains(attackPrefab))
            {
                abNames.Add(attackPrefab);
            }
        }

        // Skills come from getAllSkills with the current player data, so they can differ from
        // player to player.
        foreach (HeroSkillDBEntity skill in hero.getAllSkills(DataManager.Instance.GetPlayerData))
        {
            if (!abNames.Contains(skill.excelData.skillFunctionName))
            {
                abNames.Add(skill.excelData.skillFunctionName);
            }
        }
    }

    /// <summary>
    /// Adds the monster's prefab and the prefab of each attack it has. A monster in several waves
    /// adds nothing new after its first pass.
    /// </summary>
    static private void collectMonsterData(MonsterExcelEntity monster, ref HashSet<string> abNames)
    {
        if (!abNames.Contains(monster.prefab))
        {
            abNames.Add(monster.prefab);
        }

        foreach (MonsterAttack monsterAttack in monster.monsterAttackList)
        {
            if (!abNames.Contains(monsterAttack.prefabName))
            {
                abNames.Add(monsterAttack.prefabName);
            }
        }
    }

    /// <summary>
    /// Turns bundle base names into the dictionary the loading scene reads, keyed by each bundle's
    /// registered name. Example: "CSVData" is looked up as "CSVData.unity3d", and if found it
    /// becomes an entry with that bundle's version and CRC.
    /// </summary>
    static private Dictionary<string, UnityAssetBundleInformation> convertNamesToABToLoad(HashSet<string> abNames)
    {
        Dictionary<string, UnityAssetBundleInformation> results = new Dictionary<string, UnityAssetBundleInformation>();
        TotalAssetBundleVersion versionData = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion;
        foreach (string name in abNames)
        {
            UnityAssetBundleInformation info = new UnityAssetBundleInformation();
            // Version and CRC start at 0, but an entry is only added when a version record was
            // found, so both are then overwritten.
            info.Version = 0;
            info.CRC = 0;

            string nameInBundleVersion = name + ".unity3d" ;
            if (versionData.bundleVersions.ContainsKey(nameInBundleVersion))
            {
                SingleBundleVersion singleBundleVersion = versionData.bundleVersions[nameInBundleVersion];
                info.Version = singleBundleVersion.version;
                info.CRC = singleBundleVersion.crcCode;
                // The key is the bundleName from the version record, not the looked-up name.
                // Dictionary.Add needs every matched record to have a distinct bundleName.
                results.Add(singleBundleVersion.bundleName, info);
            }
        }
        return results;
    }
    #endregion

    #region 各關卡前往戰鬥
    public static void goToBattle(NormalFightData normalFightData, string comeFromScene)
    {
        // The fight's id is used as the stage key, so a campaign stage can pick its own loading
        // picture.
        m_curStage = normalFightData.id;

        HashSet<string> abNames = getBaseBattleBundleNames();

        foreach (HeroDBEntity hero in normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData,true))
        {
            collectHeroData(hero,ref abNames);
        }

        // The background bundle comes from the id divided by 100, using integer division and
        // three-digit padding. Example: backgroundId 712 gives 7, which becomes "bg007".
        abNames.Add("bg" + (normalFightData.stageData.backgroundId / 100).ToString("000"));

        foreach (StageWaveExcelEntity stageWaveExcelEntity in normalFightData.stageData.stageWaveList)
        {
            foreach (StageWaveEntry stageWaveEntry in stageWaveExcelEntity.stageWaveData)
            {
                MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
                collectMonsterData(monster,ref abNames);
            }
        }

        // Raid fights also load the monsters of the boss wave, on top of the normal stage waves.
        if (normalFightData.raidBoss != null)
        {
            StageWaveExcelEntity bossWaveExcelEntity = normalFightData.raidBoss.getBossWaveExcelData();
            foreach (StageWaveEntry bossWaveEntry in bossWaveExcelEntity.stageWaveData)
            {
                MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(bossWaveEntry.id);
                collectMonsterData(monster,ref abNames);
            } 
        }
        
        Dictionary<string, UnityAssetBundleInformation> loadingDictionary = convertNamesToABToLoad(abNames);

        DataPass.SetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, normalFightData);
        DataPass.SetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);
        DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());

        // An episodeId of exactly "GuildDungeon" selects GuildDungeon mode. Every other normal
        // fight uses NormalFight mode.
        if (normalFightData.episodeId == "GuildDungeon")
        {
            DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.GuildDungeon);
        }
        else
        {
            //普通過關
            DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.NormalFight);
        }


        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }


    /// <summary>
    /// Arena fights load both the player's team and the enemy defending team, whose heroes are the
    /// keys of arenaDefendTeam. isRealPVP is passed to getHeroList and also chooses between RealPVP
    /// and PVP mode.
    /// </summary>
    public static void goToBattle(ArenaFightData fightData, string comeFromScene, bool isRealPVP = false)
    {
        m_curStage = "Arena";
        HashSet<string> abNames = getBaseBattleBundleNames();

        foreach (HeroDBEntity hero in fightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData,true,isRealPVP))
        {
            collectHeroData(hero,ref abNames);
        }

        foreach (HeroDBEntity hero in fightData.enemyData.arenaDefendTeam.Keys)
        {
            collectHeroData(hero,ref abNames);
        }

        // Arena fights always use the fixed background bundle "bg008".
        if (!abNames.Contains("bg008"))
        {
            abNames.Add("bg008");
        }
        Dictionary<string, UnityAssetBundleInformation> loadingDictionary = convertNamesToABToLoad(abNames);

        DataPass.SetParameter(SceneLoadingSystem.ARENA_FIGHT_DATA, fightData);
        DataPass.SetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);
        DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());
        DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, isRealPVP ? BattleContorller.GameMode.RealPVP : BattleContorller.GameMode.PVP);

        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }

    public static void goToBattle(FarQuestFightData fightData, string comeFromScene)
    {
        m_curStage = "FarQuest";
        HashSet<string> abNames = getBaseBattleBundleNames();

        foreach (HeroDBEntity hero in fightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData,true))
        {
            collectHeroData(hero,ref abNames);
        }


        // Far Quest enemies come from the wave list of the enemy stage data, not from a campaign
        // stage, and the background is the fixed "bg007".
        foreach (FarQuestWaveExcelEntity fqWaveExcelEntity in fightData.enemyData.stageExcelEntity.waveExcelEntityList)
        {
            foreach (StageWaveEntry entry in fqWaveExcelEntity.stageWaveData)
            {
                MonsterExcelEntity monster =  MonsterExcelManager.Instance.GetDataByID(entry.id);
                collectMonsterData(monster,ref abNames);
            }
        }

        if (!abNames.Contains("bg007"))
        {
            abNames.Add("bg007");
        }
        
        Dictionary<string, UnityAssetBundleInformation> loadingDictionary = convertNamesToABToLoad(abNames);

        DataPass.SetParameter(SceneLoadingSystem.FARQUEST_FIGHT_DATA, fightData);
        DataPass.SetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);
        DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());
        DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.FarQuest);

        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }


    public static void goToBattle(SummitPVPFightData fightData, string comeFromScene)
    {
        m_curStage = "SummitPVP";
        HashSet<string> abNames = getBaseBattleBundleNames();

        // Summit PVP keeps a separate hero list for each round, on both sides. Every round's
        // heroes are loaded up front.
        foreach (ListOfHeroDBEntity round in fightData.playerHeroes)
        { 
            foreach (HeroDBEntity hero in round.heroes)
            {
                collectHeroData(hero,ref abNames);
            }
        }

        foreach (ListOfHeroDBEntity round in fightData.enemyHeroes)
        { 
            foreach (HeroDBEntity hero in round.heroes)
            {
                collectHeroData(hero,ref abNames);
            }
        }

        // Uses the same fixed background as the arena.
        if (!abNames.Contains("bg008"))
        {
            abNames.Add("bg008");
        }
        
        Dictionary<string, UnityAssetBundleInformation> loadingDictionary = convertNamesToABToLoad(abNames);

        DataPass.SetParameter(SceneLoadingSystem.SUMMITARENA_FIGHT_DATA, fightData);
        DataPass.SetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);
        DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());
        DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.SummitPVP);

        GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }


    public static void goToBattle(CoopFightData coopFightData, string comeFromScene)
    {
		// Co-op fights take their heroes straight from the fight data rather than from a team
		// lookup. Unlike normal fights, they add no raid boss waves.
		m_curStage = "CoopFight";

		HashSet<string> abNames = getBaseBattleBundleNames();
		
		foreach (HeroDBEntity hero in coopFightData.heroList)
		{
			collectHeroData(hero,ref abNames);
		}

		// Uses the same background rule as normal fights: backgroundId divided by 100, padded to
		// three digits.
		abNames.Add("bg" + (coopFightData.stageData.backgroundId / 100).ToString("000"));
		
		foreach (StageWaveExcelEntity stageWaveExcelEntity in coopFightData.stageData.stageWaveList)
		{
			foreach (StageWaveEntry stageWaveEntry in stageWaveExcelEntity.stageWaveData)
			{
				MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
				collectMonsterData(monster,ref abNames);
			}
		}


		Dictionary<string, UnityAssetBundleInformation> loadingDictionary = convertNamesToABToLoad(abNames);

		DataPass.SetParameter(SceneLoadingSystem.COOP_FIGHT_DATA, coopFightData);
		DataPass.SetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, comeFromScene);
		DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, loadingDictionary);
		DataPass.SetParameter(SceneLoadingSystem.SceneToLoad, SceneName.Real_NormalFight.ToString());
		DataPass.SetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.CoopFight);

		GoogleAnalyticsV4.instance.LogScreen(SceneName.SceneLoading.ToString(), DataManager.Instance.GetDimensionDic());
		Application.LoadLevel(SceneName.SceneLoading.ToString());
        
    }

    /// <summary>
    /// Loads the timeout scene directly. It sets no DataPass parameters, clears no prefabs and logs
    /// no analytics.
    /// </summary>
    public static void goToTimeOutScene()
    {
        Application.LoadLevel(SceneName.TimeOutDisconnect.ToString());
    }
    #endregion

    #region LoadingScene
    /// <summary>
    /// Adds the chosen loading picture bundle to the given set and returns that same set. The
    /// caller's set is changed in place.
    /// </summary>
    static private HashSet<string> setSceneloading(HashSet<string> set)
    {
        // Refreshes m_curLoadingPicture from the current stage before the check below.
        setLoadingPicture();
        if (m_curLoadingPicture != string.Empty)            //隨機顯示Loading畫面
        {
            set.Add(m_curLoadingPicture);
        }
        else                                                //Loading畫面依英雄
        {
            List<HeroExcelEntity> heroList = HeroExcelManager.Instance.getSceneLoadingHero();
            int index = 0;
            if (heroList.Count > 0)
            {
                // A new Random is created on each call to pick a hero index. The chosen hero is
                // stored as "SceneLoadingNext".
                System.Random m_random = new System.Random();
                index = m_random.Next(0, heroList.Count);
                DataPass.SetParameter("SceneLoadingNext", heroList[index]);
            }
            set.Add(heroList[index].sceneLoadingBundleName);
        }
        return set;
    }

    /// <summary>
    /// First tries the picture group of the campaign stage named by m_curStage. If the stage is
    /// empty, unknown or has no row, it falls back to a random picture the player may see. Either
    /// result gets the "UI_AB_" bundle prefix.
    /// </summary>
    static private void setLoadingPicture()
    {
        m_curLoadingPicture = string.Empty;
        //根據關卡顯示Loading畫面
        if (m_curStage != null && m_curStage != string.Empty)
        {
            // Stage keys such as "Arena" or "FarQuest" only give a picture if the stage table has
            // a row with that id. Otherwise this returns null and the random fallback is used.
            CampaignStageExcelEntity csee = CampaignStageExcelManager.Instance.GetDataByID(m_curStage);

            if (csee != null)
            {
                // Both the group's picture choice and the random fallback are passed the player's
                // DB entity, so the choice can depend on player state.
                m_curLoadingPicture = "UI_AB_" + LoadingPictureGroupExcelManager.Instance.getPicture(csee.loadingPictureGroup, DataManager.Instance.GetPlayerData.playerDBEntity);
            }
        }
        
        //顯示當前能顯示的隨機Loading畫面
        if (m_curLoadingPicture == string.Empty)
        {
            // Runs only when no stage-specific picture was set above.
            m_curLoadingPicture = "UI_AB_" + LoadingPictureExcelManager.Instance.getRandomAllPicture(DataManager.Instance.GetPlayerData.playerDBEntity);
        }
    }

    /// <summary>
    /// Returns the picture chosen by the last scene change. It computes one only when none has been
    /// chosen yet, for example before the first transition.
    /// </summary>
    public static string getLoadingPicture()
    {
        if(m_curLoadingPicture == string.Empty)
        {
            setLoadingPicture();
        }
        return m_curLoadingPicture;
    }
    #endregion
}
