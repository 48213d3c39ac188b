/*
 * Show rewrites every field on each call, so nothing stays from the player shown before. Optional
 * data that is missing leaves its text empty or its image hidden. The player is kept for the
 * friend request and the close action for OnHide.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Another player's card: icon, name, level, guild, leader hero and arena ranks; the add button
/// shows while the two are not friends yet and sends the friend request.
/// </summary>
public class UI_FriendDetailPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_FriendDetailPopUp m_instance;
    public static UI_FriendDetailPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FriendDetailPopUp>();
            }
            return m_instance;
        }
    }

    public Image imgPlayerIcon;
    public Text txtName;
    public Text txtLevel;
    public Text txtGuild;
    public Image imgLeaderHero;
    public Text txtArenaRank;
    public Text txtHyperArenaRank;
    public GameObject btnAddFriend;

    private PlayerPartialData m_player;
    private Action m_onClose;

    /// <summary>
    /// Without a hero the leader image is hidden; without arena data the rank text is empty.
    /// </summary>
    public void Show(PlayerPartialData player, AddFriendState state, HeroDBEntity hero, Action onClose = null, PlayerArenaData arenaData = null, PlayerArenaData hyperArenaData = null)
    {
        m_player = player;
        m_onClose = onClose;
        imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(player.picName);
        txtName.text = player.nickName;
        txtLevel.text = player.levelData.level.ToString();
        txtGuild.text = player.guildName ?? string.Empty;
        imgLeaderHero.gameObject.SetActive(hero != null);
        if (hero != null)
        {
            imgLeaderHero.sprite = ImageLoader.LoadHeroIcon(hero.rankEntity.heroIcon);
        }
        txtArenaRank.text = arenaData != null ? arenaData.rankPosition.ToString() : string.Empty;
        txtHyperArenaRank.text = hyperArenaData != null ? hyperArenaData.rankPosition.ToString() : string.Empty;
        // Any other friend state hides the add button.
        btnAddFriend.SetActive(state == AddFriendState.None || state == AddFriendState.Other);
        base.Show(true);
    }

    public void onClick_AddFriend()
    {
        // The request goes by the player's key.
        new AddFriend_ClientRequest().DoSendRequest(m_player.playerKey);
        // Hidden at once, without waiting for the server's answer, so the card cannot send a
        // second request until Show runs again.
        btnAddFriend.SetActive(false);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // This runs on every hide, by background click or otherwise, and stays set until the next
        // Show replaces it.
        if (m_onClose != null)
        {
            m_onClose();
        }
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
