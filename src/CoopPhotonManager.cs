/*
 * Wraps Photon PUN matchmaking for co-op and real-time PVP rooms as a scene singleton. It sets the
 * local player's properties and connects, creates or joins rooms, and passes PUN's message
 * callbacks on to public delegate fields that other code assigns. Loading indicators open under
 * the keys "ConnectToMasterServer" and "JoinRoom" and close in the matching PUN callbacks. For
 * PVP, matchingStep walks a list of ELO margins, so each random-join attempt uses a wider SQL
 * lobby filter. When a random join fails, the player creates a two-player room instead.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;

public class CoopPhotonManager : Photon.MonoBehaviour
{
    #region Callback
    /// <summary>
    /// Each subscriber is a single delegate field that callers assign. Each PUN callback below
    /// invokes its field only when it is non-null, and UnregisterAllCallback resets all of them.
    /// </summary>
    public delegate void CoopPhotonDelegate();
    public delegate void CoopPhotonPlayerDelegate(PhotonPlayer player);
    public CoopPhotonDelegate onJoinedLobbyCallback;
    public CoopPhotonDelegate onJoinedRoomCallback;
    public CoopPhotonDelegate onLeftRoomCallback;
    public CoopPhotonPlayerDelegate onOtherJoinedRoomCallback;
    public CoopPhotonPlayerDelegate onOtherLeftRoomCallback;
    public CoopPhotonPlayerDelegate onMasterSwitchCallback;
    public CoopPhotonDelegate onPlayerPropertiesChange;
    public CoopPhotonDelegate onDisconnectedFromPhoton;
    #endregion
    /// <summary>
    /// Set in Awake, so Instance is null before the component awakes and points to the most
    /// recently awoken copy if several exist.
    /// </summary>
    private static CoopPhotonManager m_instance;
    public static CoopPhotonManager Instance { get { return m_instance; } }

    public byte Version = 1;

    private void Awake()
    {
        m_instance = this;
    }

    private void Start()
    {
        // PhotonNetwork.BackgroundTimeout is the number of seconds PUN keeps the connection alive
        // while the app is in the background.
        PhotonNetwork.BackgroundTimeout = 2;
    }

    #region OnForeground
    public void OnApplicationPause(bool isPause)
    {
    }
    #endregion

    #region Other Functions
    /// <summary>
    /// After this runs, later PUN callbacks reach no subscriber until new delegates are assigned.
    /// </summary>
    public void UnregisterAllCallback()
    {
        onJoinedLobbyCallback = null;
        onJoinedRoomCallback = null;
        onLeftRoomCallback = null;
        onOtherJoinedRoomCallback = null;
        onOtherLeftRoomCallback = null;
        onMasterSwitchCallback = null;
        onPlayerPropertiesChange = null;
        onDisconnectedFromPhoton = null;
    }
    public void Disconnect()
    {
        // Callbacks are cleared before disconnecting, so the OnDisconnectedFromPhoton that follows
        // finds onDisconnectedFromPhoton null and notifies nobody.
        UnregisterAllCallback();
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
    }

    /// <summary>
    /// Properties are set before connecting, so they go with the player into any room joined later.
    /// If already connected, no lobby join happens, so the lobby callback is fired directly after
    /// LateCallback's delay. Otherwise OnJoinedLobby fires it once the connection reaches the
    /// lobby.
    /// </summary>
    public void ConnectToMasterServer(string nickName, HeroDBEntity heroData, int playerKey)
    {
        PhotonNetwork.player.NickName = nickName;
        Hashtable attrs = new Hashtable
        {
            {"HeroData", OperationBase.Serialize(heroData) },
            {"isReady", false },
            {"isInBattle", false },
            {"pk", playerKey },
        };
        PhotonNetwork.player.SetCustomProperties(attrs);
        if (PhotonNetwork.connected)
        {
            this.StartCoroutine(this.LateCallback(this.JoinedLobbyCallback));
        }
        else
        {
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "ConnectToMasterServer");
            // The game version string is Version, a dot and the active scene's build index. For
            // example, Version 1 in scene 3 gives "1.3". PUN only matches clients that use the
            // same string.
            PhotonNetwork.ConnectUsingSettings(Version + "." + SceneManagerHelper.ActiveSceneBuildIndex);
        }
    }

    /// <summary>
    /// matchingStep indexes REALPVP_ELO_RELAX_LIST in JoinRandomRoom and is reset to 0 by the arena
    /// overload of ConnectToMasterServer.
    /// </summary>
    private float matchingTime = 0;
    private int matchingStep = 0;

    /// <summary>
    /// Same flow as the hero overload, but it also restarts the PVP matching sequence and publishes
    /// ArenaFightData instead of HeroData.
    /// </summary>
    public void ConnectToMasterServer(string nickName, ArenaFightData arenaFightData, int playerKey)
    {
        matchingTime = 0;
        matchingStep = 0;
        PhotonNetwork.player.NickName = nickName;
        Hashtable attrs = new Hashtable
        {
            {"ArenaFightData", OperationBase.Serialize(arenaFightData) },
            {"isReady", false },
            {"isInBattle", false },
            {"pk", playerKey },
        };
        PhotonNetwork.player.SetCustomProperties(attrs);
        if (PhotonNetwork.connected)
        {
            this.StartCoroutine(this.LateCallback(this.JoinedLobbyCallback));
        }
        else
        {
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "ConnectToMasterServer");
            PhotonNetwork.ConnectUsingSettings(Version + "." + SceneManagerHelper.ActiveSceneBuildIndex);
        }
    }

    /// <summary>
    /// Waits for the end of two frames before invoking action, so the callback never runs
    /// synchronously inside the call that started it.
    /// </summary>
    System.Collections.IEnumerator LateCallback(System.Action action)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        action();
    }
    #endregion

    #region OnJoinedLobby
    public virtual void OnJoinedLobby()
    {
        ClientLoadingSystem.Instance.endUnitLoading("ConnectToMasterServer");
        // Closes the loading indicator that ConnectToMasterServer opened, then notifies the lobby
        // subscriber after the same two-frame delay.
        this.StartCoroutine(this.LateCallback(this.JoinedLobbyCallback));
    }

    #region coop
    /// <summary>
    /// Decides whether the local player may join the named co-op room, using only the cached lobby
    /// room list. The first room with a matching name decides the result. Checks run in this order:
    /// minimum level, chapter and stage access, at least one hero allowed in the stage, then energy
    /// when the stage needs it for co-op joins. The property keys are the DorvimexRoomOptions enum
    /// names. If no room matches, the result is CoopRoomNotFound.
    /// </summary>
    public static GameOPResultCode CheckRoom(string roomName, int playerLv)
    {
        RoomInfo[] roomInfos = PhotonNetwork.GetRoomList();
        foreach (RoomInfo room in roomInfos)
        {
            if (room.Name == roomName)
            {
                if (playerLv >= (int)room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.PlayerMinLevel.ToString()])
                {
                    var stageid = (string)room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.StageData.ToString()];
                    var stageData = CampaignStageExcelManager.Instance.GetDataByID(stageid);
                    //check stage
                    var op = new EnterCampaignStageGOP(stageData.ID, null, false, true, true, false);
                    var opResult = op.checkChapterAndStage(DataManager.Instance.GetPlayerData);
                    if (!opResult.IsGeneralSuccsess())
                    {
                        return opResult;
                    }
                    else
                    {
                        //check heros
                        if (DataManager.Instance.GetPlayerData.heroDictionary.Values.Any(h => stageData.isAllowToEnter(h.heroExcelEntity)))
                        {
                            //check energy
                            if (stageData.isCoopJoinNeedEnergy)
                            {
                                var op2 = new CheckEnergyGOP();
                                op2.execute(DataManager.Instance.GetPlayerData);

                                // Energy is floored before the comparison. For example, 29.7
                                // against a stage cost of 30 floors to 29 and returns
                                // EnergyIsNotEnough.
                                int currentTimeEnergy = Mathf.FloorToInt(op2.currentTimeEnergy);
                                if (currentTimeEnergy < stageData.totalEnergy)
                                {
                                    return GameOPResultCode.EnergyIsNotEnough;
                                }
                                else
                                {
                                    return GameOPResultCode.Success;
                                }
                            }
                            else
                            {
                                return GameOPResultCode.Success;
                            }
                        }
                        else
                        {
                            return GameOPResultCode.NoHeroCanEnterThisStage;
                        }
                    }
                }
                else
                {
                    return GameOPResultCode.PlayerLevelIsNotEnough;
                }
            }
        }
        return GameOPResultCode.CoopRoomNotFound;
    }
    private void JoinedLobbyCallback()
    {
        if (onJoinedLobbyCallback != null)
        {
            onJoinedLobbyCallback();
        }
    }
    #region RoomControl
    /// <summary>
    /// 建立自己的Room
    /// </summary>
    /// <param name="roomOptions"></param>
    public void CreateRoom(RoomOptions roomOptions)
    {
        // The "JoinRoom" indicator is closed by OnJoinedRoom or OnPhotonJoinRoomFailed.
        ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "JoinRoom");
        PhotonNetwork.CreateRoom(getRoomKey(), roomOptions, null);
    }

    /// <summary>
    /// Each call reads the margin at matchingStep and then advances it, so successive attempts use
    /// successive list entries. matchingStep must still be inside the list when this is called.
    /// </summary>
    public void JoinRandomRoom()
    {
        float relaxELO = GameDefinitions.Instance.REALPVP_ELO_RELAX_LIST[matchingStep];

        float playerELO = DataManager.Instance.GetPlayerData.playerDBEntity.realPVPLevel;

        float min = playerELO - relaxELO;
        float max = playerELO + relaxELO;

        // Builds a Photon SQL lobby filter on RealPVPRoomOptions' lobby keys, where C0 holds the
        // host level and C3 the server id. For example, ELO 1200 with a margin of 50 gives "C0 >=
        // 1150 and C0 <= 1250 and C3 = <serverId>".
        var condition = "C0 >= " + min + " and C0 <= " + max
            + " and C" + (int)RealPVPRoomOptions.RoomPropInLobbyName.ServerId + " = " + DataManager.Instance.GetPlayerData.playerDBEntity.serverId;

        ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "JoinRoom");
        TypedLobby pvpLobby = new TypedLobby("PVPLobby", LobbyType.SqlLobby);
        // Matches only rooms whose maximum player count is 2 in the SQL lobby "PVPLobby". If no
        // room fits, PUN calls OnPhotonRandomJoinFailed.
        PhotonNetwork.JoinRandomRoom(null, 2, MatchmakingMode.RandomMatching, pvpLobby, /*sqlLobbyFilter*/ condition, null);
        matchingStep++;
    }

    /// <summary>
    /// When no room fits the filter, the player hosts a two-player room in the same lobby. It
    /// publishes the player's own level, name, key and server id under C0 to C3, so other players'
    /// filters can find it. The "JoinRoom" indicator opened by JoinRandomRoom stays open until
    /// OnJoinedRoom.
    /// </summary>
    public virtual void OnPhotonRandomJoinFailed()
    {
        TypedLobby pvpLobby = new TypedLobby("PVPLobby", LobbyType.SqlLobby);
        RealPVPRoomOptions roomOptions = new RealPVPRoomOptions(
                    DataManager.Instance.GetPlayerData.playerDBEntity.realPVPLevel,
                    DataManager.Instance.GetPlayerData.playerDBEntity.nickname,
                    DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
                    DataManager.Instance.GetPlayerData.playerDBEntity.serverId);
        roomOptions.MaxPlayers = 2;
        roomOptions.AddCustomRoomProperties("b", false);
        PhotonNetwork.CreateRoom(getRoomKey(), roomOptions, pvpLobby);
    }

    /// <summary>
    /// Leaves the current room only while matchingStep still has list entries left; once they are
    /// used up, it does nothing.
    /// </summary>
    public void RetryEnterRandomRoom()
    {
        if (matchingStep < GameDefinitions.Instance.REALPVP_ELO_RELAX_LIST.Count)
        {
            PhotonNetwork.LeaveRoom();
        }
    }

    static List<int> randomPerm = new List<int>(){
        4,3,6,1,2,0,5
    };

    /// <summary>
    /// Builds a seven-character room name from two random digits followed by the player key plus
    /// 13024 padded to five digits, then reorders the characters by randomPerm. For example, random
    /// 7 and player key 100 give "07" + "13124" = "0713124". Reading positions 4,3,6,1,2,0,5 gives
    /// "1347102". If the padded number has more than five digits, only the first seven characters
    /// are read.
    /// </summary>
    public string getRoomKey()
    {
        var random = UnityEngine.Random.Range(0, 100).ToString("D2");
        var userId = (DataManager.Instance.GetPlayerData.playerDBEntity.playerKey + 13024).ToString("D5");
        var assorted = random + userId;
        string randomStr = string.Empty;
        for (int i = 0; i < randomPerm.Count; i++)
        {
            randomStr += assorted[randomPerm[i]];
        }
        return randomStr;
    }

    public void JoinRoom(string roomName)
    {
        ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "JoinRoom");
        PhotonPlayer localPlayer = PhotonNetwork.player;
        Hashtable attrs = new Hashtable
        {
            {"o", 99999 },
        };
        // SetNextPlayer orders players by "o" in ascending order, so a player joining with 99999
        // sorts after every player holding a smaller value.
        localPlayer.SetCustomProperties(attrs);
        PhotonNetwork.JoinRoom(roomName);
    }

    /// <summary>
    /// 返回大廳並離開房間
    /// </summary>
    public void LeaveRoom()
    {
        // Does nothing unless the client is both connected and in a room. The indicator opened
        // here is closed only by OnJoinedLobby or OnFailedToConnectToPhoton.
        if (PhotonNetwork.connected && PhotonNetwork.inRoom)
        {
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "ConnectToMasterServer");
            PhotonNetwork.LeaveRoom();
        }
    }

    /// <summary>
    /// Unregisters the co-op panel's callbacks, closes the connect indicator, shows the disconnect
    /// cause as an alert and returns the UI to its previous config.
    /// </summary>
    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        UI_CoopRoomPanel.Instance.UnregistCallbacks();
        ClientLoadingSystem.Instance.endUnitLoading("ConnectToMasterServer");
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, cause.ToString());
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }
    /// <summary>
    /// Closes the "JoinRoom" indicator both after joining and after creating, since PUN reports a
    /// newly created room through this callback too.
    /// </summary>
    public void OnJoinedRoom()
    {
        // case 1.Join case, 2.Create Case
        ClientLoadingSystem.Instance.endUnitLoading("JoinRoom");
        if (onJoinedRoomCallback != null)
        {
            onJoinedRoomCallback();
        }
    }

    public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (onOtherJoinedRoomCallback != null)
        {
            onOtherJoinedRoomCallback(newPlayer);
        }
    }

    public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (onOtherLeftRoomCallback != null)
        {
            onOtherLeftRoomCallback(otherPlayer);
        }
    }

    public PhotonPlayer[] GetPlayersInRoom()
    {
        return PhotonNetwork.playerList;
    }

    /// <summary>
    /// Passes the turn on. Players are sorted by their "o" property in ascending order, and the one
    /// after the local player, wrapping round to the first, is written to room property "g". For
    /// example, "o" values 0, 1 and 99999 with the local player last give index (2+1)%3 = 0. Every
    /// player needs an int "o" property, or the cast throws.
    /// </summary>
    public int SetNextPlayer()
    {
        var playerlist = PhotonNetwork.playerList.OrderBy(p => (int)p.CustomProperties["o"]).ToList();
        var nextPlayerID = playerlist[(playerlist.FindIndex(p => p.ID == PhotonNetwork.player.ID) + 1) % playerlist.Count].ID;
        PhotonNetwork.room.SetCustomProperties(new Hashtable() { { "g", nextPlayerID } });
        return nextPlayerID;
    }

    /// <summary>
    /// 當玩家欲加入房間而失敗時會被呼叫
    /// 1. Playroom is Full
    /// 2. Room Close
    /// 3. Can't find Room By RoomName
    /// 4. others
    /// </summary>
    /// <param name="codeAndMsg"></param>
    public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        // Unlike OnPhotonRandomJoinFailed, this gives up: it closes the indicator and sends the UI
        // back with a localised alert.
        ClientLoadingSystem.Instance.endUnitLoading("JoinRoom");
        UI_CoopRoomPanel.Instance.UnregistCallbacks();
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, PanelContentExcelManager.GetContentText("Coop_OnPhotonJoinRoomFailed"));
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }
    #endregion
    #endregion
    #endregion

    #region MasterClient
    /// <summary>
    /// 因為有人離開房間所以換成其他人變成房長
    /// </summary>
    public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        if (onMasterSwitchCallback != null)
        {
            onMasterSwitchCallback(newMasterClient);
        }
    }

    /// <summary>
    /// The changed player and properties are dropped. Subscribers get only a parameterless signal
    /// and must reread whatever they need.
    /// </summary>
    public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        if (onPlayerPropertiesChange != null)
        {
            onPlayerPropertiesChange.Invoke();
        }
    }
    #endregion

    #region Leave Or Passive Disconnect
    public virtual void OnLeftRoom()
    {
        if (onLeftRoomCallback != null)
        {
            onLeftRoomCallback();
        }
    }

    public virtual void OnDisconnectedFromPhoton()
    {
        if (onDisconnectedFromPhoton != null)
        {
            onDisconnectedFromPhoton.Invoke();
        }
    }
    #endregion
}
