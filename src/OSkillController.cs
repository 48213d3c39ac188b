/*
 * Loads the skill and attack-effect prefabs a battle needs into a name-keyed table of FullOSkill
 * components, then casts skills by looking names up in that table. Each prefab comes from the
 * preload cache or, failing that, from a per-name asset bundle. init chooses which units to scan
 * based on the game mode, while co-op and real PVP have their own entry coroutines. Each loading
 * path sets skillDone when it finishes; handleSceneLoading waits on that flag, fills the loading
 * bar, may wait until every Photon player reports ready, then removes the loading screen and
 * unpauses the battle. OFullAttackData bundles a caster with the data for one attack.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using System.Collections;
using UnityEngine;

public class OSkillController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; if several instances exist, the last one to wake is
	/// the one returned.
	/// </summary>
	static OSkillController _instance;
	public static OSkillController Instance { get { return _instance; } }

	/// <summary>
	/// Keyed by skill function name or attack-effect name; every loader below writes here, and the
	/// cast methods read from here.
	/// </summary>
	public Dictionary<string, FullOSkill> skillTable = new Dictionary<string, FullOSkill>();
	public Dictionary<string, FullOSkill> attackEffectTable = new Dictionary<string, FullOSkill>();
	public Transform fxContainer;
	/// <summary>
	/// skillTriggerType, triggerGems and skillNameEnum are copied into an OSkillInput by
	/// startCastSkill.
	/// </summary>
	public OSkillTriggerType skillTriggerType;
	public int triggerGems = 3;
	public SkillNameEnum skillNameEnum;
	public string normalAttackPrefabName = string.Empty;

	/// <summary>
	/// Gate for handleSceneLoading: it stays false until a loading path finishes, and init resets
	/// it first.
	/// </summary>
	private bool skillDone;

	void Awake ()
	{
		_instance = this;
	}

	void OnDestroy ()
	{
		_instance = null;
	}

	/// <summary>
	/// Chooses a loading path by BattleContorller's game mode; the branches are exclusive, and
	/// handleSceneLoading is started afterwards in every mode.
	/// </summary>
	public void init ()
	{
		this.skillDone = false;
		// The test mode and the mode with enum value zero load every SkillNameEnum and
		// AttackEffectEnum entry synchronously, in this one frame.
		if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.InfinityTest
			|| BattleContorller.Instance.m_gameMode == 0) 
		{
			foreach (SkillNameEnum skillName in System.Enum.GetValues(typeof(SkillNameEnum)))
			{
				// For a name such as X, the prefab is 00_X inside bundle X.unity3d, under the path
				// template whose {0} receives the prefab name.
				string prefabName = "00_" + skillName.ToString ();
				string abName = skillName.ToString () + ".unity3d";
				GameObject preloadPrefab = GameplayPrefabHandler.Instance.GetPreloadPrefab (skillName.ToString ());
				FullOSkill fullSkill;
				if (preloadPrefab != null) {
					fullSkill = preloadPrefab.GetComponent<FullOSkill> ();
				} else {
					fullSkill = DorvimexAssetBundleReader.LoadAsset<FullOSkill> (prefabName, "Assets/Media/Ingame/OSkill/" + skillName.ToString () + "/{0}.prefab", abName);
				}
				if (fullSkill != null)
				{
					// Plain Add with no key check, so this path expects the table to hold none of
					// these names yet.
					this.skillTable.Add(skillName.ToString(), fullSkill);
				}
			}

			foreach (AttackEffectEnum attackEffectEnum in System.Enum.GetValues(typeof(AttackEffectEnum)))
			{
				// AddAttackEffect checks for existing keys, so any effect name that matches a
				// skill name added above is skipped.
				this.AddAttackEffect(attackEffectEnum.ToString());
			}
			// Loading above finished synchronously, so the scene-loading coroutine may proceed at
			// once.
			this.skillDone = true;
		}
		else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.NormalFight 
			|| BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.FarQuest
			|| BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.GuildDungeon)
		{
			// Monsters are collected once each; Contains compares entries from
			// MonsterExcelManager, so a monster repeated across waves is loaded once.
			List<HeroDBEntity> heroList = new List<HeroDBEntity>();
			List<MonsterExcelEntity> monsterList = new List<MonsterExcelEntity>();
			if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.NormalFight
				|| BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.GuildDungeon) {
				heroList = BattleContorller.Instance.normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
				foreach (StageWaveExcelEntity stageWave in BattleContorller.Instance.normalFightData.stageData.stageWaveList) {
					foreach (StageWaveEntry stageWaveEntry in stageWave.stageWaveData) {
						MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID (stageWaveEntry.id);
						if (!monsterList.Contains (monster)) {
							monsterList.Add (monster);
						}
					}
				}
				// A raid boss adds the monsters of its boss wave to the same list.
				if(BattleContorller.Instance.normalFightData.raidBoss!=null){
					//BOSS
					StageWaveExcelEntity bossWave=BattleContorller.Instance.normalFightData.raidBoss.getBossWaveExcelData();
					foreach(StageWaveEntry stageWaveEntry in  bossWave.stageWaveData){
						MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID (stageWaveEntry.id);
						if (!monsterList.Contains (monster)) {
							monsterList.Add (monster);
						}
					}
				}
			} else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.FarQuest) {
				heroList = BattleContorller.Instance.farQuestFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
				foreach (FarQuestWaveExcelEntity stageWave in BattleContorller.Instance.farQuestFightData.enemyData.stageExcelEntity.waveExcelEntityList) {
					foreach (StageWaveEntry stageWaveEntry in stageWave.stageWaveData) {
						MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID (stageWaveEntry.id);
						if (!monsterList.Contains (monster)) {
							monsterList.Add (monster);
						}
					}
				}
			}
            // Started without waiting; handleLoadingMonsterSkill loads the hero skills last and
            // then sets skillDone.
            StartCoroutine (this.handleLoadingMonsterSkill(monsterList, heroList));
		}
		else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP) 
		{
			List<HeroDBEntity> allyHeroes = BattleContorller.Instance.arenaFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
			List<HeroDBEntity> enemyHeroes = BattleContorller.Instance.arenaFightData.enemyData.arenaDefendTeam.Keys.ToList();

            StartCoroutine (this.handlePvPLoading(allyHeroes, enemyHeroes));
		}
		else if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP)
		{
			StartCoroutine (this.handleSummitPvPLoading());
		}
		// Runs in every mode; it holds the loading screen until one of the branches above sets
		// skillDone.
		StartCoroutine (this.handleSceneLoading());
	}

	/// <summary>
	/// Co-op entry point: it takes heroes from coopFightData and monsters from the stage waves,
	/// with no raid-boss wave, and the caller waits for the scene-loading step.
	/// </summary>
	public IEnumerator initForCoop()
	{
		List<HeroDBEntity> heroList = new List<HeroDBEntity>();
		List<MonsterExcelEntity> monsterList = new List<MonsterExcelEntity>();

		heroList = BattleContorller.Instance.coopFightData.heroList;
		foreach (StageWaveExcelEntity stageWave in BattleContorller.Instance.coopFightData.stageData.stageWaveList)
		{
			foreach (StageWaveEntry stageWaveEntry in stageWave.stageWaveData)
			{
				MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
				if (!monsterList.Contains(monster))
				{
					monsterList.Add(monster);
				}
			}
		}

		// Not waited on; handleSceneLoading below polls skillDone, which the hero-loading step
		// sets at the end.
		StartCoroutine (handleLoadingMonsterSkill(monsterList, heroList));
		yield return StartCoroutine (handleSceneLoading ());
	}

	/// <summary>
	/// Real-PVP entry point: it loads skills for the heroes behind every ally and enemy battle
	/// unit, waiting for that before scene loading.
	/// </summary>
	public IEnumerator initForRealPVP() {
		List<HeroDBEntity> heroList = new List<HeroDBEntity> ();
		heroList.AddRange (BattleContorller.Instance.CharaList.Select (c => c.Unit.Data.heroData).ToList ());
		heroList.AddRange (BattleContorller.Instance.BattleEnemyList.Select (c => c.Unit.Data.heroData).ToList ());
		yield return StartCoroutine (handleLoadingHeroSkill (heroList));
		yield return StartCoroutine (handleSceneLoading ());
	}

    /// <summary>
    /// Yields one frame before each attack prefab so loading spreads across frames, and adds 0.01
    /// to the loading counter per attack before loading the hero skills.
    /// </summary>
    public IEnumerator handleLoadingMonsterSkill (List<MonsterExcelEntity> monsterList, List<HeroDBEntity> heroList) {
        foreach (MonsterExcelEntity monster in monsterList)
        {
            foreach (var attack in monster.monsterAttackList)
            {
                yield return 0;
                this.AddAttackEffect(attack.prefabName);
                if(SceneLoadingSystem.Instance != null) {
                    SceneLoadingSystem.Instance.addOuterCounter(0.01f);
                }
            }
        }
        
        yield return StartCoroutine(handleLoadingHeroSkill(heroList));
    }

    /// <summary>
    /// Loads each hero's skills in turn and adds 0.01 progress per hero; this is the step that sets
    /// skillDone for the monster, co-op and real-PVP paths.
    /// </summary>
    public IEnumerator handleLoadingHeroSkill (List<HeroDBEntity> heroList) {
        foreach (HeroDBEntity hero in heroList)
        {
            yield return StartCoroutine(this.addAllSkillsOfHero(hero));
            if(SceneLoadingSystem.Instance != null) {
                SceneLoadingSystem.Instance.addOuterCounter(0.01f);
            }
        }
        this.skillDone = true;
    }

    /// <summary>
    /// Summit PVP holds groups of heroes for each side; every hero in every group is loaded, player
    /// side first, with 0.01 progress per hero.
    /// </summary>
    public IEnumerator handleSummitPvPLoading() {
        foreach(var heroList in BattleContorller.Instance.summitPvpFightData.playerHeroes)
        {
            foreach(var hero in heroList.heroes)
            {
                yield return StartCoroutine(this.addAllSkillsOfHero(hero));
                if(SceneLoadingSystem.Instance != null) {
                    SceneLoadingSystem.Instance.addOuterCounter(0.01f);
                }
            }
        }

        foreach(var heroList in BattleContorller.Instance.summitPvpFightData.enemyHeroes)
        {
            foreach(var hero in heroList.heroes)
            {
                yield return StartCoroutine(this.addAllSkillsOfHero(hero));
                if(SceneLoadingSystem.Instance != null) {
                    SceneLoadingSystem.Instance.addOuterCounter(0.01f);
                }
            }
        }

        this.skillDone = true;
    }
    
	/// <summary>
	/// Loads ally heroes, then enemy heroes, one coroutine per hero, and sets skillDone only after
	/// both lists are done.
	/// </summary>
	public IEnumerator handlePvPLoading (List<HeroDBEntity> allyHeroes, List<HeroDBEntity> enemyHeroes) {
		foreach(var hero in allyHeroes)
        {
            yield return StartCoroutine(this.addAllSkillsOfHero(hero));
            if(SceneLoadingSystem.Instance != null) {
                SceneLoadingSystem.Instance.addOuterCounter(0.01f);
            }
        }

		foreach(var hero in enemyHeroes)
        {
            yield return StartCoroutine(this.addAllSkillsOfHero(hero));
            if(SceneLoadingSystem.Instance != null) {
                SceneLoadingSystem.Instance.addOuterCounter(0.01f);
            }
        }

        this.skillDone = true;
    }

	/// <summary>
	/// Finishes loading: it waits for skillDone, tops up the progress bar, optionally syncs with
	/// network players, then reveals the battle UI.
	/// </summary>
	public IEnumerator handleSceneLoading ()
	{
		while (!this.skillDone) {
			yield return null;
		}
		if (SceneLoadingSystem.Instance != null) 
		{
			// Adds 0.01 per frame until the bar's fillAmount reaches 1, so loading that has
			// finished early still animates the bar to full.
			while (SceneLoadingSystem.Instance.imgProgressBar.fillAmount < 1f)
			{
                if(SceneLoadingSystem.Instance != null) {
                    SceneLoadingSystem.Instance.addOuterCounter(0.01f);
                }
				yield return null;
			}

			if (SceneLoadingSystem.Instance != null 
                && SceneLoadingSystem.Instance.gameObject != null)
			{
				// Waits two frames before tearing down the loading screen.
				yield return 0;
                yield return 0;
                
                if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight 
                || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
                {
                    if(PhotonNetwork.connected){
                        // Custom player property p set to true announces that this client has
                        // finished loading.
                        PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "p", true } });
                        while(true){
                            var pls = PhotonNetwork.playerList;
                            bool hasAllReady = true;
                            
                            foreach(var pl in pls){
                                // A player counts as not ready if p is missing or false; the loop
                                // polls every 0.1 seconds and exits only when every listed player
                                // has p set to true.
                                if(!pl.CustomProperties.ContainsKey("p") || !(bool)(pl.CustomProperties["p"])){
                                    hasAllReady = false;
                                }
                            }
                            
                            if(hasAllReady){
                                break;
                            }else{
                                yield return new WaitForSeconds(0.1f);
                            }
                        }
                    }
                }
                
				// Removes the loading screen first, then unpauses and shows the story and main UI
				// by turning on the camera and making both canvas groups opaque.
				SceneLoadingSystem.Instance.destroySceneLoadingObject();
				BattleContorller.Instance.pause(false);
                BattleContorller.Instance.outerPlayerStory();
                BattleContorller.Instance.uiMainCamera.gameObject.SetActive(true);
                BattleContorller.Instance.storyCanvasGroup.alpha = 1f;
                BattleContorller.Instance.uiCanvasGroup.alpha = 1f;
            }
            yield return 0;
		}
		else 
		{
			// With no loading screen, the battle is simply unpaused.
			BattleContorller.Instance.pause(false);
		}
	}

	/// <summary>
	/// Loads the prefab of each active skill of the hero, yielding one frame per skill, passive
	/// ones included; passive skills load nothing.
	/// </summary>
	public IEnumerator addAllSkillsOfHero (HeroDBEntity hero)
	{
		foreach (var skill in hero.getAllSkills(DataManager.Instance.GetPlayerData))
		{
			if (!skill.excelData.isPassive)
			{
				string abName = skill.excelData.skillFunctionName + ".unity3d";
				string skillName = skill.excelData.skillFunctionName;
				string prefabName = "00_" + skillName.ToString ();
				GameObject fullSkillObj = DorvimexAssetBundleReader.LoadAsset<GameObject>(prefabName, "Assets/Media/Ingame/OSkill/" + skillName.ToString () + "/{0}.prefab", abName);
				if (fullSkillObj != null)
				{
					FullOSkill fullSkill = fullSkillObj.GetComponent<FullOSkill>();
					if (fullSkill != null) {
						// The first prefab stored under a name is kept; later loads of the same
						// name are dropped.
						if (!this.skillTable.ContainsKey(skillName)) {
							this.skillTable.Add(skillName, fullSkill);
						}
					}
				}

				// The hero's attack prefabs are requested once per active skill; only the first
				// successful load is stored, because AddAttackEffect checks for the key.
				foreach (var atkPrefab in hero.heroExcelEntity.attackPrefabs)
				{
					this.AddAttackEffect(atkPrefab);
				}
			}
            yield return null;
		}
	}

	public void AddAttackEffect(List<string> suitList)
	{
		foreach (var suit in suitList)
		{
			this.AddAttackEffect(suit);
		}
	}

	/// <summary>
	/// Lookup order is the preload cache, then the NormalAttack bundle path, then the OSkill bundle
	/// path, all using prefab 00_name in bundle name.unity3d. Returns true whenever a GameObject is
	/// found, even one without a FullOSkill component, and false only when every source fails.
	/// </summary>
	public bool AddAttackEffect(string suit)
	{
		string prefabName = "00_" + suit.ToString();

		string abName = suit.ToString() + ".unity3d";
		GameObject fullSkillObj = GameplayPrefabHandler.Instance.GetPreloadPrefab (suit.ToString ());
		if (fullSkillObj == null) {
			fullSkillObj = DorvimexAssetBundleReader.LoadAsset<GameObject> (prefabName, "Assets/Media/Ingame/NormalAttack/" + suit.ToString () + "/{0}.prefab", abName);
		}
		if (fullSkillObj != null) {
			FullOSkill fullSkill = fullSkillObj.GetComponent<FullOSkill>();
			if (fullSkill != null && !this.skillTable.ContainsKey(suit.ToString()))
			{
				this.skillTable.Add(suit.ToString(), fullSkill);
			}
			return true;
		}

		fullSkillObj = DorvimexAssetBundleReader.LoadAsset<GameObject>(prefabName, "Assets/Media/Ingame/OSkill/" + suit.ToString() + "/{0}.prefab", abName);
		if (fullSkillObj != null)
		{
			FullOSkill fullSkill = fullSkillObj.GetComponent<FullOSkill>();
			if (fullSkill != null && !this.skillTable.ContainsKey(suit.ToString()))
			{
				this.skillTable.Add(suit.ToString(), fullSkill);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null when the skill was never loaded; otherwise the stored FullOSkill performs the
	/// cast.
	/// </summary>
	public OSkillBase realCastSkill(BattleUnitController caster, OSkillInput skillInput)
	{
		if (this.skillTable.ContainsKey(skillInput.skillEntity.excelData.skillFunctionName))
		{
			return this.skillTable[skillInput.skillEntity.excelData.skillFunctionName].castSkill(caster, skillInput);
		}
		return null;
	}

	public FullOSkill GetSkillBase (string skillFunctionName){
		if (this.skillTable.ContainsKey (skillFunctionName)) {
			return this.skillTable [skillFunctionName];
		}
		return null;
	}

	/// <summary>
	/// Uses the same lookup and cast as realCastSkill.
	/// </summary>
	public OSkillBase realNormalAttack(BattleUnitController caster, OSkillInput skillInput)
	{
		if (this.skillTable.ContainsKey(skillInput.skillEntity.excelData.skillFunctionName))
		{
			return this.skillTable[skillInput.skillEntity.excelData.skillFunctionName].castSkill(caster, skillInput);
		}
		return null;
	}

	/// <summary>
	/// Checks the incoming skill name, then overwrites that name on the shared excel data with this
	/// component's skillNameEnum and fills in the facing, trigger type and gem count before the
	/// caster casts. It does nothing if the incoming name is not loaded.
	/// </summary>
	public void startCastSkill(BattleUnitController caster, OSkillInput skillInput)
	{
		if (this.skillTable.ContainsKey(skillInput.skillEntity.excelData.skillFunctionName))
		{
			skillInput.skillEntity.excelData.skillFunctionName = this.skillNameEnum.ToString();
			skillInput.isCastingRight = caster.IsFacingRight;
            skillInput.triggerType = this.skillTriggerType;
            skillInput.triggerGems = triggerGems;
			caster.PublicCastSkill(skillInput);
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// A null transform is ignored; any other transform is moved under fxContainer.
	/// </summary>
	public void setAsParent(Transform trans)
	{
		if (trans != null) {
			trans.SetParent(this.fxContainer);
		}
	}

	/// <summary>
	/// Prefers the preload cache when a handler exists; otherwise it loads the named prefab from
	/// the OSkill_Common bundle.
	/// </summary>
	public T getCommonEffectPrefab<T> (string name) where T : OSkillBase {
		GameObject preloadPrefab;
		if (GameplayPrefabHandler.Instance != null)
		{
			preloadPrefab = GameplayPrefabHandler.Instance.GetPreloadPrefab(name);
			if (preloadPrefab != null) {
				return preloadPrefab.GetComponent<T> ();
			}
		}
		var loadedPrefab =  DorvimexAssetBundleReader.LoadAsset<GameObject> (name, "Assets/Media/Ingame/OSkill_Common/{0}.prefab", "OSkill_Common.unity3d");
		return loadedPrefab.GetComponent<T> ();
	}

	/// <summary>
	/// Same lookup as getCommonEffectPrefab, but returns null when the bundle load yields no
	/// object.
	/// </summary>
	public T getCommonBuffEffectPrefab<T> (string name) where T : OSkillBase {
		GameObject preloadPrefab;
		if (GameplayPrefabHandler.Instance != null)
		{
			preloadPrefab = GameplayPrefabHandler.Instance.GetPreloadPrefab(name);
			if (preloadPrefab != null) {
				return preloadPrefab.GetComponent<T> ();
			}
		}
		var loadedPrefab = DorvimexAssetBundleReader.LoadAsset<GameObject> (name, "Assets/Media/Ingame/OSkill_Common/{0}.prefab", "OSkill_Common.unity3d");
		if(loadedPrefab == null)
		{
			return null;
		}
		return loadedPrefab.GetComponent<T> ();
	}

	/// <summary>
	/// Has no OSkillBase constraint and reads from the OSkill_HeadEffect bundle; otherwise it
	/// follows the same cache-then-bundle order.
	/// </summary>
	public T getCommonHeadEffectPrefab<T> (string name) {
		GameObject preloadPrefab;
		if (GameplayPrefabHandler.Instance != null)
		{
			preloadPrefab = GameplayPrefabHandler.Instance.GetPreloadPrefab(name);
			if (preloadPrefab != null) {
				return preloadPrefab.GetComponent<T> ();
			}
		}
		var loadedPrefab = DorvimexAssetBundleReader.LoadAsset<GameObject> (name, "Assets/Media/Ingame/OSkill_HeadEffect/{0}.prefab", "OSkill_HeadEffect.unity3d");

		return loadedPrefab.GetComponent<T> ();
	}
}

/// <summary>
/// Carries one attack's caster, skill data and input together; the derived properties read through
/// caster and skillInput, so caster must be set before attackerLevel is read.
/// </summary>
public class OFullAttackData 
{
	public BattleUnitController caster;
	public OSkillFullData skillAttack = new OSkillFullData ();
	public OSkillInput skillInput = new OSkillInput ();

	public int attackerLevel
	{
		get
		{
			return caster.Unit.Data.unitLevel;
		}
	}

	/// <summary>
	/// Mirrors the fever flag held on skillInput.
	/// </summary>
	public bool isFeverCast
	{
		get
		{
			return skillInput.isFeverCast;
		}
	}
}
