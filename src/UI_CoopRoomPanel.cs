using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using ExitGames.Client.Photon;
using UnityEngine.UI;

/// <summary>
/// The co-op room the player has made or joined: its name (the code others join it by), its stage and
/// its players, followed through CoopPhotonManager's callbacks until the panel hides (leaving the
/// room) or CoopPhotonManager takes it off them when the connection or the join fails. Once every
/// player of the room is ready, each enters the room's stage with the heroes the players brought.
/// </summary>
public class UI_CoopRoomPanel : MultiUIPanelBase
{
    private static UI_CoopRoomPanel m_instance;
    public static UI_CoopRoomPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CoopRoomPanel>();
            }
            return m_instance;
        }
    }

    public Text txtRoomName;
    public Text txtStageName;
    public List<Text> txtPlayerNames = new List<Text>();

    private string m_roomName;
    private RoomOptions m_roomOptions;

    public UIWidgetConfig CreateConfig(string roomName, RoomOptions roomOptions)
    {
        return new UIWidgetConfig(this, roomName, roomOptions);
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        m_roomName = config.GetParamter<string>(0);
        m_roomOptions = config.GetParamter<RoomOptions>(1);
        txtRoomName.text = m_roomName;
        CoopPhotonManager.Instance.onJoinedRoomCallback += OnJoinRoom_Callback;
        CoopPhotonManager.Instance.onOtherJoinedRoomCallback += OnPlayersChange_Callback;
        CoopPhotonManager.Instance.onOtherLeftRoomCallback += OnPlayersChange_Callback;
        CoopPhotonManager.Instance.onPlayerPropertiesChange += OnPlayerPropertiesChange_Callback;
    }

    public override void Hide(bool playAnimation = true)
    {
        if (m_isShow)
        {
            UnregistCallbacks();
            CoopPhotonManager.Instance.LeaveRoom();
        }
        base.Hide(playAnimation);
    }

    private void OnJoinRoom_Callback()
    {
        // The room's maker comes first in the players' order (those who join have 99999) and holds the
        // gem board first (the room's "g", passed on by ReGemController).
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.player.SetCustomProperties(new Hashtable { { "o", 0 } });
            PhotonNetwork.room.SetCustomProperties(new Hashtable { { "g", PhotonNetwork.player.ID } });
        }
        m_roomName = PhotonNetwork.room.Name;
        txtRoomName.text = m_roomName;
        string stageId = (string)PhotonNetwork.room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.StageData.ToString()];
        txtStageName.text = CampaignStageExcelManager.Instance.GetDataByID(stageId).getName;
        OnPlayersChange_Callback(PhotonNetwork.player);
    }

    /// <summary>
    /// One name per player of the room, in the order they came in.
    /// </summary>
    private void OnPlayersChange_Callback(PhotonPlayer player)
    {
        PhotonPlayer[] players = CoopPhotonManager.Instance.GetPlayersInRoom();
        for (int i = 0; i < txtPlayerNames.Count; i++)
        {
            txtPlayerNames[i].text = i < players.Length ? players[i].NickName : string.Empty;
        }
    }

    public void onClick_Ready()
    {
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "isReady", true } });
    }

    private void OnPlayerPropertiesChange_Callback()
    {
        PhotonPlayer[] players = CoopPhotonManager.Instance.GetPlayersInRoom();
        if (players.Length >= GameDefinitions.Instance.MINIMUM_COOP_PLAYER && players.All(p => (bool)p.CustomProperties["isReady"]))
        {
            CoopPhotonManager.Instance.onPlayerPropertiesChange -= OnPlayerPropertiesChange_Callback;
            enterFight(players);
        }
    }

    /// <summary>
    /// The fight holds the players' heroes; the player's own team is the hero it brought.
    /// </summary>
    private void enterFight(PhotonPlayer[] players)
    {
        string stageId = (string)PhotonNetwork.room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.StageData.ToString()];
        List<HeroDBEntity> heroes = players.Select(p => OperationBase.Deserialize<HeroDBEntity>((string)p.CustomProperties["HeroData"])).ToList();
        CoopFightData fightData = new CoopFightData(stageId, heroes, PhotonNetwork.isMasterClient);
        fightData.playerHeroTeam.heroIdListString = DataManager.Instance.GetPlayerData.playerDBEntity.LeaderHeroId.ToString();
        EnterCampaignStage_ClientRequest request = new EnterCampaignStage_ClientRequest(fightData, response =>
        {
            if (response.resultCode.IsGeneralSuccsess())
            {
                UI_MainUIManager.Instance.SwitchToInGameScene(fightData);
            }
        });
        request.DoGOP_SendRequest();
    }

    /// <summary>
    /// The panel no longer follows its room.
    /// </summary>
    public void UnregistCallbacks()
    {
        CoopPhotonManager.Instance.onJoinedRoomCallback -= OnJoinRoom_Callback;
        CoopPhotonManager.Instance.onOtherJoinedRoomCallback -= OnPlayersChange_Callback;
        CoopPhotonManager.Instance.onOtherLeftRoomCallback -= OnPlayersChange_Callback;
        CoopPhotonManager.Instance.onPlayerPropertiesChange -= OnPlayerPropertiesChange_Callback;
        m_roomName = null;
        m_roomOptions = null;
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        UnregistCallbacks();
        m_instance = null;
    }
}
