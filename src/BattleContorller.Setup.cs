/*
 * Builds the battle scene once the controller starts, choosing a setup path from m_gameMode.
 * Offline modes create heroes, background, waves, the gem board and helper controllers inside
 * Start itself. CoopFight and RealPVP hand off to coroutines that first wait for every room player
 * to flag "isInBattle", then create heroes over Photon RPCs and poll until all of them exist.
 * delayInitSkill runs after hero creation in each path, so skill and target pools initialize
 * against units that already exist. Each path ends with ChangeUnitGemRecoverySpeed(0),
 * pause(false) and isInit = true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game;
using Dorvimex.Game.Entity;

public partial class BattleContorller : MonoBehaviour
{
	void Start()
	{
		// The floating chat icon is only touched when its singleton exists; it is marked as
		// outside the main panel and shown for the battle.
		if (FloatingChatIconController.Instance != null)
		{
			FloatingChatIconController.Instance.inMainPanel = false;
			FloatingChatIconController.Instance.SetActive (true);
		}
		// Star records are cleared before any mode-specific setup, so every battle starts from an
		// empty record set.
		BattleStarManager.Instance.clearAllRecords ();
		forceNewCreateEnemyMoveToNone = false;
		if (m_gameMode == GameMode.Test)
		{
			// Started before heroes are created; the coroutine itself waits two frames, so the
			// heroes made below exist by the time skills initialize.
			StartCoroutine (delayInitSkill ());
			//=== player character
			GameObject playerPrefab = GameplayPrefabHandler.getCharacterPrefab (m_tempCharName);
			// Test hero data is built inline instead of being read from HeroDataList, with a fixed
			// normal attack taken from OSkillController.
			BattleUnitData playerData = new BattleUnitData (1, m_tempCharName, 5000, 100, 50, 0.66f, new int[]{1, 2}, new string[]{ OSkillController.Instance.normalAttackPrefabName});
			if (playerPrefab != null)
			{
				createHero (playerPrefab, playerData, 0);
				// The single test hero is switched to manual control, so it does not act on AI.
				m_charaList [0].m_mode = BattleUnitController.AIMode.Manual;
			}

			//=== enemy
			for (int i = 0; i < m_testEnemyCount; i++)
			{
				// An enemy is spawned only when both a prefab slot and a data-table entry exist at
				// index i. Each enemy is placed 3 units further along x, so i = 2 lands at (6, 0,
				// 0). Its move mode is set to NONE, so test enemies stand still.
				if (GameplayPrefabHandler.Instance.m_enemyPrefabs.Length > i && GameplayPrefabHandler.Instance.m_enemyPrefabs [i] != null)
				{
					createEnemy (GameplayPrefabHandler.Instance.m_enemyPrefabs [i].model, EnemyDataList.DataTable.Values.ToList () [i], Vector3.zero + new Vector3 (3 * i, 0, 0), 0);
					m_enemyList [i].m_moveMode = BattleUnitController.ActionMode.NONE;
				}
			}

			if (m_charaList.Count > 0)
			{
				// The camera follows the last unit in m_charaList. Its offset is picked from that
				// unit's in-game position, and any position other than the three listed leaves the
				// offset unchanged.
				m_mainCamera.player = m_charaList.Last ().transform;
				switch (m_charaList.Last ().Unit.Data.ingamePos)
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
				m_mainCamera.TrackPlayer ();
			}
			if (IngameUIController.Instance != null) 
			{
				IngameUIController.Instance.closeAllUI ();
			}

		}
		else if (m_gameMode == GameMode.InfinityTest || m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.GuildDungeon)
		{
			StartCoroutine (delayInitSkill ());
			if(BackgroundManager.Instance != null && normalFightData != null)
			{
				// Uses the stage background when fight data is present and otherwise falls back to
				// the parameterless Init.
				BackgroundManager.Instance.Init(normalFightData.stageData.backgroundId);
			}
			else
			{
				BackgroundManager.Instance.Init();
			}
			playerHeroInitialize ();
			m_isEndGame = false;
			// The end flag and timer are reset before startGameBegin, and m_currentWave must be
			// set before waveInitialize, which reads it.
			m_gameTimeCounter = 0;
			startGameBegin ();
			if (m_gameMode == GameMode.GuildDungeon) 
			{
				// Guild dungeons can resume from a saved wave index; InfinityTest and NormalFight
				// always start at wave 0.
				m_currentWave = DataManager.Instance.fightStartWave;
			}
			else
			{
				m_currentWave = 0;
			}
			waveInitialize ();

			if (ReGemController.Instance != null)
			{
				RG_Ingame_BridgeMaster.instance.init ();
				RG_Ingame_BattleToGemBridge.Instance.initReGemController ();
				// The gem supply factor starts at 1 and adds every hero's GemRecoverySpeed. For
				// example, heroes with 0.1, 0.2 and 0 give 1.3. The chance list keeps one
				// AddGemChance value per hero, in CharaList order.
				float gemSupplyFactor = 1; // base factor
				List<float> randomAddtionalGemChanceList = new List<float> ();
				foreach (BattleUnitController unit in CharaList)
				{ // hero own factor
					gemSupplyFactor += unit.Unit.GemRecoverySpeed;
					randomAddtionalGemChanceList.Add(unit.Unit.getCurrentAttrValue(AttributeType.AddGemChance));
				}
				RG_Ingame_BattleToGemBridge.Instance.SetGemRecoverySpeed (gemSupplyFactor);
				RG_Ingame_BattleToGemBridge.Instance.SetRandomCreateGemChance (randomAddtionalGemChanceList);				
			}
			if (ReGem_AIController.Instance != null)
			{
				ReGem_AIController.Instance.init ();
			}
			//for Friend Ultimate
			if (FriendUltimateController.Instance != null)
			{
				// The friend unit is expected to be the last entry, and it only exists when the
				// list holds more than HEROES_PER_TEAM units; otherwise the friend ultimate is
				// initialized with null.
				if (m_charaList.Count > GameDefinitions.Instance.HEROES_PER_TEAM)
				{
					FriendUltimateController.Instance.init (m_charaList.Last());
				}
				else
				{
					FriendUltimateController.Instance.init(null);
				}
			}

		}
		else if (m_gameMode == GameMode.PVP)
		{
			StartCoroutine (delayInitSkill ());
			if(BackgroundManager.Instance != null)
			{
				BackgroundManager.Instance.Init(801);
			}
			playerHeroInitialize ();
			enemyHeroInitializeForPVP ();
			m_isEndGame = false;
			m_gameTimeCounter = 0;
			startGameBegin ();
			// PVP creates both teams locally and then runs checkStartGame(0) as its own coroutine.
			StartCoroutine (checkStartGame (0));
			RG_Ingame_BattleToGemBridge.Instance.initPVP_ReGemController ();
			// PVP skill automation receives both the ally and the enemy list, so it runs after
			// both teams have been created.
			PVPAutoSkillController.Instance.Initialize (CharaList, m_enemyList);
		}
		else if(m_gameMode == GameMode.FarQuest)
		{
			StartCoroutine (delayInitSkill ());
			if(BackgroundManager.Instance != null)
			{
				BackgroundManager.Instance.Init(702);
			}
			playerHeroInitialize ();
			m_isEndGame = false;
			m_gameTimeCounter = 0;
			startGameBegin ();
			// FarQuest resumes from the wave stored in its fight data rather than from wave 0.
			m_currentWave = farQuestFightData.farQuestStartWave; 
			waveInitialize ();

			if (ReGemController.Instance != null)
			{
				RG_Ingame_BridgeMaster.instance.init ();
				RG_Ingame_BattleToGemBridge.Instance.initReGemController ();
				float gemSupplyFactor = 1; // base factor
				List<float> randomAddtionalGemChanceList = new List<float> ();
				foreach (BattleUnitController unit in CharaList)
				{
					gemSupplyFactor += unit.Unit.GemRecoverySpeed;
					randomAddtionalGemChanceList.Add(unit.Unit.getCurrentAttrValue(AttributeType.AddGemChance));
				}
				RG_Ingame_BattleToGemBridge.Instance.SetGemRecoverySpeed (gemSupplyFactor);
				RG_Ingame_BattleToGemBridge.Instance.SetRandomCreateGemChance (randomAddtionalGemChanceList);
			}
			if (ReGem_AIController.Instance != null)
			{
				ReGem_AIController.Instance.init ();
			}
			if (FriendUltimateController.Instance != null)
			{
				if (m_charaList.Count > GameDefinitions.Instance.HEROES_PER_TEAM)
				{
					FriendUltimateController.Instance.init (m_charaList.Last());
				}
				else
				{
					FriendUltimateController.Instance.init(null);
				}
			}
				
		}
		else if(m_gameMode == GameMode.SummitPVP)
		{
			StartCoroutine (delayInitSkill());
			if(BackgroundManager.Instance != null)
			{
				BackgroundManager.Instance.Init(802);
			}

			// The summit wave controller is initialized and activated before either team is
			// created.
			summitWaveController.Init ();
			summitWaveController.gameObject.SetActive (true);
			playerHeroInitialize ();
			enemyHeroInitializeForPVP ();
			m_isEndGame = false;
			m_gameTimeCounter = 0;
			startGameBegin ();
			StartCoroutine (checkStartGame (0));
			RG_Ingame_BattleToGemBridge.Instance.initPVP_ReGemController ();
			PVPAutoSkillController.Instance.Initialize (CharaList, m_enemyList);

		}
		else if (m_gameMode == GameMode.CoopFight) 
		{
			// Coop and RealPVP setup runs on CoroutineRunner rather than on this component, and
			// both finish their own tail steps.
			CoroutineRunner.Instance.StartCoroutine (CoopInit ());

		}
		else if(m_gameMode == GameMode.RealPVP)
		{
			CoroutineRunner.Instance.StartCoroutine (RealPVPInit ());
		}
		// These two modes are skipped here because their coroutines call the same tail (gem speed,
		// unpause, isInit) only after the network sync has completed.
		if (m_gameMode != GameMode.CoopFight && m_gameMode != GameMode.RealPVP)
		{
			if (NewBattleTutorialController.Instance != null)
			{
				NewBattleTutorialController.Instance.Init ();
			}
			
			ChangeUnitGemRecoverySpeed (0);
			pause (false);
			isInit = true;
		}
	}

	public IEnumerator delayInitSkill()
	{

		// Two frames are yielded before skills initialize, giving the hero-creation calls made in
		// Start time to complete.
		yield return 0;
		yield return 0; //保持 一架設英雄之後才做
		if (m_gameMode == GameMode.CoopFight) 
		{
			// In the networked modes, the OSkillController coroutine is awaited before the target
			// pool initializes. Other modes initialize both synchronously.
			yield return StartCoroutine (OSkillController.Instance.initForCoop());
			TargetObjectPoolController.Instance.init ();
		}
		else if (m_gameMode == GameMode.RealPVP)
		{
			yield return StartCoroutine (OSkillController.Instance.initForRealPVP());
			TargetObjectPoolController.Instance.init ();
		}
		else
		{
			OSkillController.Instance.init ();
			TargetObjectPoolController.Instance.init ();
		}

	}

	void playerHeroInitialize()
	{
		if (m_gameMode == GameMode.InfinityTest) 
		{
			// InfinityTest needs at least six entries in HeroDataList. Entries 0–2 join the active
			// team and entries 3–5 become bench heroes.
			for(int i = 0 ; i < 3 ; ++i )
			{
				createHero (GameplayPrefabHandler.getCharacterPrefab (HeroDataList.List [i].m_name), HeroDataList.List [i], 0);
			}
			for (int i = 3; i < 6; ++i) 
			{
				createBenchHero (GameplayPrefabHandler.getCharacterPrefab (HeroDataList.List [i].m_name), HeroDataList.List [i]);
			}
			allyIconInfoArea.init (CharaList, null, false);
			allyGemEnergy.setUnits (CharaList);
		}
		else if (m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.GuildDungeon) 
		{
			BattleUnitController tempFriendUnit = null;
			// Copies every hero's DB entity and sorts the copy with HeroSequenceSortInverse. Each
			// hero's index in this sorted copy is passed to createHero as its position argument,
			// whereas the test and InfinityTest modes pass 0.
			List<HeroDBEntity> sortedHeroesInTweenPos = new List<HeroDBEntity>(HeroDataList.List.Select(x => x.heroData));
			sortedHeroesInTweenPos.Sort (HeroDBEntity.HeroSequenceSortInverse);
			foreach (BattleUnitData hero in HeroDataList.List) {
				GameObject charPrefab = GameplayPrefabHandler.getCharacterPrefab (hero.m_prefabName);
				// A hero whose prefab cannot be found is skipped silently, so fewer units than the
				// data list holds may be created.
				if (charPrefab != null) {
					BattleUnitController charInGame = createHero (charPrefab, hero, sortedHeroesInTweenPos.IndexOf(hero.heroData));
					if (hero.fightData.isFriendCharater)
						tempFriendUnit = charInGame;
				}
			}
			// The friend unit is added to m_charaList after the loop, which puts it at the end,
			// where Start and CoopInit read it with Last().
			if(tempFriendUnit != null)
				m_charaList.Add (tempFriendUnit);
			allyIconInfoArea.init (CharaList, null, false);
			allyGemEnergy.setUnits (CharaList);
		}
		else if(m_gameMode == GameMode.PVP || m_gameMode == GameMode.SummitPVP)
		{
			List<HeroDBEntity> sortedHeroesInTweenPos = new List<HeroDBEntity>(HeroDataList.List.Select(x => x.heroData));
			sortedHeroesInTweenPos.Sort (HeroDBEntity.HeroSequenceSortInverse);
			foreach (BattleUnitData hero in HeroDataList.List) {
				GameObject charPrefab = GameplayPrefabHandler.getCharacterPrefab (hero.m_prefabName);
				if (charPrefab != null) {
					createHero (charPrefab, hero, sortedHeroesInTweenPos.IndexOf(hero.heroData));
				}
			}
			// PVP swaps the normal ally icon area for the PVP one before filling it.
			allyIconInfoArea.gameObject.SetActive (false);
			pvpAllyIconInfoArea.gameObject.SetActive (true);
			pvpAllyIconInfoArea.init (CharaList, null, false);
			allyGemEnergy.setUnits (CharaList);
		}
		else if(m_gameMode == GameMode.FarQuest)
		{
			List<HeroDBEntity> sortedHeroesInTweenPos = new List<HeroDBEntity>(HeroDataList.List.Select(x => x.heroData));
			sortedHeroesInTweenPos.Sort (HeroDBEntity.HeroSequenceSortInverse);
			foreach (BattleUnitData hero in HeroDataList.List) {
				GameObject charPrefab = GameplayPrefabHandler.getCharacterPrefab (hero.m_prefabName);
				if (charPrefab != null) {
					createHero (charPrefab, hero, sortedHeroesInTweenPos.IndexOf(hero.heroData));
				}
			}
			allyIconInfoArea.init (CharaList, null, false);
			allyGemEnergy.setUnits (CharaList);
		}
		// Passive skills are applied only after all heroes have been created, so a passive can see
		// the full team.
		PassiveHeroSkillController.applyPassive(m_charaList, true, true);
		if (FeverUIController.Instance != null) 
		{
			FeverUIController.Instance.RenewCharacterData ();
		}
	}
	IEnumerator playerHeroInitializeForCoop()
	{
		List<string> playerNameList = new List<string> ();
		PhotonPlayer[] playerArray = PhotonNetwork.playerList;
		// Players are sorted by their integer "o" custom property, so every player must already
		// have it set, or the cast fails.
		List<PhotonPlayer> playerList = playerArray.OrderBy(p => (int)p.CustomProperties["o"]).ToList (); // been sorted
		// When the list is empty, it is filled with one null slot per player. The wait loop below
		// counts non-null slots to tell when each player's hero has arrived.
		if (m_charaList == null || m_charaList.Count == 0)
		{
			m_charaList = new List<BattleUnitController> ();
			for (int i = 0; i < playerList.Count(); i++) 
			{
				m_charaList.Add (null);
			}
		}
		for (int i = 0; i < playerList.Count; i++) 
		{
			playerNameList.Add (playerList [i].NickName);
		}
		// The view id is allocated locally and sent in the RPC along with coopIndex and this
		// hero's index in the sorted team list. AllBufferedViaServer also delivers the RPC to
		// players who join later.
		int viewId = PhotonNetwork.AllocateViewID ();
		List<HeroDBEntity> sortedList = new List<HeroDBEntity> (coopFightData.heroList);
		sortedList.Sort (HeroDBEntity.HeroSequenceSortInverse);
		GetComponent<PhotonView> ().RPC ("createPunHero", 
			PhotonTargets.AllBufferedViaServer, 
			PhotonNetwork.player, coopIndex, viewId, sortedList.IndexOf(coopFightData.heroList[coopIndex]));
		// Polls every 0.1 s until the number of non-null units reaches the player count. For
		// example, with three players and two units, it keeps waiting. If the player count
		// changes, playerList is refreshed so the target follows the room.
		while (playerList.Count > CharaList.Count(c => c != null)) 
		{ // wait until every character is created and it's viewId is stored
			PhotonPlayer[] newPlayerArray = PhotonNetwork.playerList;
			List<PhotonPlayer> newPlayerList = newPlayerArray.OrderBy (p => (int)p.CustomProperties ["o"]).ToList (); // been sorted
			if (playerList == null || playerList.Count != newPlayerList.Count) 
			{
				playerList = newPlayerList;
			}
			yield return new WaitForSeconds (.1f);
		}
		allyIconInfoArea.init (CharaList, playerNameList, true);
		allyGemEnergy.setUnits (CharaList);
		yield return null;
		// Passives are applied only after every player's unit is in place.
		PassiveHeroSkillController.applyPassive(m_charaList, true, false);
		if (FeverUIController.Instance != null) 
		{
			FeverUIController.Instance.RenewCharacterData ();
		}

	}
	IEnumerator playerHeroInitializeForRealPVP()
	{
		// The local team is sorted with the same inverse sequence order. The RPC order argument
		// then runs 0, 1, 2 over that sorted list.
		List<HeroDBEntity> sortedList = new List<HeroDBEntity> (arenaFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, false, true));
		sortedList.Sort (HeroDBEntity.HeroSequenceSortInverse);
		int order = 0;
		m_charaList = new List<BattleUnitController> ();
		foreach (HeroDBEntity hero in sortedList) 
		{
			int viewId = PhotonNetwork.AllocateViewID ();
			// Each hero is serialized to a string so the full entity can be sent through the RPC,
			// buffered for all players.
			string heroString = OperationBase.Serialize<HeroDBEntity>(hero);
			GetComponent<PhotonView> ().RPC ("createRealPVPHero", 
				PhotonTargets.AllBuffered, 
				PhotonNetwork.player, order, viewId, heroString);
			order++;
		}
		// Waits until m_enemyList holds at least three entries and none of them is null, polling
		// every 0.1 s. Only then does the enemy UI get filled.
		while (m_enemyList.Count < 3 || m_enemyList.Count (e => e == null) > 0) { // wait until every character is created and it's viewId is stored
			yield return new WaitForSeconds (.1f);
		}
		allyGemEnergy.setUnits (CharaList);
		realPvpAllyIconInfoArea.init (CharaList, null, false);
		enemyGemEnergy.setUnits (m_enemyList);
		realPvpEnemyIconInfoArea.init (m_enemyList, null, false);
		yield return null;
		PassiveHeroSkillController.applyPassive(m_charaList, true, false);
		// Passives are applied to both teams after both are complete.
		PassiveHeroSkillController.applyPassive(m_enemyList, true, false);
		if (FeverUIController.Instance != null) 
		{
			FeverUIController.Instance.RenewCharacterData ();
		}
	}
	IEnumerator RealPVPInit()
	{
		//=== save my order
		List<PhotonPlayer> playerWithOrder = new List<PhotonPlayer>();
		PhotonPlayer me = PhotonNetwork.player;

		// Setting "isInBattle" on the local player lets the other clients' sync loops see that
		// this client has reached the battle.
		ExitGames.Client.Photon.Hashtable ht = new ExitGames.Client.Photon.Hashtable ();
		ht.Add ("isInBattle", true);
		me.SetCustomProperties (ht);

		//=== sync
		while (true) 
		{
			// The loop exits only when every player in the room has "isInBattle" set to true. It
			// then orders the players by "o" and records the "pk" of every player except the local
			// one in coopPlayerList.
			bool hasAllReady = true;
			PhotonPlayer[] players = CoopPhotonManager.Instance.GetPlayersInRoom ();
			foreach (PhotonPlayer player in players)
			{
				if (!player.CustomProperties.ContainsKey ("isInBattle") || !(bool)player.CustomProperties ["isInBattle"])
				{
					hasAllReady = false;
				}
			}
			if (hasAllReady)
			{
				playerWithOrder = players.OrderBy (p => (int)p.CustomProperties ["o"]).ToList ();
				foreach (PhotonPlayer player in playerWithOrder)
				{
					int playerKey = (int)player.CustomProperties ["pk"];
					if (playerKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
					{
						coopPlayerList.Add (playerKey);
					}
				}
				break;
			}
			yield return new WaitForSeconds (.1f);
		}
		// The local player's position in that order becomes coopIndex, which is -1 if the player
		// is not in the ordered list.
		coopIndex = playerWithOrder.IndexOf (PhotonNetwork.player);
		if(BackgroundManager.Instance != null)
		{
			BackgroundManager.Instance.Init(801);
		}
		// Heroes must exist before delayInitSkill runs, so the two coroutines are awaited in this
		// order.
		yield return StartCoroutine(playerHeroInitializeForRealPVP ());
		yield return StartCoroutine (delayInitSkill ());
		//=== UI
		m_RealPvpObj.SetActive (true);
		m_RealPvpEnemyGame.SetActive (true);
		uiStartingData.gameObject.SetActive (true);
		// Both starting panels are filled from the opponent's data taken from arenaFightData.
		uiStartingData.Init (arenaFightData.enemyData, true);
		uiPVPData.gameObject.SetActive (true);
		uiPVPData.Init (arenaFightData.enemyData, true);

		if (ReGemController.Instance != null)
		{
			RG_Ingame_BridgeMaster.instance.init ();
			RG_Ingame_BattleToGemBridge.Instance.initReGemController ();
			float gemSupplyFactor = 1; // base factor
			List<float> randomAddtionalGemChanceList = new List<float> ();
			foreach (BattleUnitController unit in CharaList)
			{
				gemSupplyFactor += unit.Unit.GemRecoverySpeed;
				randomAddtionalGemChanceList.Add(unit.Unit.getCurrentAttrValue(AttributeType.AddGemChance));
			}
			RG_Ingame_BattleToGemBridge.Instance.SetGemRecoverySpeed (gemSupplyFactor);
			RG_Ingame_BattleToGemBridge.Instance.SetRandomCreateGemChance (randomAddtionalGemChanceList);
		}
		if (CoopEmoteStampUIController.Instance != null)
		{
			CoopEmoteStampUIController.Instance.Init ();
		}
		if (ReGem_AIController.Instance != null)
		{
			ReGem_AIController.Instance.init ();
		}
		enemyGemObj.SetActive (true);
		m_isEndGame = false;
		m_gameTimeCounter = 0;
		startGameBegin ();
		StartCoroutine (checkStartGame (0));
		if (FriendUltimateController.Instance != null)
		{
			FriendUltimateController.Instance.init(null);
		}
		if (FeverUIController.Instance != null) 
		{
			FeverUIController.Instance.RenewCharacterData ();
		}
		if (EnergyBarController.Instance != null) 
		{
			// In RealPVP the energy bar starts half charged, and its increase factor comes from
			// REALPVP_FEVER_INCREASE_FACTOR.
			EnergyBarController.Instance.DirectChargeHalf ();
			EnergyBarController.Instance.increasePara = GameDefinitions.Instance.REALPVP_FEVER_INCREASE_FACTOR;
		}
		ChangeUnitGemRecoverySpeed (0);
		pause (false);
		// isInit is set only after all networked setup has completed.
		isInit = true;
	}
	IEnumerator CoopInit()
	{
		//=== save my order
		List<PhotonPlayer> orderedPlayers = new List<PhotonPlayer>();
		PhotonPlayer localPlayer = PhotonNetwork.player;

		ExitGames.Client.Photon.Hashtable battleFlag = new ExitGames.Client.Photon.Hashtable ();
		battleFlag.Add ("isInBattle", true);
		// Same readiness handshake as RealPVPInit: flag the local player, then wait until every
		// room player has raised the flag.
		localPlayer.SetCustomProperties (battleFlag);

		//=== sync
		while (true) 
		{
			bool everyoneReady = true;
			PhotonPlayer[] roomPlayers = CoopPhotonManager.Instance.GetPlayersInRoom ();
			foreach (PhotonPlayer roomPlayer in roomPlayers)
			{
				if (!roomPlayer.CustomProperties.ContainsKey ("isInBattle") || !(bool)roomPlayer.CustomProperties ["isInBattle"])
				{
					everyoneReady = false;
				}
			}
			if (everyoneReady)
			{
				orderedPlayers = roomPlayers.OrderBy (p => (int)p.CustomProperties ["o"]).ToList ();
				foreach (PhotonPlayer roomPlayer in orderedPlayers)
				{
					int otherKey = (int)roomPlayer.CustomProperties ["pk"];
					if (otherKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
					{
						coopPlayerList.Add (otherKey);
					}
				}
				break;
			}
			yield return new WaitForSeconds (.1f);
		}
		// coopIndex is this client's slot in the "o" ordering and is used when creating its hero
		// over RPC.
		coopIndex = orderedPlayers.IndexOf (PhotonNetwork.player);
		if (BackgroundManager.Instance != null && coopFightData != null)
		{
			BackgroundManager.Instance.Init(coopFightData.stageData.backgroundId);
		}
		else
		{
			BackgroundManager.Instance.Init();
		}
		// Heroes are created and awaited before skills initialize, and both happen before the gem
		// board reads CharaList.
		yield return StartCoroutine (playerHeroInitializeForCoop ());
		yield return StartCoroutine (delayInitSkill ());

		if (ReGemController.Instance != null)
		{
			RG_Ingame_BridgeMaster.instance.init ();
			RG_Ingame_BattleToGemBridge.Instance.initReGemController ();
			float supplyFactor = 1; // base factor
			List<float> extraGemChances = new List<float> ();
			foreach (BattleUnitController member in CharaList)
			{
				supplyFactor += member.Unit.GemRecoverySpeed;
				extraGemChances.Add(member.Unit.getCurrentAttrValue(AttributeType.AddGemChance));
			}
			RG_Ingame_BattleToGemBridge.Instance.SetGemRecoverySpeed (supplyFactor);
			RG_Ingame_BattleToGemBridge.Instance.SetRandomCreateGemChance (extraGemChances);
		}
		if (CoopEmoteStampUIController.Instance != null)
		{
			CoopEmoteStampUIController.Instance.Init ();
		}
		if (ReGem_AIController.Instance != null)
		{
			ReGem_AIController.Instance.init ();
		}
		m_isEndGame = false;
		m_gameTimeCounter = 0;
		startGameBegin ();
		// Coop battles always start from wave 0, and the wave is set before waveInitialize runs.
		m_currentWave = 0;
		waveInitialize ();
		//for Friend Ultimate
		if (FriendUltimateController.Instance != null)
		{
			// As in the offline modes, the friend ultimate gets the last unit only when the list
			// is larger than HEROES_PER_TEAM.
			if (m_charaList.Count > GameDefinitions.Instance.HEROES_PER_TEAM)
			{
				FriendUltimateController.Instance.init (m_charaList.Last());
			}
			else
			{
				FriendUltimateController.Instance.init(null);
			}
		}
		ChangeUnitGemRecoverySpeed (0);
		pause (false);
		isInit = true;
	}
}
