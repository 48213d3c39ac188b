/*
 * Drives the friend popup: tab clicks choose a page and send a player-list, search or decline
 * request, and the response callbacks rebuild the rows under friendListArea. The page field is set
 * before each list request and read when the response arrives to pick the row prefab, which ties
 * the click handlers to setUpFriendList. acceptList is rebuilt from each pending-request response
 * and is the list onClickRejectAll declines. A reminder object follows DataManager's invite count
 * and is refreshed on show and after the pending list loads.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class UI_FriendListPopUp : MultiUIPopUpPanel
{
    private static UI_FriendListPopUp m_instance;

    /// <summary>
    /// Falls back to the UI manager's lookup when Awake has not yet stored this object or OnDestroy
    /// has cleared it.
    /// </summary>
    public static UI_FriendListPopUp Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FriendListPopUp>();
            }
            
            return m_instance;
        }
    }
    
    /// <summary>
    /// Values are FriendList 0, AcceptList 1 and Search 2; OnShow casts Search to int to pick the
    /// tab button at index 2, so reordering these changes which tab opens first.
    /// </summary>
    public enum currentPage
    {
        FriendList,
        AcceptList,
        Search,
    }

    public GameObject friendListArea;
    public GameObject friendArea;
    public GameObject searchArea;
    public GameObject inviteArea;
    public GameObject declineAll;
    public InputField searchName;
    public Text currentFriend;
    public Text currentFriendTitle;

    // Current displayed friend list page
    [HideInInspector]
    public currentPage page;

    List<GameObject> friendObjList;
    public TabSwitcher tab;

    public Text noFriendObj;
    public GameObject inviteFriendReminder;

    /// <summary>
    /// Player keys of the rows on the pending-request page; it is cleared on every list rebuild and
    /// sent whole by onClickRejectAll.
    /// </summary>
    List<int> acceptList = new List<int>();

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void RenewData()
    {
    }

    protected override void OnShow()
    {
        base.OnShow();

        refreshInviteReminder();

        // Every tab button is rewired to onClickTab on each show, before a tab is activated.
        for(int i = 0; i < tab.ButtonList.Count; i++)
        {
            tab.ButtonList[i].OnClickAction = new TabButton.OnClick<string>(onClickTab);
        }
        
        tab.ActiveButton((int)UI_FriendListPopUp.currentPage.Search);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Reminders elsewhere are rechecked once the popup closes, after the base hide has run.
        NewContentReminder.Instance.checkForSpecificReminder();
    }

    /// <summary>
    /// setResetFlag only raises this flag; Update then reloads the friend list on the next frame
    /// and lowers it, so callers get a deferred refresh instead of an immediate request.
    /// </summary>
    private bool resetFlag = false;
    private void Update()
    {
        if(resetFlag)
        {
            onClickFriendListButton();
            resetFlag = false;
        }
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    /// <summary>
    /// Rows come from playerList when it is present; playerListWithLeader, which pairs each player
    /// with hero data, is read only when playerList is null. The field this.page chooses the prefab
    /// and whether keys go into acceptList, while the page argument chooses the titles. If the
    /// field is Search, no rows are created but the count text is still written.
    /// </summary>
    public void setUpFriendList(GetPlayerListResponse response,FriendListSItem.CurrentPage page)
    {
        // Earlier rows are handed to ListTool.resetList before a fresh list replaces the
        // reference.
        if(friendObjList != null)
        {
            ListTool.resetList(friendObjList);
        }

        if(acceptList != null)
        {
            acceptList.Clear();
        }

        friendObjList = new List<GameObject>();

        if(response.playerList != null)
        {
            // Normal friend list with no hero data
            for(int i = 0; i < response.playerList.Count; i++)
            {
                if(this.page == UI_FriendListPopUp.currentPage.FriendList)
                {
                    GameObject obj = UI_PrefabLoader.Load(PrefabName.FriendListSItem, friendListArea, GetType());
                    obj.GetComponent<FriendListSItem>().init(response.playerList[i], page, null);
                    friendObjList.Add(obj);
                }
                else if(this.page == UI_FriendListPopUp.currentPage.AcceptList)
                {
                    GameObject obj = UI_PrefabLoader.Load(PrefabName.FriendListAcceptSItem, friendListArea, GetType());
                    obj.GetComponent<FriendListSItem>().init(response.playerList[i], page, null);
                    friendObjList.Add(obj);

                    acceptList.Add(response.playerList[i].playerKey);
                }
            }
        }
        else if(response.playerListWithLeader != null)
        {
            // Only friend with hero data
            foreach(KeyValuePair<PlayerPartialData, HeroDBEntity> k in response.playerListWithLeader)
            {
                if(this.page == UI_FriendListPopUp.currentPage.FriendList)
                {
                    GameObject obj = UI_PrefabLoader.Load(PrefabName.FriendListSItem, friendListArea, GetType());
                    obj.GetComponent<FriendListSItem>().init(k.Key, page, k.Value);
                    friendObjList.Add(obj);
                }
                else if(this.page == UI_FriendListPopUp.currentPage.AcceptList)
                {
                    GameObject obj = UI_PrefabLoader.Load(PrefabName.FriendListAcceptSItem, friendListArea, GetType());
                    obj.GetComponent<FriendListSItem>().init(k.Key, page, k.Value);
                    friendObjList.Add(obj);

                    acceptList.Add(k.Key.playerKey);
                }
            }
        }

        // The counter is built as the count and a slash, and the branch below appends the limit:
        // 12 friends with a level cap of 30 gives 12/30. With neither list present it starts at
        // 0/.
        if(response.playerList != null)
        {
            currentFriend.text = response.playerList.Count.ToString() + "/";
        }
        else if(response.playerListWithLeader != null)
        {
            currentFriend.text = response.playerListWithLeader.Count.ToString() + "/";
        }
        else
        {
            currentFriend.text = "0/";
        }

        if(page == FriendListSItem.CurrentPage.AcceptList)
        {
            currentFriendTitle.text = PanelContentExcelManager.GetContentText("FriendList_CurrentWaitForAccept");
            currentFriend.text += GameDefinitions.Instance.FRIEND_WAITFORACCEPT_LIMIT;
            noFriendObj.text = PanelContentExcelManager.GetContentText("FriendList_NoWaitingFriend");
            // The empty-state text is shown only when no row was created.
            noFriendObj.gameObject.SetActive(friendObjList.Count == 0);
        }
        else if(page == FriendListSItem.CurrentPage.FriendList)
        {
            currentFriendTitle.text = PanelContentExcelManager.GetContentText("FriendList_CurrentFriend");
            // The friend cap is the maxFriendAmount of the level row for the player's current
            // level.
            currentFriend.text += PlayerLevelExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level).maxFriendAmount;
            
            noFriendObj.text = PanelContentExcelManager.GetContentText("FriendList_NoFriend");
            noFriendObj.gameObject.SetActive(friendObjList.Count == 0);
        }

    }

    public void clickInvitedResponse(GetPlayerListResponse response)
    {
        setUpFriendList(response, FriendListSItem.CurrentPage.FriendList);
    }

    /// <summary>
    /// Sets page before sending so that setUpFriendList, reached through clickInvitedResponse,
    /// builds FriendList rows.
    /// </summary>
    public void onClickFriendListButton()
    {
        page = UI_FriendListPopUp.currentPage.FriendList;
        GetPlayerListClientRequest request = new GetPlayerListClientRequest(null, GetPlayerListType.FriendList, clickInvitedResponse);
        request.doGopSendRequest(true);
    }

    public void onClickInviteButton()
    {
        UI_InvitePResentPopUp.Instance.Show(true);
    }

    public void onClickSearchPageButton()
    {
        page = UI_FriendListPopUp.currentPage.Search;
    }

    public void onClickSearchButton()
    {
        // Empty input sends nothing.
        if(searchName.text != "")
        {
            SearchPlayerClientRequest request = new SearchPlayerClientRequest(null, searchName.text, clickSearchCallback);
            request.doGopSendRequest();
        }
        
    }

    public void clickSearchCallback(SearchPlayerResponse response)
    {
        // On success the found player opens in the detail popup; otherwise the result is shown as
        // an alert for 1.5 seconds.
        if(response.result.IsGeneralSuccsess())
        {
            UI_FriendDetailPopUp.Instance.Show(response.player,response.state,response.hero,null,response.arenaData,response.hyperArenaData);
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
    }

    public void onClickAcceptListButton()
    {
        page = UI_FriendListPopUp.currentPage.AcceptList;
        GetPlayerListClientRequest request = new GetPlayerListClientRequest(null, GetPlayerListType.AcceptList, clickAcceptCallback);
        request.doGopSendRequest(true);
    }

    public void clickAcceptCallback(GetPlayerListResponse response)
    {
        setUpFriendList(response, FriendListSItem.CurrentPage.AcceptList);
        refreshInviteReminder();
    }

    /// <summary>
    /// All four areas are hidden first, then only those for the clicked tab are turned back on; a
    /// name other than FriendList, AcceptList or InviteList leaves them all hidden. The invite tab
    /// sends no list request.
    /// </summary>
    public void onClickTab(string name)
    {
        inviteArea.SetActive(false);
        friendArea.SetActive(false);
        searchArea.SetActive(false);
        declineAll.SetActive(false);

        if(name == "FriendList")
        {
            onClickFriendListButton();
            searchArea.SetActive(true);
            friendArea.SetActive(true);
        }
        else if(name == "AcceptList")
        {
            onClickAcceptListButton();
            friendArea.SetActive(true);
            declineAll.SetActive(true);
        }
        else if(name == "InviteList")
        {
            inviteArea.SetActive(true);
            inviteArea.GetComponent<InviteArea>().init();
        }
    }

    public void onClickRejectAll()
    {
        // With no pending rows loaded, nothing is sent.
        if(acceptList.Count > 0)
        {
            DeclineFriendClientRequest request = new DeclineFriendClientRequest(null, acceptList, clickDeclineAccepListCallback);
            request.doGopSendRequest();
        }
    }

    public void clickDeclineAccepListCallback(DeclineFriendResponse response)
    {
        // Reloads the pending list after declining, which also rebuilds acceptList and refreshes
        // the reminder.
        onClickAcceptListButton();
    }

    public void setResetFlag()
    {
        resetFlag = true;
    }

    public void refreshInviteReminder()
    {
        if(inviteFriendReminder != null)
        {
            // The reminder object is optional; when it is assigned, it is visible only while
            // inviteFriendCount is above zero.
            inviteFriendReminder.SetActive(DataManager.Instance.inviteFriendCount > 0);
        }
    }
}
