/*
 * Drives a chat popup that shows one channel or a mix of channels, sends typed messages and reacts
 * to messages arriving from the server. A tab click goes through TabButton_OnClick to
 * handleShowChatData, which clears the grid, sets chatTypeList to the message types for that tab
 * and rebuilds the grid from stored chat data through showAllChatData and addSingleChatToFirst.
 * Server events are queued by onChatCallback and handled one per frame in Update, which strips
 * popup and alert command prefixes, lights red spots and adds the message if its type is in
 * chatTypeList. Sending checks for empty and overlong text, masks forbidden words, then sends a
 * request, while coop messages go through a separate delegate. m_chatType and chatTypeList are the
 * shared state that ties tab display, rebuilds and incoming messages together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.SevenSouls.Utilities.Localization;

/// <summary>
/// Chat popup panel that builds its rows directly in Grid instead of using the base scroll view's
/// item list.
/// </summary>
public class UI_ChatSystemPopUp : UI_RefreshScrollView_PopUpPanel<ChatMessage>, IBlackGroundOnClick
{
    #region Constant values
    /// <summary>
    /// Tab ids passed to ActiveTabButton and kept in targetTabId; the System and Coop tabs use 4
    /// and 5 directly in TabButton_OnClick.
    /// </summary>
    public const int AllTabIndex = 0;
    public const int WorldTabIndex = 1;
    public const int WhisperTabIndex = 2;
    public const int GuildTabIndex = 3;
    #endregion

    #region Public members
    public Button btnGoToGuild;
    public Text errorMessage;
    public GameObject ServerArea;
    public GameObject GuildArea;
    public GameObject WhisperArea;
    public GameObject CoopArea;
    public InputField serverInputField;
    public InputField guildInputField;
    public InputField whisperInputField;
    public InputField coopInputField;
    public GameObject serverFreeObj;
    public GameObject serverCostBbj;
    public Text txtServerChatCost;
    public Image imgServerChatCost;
    public Text txtServerdiamondCost;
    public Sprite systemTag;
    public Sprite worldTag;
    public Sprite whisperTag;
    public Sprite guildTag;
    public GameObject BgMask;
    public InputField targetPlayerName;

    public int ActiveDefaultTabButtonIndex;
    /// <summary>
    /// Tab that joinChatSuccessAction reactivates, so Show returns to the last selected tab and
    /// joinChatRoom resets it to All.
    /// </summary>
    public int targetTabId;
    /// <summary>
    /// Whisper recipient: set by ShowWhisperTab, replaced in SendButton_OnClick when a name is
    /// typed, and cleared by HideAction.
    /// </summary>
    public PlayerPartialData m_targetPlayerData;
    /// <summary>
    /// Filled by Awake, or lazily through Instance when it is read before Awake has run.
    /// </summary>
    private static UI_ChatSystemPopUp m_instance;

    public GameObject whisperRecieveRedPoint;
    public GameObject guildRedPoint;
    public GameObject coopRedPoint;
    #endregion

    #region Private members
    /// <summary>
    /// getTextModifier adds ChatTextResizedModifierBase once for each full block of this many
    /// characters.
    /// </summary>
    public int ChatTextResizedEveryStringLength = 20;
    public float ChatTextResizedModifierBase = 0.1f;
    public float SendMessageFullLength = 670f;
    public float SendMessageTruncateLength = 470f;

    /// <summary>
    /// Starts as None, so the first handleShowChatData call with any other type rebuilds the grid.
    /// </summary>
    private ChatMessageType m_chatType = ChatMessageType.None;
    /// <summary>
    /// Message types that the current tab displays; showAllChatData reads from them and Update uses
    /// them to decide whether a live message is rendered.
    /// </summary>
    private List<ChatMessageType> chatTypeList = new List<ChatMessageType>();
    private Dictionary<int,ChatSystem_PopUpPanel_SItem> chatButtonTable = new Dictionary<int, ChatSystem_PopUpPanel_SItem>();

    /// <summary>
    /// Live messages waiting for Update, which takes one per frame; cleared after a tab rebuild so
    /// messages queued before the switch are not processed.
    /// </summary>
    private Queue<ChatMessage> newMessageQueue = new Queue<ChatMessage>();

    private ChatMessage oldMessage;
    #endregion

    #region Property
    /// <summary>
    /// Returns the cached panel, and otherwise asks UI_MainUIManager for it and caches the result.
    /// </summary>
    public static UI_ChatSystemPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChatSystemPopUp>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Hides all four input areas first, then turns on only the area the chosen tab needs; an
    /// unknown typeName leaves them all hidden and changes nothing else.
    /// </summary>
    public override void TabButton_OnClick(string typeName)
    {
        ServerArea.SetActive(false);
        GuildArea.SetActive(false);
        WhisperArea.SetActive(false);
        CoopArea.SetActive(false);

        switch (typeName)
        {
            case "All":
                #region Show All tab
                targetTabId = AllTabIndex;
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(false);
                handleShowChatData(ChatMessageType.All);
                #endregion
                break;

            case "World":
                #region Show World tab
                targetTabId = WorldTabIndex;
                ServerArea.SetActive(true);
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(false);
                handleShowChatData(ChatMessageType.ServerWide);
                #endregion
                break;

            case "Whisper":
                #region Show Whisper tab
                targetTabId = WhisperTabIndex;
                WhisperArea.SetActive(true);
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(true);
                handleShowChatData(ChatMessageType.WhisperSend);
                whisperRecieveRedPoint.SetActive(false);
                #endregion
                break;

            case "Guild":
                #region Show Guild tab
                targetTabId = GuildTabIndex;

                // Without a guild, the tab switches to None, which empties the grid and
                // chatTypeList. The error text is set after handleShowChatData because
                // showAllChatData would otherwise overwrite it with Chat_NoMessage.
                if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
                {
                    GuildArea.SetActive(false);
                    btnGoToGuild.gameObject.SetActive(true);
                    handleShowChatData(ChatMessageType.None);
                    errorMessage.text = PanelContentExcelManager.GetContentText("Chat_NoGuild");
                }
                else
                {
                    GuildArea.SetActive(true);
                    btnGoToGuild.gameObject.SetActive(false);
                    targetPlayerName.gameObject.SetActive(false);
                    handleShowChatData(ChatMessageType.Guild);
                    guildRedPoint.SetActive(false);
                }
                #endregion
                break;

            case "System":
                #region Show System tab
                targetTabId = 4;
                CoopArea.SetActive(false);
                btnGoToGuild.gameObject.SetActive(false);
                targetPlayerName.gameObject.SetActive(false);
                handleShowChatData(ChatMessageType.SystemAnnouncement);
                #endregion
                break;
            case "Coop":
                #region Show Coop tab
                // The coop tab opens only while Photon is connected and in a room; otherwise an
                // alert shows, targetTabId is left unchanged and the input areas stay hidden from
                // above.
                if (PhotonNetwork.connectedAndReady && PhotonNetwork.inRoom)
                {
                    targetTabId = 5;
                    CoopArea.SetActive(true);
                    btnGoToGuild.gameObject.SetActive(false);
                    targetPlayerName.gameObject.SetActive(false);
                    handleShowChatData(ChatMessageType.Coop);
                    coopRedPoint.SetActive(false);
                }
                else
                {
                    TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, PanelContentExcelManager.GetContentText("Chat_NotInCoop"), 1.5f);
                }
                #endregion
                break;
        }
    }
    #endregion

    #region Private method

    /// <summary>
    /// Creates one row at the top of the grid, using the announcement prefab for system
    /// announcements and the general prefab for every other type. It translates the content, sets
    /// the tag sprite, name and portrait, and trims the grid to the maximum size.
    /// </summary>
    protected void addSingleChatToFirst(ChatMessage chatMessage)
    {
        GameObject itemObject = null;
        if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
        {
            itemObject = UI_PrefabLoader.Load(PrefabName.ChatSystem_PopUpPanel_SItem, Grid, this.GetType());
        }
        else
        {
            itemObject = UI_PrefabLoader.Load(PrefabName.ChatSystem_PopUpPanelGeneral_SItem, Grid, this.GetType());
        }

        ChatSystem_PopUpPanel_SItem item = itemObject.GetComponent<ChatSystem_PopUpPanel_SItem>();

        // Translated text is written back into the message before it is handed to the row, so the
        // row shows localized content.
        string str = getTranslateString(chatMessage.messageContent);
        chatMessage.messageContent = str;
        item.chatMessage = chatMessage;

        if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
        {
            item.chatType.sprite = systemTag;
            item.playerName.text = PanelContentExcelManager.GetContentText("Chat_Announce");
        }
        else if (chatMessage.chatMessageType == ChatMessageType.ServerWide)
        {
            item.chatType.sprite = worldTag;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.WhisperRecieve)
        {
            item.chatType.sprite = whisperTag;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.WhisperSend)
        {
            // Sent whispers show the recipient's name; the non-breaking spaces keep "To :" joined
            // to the name.
            item.playerName.text = "To\u00A0:\u00A0" + chatMessage.targetPlayerData.nickName;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.Guild)
        {
            item.chatType.sprite = guildTag;

            if (FloatingChatIconController.Instance != null)
            {
                FloatingChatIconController.Instance.SetRedSpotActive(false);
            }
        }
        else if (chatMessage.chatMessageType == ChatMessageType.Coop)
        {
            item.chatType.sprite = systemTag;
            item.playerName.text = chatMessage.targetPlayerData.nickName;
        }

        // The type label is looked up by the enum name, so every ChatMessageType needs an entry
        // with the same key in the content table.
        item.chatTypeText.text = PanelContentExcelManager.GetContentText(chatMessage.chatMessageType.ToString());

        // Update portrait
        if (item.PlayerIcon != null)
        {
            // For a sent whisper, targetPlayerData is the recipient, so the sender's own icon is
            // loaded instead.
            if (chatMessage.chatMessageType == ChatMessageType.WhisperSend)
            {
                item.PlayerIcon.sprite = ImageLoader.LoadPlayerIcon(DataManager.Instance.GetPlayerData.playerDBEntity.picName);
            }
            else
            {
                item.PlayerIcon.sprite = ImageLoader.LoadPlayerIcon(chatMessage.targetPlayerData.picName);
            }
        }

        // Set hierarchy
        item.transform.SetAsFirstSibling();

        item.onClickCallback = onClick_ChatMessageItem;

        errorMessage.text = string.Empty;

        // The new row is the first sibling, so the last child is the oldest. With a maximum of 50,
        // adding the 51st row removes that one. Only one row is removed per call.
        if (Grid.transform.childCount > GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM)
        {
            Transform deleteTransform = Grid.transform.GetChild(Grid.transform.childCount - 1);
            UI_PrefabLoader.DestroyGameObject(deleteTransform.gameObject);
        }

        setGridSize();
    }

    /// <summary>
    /// Clicking another player's message searches for them by nickname and opens their profile;
    /// clicking your own message does nothing.
    /// </summary>
    private void onClick_ChatMessageItem(ChatSystem_PopUpPanel_SItem msgItem)
    {
        if(msgItem.chatMessage.targetPlayerData.playerKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
        {
            SearchPlayerClientRequest request = new SearchPlayerClientRequest(null, msgItem.chatMessage.targetPlayerData.nickName, clickSearchCallback);
            request.doGopSendRequest();
        }
    }

    /// <summary>
    /// On success it opens the friend detail popup with the returned player, hero and arena data,
    /// and otherwise shows the result code as an alert.
    /// </summary>
    public void clickSearchCallback(SearchPlayerResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            UI_FriendDetailPopUp.Instance.Show(response.player, AddFriendState.Other, response.hero,null, response.arenaData, response.hyperArenaData);
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
    }

    /// <summary>
    /// Gathers stored messages for every type in chatTypeList, sorts them by time from oldest to
    /// newest, and inserts each at the top. For times 1, 2 and 3, the grid ends up ordered 3, 2, 1,
    /// with the newest first.
    /// </summary>
    public void showAllChatData()
    {
        // step 1 get messages
        List<ChatMessage> messages = new List<ChatMessage>();
        foreach (var chatType in chatTypeList)
        {
            Queue<ChatMessage> messageQueue = DataManager.Instance.chatData.getMessageByType(chatType);
            messages.AddRange(messageQueue);
        }

        // step 2 show
        if (messages.Count > 0)
        {
            messages.Sort((ChatMessage x, ChatMessage y) => {
                return x.messageTime.CompareTo(y.messageTime);
            });
            

            foreach (var message in messages)
            {
                // Called without isShowPopUp, so history only has its command prefixes stripped
                // and never reopens popups or alerts.
                UpdateChatMessgaeForPopUp(message);
                addSingleChatToFirst(message);
            }
            errorMessage.text = string.Empty;
        }
        else
        {
            errorMessage.text = PanelContentExcelManager.GetContentText("Chat_NoMessage");
        }
    }

    /// <summary>
    /// Rebuilds only when the message type changes, so clicking the tab that is already active
    /// keeps the current rows and scroll position.
    /// </summary>
    private void handleShowChatData(ChatMessageType chatMessageType)
    {
        // Still have to clear the old messages if ChatType is changed
        if (m_chatType != chatMessageType)
        {
            // Destroy all the old message
            List<Transform> deleteList = new List<Transform>();
            // Children are collected first and destroyed afterwards, so removals cannot disturb
            // the loop over childCount.
            for (int i = 0; i < Grid.transform.childCount; i++)
            {
                deleteList.Add(Grid.transform.GetChild(i));
            }
            foreach (Transform child in deleteList)
            {
                UI_PrefabLoader.DestroyGameObject(child.gameObject);
            }

            chatButtonTable.Clear();

            m_chatType = chatMessageType;
            if (m_chatType == ChatMessageType.All)
            {
                chatTypeList = new List<ChatMessageType>()
                {
                    ChatMessageType.ServerWide,
                    ChatMessageType.SystemAnnouncement,
                    ChatMessageType.WhisperSend,
                    ChatMessageType.WhisperRecieve,
                };
                // The All tab includes guild messages only when the player has a guild, and coop
                // messages only while in a Photon room.
                if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
                {
                    errorMessage.text = PanelContentExcelManager.GetContentText("Chat_NoGuild");
                }
                else
                {
                    chatTypeList.Add(ChatMessageType.Guild);
                }
                if (PhotonNetwork.connectedAndReady && PhotonNetwork.inRoom)
                {
                    chatTypeList.Add(ChatMessageType.Coop);
                }
            }
            else if (m_chatType == ChatMessageType.Guild)
            {
                chatTypeList = new List<ChatMessageType> { ChatMessageType.Guild };
            }
            else if (m_chatType == ChatMessageType.ServerWide)
            {
                chatTypeList = new List<ChatMessageType> { ChatMessageType.ServerWide };
            }
            else if (m_chatType == ChatMessageType.WhisperSend)
            {
                // The whisper tab shows both sent and received whispers.
                chatTypeList = new List<ChatMessageType> {
                    ChatMessageType.WhisperSend,
                    ChatMessageType.WhisperRecieve,
                };
            }
            else if (m_chatType == ChatMessageType.SystemAnnouncement)
            {
                chatTypeList = new List<ChatMessageType> { ChatMessageType.SystemAnnouncement };
            }
            else if (m_chatType == ChatMessageType.Coop)
            {
                chatTypeList = new List<ChatMessageType> { ChatMessageType.Coop };
            }
            else
            {
                chatTypeList = new List<ChatMessageType>();
            }

            showAllChatData();
            // After the rebuild, the scroll is stopped and the grid is moved back to the top so
            // the newest message is visible.
            MultiUIPanelBase.StopScrollView(MainScrollView.GetComponent<ScrollRect>());
            Grid.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            newMessageQueue.Clear();

            showServerWideCost();
        }
    }

    /// <summary>
    /// Refuses to whisper the player themselves; otherwise it stores the target and fills in the
    /// name field before switching to the whisper tab.
    /// </summary>
    public void ShowWhisperTab(PlayerPartialData playerData)
    {
        if (playerData.playerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.YouCannotWhisperYourself, 1.5f);
            return;
        }
        m_targetPlayerData = playerData;
        targetPlayerName.text = playerData.nickName;
        ActiveTabButton(WhisperTabIndex);
    }

    /// <summary>
    /// Sizes the grid to hold its rows, counting no more than the chat maximum. For example, a cell
    /// height of 100, spacing of 10 and 12 rows give a height of 1320.
    /// </summary>
    private void setGridSize()
    {
        int childCount = Grid.transform.childCount;
        childCount = childCount > GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM ?
            GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM : childCount;
        GridLayoutGroup GridGroup = Grid.GetComponent<GridLayoutGroup>();
        RectTransform GridRectTransform = Grid.GetComponent<RectTransform>();

        float width, height;
        width = GridGroup.cellSize.x;
        height = GridGroup.cellSize.y + GridGroup.spacing.y;
        GridRectTransform.sizeDelta = new Vector2(width, height * childCount);
    }

    /// <summary>
    /// Null or empty text gives 1. For 45 characters with a block of 20 and a base of 0.1, step is
    /// 2 and the result is 1.2.
    /// </summary>
    private float getTextModifier(string text)
    {
        if (text == null || text == string.Empty)
        {
            return 1;
        }
        int step = text.Length / ChatTextResizedEveryStringLength;
        float textModifier = ChatTextResizedModifierBase * step + 1;
        return textModifier;
    }

    /// <summary>
    /// Resets to the All tab and sends the join request, flagged as a test in Debugging mode; when
    /// the join succeeds, that tab is activated.
    /// </summary>
    public void joinChatRoom()
    {
        targetTabId = AllTabIndex;
        #region Join chat room request for all chat room
        JoinChatRoom_ClientRequest joinChatRoom = new JoinChatRoom_ClientRequest(joinChatSuccessAction);

        bool isTest = false;
        if(UI_MainUIManager.Instance.Mode == UI_Mode.Debugging)
        {
            isTest = true;
        }

        joinChatRoom.SendRequest(isTest);
        #endregion
    }

    private void joinChatSuccessAction()
    {
        ActiveTabButton(targetTabId);
    }

    private void leaveChatRoom()
    {
        #region Leave chat room request for all chat room
        LeaveChatRoom_ClientRequest leaveChatRoom = new LeaveChatRoom_ClientRequest();
        leaveChatRoom.SendRequest();
        #endregion
    }
    #endregion

    #region Callback & SubButton event handle
    /// <summary>
    /// Subscribes onChatCallback to incoming chat only while m_isInitialized is false.
    /// </summary>
    public override void Initialize()
    {
        if (!m_isInitialized)
        {
            base.Initialize();
            DataManager.Instance.chatData.recieveChatCallback += onChatCallback;
        }
    }

    /// <summary>
    /// Reopens the last tab through joinChatSuccessAction, shows the background mask and hides the
    /// floating chat icon.
    /// </summary>
    public override void Show(bool playAnimation =false)
    {
        base.Show(playAnimation);
        joinChatSuccessAction();
        BgMask.SetActive(true);
        FloatingChatIconController.Instance.ShowIcon(false);
    }

    /// <summary>
    /// Each time the panel opens, it clears every input field and turns off the floating icon's red
    /// spot.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        clearInputMessageText();
        FloatingChatIconController.Instance.SetRedSpotActive(false);
    }

    private void TrunOffRedSpot()
    {
        whisperRecieveRedPoint.SetActive(false);
        guildRedPoint.SetActive(false);
        coopRedPoint.SetActive(false);
    }

    /// <summary>
    /// After hiding, the panel is moved to the first sibling and the shared black background is
    /// updated.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();

        MultiUIPopUpPanel.ShowPopUpAsFirstSibling(transform);
        MultiUIPopUpPanel.UpdateBlackBackground();
    }

    private void clearInputMessageText()
    {
        serverInputField.text = string.Empty;
        guildInputField.text = string.Empty;
        whisperInputField.text = string.Empty;
        coopInputField.text = string.Empty;
    }

    /// <summary>
    /// Reads the message and receiver for the current tab. On the whisper tab, a typed name sends
    /// with receiverKey -1 and a new PlayerPartialData that holds only the nickname; otherwise the
    /// stored target's key is used. Tabs not handled here leave the message empty.
    /// </summary>
    public void SendButton_OnClick()
    {
        bool isSuccess = true;
        int receiverKey = 0;
        string message = string.Empty;
        switch (m_chatType)
        {
            case ChatMessageType.WhisperSend:
                if(targetPlayerName.text != string.Empty)
                {
                    receiverKey = -1;
                    message = whisperInputField.text;
                    m_targetPlayerData = new PlayerPartialData();
                    m_targetPlayerData.nickName = targetPlayerName.text;
                }
                else
                {
                    if (m_targetPlayerData != null)
                    {
                        receiverKey = m_targetPlayerData.playerKey;
                    }
                    message = whisperInputField.text;
                }
                break;
            case ChatMessageType.Guild:
                // With no guild, the message stays empty, so the blank check below also raises
                // NoChatMessage and the send branch is never reached.
                if (DataManager.Instance.GetPlayerData.guildContainer.guildData == null)
                {
                    TextAlertSystem.Instance.Show(GameOPResultCode.YouAreNotInGuild, 1.5f);
                    isSuccess = false;
                }
                else
                {
                    receiverKey = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildKey;
                    message = guildInputField.text;
                }
                break;
            case ChatMessageType.ServerWide:
                receiverKey = DataManager.Instance.GetPlayerData.playerDBEntity.serverId;
                message = serverInputField.text;
                break;
        }

        // Checks run in this order: blank after trimming, then more than 34 characters counted on
        // the untrimmed text, then isSuccess.
        if (message.Trim() == string.Empty)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.NoChatMessage, 1.5f);
        }
        else if (message.Length > 34)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.SendMessageTooLong, 1.5f);
        }
        else if (isSuccess)
        {
            // Forbidden words are masked before the message is built, so the masked text is what
            // gets sent.
            message = translateForbidden(message);

            ChatMessage msg = new ChatMessage()
            {
                chatMessageType = m_chatType,
                senderKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
                recieverkey = receiverKey,
                messageContent = message,
                targetPlayerData = m_targetPlayerData,
                messageTime = DataManager.Instance.GetPlayerData.synchronizedNowTime
            };

            SendChatMessage_ClientRequest request = new SendChatMessage_ClientRequest(msg, chatRequestCallback);
            request.SendRequest();

            // All input fields are cleared as soon as the request is sent, before the response
            // arrives.
            clearInputMessageText();
        }
    }

    /// <summary>
    /// Applies the same blank, length and masking rules as SendButton_OnClick, then sends through
    /// CoopDelegateManager instead of a chat request.
    /// </summary>
    public void SendButtonCoop_OnClick()
    {
        string message = coopInputField.text;
        if (message.Trim() == string.Empty)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.NoChatMessage, 1.5f);
        }
        else if (message.Length > 34)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.SendMessageTooLong, 1.5f);
        }
        else
        {
            message = translateForbidden(message);
            CoopDelegateManager.Instance.sendCoopChatMessage(message);
        }
    }

    /// <summary>
    /// Reads the static response of the last send. Whether or not the send succeeded, it refreshes
    /// the resources panel and the server-wide cost label.
    /// </summary>
    private void chatRequestCallback()
    {
        if (!SendChatMessage_ClientRequest.response.result.IsGeneralSuccsess())
        {
            TextAlertSystem.Instance.Show(SendChatMessage_ClientRequest.response.result, 1.5f);
        }

        if(UI_MainUIManager.Instance != null)
        {
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }
        showServerWideCost();
    }

    /// <summary>
    /// Below the free quota, the label shows the remaining count over the quota. For example, with
    /// a quota of 3 and 1 chat used, it formats ChatServer_Free with 2, then adds "/" and the
    /// quota. Otherwise it shows the diamond cost.
    /// </summary>
    public void showServerWideCost()
    {
        int serverWideChatTimes = DataManager.Instance.GetPlayerData.playerDBEntity.serverWideChatTimes;

        if (serverWideChatTimes < GameDefinitions.Instance.FREE_SERVER_WIDE_CHAT_COUNT)
        {
            int remainingTimes = GameDefinitions.Instance.FREE_SERVER_WIDE_CHAT_COUNT - serverWideChatTimes;
            string formatString = string.Format(PanelContentExcelManager.GetContentText("ChatServer_Free"), remainingTimes.ToString());
            // The number after "/" comes from the parameter table's string value, not from
            // GameDefinitions.
            txtServerChatCost.text = formatString + "/" + DataWithIDManager<ParamExcelEntity, string>.Instance.GetDataByID("FREE_SERVER_WIDE_CHAT_COUNT").paramValue;
        }
        else
        {
            txtServerdiamondCost.text = GameDefinitions.Instance.SERVER_WIDE_CHAT_DIAMOND_COST.ToString();
        }
    }
    #endregion

    /// <summary>
    /// The background mask is turned off before the base hide runs.
    /// </summary>
    public override void Hide(bool playAnimation = true)
    {
        BgMask.SetActive(false);
        base.Hide(playAnimation);
    }

    /// <summary>
    /// Clearing the whisper target means the next whisper needs a new target; the floating icon is
    /// shown again.
    /// </summary>
    public void HideAction()
    {
        m_targetPlayerData = null;
        FloatingChatIconController.Instance.ShowIcon(true);
        this.Hide();
    }

    public void BlackBackground_OnClick()
    {
        HideAction();
    }

    #region Receiving events from server
    /// <summary>
    /// Only queues the message; Update does all the display work.
    /// </summary>
    private void onChatCallback(SendChatMessageEvent theEvent)
    {
        newMessageQueue.Enqueue(theEvent.chatMessage);
    }
    #endregion

    #region Unity methods
    void Awake()
    {
        m_instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        // The panel starts hidden.
        Hide(true);
    }

    // Update is called once per frame
    private void Update()
    {
        // Handles at most one queued message per frame, so a burst of 5 messages takes 5 frames to
        // appear.
        if (newMessageQueue.Count > 0)
        {
            ChatMessage newMessage = newMessageQueue.Dequeue();
            // Live messages pass true, so a command prefix can open a popup or alert once.
            UpdateChatMessgaeForPopUp(newMessage, true);
            // Show chat message box at first
            if (newMessage.chatMessageType != ChatMessageType.ServerWide && newMessage.chatMessageType != ChatMessageType.SystemAnnouncement)
            {
                // Every type except world and system announcements shows in the floating message
                // box.
                FloatingChatIconController.Instance.SetMessageBox(true, newMessage);

                if ((newMessage.chatMessageType == ChatMessageType.Guild || newMessage.chatMessageType == ChatMessageType.WhisperRecieve || newMessage.chatMessageType == ChatMessageType.Coop))
                {
                    if (FloatingChatIconController.Instance != null)
                    {
                        FloatingChatIconController.Instance.SetRedSpotActive(true);
                    }
                    // Tab red points light only when the current m_chatType differs. On the
                    // whisper tab, m_chatType is WhisperSend, so a received whisper still lights
                    // the whisper red point.
                    if(m_chatType != newMessage.chatMessageType)
                    {
                        if ((newMessage.chatMessageType == ChatMessageType.Guild))
                        {
                            guildRedPoint.SetActive(true);
                        }
                        if ((newMessage.chatMessageType == ChatMessageType.WhisperRecieve))
                        {
                            whisperRecieveRedPoint.SetActive(true);
                        }
                        if (newMessage.chatMessageType == ChatMessageType.Coop)
                        {
                            coopRedPoint.SetActive(true);
                        }
                    }
                }
            }
            // If the message belongs to the shown channels, render the content
            if (chatTypeList.Contains(newMessage.chatMessageType))
            {
                // Rendered only when the current tab's type list contains this message type.
                addSingleChatToFirst(newMessage);
            }

            // While the floating icon reports the main panel, the main page's chat box is
            // refreshed as well.
            if (FloatingChatIconController.Instance.inMainPanel)
            {
                UI_MainPagePanel.Instance.RefalshChatBox();
            }
        }
    }
    #endregion

    #region List handle
    //===============================
    //===| List SItem Event Handle |=
    //===============================
    private void UpdateChatMessgaeForPopUp(ChatMessage message, bool isShowPopUp = false)
    {
        // Command messages are split on MAIL_SPECIAL_SPLIT_MARK. The first segment is the command
        // header, and the remaining segments are joined with "##" to become the new content. The
        // header's second '&'-separated token chooses which popup or alert type to show.
        if (message.messageContent.StartsWith("##ShowPopUp"))
        {
            string msg = message.messageContent;
            string[] splitWords = msg.Split(new string[] { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK }, System.StringSplitOptions.RemoveEmptyEntries);
            // With only one segment, contentWords is empty and the content becomes an empty
            // string.
            string[] contentWords = new string[splitWords.Length - 1];
            for (int i = 1; i < splitWords.Length; i++)
            {
                contentWords[i - 1] = splitWords[i];
            }
            message.messageContent = string.Join("##", contentWords);
            if (isShowPopUp)
            {
                string[] sub = splitWords[0].Split('&');
                // A header without '&' returns here, but the content has already been stripped.
                if (sub.Length < 2)
                {
                    return;
                }
                switch (sub[1])
                {
                    case "UI_RaidBossAlertPopUp":
                        // The raid boss popup is skipped while it is already showing.
                        if (!UI_RaidBossAlertPopUp.Instance.m_isShow)
                        {
                            UI_RaidBossAlertPopUp.Instance.Show(getTranslateString(message.messageContent));
                        }
                        break;
                    case "UI_CoopAlertPopUp":
                        // Coop alerts appear only for other players' messages, and only when this
                        // player is not already in a Photon room.
                        if(message.senderKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
                        {
                            if(!PhotonNetwork.inRoom)
                            {
                                TextAlertSystem.Instance.Show(TextAlertMessageType.Coop, getTranslateString(message.messageContent), 5f);
                            }
                        }
                        break;
                }
            }
        }
        else if (message.messageContent.StartsWith("##ShowTextAlert"))
        {
            string msg = message.messageContent;
            string[] splitWords = msg.Split(new string[] { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] contentWords = new string[splitWords.Length - 1];
            for (int i = 1; i < splitWords.Length; i++)
            {
                contentWords[i - 1] = splitWords[i];
            }
            message.messageContent = string.Join("##", contentWords);
            if (isShowPopUp)
            {
                string[] sub = splitWords[0].Split('&');
                if (sub.Length < 2)
                {
                    return;
                }
                TextAlertMessageType textAlertMessageType;
                try
                {
                    // A header token that is not a TextAlertMessageType name makes the method
                    // return without showing an alert.
                    textAlertMessageType = (TextAlertMessageType)System.Enum.Parse(typeof(TextAlertMessageType), sub[1]);
                }
                catch (System.ArgumentException)
                {
                    return;
                }
                catch (System.OverflowException)
                {
                    return;
                }
                TextAlertSystem.Instance.Show(textAlertMessageType, getTranslateString(message.messageContent), 5f);
            }
        }
    }

    /// <summary>
    /// Rows handle their own clicks through onClickCallback, so this base hook has nothing to do.
    /// </summary>
    public override void Item_OnClick(int index, GameObject item)
    {
    }

    protected override void setScrollViewItemData()
    {
    }

    /// <summary>
    /// Rows are built directly by addSingleChatToFirst, so the base list is always empty.
    /// </summary>
    protected override List<ChatMessage> getItemDataList()
    {
        return new List<ChatMessage>();
    }

    /// <summary>
    /// Closes the panel like HideAction does, but keeps m_targetPlayerData.
    /// </summary>
    public void onClickCloseChat()
    {
        FloatingChatIconController.Instance.ShowIcon(true);
        Hide();
    }

    /// <summary>
    /// Text without the split mark is returned unchanged. Otherwise, the first segment is a key in
    /// CategoryBoardcastText and the other segments become format arguments. A segment such as
    /// "Hero&amp;H1" is localized with "Hero" as the category and "H1" as the key. For segments K,
    /// "Hero&amp;H1" and "5", the result is the localized K formatted with the localized H1 and
    /// "5".
    /// </summary>
    public string getTranslateString(string str)
    {
        if (str.Contains(GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK))
        {
            string[] pList = { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK };
            string[] splitWords = str.Split(pList, System.StringSplitOptions.RemoveEmptyEntries);

            if (splitWords.Length > 0)
            {
                string text = Localizer.GetLocalization("CategoryBoardcastText", splitWords[0].ToString(), true);
                if (splitWords.Length > 1)
                {
                    string[] words = new string[splitWords.Length - 1];
                    for (int i = 1; i < splitWords.Length; i++)
                    {
                        if (splitWords[i].Contains('&'))
                        {
                            string[] subWords = splitWords[i].Split('&');
                            // Only the first two '&'-separated parts are used; any further parts
                            // are ignored.
                            splitWords[i] = Localizer.GetLocalization(subWords[0].ToString(), subWords[1], true);
                        }
                        words[i - 1] = splitWords[i];
                    }
                    // The localized template must not use more placeholders than there are
                    // arguments, or string.Format throws a FormatException.
                    text = string.Format(text, words);
                }
                return text;
            }
            else
            {
                return str;
            }
        }
        return str;
    }

    /// <summary>
    /// Each forbidden entry's ID is used as a case-insensitive regular expression and replaced with
    /// "**". Entries run in list order, so later patterns see the earlier replacements.
    /// </summary>
    public string translateForbidden(string str)
    {
        List<ForbiddenWordExcelEntity> forbiddenList = ForbiddenWordExcelManager.Instance.GetList;

        for (int i = 0; i < forbiddenList.Count; i++)
        {
            str = System.Text.RegularExpressions.Regex.Replace(str, forbiddenList[i].ID, "**", System.Text.RegularExpressions.RegexOptions.IgnoreCase); 
        }

        return str;
    }
    #endregion
}
