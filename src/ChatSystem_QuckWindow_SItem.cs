/*
 * Fills one quick-window chat line from a message: its translated text, a tag sprite chosen by
 * message type, the type's label and a coloured sender prefix. The sender text is built in stages:
 * it starts as the nickname, a message type may replace it, and at the end it is wrapped in colour
 * with the translated text appended.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One chat message in a quick window: its kind's tag and name, and the sender's coloured name
/// before the words.
/// </summary>
public class ChatSystem_QuckWindow_SItem : MonoBehaviour
{
    public Image chatType;
    public Text chatTypeText;
    public Text sender;
    public Text content;

    public void setData(ChatMessage chatMessage)
    {
        string translateResult = UI_ChatSystemPopUp.Instance.getTranslateString(chatMessage.messageContent);
        content.text = translateResult;
        // If targetPlayerData is null, the sender starts as an empty string.
        sender.text = chatMessage.targetPlayerData != null ? chatMessage.targetPlayerData.nickName : string.Empty;

        // A type not listed below leaves the tag sprite as it already was.
        if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
        {
            chatType.sprite = UI_ChatSystemPopUp.Instance.systemTag;
            // Announcements show a fixed label from the content table in place of a nickname.
            sender.text = PanelContentExcelManager.GetContentText("Chat_Announce");
        }
        else if (chatMessage.chatMessageType == ChatMessageType.ServerWide)
        {
            chatType.sprite = UI_ChatSystemPopUp.Instance.worldTag;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.WhisperRecieve)
        {
            chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.WhisperSend)
        {
            chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
            // For a sent whisper the name shown is the recipient's, after "To:" and a non-breaking
            // space.
            sender.text = "To:\u00A0" + chatMessage.targetPlayerData.nickName;
        }
        else if (chatMessage.chatMessageType == ChatMessageType.Guild)
        {
            chatType.sprite = UI_ChatSystemPopUp.Instance.guildTag;
        }

        // For sender "Ann" and text "hi" this gives the coloured "Ann : " followed by "hi", joined
        // with non-breaking spaces. Only the name part is inside the colour tag.
        sender.text = "<color=#3CA3C3FF>" + sender.text + "\u00A0:\u00A0</color>" + translateResult;
        // The label is looked up by the enum's name, for example "Guild".
        chatTypeText.text = PanelContentExcelManager.GetContentText(chatMessage.chatMessageType.ToString());
    }
}
