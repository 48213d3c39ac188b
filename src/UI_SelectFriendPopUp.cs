/*
 * Builds a list of up to ten candidate support leaders for a team: first up to five friends who
 * have not been used yet, then entries from a leader list response who are not friends, to fill
 * the rest. Show stores the response and an average level before opening. RenewData, run from
 * OnShow, spawns one item per candidate and caps its hero's level at that average. The button for
 * entering without a friend tells the team arrange panel to start without one.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using UnityEngine;

public class UI_SelectFriendPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    List<GameObject> friendObj = new List<GameObject>();
    public GameObject friendGrid;
    public DorvimexTuple<PlayerPartialData, HeroDBEntity> currentSelectPlayerData;
    public GameObject noFriendObj;

    private static UI_SelectFriendPopUp m_instance = null;
    /// <summary>
    /// Show must set this before the panel refreshes, because RenewData reads its leaderList
    /// without checking the response itself for null.
    /// </summary>
    private GetLeaderListResponse responseData;
    /// <summary>
    /// Level ceiling for displayed heroes. A hero above it is shown at this level.
    /// </summary>
    private int targetLevel = 0;

    public static UI_SelectFriendPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SelectFriendPopUp>();
            }
            return m_instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(GetLeaderListResponse response, int averageLevel)
    {
        responseData = response;
        targetLevel = averageLevel;
        Show();
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public override void RenewData()
    {
        // Keys of every friend, used and unused, so that friends can be filtered out of the leader
        // list.
        List<int> friendId = new List<int>();
        Dictionary<PlayerPartialData, HeroDBEntity> friendDic = new Dictionary<PlayerPartialData, HeroDBEntity>();
        Dictionary<PlayerPartialData, HeroDBEntity> notAssaultFriendDic = new Dictionary<PlayerPartialData, HeroDBEntity>();
        Dictionary<PlayerPartialData, HeroDBEntity> assaultFriendDic = new Dictionary<PlayerPartialData, HeroDBEntity>();

        
        ListTool.resetList(friendObj);
        if (DataManager.Instance.friendList != null)
        {
            foreach (var frienddata in DataManager.Instance.friendList)
            {
                // Friends whose key is in usedFriendList go to assaultFriendDic. Only the rest are
                // offered as candidates.
                if (DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList.Contains(frienddata.Key.playerKey))//若是已經支援過的好友
                {
                    assaultFriendDic.Add(frienddata.Key, frienddata.Value);
                }
                else
                {
                    notAssaultFriendDic.Add(frienddata.Key, frienddata.Value);
                }

                friendId.Add(frienddata.Key.playerKey);
            }
        }

        foreach (var addfriend in notAssaultFriendDic)
        {
            // Takes up to five unused friends, in the dictionary's enumeration order.
            if (friendDic.Count < 5)
            {
                friendDic.Add(addfriend.Key, addfriend.Value);
            }
            else
            { break; }
        }

        if (responseData.leaderList != null)
        {
            foreach (var randplayer in responseData.leaderList)
            {
                // Fills the list up to ten with leaders who are not friends. Example: with seven
                // unused friends and eight non-friend leaders, five friends are added, then five
                // leaders, giving ten.
                if (friendDic.Count < 10 && !friendId.Contains(randplayer.Key.playerKey))
                {
                    friendDic.Add(randplayer.Key, randplayer.Value);
                }
            }
        }

        if (responseData.leaderList != null)
        {
            foreach (var player in friendDic)
            {
                GameObject g = UI_PrefabLoader.Load(PrefabName.SelectFriend_SItem, friendGrid, GetType());
                // The cap goes on a copy, so the shared entity keeps its own level.
                HeroDBEntity hero = player.Value;
                // Example: with targetLevel 30, a level 45 hero is displayed at 30, while a level
                // 20 hero keeps 20.
                if (hero.levelData.level > targetLevel)
                {
                    hero = hero.Clone();
                    hero.levelData.level = targetLevel;
                }
                g.GetComponent<SelectFriend_SItem>().init(player.Key, hero);
                friendObj.Add(g);
            }
        }

        // The empty-state object shows exactly when no candidate was chosen.
        noFriendObj.SetActive(friendDic.Count == 0);
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    public void onClickEnterWithoutFriend()
    {
        // Cleared before the go call, so that call sees the team leaving without a friend.
        UI_TeamArrangePanel.Instance.shouldInviteFriend = false;
        UI_TeamArrangePanel.Instance.onClick_GO_or_GO();
    }
}
