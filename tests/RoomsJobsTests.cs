using System;
using System.Linq;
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

		/// <summary>Acts for the second player, who connects with the given properties when not connected yet.</summary>
		public void AsGuest(Hashtable properties, Action act)
		{
			PhotonNetwork.Client = m_guest;
			PhotonNetwork.player.NickName = "Guest";
			PhotonNetwork.player.SetCustomProperties(properties);
			if (PhotonNetwork.connected == false)
			{
				PhotonNetwork.ConnectUsingSettings(CoopPhotonManager.Instance.Version + "." + SceneManagerHelper.ActiveSceneBuildIndex);
				PhotonNetwork.Client = m_hall;
				Hall.Until(() => { PhotonNetwork.Client = m_guest; bool ready = PhotonNetwork.connectedAndReady; PhotonNetwork.Client = m_hall; return ready; });
				PhotonNetwork.Client = m_guest;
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
			UI_MainPagePanel.Instance.OnClickRealPVP();
			hall.Frames(10);
			UI_RealPvPPanel panel = UI_RealPvPPanel.Instance;
			Assert.True(panel.m_isShow);
			Assert.Equal("Bronze", panel.nowRealPVPRank.rankName.text);

			// No room waits in the player's rating range: the player's own room is made and waited in.
			panel.btnOnClick_StartFight();
			hall.Until(() => PhotonNetwork.inRoom);
			Assert.True(panel.waitingPopUp.activeSelf);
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
			Assert.Equal(hall.ServerPlayer.playerDBEntity.realPVPLevel, hall.ClientPlayer.playerDBEntity.realPVPLevel);
			Assert.Equal(-2, hall.ClientPlayer.playerDBEntity.lastSeasonRealPVPLevel);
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
			Assert.Equal(GameOPResultCode.CoopRoomNotFound.getDisplayString(), TextAlertSystem.Instance.txtMessage.text);

			list.onClick_CreateRoom();
			hall.Frames(2);
			UI_CoopRoomCreatePopup.Instance.ConfirmButton_OnClick();
			hall.Until(() => PhotonNetwork.inRoom);
			UI_CoopRoomPanel panel = UI_CoopRoomPanel.Instance;
			string code = panel.txtRoomName.text;
			Assert.Equal(PhotonNetwork.room.Name, code);

			PlayerData player = hall.ServerPlayer;
			var properties = new Hashtable { { "HeroData", OperationBase.Serialize(player.heroDictionary.Values.First()) }, { "pk", 2 }, { "o", 99999 } };
			rooms.AsGuest(properties, () => PhotonNetwork.JoinRoom(code));
			hall.Until(() => panel.txtPlayerNames[1].text == "Guest");
			Assert.Equal(hall.ClientPlayer.playerDBEntity.nickname, panel.txtPlayerNames[0].text);
			Assert.Equal(player.playerDBEntity.nickname, panel.txtPlayerNames[0].text);
		}
	}
}
