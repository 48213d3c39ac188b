using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

[Collection("Engine")]
public class RoomsTests
{
    public RoomsTests() { Engine.Reset(); }

    /// <summary>One client of the game: its own connection and the object holding its managers.</summary>
    class Side
    {
        public PunClient client = new PunClient();
        public CoopPhotonManager manager;
        public CoopDelegateManager coop;
        public bool inLobby, inRoom;
        public PhotonPlayer joined;
    }

    static Side Client(string name)
    {
        var side = new Side();
        var go = new GameObject(name);
        side.client.Objects.Add(go);
        go.AddComponent<PhotonView>();
        side.manager = go.AddComponent<CoopPhotonManager>();
        side.coop = go.AddComponent<CoopDelegateManager>();
        side.coop.StartCoopMode();
        side.manager.onJoinedLobbyCallback = () => side.inLobby = true;
        side.manager.onJoinedRoomCallback += () => side.inRoom = true;
        side.manager.onOtherJoinedRoomCallback = p => side.joined = p;
        return side;
    }

    static void FramesUntil(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            Engine.RunFrame(1f / 60f);
            Thread.Sleep(5);
        }
    }

    /// <summary>
    /// Two clients in this process (PhotonNetwork.Client switches between them) meet through
    /// CoopPhotonManager: the host makes a coop room, the guest finds it in the lobby's list and
    /// joins, and the guest's coop chat message goes over RPC to the host as well as to itself.
    /// </summary>
    [Fact]
    public void TwoClientsMeetInACoopRoomAndAChatMessageReachesTheOther()
    {
        // The game's params, as the loader fills them from the shipped tables at start; the
        // definitions are read from them anew (an earlier test may have read them before the load).
        GameExcelManagerLoader.initialExcelManager(typeof(ParamExcelEntity), "Assets/GameData/CSVData/");
        typeof(GameDefinitions).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        new GameObject("DontDestroy").AddComponent<DontDestroy>();
        var player = new PlayerData();
        player.playerDBEntity.playerKey = 7;
        player.playerDBEntity.nickname = "Guest";
        new GameObject("DataManager").AddComponent<DataManager>().setPlayerData(player);
        RoomService service = RoomService.Start(0);
        PhotonServerSettings.ServerPort = service.Port;
        Side host = Client("host"), guest = Client("guest");
        try
        {
            PhotonNetwork.Client = host.client;
            host.manager.ConnectToMasterServer("Host", new HeroDBEntity(), 3);
            PhotonNetwork.Client = guest.client;
            guest.manager.ConnectToMasterServer("Guest", new HeroDBEntity(), 7);
            FramesUntil(() => host.inLobby && guest.inLobby);

            PhotonNetwork.Client = host.client;
            var options = new DorvimexRoomOptions();
            options.hostName = "Host";
            host.manager.CreateRoom(options);
            FramesUntil(() => host.inRoom);

            PhotonNetwork.Client = guest.client;
            FramesUntil(() => PhotonNetwork.GetRoomList().Length == 1);
            RoomInfo listed = PhotonNetwork.GetRoomList()[0];
            Assert.Equal("Host", listed.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.HostName.ToString()]);
            guest.manager.JoinRoom(listed.Name);
            FramesUntil(() => guest.inRoom && host.joined != null);
            Assert.Equal(2, guest.manager.GetPlayersInRoom().Length);
            Assert.False(PhotonNetwork.isMasterClient);
            Assert.Equal("Guest", host.joined.NickName);

            int received = 0;
            DataManager.Instance.chatData.recieveChatCallback += e => received++;
            guest.coop.sendCoopChatMessage("hello");
            Assert.Equal(1, received);
            FramesUntil(() => received == 2);
            Assert.Equal(2, received);
        }
        finally
        {
            foreach (Side side in new[] { host, guest })
            {
                PhotonNetwork.Client = side.client;
                PhotonNetwork.Disconnect();
            }
            PhotonNetwork.Client = new PunClient();
            service.Stop();
        }
    }
}
