/*
 * Stores one on/off switch per chat channel in PlayerPrefs and answers whether a message's channel
 * is shown. The switches read their state on each show and write each toggle straight to the
 * preferences, so nothing needs saving on close. A channel with no stored value counts as on.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// Which chat channels the main page's quick window shows: one switch per channel, kept in the
/// player's preferences, all on at first.
/// </summary>
public class UI_ChannelOptionPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_ChannelOptionPopUp m_instance;
    public static UI_ChannelOptionPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChannelOptionPopUp>();
            }
            return m_instance;
        }
    }

    public On_Off_Switcher serverWideSwitch;
    public On_Off_Switcher guildSwitch;
    public On_Off_Switcher whisperSwitch;
    public On_Off_Switcher systemSwitch;
    public On_Off_Switcher coopSwitch;

    /// <summary>
    /// The key is this prefix plus the channel's enum name, for example "ChatChannelShown_Guild".
    /// Renaming a ChatMessageType member loses its stored setting.
    /// </summary>
    private const string CHANNEL_PREF = "ChatChannelShown_";

    protected override void OnShow()
    {
        base.OnShow();
        // Re-initialised on every show, so the switches reflect preferences changed elsewhere
        // since the last show.
        serverWideSwitch.init(isChannelOn(ChatMessageType.ServerWide), isOn => setChannel(ChatMessageType.ServerWide, isOn));
        guildSwitch.init(isChannelOn(ChatMessageType.Guild), isOn => setChannel(ChatMessageType.Guild, isOn));
        whisperSwitch.init(isChannelOn(ChatMessageType.WhisperRecieve), isOn => setChannel(ChatMessageType.WhisperRecieve, isOn));
        systemSwitch.init(isChannelOn(ChatMessageType.SystemAnnouncement), isOn => setChannel(ChatMessageType.SystemAnnouncement, isOn));
        coopSwitch.init(isChannelOn(ChatMessageType.Coop), isOn => setChannel(ChatMessageType.Coop, isOn));
    }

    /// <summary>
    /// Sent and received whispers share the whisper channel.
    /// </summary>
    public bool isShowMessage(ChatMessage chatMessage)
    {
        // WhisperSend maps to WhisperRecieve, so the whisper switch hides or shows both
        // directions. Every other type uses its own key.
        ChatMessageType channel = chatMessage.chatMessageType == ChatMessageType.WhisperSend ? ChatMessageType.WhisperRecieve : chatMessage.chatMessageType;
        return isChannelOn(channel);
    }

    private bool isChannelOn(ChatMessageType channel)
    {
        // The default of 1 makes a channel with no stored key count as on.
        return PlayerPrefs.GetInt(CHANNEL_PREF + channel.ToString(), 1) == 1;
    }

    private void setChannel(ChatMessageType channel, bool isOn)
    {
        // Written at once, with no separate save step in this class.
        PlayerPrefs.SetInt(CHANNEL_PREF + channel.ToString(), isOn ? 1 : 0);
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
