/*
 * Turns Photon room events for co-op and real-time PVP into a move to the disconnect scene, keeps
 * an on-screen debug log, and relays co-op chat over RPC. StartCoopMode and StartRealPVPMode
 * attach handlers to CoopPhotonManager events; PVP keeps only the disconnect handler. Outside
 * GameHall, the handlers call changeToCoopDisconnectScene. Unless victoryFlag is set, that method
 * stores the reason in DataPass, sets disconnectReasonSet, switches scenes and leaves the room.
 * OnJoinRoom_Callback resets both flags for each new room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;

public class CoopDelegateManager : MonoBehaviour
{
    private const int COOP_DEBUG_LOG_COUNT = 7;

    #region Singleton
    private static CoopDelegateManager m_instance;
    public static CoopDelegateManager Instance
    {
        get { return m_instance; }
    }
    #endregion

    /// <summary>
    /// When true, leaving after a win does not show the disconnect screen. Joining a room resets it
    /// to false.
    /// </summary>
    public bool victoryFlag = false;
    /// <summary>
    /// Debug log lines. Stack enumeration is last-in-first-out, so the rebuilt text lists the
    /// newest line first.
    /// </summary>
    private Stack<string> strStack = new Stack<string>();
    /// <summary>
    /// Set once a disconnect reason has been stored, so OnLeftRoom_Callback does not replace it.
    /// Cleared on joining a room.
    /// </summary>
    private bool disconnectReasonSet = false;

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
    }

    /// <summary>
    /// 設定初始化大廳所需要的 Photon 回調函數
    /// </summary>
    public void StartCoopMode()
    {
        // Removing each handler before adding it keeps it attached once, even if this is called
        // many times. Removing a handler that is not attached does nothing.
        CoopPhotonManager.Instance.onJoinedRoomCallback -= OnJoinRoom_Callback;
        CoopPhotonManager.Instance.onMasterSwitchCallback -= OnMasterSwitch_Callback;
        CoopPhotonManager.Instance.onLeftRoomCallback -= OnLeftRoom_Callback;
        CoopPhotonManager.Instance.onOtherLeftRoomCallback -= OnOtherLeaveRoom_Callback;
        CoopPhotonManager.Instance.onDisconnectedFromPhoton -= OnDisconnectedFromPhoton_Callback;

        CoopPhotonManager.Instance.onJoinedRoomCallback += OnJoinRoom_Callback;
        CoopPhotonManager.Instance.onMasterSwitchCallback += OnMasterSwitch_Callback;
        CoopPhotonManager.Instance.onLeftRoomCallback += OnLeftRoom_Callback;
        CoopPhotonManager.Instance.onOtherLeftRoomCallback += OnOtherLeaveRoom_Callback;
        CoopPhotonManager.Instance.onDisconnectedFromPhoton += OnDisconnectedFromPhoton_Callback;
    }

    public void StartRealPVPMode()
    {
        // PVP mode detaches all five handlers and re-attaches only the disconnect one, so room
        // join, leave and master-switch events no longer reach this class.
        CoopPhotonManager.Instance.onJoinedRoomCallback -= OnJoinRoom_Callback;
        CoopPhotonManager.Instance.onMasterSwitchCallback -= OnMasterSwitch_Callback;
        CoopPhotonManager.Instance.onLeftRoomCallback -= OnLeftRoom_Callback;
        CoopPhotonManager.Instance.onOtherLeftRoomCallback -= OnOtherLeaveRoom_Callback;
        CoopPhotonManager.Instance.onDisconnectedFromPhoton -= OnDisconnectedFromPhoton_Callback;
        CoopPhotonManager.Instance.onDisconnectedFromPhoton += OnDisconnectedFromPhoton_Callback;
    }

    /// <summary>
    /// 加入房間成功時的回調函數
    /// </summary>
    public void OnJoinRoom_Callback()
    {
        // 設定 PhotonView 藉此接收 RPC 的訊息
        GetComponent<PhotonView>().viewID = 666;

        // A new room starts with no victory and no stale disconnect reason, so a later exit
        // records a fresh reason.
        this.setVictoryFlag(false);
        // 將聊天室中屬於大廳相關的訊息清栘
        DataManager.Instance.chatData.ClearMessageByType(ChatMessageType.Coop);
        DataPass.ClearParameter(SceneLoadingSystem.COOP_DISCONNECT_REASON);
        this.disconnectReasonSet = false;
        this.COOP_DEBUG_LOG("OnJoinRoom", true);
    }

    /// <summary>
    /// 其他玩家離開房間時的回調函數
    /// </summary>
    /// <param name="player"></param>
    public void OnOtherLeaveRoom_Callback(PhotonPlayer player)
    {
        bool isHandle = false;

        // Triggers only outside GameHall when the room falls below the co-op minimum. For example,
        // with a minimum of 2, dropping to 1 player sends this client to the disconnect scene.
        if (SceneManager.GetActiveScene().name != SceneName.GameHall.ToString() &&
            PhotonNetwork.room.PlayerCount < GameDefinitions.Instance.MINIMUM_COOP_PLAYER)
        {
            this.changeToCoopDisconnectScene("CoopDis_OtherLeaveRoomNotEnough");
            // This runs even when the victory flag turned the scene change into a no-op, so the
            // client still leaves the room.
            PhotonNetwork.LeaveRoom();
            isHandle = true;
        }

        this.COOP_DEBUG_LOG("OnOtherLeaveRoom", isHandle);
    }

    public void OnMasterSwitch_Callback(PhotonPlayer player)
    {
        bool isHandle = false;

        if (SceneManager.GetActiveScene().name != SceneName.GameHall.ToString())
        {
            this.changeToCoopDisconnectScene("CoopDis_MasterSwitch");
            isHandle = true;
        }

        this.COOP_DEBUG_LOG("OnMasterSwitch", isHandle);
    }

    /// <summary>
    /// 自己離開房間時的回調函數
    /// </summary>
    public void OnLeftRoom_Callback()
    {
        bool isHandle = false;

        // Keeps a reason stored earlier. changeToCoopDisconnectScene itself calls LeaveRoom, and
        // if that ends in this callback, the earlier reason would otherwise be replaced with
        // "CoopDis_YouLeaveRoom".
        if (SceneManager.GetActiveScene().name != SceneName.GameHall.ToString() && !this.disconnectReasonSet)
        {
            this.changeToCoopDisconnectScene("CoopDis_YouLeaveRoom");
            isHandle = true;
        }

        this.COOP_DEBUG_LOG("OnLeftRoom", isHandle);
    }

    /// <summary>
    /// 自己離開Photon時的回調函數
    /// </summary>
    public void OnDisconnectedFromPhoton_Callback()
    {
        bool isHandle = false;

        // Unlike OnLeftRoom_Callback, this does not check disconnectReasonSet, so any earlier
        // reason is replaced.
        if (SceneManager.GetActiveScene().name != SceneName.GameHall.ToString())
        {
            this.changeToCoopDisconnectScene("CoopDis_YouLeaveRoom");
            isHandle = true;
        }

        this.COOP_DEBUG_LOG("OnDisconnectedFromPhoton", isHandle);
    }

    public void changeToCoopDisconnectScene(string reason)
    {
        bool isHandle = false;
        // Every caller passes through here, so a true victoryFlag blocks storing the reason,
        // changing scene and leaving the room.
        if (this.getVictoryFlag() == false) // 戰鬥勝利後離開不需要轉換斷線介面
        {
            DataPass.SetParameter<string>(SceneLoadingSystem.COOP_DISCONNECT_REASON, reason);
            this.disconnectReasonSet = true;
            // Skips loading the disconnect scene again when it is already active, but the reason
            // above is still updated.
            if (SceneManager.GetActiveScene().name != SceneName.CoopDisconnect.ToString())
            {
                ChangeSceneHelper.gotoCoopDisconnectScene(SceneName.GameHall);
            }

            // SceneLoadingSystem may not exist in the current scene, so it is checked before use.
            if (SceneLoadingSystem.Instance != null)
            {
                SceneLoadingSystem.Instance.coopDisconnectFunc();
            }
            PhotonNetwork.LeaveRoom();
            isHandle = true;
        }

        this.COOP_DEBUG_LOG("changeToCoopDisconnectScene", isHandle);
    }

    public void setVictoryFlag(bool isCheck)
    {
        this.COOP_DEBUG_LOG_COLOR("V_FLAG " + isCheck);
        this.victoryFlag = isCheck;
    }

    public bool getVictoryFlag()
    {
        return this.victoryFlag;
    }


    /// <summary>
    /// Names are cut to 15 characters, for example "changeToCoopDisconnectScene" becomes
    /// "changeToCoopDis". Minute and second are appended unpadded, then whether the event was
    /// handled. The whole log text is rebuilt on every call.
    /// </summary>
    public void COOP_DEBUG_LOG(string text, bool isHandle)
    {
        if (text.Length > 15)
        {
            text = text.Substring(0, 15);
        }

        string content = text + " " + DateTime.Now.Minute + ":" + DateTime.Now.Second + " " + isHandle;
        strStack.Push(content);

        string result = string.Empty;
        // ElementAt(0) is the top of the stack, so the loop walks from the newest entry to the
        // oldest.
        for (int i = 0; i < strStack.Count; i++)
        {
            result = result + strStack.ElementAt(i) + "\n";
        }
        DontDestroy.Instance.setText(result);
    }

    public void COOP_DEBUG_LOG_COLOR(string text)
    {
        // Wrapped in rich-text color tags so flag changes stand out. Unlike COOP_DEBUG_LOG, there
        // is no truncation or timestamp.
        string content = "<color=#FF0000>" + text + "</color>";
        strStack.Push(content);

        string result = string.Empty;
        for (int i = 0; i < strStack.Count; i++)
        {
            result = result + strStack.ElementAt(i) + "\n";
        }
        DontDestroy.Instance.setText(result);
    }

    #region Chat
    public void sendCoopChatMessage(string content)
    {
        ChatMessage chatMessage = new ChatMessage();

        chatMessage.chatMessageType = ChatMessageType.Coop;
        chatMessage.senderKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey;
        // The message is sent to the whole room, and the receiver key is left at 0.
        chatMessage.recieverkey = 0;
        chatMessage.messageContent = content;
        chatMessage.targetPlayerData = new PlayerPartialData(DataManager.Instance.GetPlayerData.playerDBEntity);
        chatMessage.messageTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;

        string serializeData = OperationBase.Serialize(chatMessage);
        // PhotonTargets.All includes the sender, so the sender's own chat also arrives through
        // recieveCoopChatMessage.
        this.GetComponent<PhotonView>().RPC("recieveCoopChatMessage", PhotonTargets.All, serializeData);
    }

    /// <summary>
    /// PUN calls this by the method name string used in sendCoopChatMessage, so the two names must
    /// match exactly.
    /// </summary>
    [PunRPC]
    public void recieveCoopChatMessage(string serialChatMessage)
    {
        ChatMessage chatMessage = OperationBase.Deserialize<ChatMessage>(serialChatMessage);
        DataManager.Instance.chatData.onRecieveCoopMessage(chatMessage);
    }
    #endregion
}
