/*
 * Lists, joins and creates co-op rooms. Showing the pop-up starts co-op mode and connects to the
 * master server with the player's nickname, leader hero and key; once the lobby is joined,
 * refreshRoomList builds one item per room. Joining first checks the room against the player's
 * level, and only on success hides the pop-up, switches to the room panel with the room's name and
 * asks to join. Creating a room picks a stage for the create pop-up, whose options come back to
 * createRoom.
 */
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The co-op rooms of the room service's lobby: it connects with the player's leader hero, lists the
/// rooms, joins one by its name once the room check lets the player in, or creates one.
/// </summary>
public class UI_CoopRoomListPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_CoopRoomListPopUp m_instance;
    /// <summary>
    /// When Awake has not yet set the cache, the instance is fetched from UI_MainUIManager;
    /// OnDestroy clears it.
    /// </summary>
    public static UI_CoopRoomListPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CoopRoomListPopUp>();
            }
            return m_instance;
        }
    }

    public InputField inputRoomName;
    public GameObject roomGrid;

    public override void Show(bool playAnimation = true)
    {
        base.Show(playAnimation);
        PlayerData player = DataManager.Instance.GetPlayerData;
        CoopDelegateManager.Instance.StartCoopMode();
        // This is set before connecting so the list is built once the lobby is joined; the
        // assignment replaces any earlier handler.
        CoopPhotonManager.Instance.onJoinedLobbyCallback = refreshRoomList;
        CoopPhotonManager.Instance.ConnectToMasterServer(player.playerDBEntity.nickname, player.heroDictionary[player.playerDBEntity.LeaderHeroId], player.playerDBEntity.playerKey);
    }

    /// <summary>
    /// One item per room of the lobby.
    /// </summary>
    public void refreshRoomList()
    {
        // Old items are removed first, so a refresh never leaves duplicates.
        DestroyAllChildGameObject(roomGrid);
        foreach (RoomInfo room in PhotonNetwork.GetRoomList())
        {
            UI_PrefabLoader.Load(PrefabName.CoopRoom_SItem, roomGrid, GetType()).GetComponent<CoopRoom_SItem>().setRoom(room);
        }
    }

    public void onClick_Join()
    {
        join(inputRoomName.text);
    }

    public void join(string roomName)
    {
        GameOPResultCode result = CoopPhotonManager.CheckRoom(roomName, DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level);
        // On a failed check the pop-up stays open and no room is joined.
        if (result.IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(result, 1.5f);
            return;
        }
        Hide(true);
        UI_MainUIManager.Instance.switchPanels(PanelName.CoopRoomPanel, true, null, null, null, null, roomName);
        CoopPhotonManager.Instance.JoinRoom(roomName);
    }

    /// <summary>
    /// A room for the furthest co-op stage the player may enter.
    /// </summary>
    public void onClick_CreateRoom()
    {
        PlayerData player = DataManager.Instance.GetPlayerData;
        // Last follows list order, so the chosen stage is the final entry that allows co-op and
        // passes the chapter-and-stage check; with no such entry, Last throws.
        CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetList.Last(s => s.isAbleToCoop != CampaignCoopType.None
            && new EnterCampaignStageGOP(s.ID, null, false, true, true, true).checkChapterAndStage(player).IsGeneralSuccsess());
        UI_CoopRoomCreatePopup.Instance.Show(stage, createRoom);
    }

    private void createRoom(RoomOptions roomOptions)
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.CoopRoomPanel, true, null, null, null, null, null, roomOptions);
        CoopPhotonManager.Instance.CreateRoom(roomOptions);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
