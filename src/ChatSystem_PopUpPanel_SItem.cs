using System;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One chat message of the chat pop-up: it shows the message's words, the pop-up fills the other
/// parts; a click hands it back to the pop-up.
/// </summary>
public class ChatSystem_PopUpPanel_SItem : MonoBehaviour
{
    public Image chatType;
    public Text chatTypeText;
    public Text playerName;
    public Text content;
    public Image PlayerIcon;

    private ChatMessage m_chatMessage;
    /// <summary>
    /// Setting the message shows its words.
    /// </summary>
    public ChatMessage chatMessage
    {
        get
        {
            return m_chatMessage;
        }
        set
        {
            m_chatMessage = value;
            content.text = m_chatMessage.messageContent;
        }
    }
    public Action<ChatSystem_PopUpPanel_SItem> onClickCallback;

    public void onClick()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
}
