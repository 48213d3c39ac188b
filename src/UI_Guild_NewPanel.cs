/*
 * Each time the panel shows, it reads the player's guild container and rewrites the name, level,
 * announcement and member count. The member area is cleared and refilled with one row per member
 * in the list's order, so rows never pile up across shows. A missing announcement shows as empty
 * text.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guild panel: the player's guild (name, level, announcement) and its members, one row each.
/// </summary>
public class UI_Guild_NewPanel : MultiUIPanelBase
{
    public Text txtGuildName;
    public Text txtGuildLevel;
    public Text txtGuildAnnounce;
    public Text txtMemberCount;
    public GameObject memberArea;

    private static UI_Guild_NewPanel m_instance;
    public static UI_Guild_NewPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_Guild_NewPanel>();
            }
            return m_instance;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        GuildContainer guild = DataManager.Instance.GetPlayerData.guildContainer;
        txtGuildName.text = guild.getGuildName();
        txtGuildLevel.text = guild.guildData.guildLevel.ToString();
        txtGuildAnnounce.text = guild.guildData.guildAnnounce ?? string.Empty;
        // Taken from the guild data, not counted from the member list.
        txtMemberCount.text = guild.guildData.currentMembers.ToString();
        DestroyAllChildGameObject(memberArea);
        foreach (PlayerPartialData member in guild.guildMemberList)
        {
            // Each row is handed its member's partial data to display.
            UI_PrefabLoader.Load(PrefabName.GuildMember, memberArea, GetType()).GetComponent<GuildMember>().init(member);
        }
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
