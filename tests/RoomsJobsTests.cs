using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Realtime PvP and co-op rooms from the hall, through the room service stand-in; a second player is a
/// second client of this process (PhotonNetwork.Client switches between them).
/// </summary>
[Collection("Engine")]
public class RoomsJobsTests
{
	/// <summary>The hall, the room service beside it and a second player's client.</summary>
	sealed class Rooms : IDisposable
	{
		public readonly Hall Hall = new Hall();
		readonly RoomService m_service = RoomService.Start(0);
		readonly PunClient m_hall = PhotonNetwork.Client;
		readonly PunClient m_guest = new PunClient();

		public Rooms()
		{
			PhotonServerSettings.ServerPort = m_service.Port;
			m_guest.Objects.Add(new GameObject("guest"));
		}

		/// <summary>
		/// Acts for the second player, who connects when not connected yet, once its client has ended what it
		/// started (its connection, a join: the host may see it in the room before it does), with the given
		/// properties.
		/// </summary>
		public void AsGuest(Hashtable properties, Action act)
		{
			PhotonNetwork.Client = m_guest;
			if (PhotonNetwork.connected == false)
			{
				PhotonNetwork.ConnectUsingSettings(CoopPhotonManager.Instance.Version + "." + SceneManagerHelper.ActiveSceneBuildIndex);
			}
			PhotonNetwork.Client = m_hall;
			Hall.Until(() => { PhotonNetwork.Client = m_guest; bool ready = PhotonNetwork.connectedAndReady; PhotonNetwork.Client = m_hall; return ready; });
			PhotonNetwork.Client = m_guest;
			PhotonNetwork.player.NickName = "Guest";
			if (properties != null)
			{
				PhotonNetwork.player.SetCustomProperties(properties);
			}
			act();
			PhotonNetwork.Client = m_hall;
		}

		public void Dispose()
		{
			foreach (PunClient client in new[] { m_guest, m_hall })
			{
				PhotonNetwork.Client = client;
				PhotonNetwork.Disconnect();
			}
			PhotonNetwork.Client = new PunClient();
			m_service.Stop();
			Hall.Dispose();
		}
	}

	[Fact]
	public void RealtimePvpMatchesTwoPlayersAndLoadsTheFight()
	{
		using (var rooms = new Rooms())
		{
			Hall hall = rooms.Hall;
			// A season ended at the second rank: its bonus comes with the panel and the season's record starts
			// anew, after the player's first entry has started its record.
			hall.ServerPlayer.playerDBEntity.lastSeasonRealPVPLevel = 1;
			hall.ServerPlayer.playerDBEntity.realPVPExp = hall.ClientPlayer.playerDBEntity.realPVPExp = -1;
			int diamonds = hall.ServerPlayer.getItemQuantity(2);
			UI_MainPagePanel.Instance.OnClickRealPVP();
			hall.Until(() => UI_RealPVPSeasonUpdatePopup.Instance.m_isShow);
			UI_RealPvPPanel panel = UI_RealPvPPanel.Instance;
			Assert.True(panel.m_isShow);
			Assert.Equal("Silver", UI_RealPVPSeasonUpdatePopup.Instance.lastRealPVPRank.rankName.text);
			UI_RealPVPSeasonUpdatePopup.Instance.getSeasonBonus();
			Assert.Equal("Bronze", panel.nowRealPVPRank.rankName.text);
			Assert.StartsWith("Season ends in ", panel.seasonTimeText.text);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				Assert.Equal(diamonds + 20, player.getItemQuantity(2));
				Assert.Equal(-2, player.playerDBEntity.lastSeasonRealPVPLevel);
				Assert.Equal(1, player.playerDBEntity.realPVPExp);
			}

			Match(rooms);

			// The connection to the room service ends during the fight: the disconnect scene tells so.
			PhotonNetwork.Disconnect();
			hall.Until(() => UnityEngine.Object.FindObjectsOfType<CoopDisconnectManager>().Length == 1);
			hall.Frames(2);
			CoopDisconnectManager disconnect = UnityEngine.Object.FindObjectsOfType<CoopDisconnectManager>()[0];
			Assert.Equal("You left the room", disconnect.txtReason.text);
			disconnect.onClick_GoToGameHall();
			hall.Until(() => UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done);
		}
	}

	/// <summary>
	/// The player's start of a realtime PvP fight: no room waits in the player's rating range, so the
	/// player's own room is made and waited in; the guest, bringing the player's realtime PvP team, finds it
	/// and is ready, and the fight scene is loaded. Returns the guest's fight data.
	/// </summary>
	static ArenaFightData Match(Rooms rooms)
	{
		Hall hall = rooms.Hall;
		UI_RealPvPPanel panel = UI_RealPvPPanel.Instance;
		panel.btnOnClick_StartFight();
		hall.Until(() => PhotonNetwork.inRoom);
		Assert.True(panel.waitingPopUp.activeSelf);

		HeroTeamDBEntity team;
		hall.ServerPlayer.getHeroTeam(out team, HeroTeamType.RealPVP);
		var guestPlayer = new PlayerDBEntity { playerKey = 2, nickname = "Guest" };
		var fightData = new ArenaFightData { enemyData = new PlayerArenaData(guestPlayer, new HeroTeamDBEntity(), team.getHeroList(hall.ServerPlayer, false, true)) };
		var properties = new Hashtable { { "ArenaFightData", OperationBase.Serialize(fightData) }, { "isReady", false }, { "pk", 2 } };
		rooms.AsGuest(properties, () => PhotonNetwork.JoinRandomRoom(null, 2, MatchmakingMode.RandomMatching, new TypedLobby("PVPLobby", LobbyType.SqlLobby), "C0 >= -100 and C0 <= 100 and C3 = 1"));
		hall.Until(() => PhotonNetwork.playerList.Length == 2);
		rooms.AsGuest(new Hashtable { { "isReady", true } }, () => { });

		hall.Until(() => SceneManager.GetActiveScene().name == SceneName.Real_NormalFight.ToString());

		return fightData;
	}

	[Fact]
	public void ARealtimePvpFightPlaysToItsResultWithTheOpponentsHeroes()
	{
		using (var rooms = new Rooms())
		{
			Hall hall = rooms.Hall;
			UI_MainPagePanel.Instance.OnClickRealPVP();
			hall.Until(() => UI_RealPvPPanel.Instance.m_isShow);
			ArenaFightData guestData = Match(rooms);

			// The guest's fight, as its own BattleContorller does: in the fight, loaded, and its heroes sent
			// through the fight's view to both.
			int battleView = BattleContorller.Instance.GetComponent<PhotonView>().viewID;
			var guestHeroes = new List<PhotonView>();
			rooms.AsGuest(new Hashtable { { "o", TeammateOperationType.Add }, { "isInBattle", true }, { "p", true } }, () =>
			{
				var fight = new GameObject("guestFight");
				PhotonNetwork.Client.Objects.Add(fight);
				PhotonView view = fight.AddComponent<PhotonView>();
				view.viewID = battleView;
				int order = 0;
				foreach (HeroDBEntity hero in guestData.enemyData.arenaDefendTeam.Keys)
				{
					PhotonView heroView = new GameObject("guestHero").AddComponent<PhotonView>();
					PhotonNetwork.Client.Objects.Add(heroView.gameObject);
					heroView.viewID = PhotonNetwork.AllocateViewID();
					guestHeroes.Add(heroView);
					view.RPC("createRealPVPHero", PhotonTargets.AllBuffered, PhotonNetwork.player, order++, heroView.viewID, OperationBase.Serialize(hero));
				}
			});
			hall.Until(() => BattleContorller.Instance.BattleEnemyList.Count == 3 && BattleContorller.Instance.CharaList.Count == 3);

			// The guest links gems, its heroes casting through their views to both as its board's links do; the
			// player links none (a hit on the guest's heroes is the guest's own client's to take). The side that
			// strikes, in its heroes' realtime PvP form, downs the other's heroes and wins.
			for (int i = 0; i < 1000 && BattleContorller.Instance.IsEndGame == false; i++)
			{
				if (i % 4 == 0) rooms.AsGuest(null, () => guestHeroes[i / 4 % 3].RPC("PunPublicCastSkillByType", PhotonTargets.AllBufferedViaServer, (byte)OSkillTriggerType.GemConnection, 1, false, 1, 0));
				Engine.RunFrame(0.25f);
			}
			Assert.Equal(3, BattleContorller.Instance.CharaList.Count(c => c.IsDead));
			hall.Until(() => UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done && UI_RealPVPResultWinPopup.Instance.m_isShow);
			hall.Until(() => UI_RealPVPResultWinPopup.Instance.enemyPlayerData.playerNameText.text == "Guest");
			Assert.Equal(hall.ServerPlayer.playerDBEntity.nickname, UI_RealPVPResultWinPopup.Instance.myPlayerData.playerNameText.text);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				Assert.Equal(1, player.playerDBEntity.realPVPFightCount);
				Assert.Equal(hall.ServerPlayer.playerDBEntity.realPVPExp, player.playerDBEntity.realPVPExp);
				Assert.Equal(hall.ServerPlayer.playerDBEntity.realPVPELO, player.playerDBEntity.realPVPELO);
			}

			// The result's animation ends: the player's rank shows, and a click closes the pop-up.
			UI_RealPVPResultWinPopup result = UI_RealPVPResultWinPopup.Instance;
			hall.Until(() => result.rankArea.activeSelf);
			Assert.Equal(RealPVPRankExcelManager.Instance.getRealPVPRankExcelEntity(hall.ServerPlayer.playerDBEntity.realPVPLevel).getName, result.realPVPRank.rankName.text);
			result.OnBGClick();
			Assert.False(result.m_isShow);
			// The personal record counts the fight's heroes as the player's favourites; the fight record lists it.
			UI_RealPvPPanel.Instance.btnOnClick_PersonalRecord();
			hall.Until(() => hall.ClientPlayer.realPVPRecordList != null);
			Assert.Equal(3, UI_RealPvPPersonalRecordPopUp.Instance.favoriteHerosGrid.transform.childCount);
			UI_RealPvPPanel.Instance.btnOnClick_FightRecord();
			PVPRecordDetail_SItem fought = UI_RealPVPRecordDetailPopup.Instance.itemGrid.GetComponentInChildren<PVPRecordDetail_SItem>();
			Assert.Equal("Guest", fought.rank_defenderSide.txtPlayerName.text);
			Assert.Equal("Loss", fought.rank_attackSide.txtWinLoseText.text);
		}
	}

	[Fact]
	public void ARandomFogOnThePlayersHeroInRealtimePvpFogsHalfTheOpponentsBoard()
	{
		using (var rooms = new Rooms())
		{
			Hall hall = rooms.Hall;
			UI_MainPagePanel.Instance.OnClickRealPVP();
			hall.Until(() => UI_RealPvPPanel.Instance.m_isShow);
			ArenaFightData guestData = Match(rooms);
			// The guest's heroes, as in the fight above; then the boards are set up.
			int battleView = BattleContorller.Instance.GetComponent<PhotonView>().viewID;
			rooms.AsGuest(new Hashtable { { "o", TeammateOperationType.Add }, { "isInBattle", true }, { "p", true } }, () =>
			{
				PhotonView view = new GameObject("guestFight").AddComponent<PhotonView>();
				PhotonNetwork.Client.Objects.Add(view.gameObject);
				view.viewID = battleView;
				int order = 0;
				foreach (HeroDBEntity guestHero in guestData.enemyData.arenaDefendTeam.Keys)
				{
					view.RPC("createRealPVPHero", PhotonTargets.AllBuffered, PhotonNetwork.player, order++, PhotonNetwork.AllocateViewID(), OperationBase.Serialize(guestHero));
				}
			});
			hall.Until(() => ReGemController.Instance.enemyGemController.gemGrid.realGridSlots.Length > 0);
			// A random fog on the player's own hero fogs half of the opponent's board.
			BattleUnitController hero = BattleContorller.Instance.CharaList[0];
			hero.Unit.attachBuff(new BuffBase { duration = new OSkillValue { realValue = 60 }, gemBuffList = { new GemBuff_Fog_Random() } }, hero);
			ReGemGridSlot[,] board = ReGemController.Instance.enemyGemController.gemGrid.realGridSlots;
			Assert.Equal(board.Length / 2, board.Cast<ReGemGridSlot>().Count(s => s.fogMask.gameObject.activeSelf));
		}
	}

	[Fact]
	public void ACoopRoomMadeInTheHallIsJoinedByItsCodeAndAWrongCodeIsNotFound()
	{
		using (var rooms = new Rooms())
		{
			Hall hall = rooms.Hall;
			UI_MainPagePanel.Instance.OnCoopButtonClick();
			hall.Until(() => PhotonNetwork.connectedAndReady);
			UI_CoopRoomListPopUp list = UI_CoopRoomListPopUp.Instance;

			list.inputRoomName.text = "0000000";
			list.onClick_Join();
			Assert.Equal("That co-op room was not found.", TextAlertSystem.Instance.txtMessage.text);

			list.onClick_CreateRoom();
			hall.Frames(2);
			UI_CoopRoomCreatePopup.Instance.ConfirmButton_OnClick();
			hall.Until(() => PhotonNetwork.inRoom);
			UI_CoopRoomPanel panel = UI_CoopRoomPanel.Instance;
			string code = panel.txtRoomName.text;
			Assert.Equal(PhotonNetwork.room.Name, code);

			PlayerData player = hall.ServerPlayer;
			var properties = new Hashtable { { "HeroData", OperationBase.Serialize(player.heroDictionary.Values.First()) }, { "isReady", false }, { "isInBattle", false }, { "pk", 2 }, { "o", 99999 } };
			rooms.AsGuest(properties, () => PhotonNetwork.JoinRoom(code));
			hall.Until(() => panel.txtPlayerNames[1].text == "Guest");
			Assert.Equal(hall.ClientPlayer.playerDBEntity.nickname, panel.txtPlayerNames[0].text);
			Assert.Equal(player.playerDBEntity.nickname, panel.txtPlayerNames[0].text);

			// Once both are ready, the room's stage is entered with the heroes they brought.
			rooms.AsGuest(new Hashtable { { "isReady", true } }, () => { });
			panel.onClick_Ready();
			hall.Until(() => SceneManager.GetActiveScene().name == SceneName.Real_NormalFight.ToString());
			Assert.Equal(hall.ServerPlayer.playerDBEntity.currentEnergy, hall.ClientPlayer.playerDBEntity.currentEnergy);

			// The guest leaves during the fight: the disconnect scene tells that too few players are left.
			rooms.AsGuest(null, () => PhotonNetwork.LeaveRoom());
			hall.Until(() => UnityEngine.Object.FindObjectsOfType<CoopDisconnectManager>().Length == 1);
			hall.Frames(2);
			Assert.Equal("Too few players are left in the room", UnityEngine.Object.FindObjectsOfType<CoopDisconnectManager>()[0].txtReason.text);
		}
	}

	[Fact]
	public void ACoopFightIsWonByBothPlayersLinksAndItsRecordAgreesOnBothCopies()
	{
		using (var rooms = new Rooms())
		{
			Hall hall = rooms.Hall;
			UI_MainPagePanel.Instance.OnCoopButtonClick();
			hall.Until(() => PhotonNetwork.connectedAndReady);
			UI_CoopRoomListPopUp.Instance.onClick_CreateRoom();
			hall.Frames(2);
			UI_CoopRoomCreatePopup.Instance.ConfirmButton_OnClick();
			hall.Until(() => PhotonNetwork.inRoom);
			string code = PhotonNetwork.room.Name;
			string stageId = (string)PhotonNetwork.room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.StageData.ToString()];
			var properties = new Hashtable { { "HeroData", OperationBase.Serialize(hall.ServerPlayer.heroDictionary.Values.First()) }, { "isReady", true }, { "isInBattle", false }, { "pk", 2 }, { "o", 99999 } };
			rooms.AsGuest(properties, () => PhotonNetwork.JoinRoom(code));
			hall.Until(() => UI_CoopRoomPanel.Instance.txtPlayerNames[1].text == "Guest");
			UI_CoopRoomPanel.Instance.onClick_Ready();
			hall.Until(() => SceneManager.GetActiveScene().name == SceneName.Real_NormalFight.ToString());

			// The guest's fight, as its own BattleContorller does: in the fight, its hero sent through the fight's view.
			hall.Until(() => BattleContorller.Instance != null);
			int battleView = BattleContorller.Instance.GetComponent<PhotonView>().viewID;
			rooms.AsGuest(new Hashtable { { "isInBattle", true }, { "p", true } }, () =>
			{
				var fight = new GameObject("guestFight");
				PhotonNetwork.Client.Objects.Add(fight);
				PhotonView view = fight.AddComponent<PhotonView>();
				view.viewID = battleView;
				view.RPC("createPunHero", PhotonTargets.AllBufferedViaServer, PhotonNetwork.player, 1, PhotonNetwork.AllocateViewID(), 1);
			});
			hall.Until(() => BattleContorller.Instance.CharaList.Count(c => c != null) == 2);
			int gemView = ReGemController.Instance.GetComponent<PhotonView>().viewID, host = PhotonNetwork.player.ID;
			PhotonView board = null;
			rooms.AsGuest(null, () =>
			{
				board = new GameObject("guestBoard").AddComponent<PhotonView>();
				PhotonNetwork.Client.Objects.Add(board.gameObject);
				board.viewID = gemView;
			});
			for (int i = 0; i < 20 * 300 && BattleContorller.Instance.EndState == BattleContorller.EndGameState.NONE; i++)
			{
				if (i % 20 == 0 && ReGemController.Instance.isPlayerInteractble) BattleTests.LinkAGem();
				// The guest's turn, as its own board does: a gem selected on every board, the link sent to the room's
				// master, the board passed on to the host.
				ReGemGridSlot slot = ReGemController.Instance.gemGrid.realGridSlots.Cast<ReGemGridSlot>().FirstOrDefault(g => g.finalGem != null && g.finalGem.currentState == RG_GemState.Idle);
				if (i % 20 == 10 && !ReGemController.Instance.isPlayerInteractble && slot != null)
				{
					rooms.AsGuest(null, () =>
					{
						board.RPC("PunSelectOneSlotAndRelated", PhotonTargets.AllBuffered, slot.realIndex_x, slot.realIndex_y);
						PhotonNetwork.room.SetCustomProperties(new Hashtable { { "g", host } });
						board.RPC("destroyGemsInConnectLine_Logic", PhotonTargets.MasterClient, host);
					});
				}
				Engine.RunFrame(0.05f);
			}
			// The wave falls to the two players' links: a won stage, its energy spent, its items and stars given.
			BattleTests.BackToHall(hall);
			hall.Until(() => UI_NewBattleResultWin.Instance.m_isShow);
			CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(stageId);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				// The stored energy filled up to the level's maximum since its time, then the stage took its energy.
				Assert.Equal(player.playerDBEntity.levelData.playerLevelData.maximumEnergy - stage.totalEnergy, (int)player.playerDBEntity.currentEnergy);
				Assert.Equal(hall.ServerPlayer.itemDictionary.Values.Select(i => i.itemId + ":" + i.quantity), player.itemDictionary.Values.Select(i => i.itemId + ":" + i.quantity));
				Assert.Equal(int.Parse(UI_NewBattleResultWin.Instance.txtStar.text), player.starContainer.getData(stageId, player).star);
			}
		}
	}

	[Fact]
	public void ARoomServiceThatNeverAnswersTimesOutToTheSceneThatLogsInAgain()
	{
		var silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			using (var hall = new Hall())
			{
				PhotonServerSettings.ServerPort = ((IPEndPoint)silent.LocalEndpoint).Port;
				UI_MainPagePanel.Instance.OnCoopButtonClick();
				hall.Until(() => UI_LoadingTimeOutPopUp.Instance.m_isShow);
				UI_LoadingTimeOutPopUp.Instance.Confirm_OnClick();
				Assert.Equal(SceneName.TimeOutDisconnect.ToString(), SceneManager.GetActiveScene().name);
				hall.Until(() => UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done);
				Assert.Equal(hall.ServerPlayer.playerDBEntity.nickname, hall.ClientPlayer.playerDBEntity.nickname);
			}
		}
		finally
		{
			silent.Stop();
			PhotonNetwork.Client = new PunClient();
		}
	}
}
