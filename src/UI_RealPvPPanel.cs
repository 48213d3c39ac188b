/*
 * Runs the real-time PvP lobby. Show sends a StartRealPVP request first when realPVPExp is
 * negative, then asks for the season bonus state. After that response the panel wires Photon
 * callbacks, draws rank and team data, starts its open-time and season countdown coroutines and
 * becomes visible. Starting a fight repeats the season check, connects to Photon with the player's
 * fight data and shows a waiting popup while Update retries random room matching. Two players in a
 * room swap fight data and ready flags through player properties, and the start-fight response
 * decides between entering the game scene and disconnecting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class UI_RealPvPPanel : MultiUIPanelBase
{
    private static UI_RealPvPPanel m_instance;

    public RealPVPRank nowRealPVPRank;
    public GameObject tipLoseStar;
    public GameObject tipLoseLevel;
    public GameObject tipSTRKBonus;

    public RealPVPRank highestRealPVPRank;
    public GameObject seasonBonusGrid;

    public Text seasonTimeText;

    public GameObject notFightYetText;
    public GameObject fightLockPic;
    public GameObject waitingPopUp;
    public Text waitingTimeText;
    public List<TeamArrangePanel_SItem> uiHeroes = new List<TeamArrangePanel_SItem>();
    public GridLayoutGroup gridBonusItem;

    /// <summary>
    /// Fight data for the pending match. startFight builds it, and AddOtherPlayerData replaces its
    /// enemyData with the opponent's.
    /// </summary>
    private ArenaFightData m_fightData;
    /// <summary>
    /// The opponent's "pk" player property, sent with the start-fight request.
    /// </summary>
    private int otherPlayerKey;
    /// <summary>
    /// Set once the opponent exchange has begun; while it is true, OnHideClick cannot cancel the
    /// wait.
    /// </summary>
    private bool hasStart;
    /// <summary>
    /// Total seconds spent in the waiting popup; it is shown on screen and sent with the
    /// start-fight request.
    /// </summary>
    private float waitingTime;
    /// <summary>
    /// Seconds since the last match retry or room join, compared against the relax time in Update.
    /// </summary>
    private float matchingTime;
    /// <summary>
    /// Rewritten every second by updateCanFight and checked before a fight attempt.
    /// </summary>
    private bool m_canFight = true;
    private int m_curLevel;
    private int m_curExp;
    public static UI_RealPvPPanel Instance
    {
        get
        {
            // Fetched from the UI manager when Awake has not run yet or OnDestroy has cleared the
            // field.
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RealPvPPanel>();
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        // The handlers live on the CoopPhotonManager singleton, which keeps references to this
        // panel's methods until they are removed here.
        UnregistCallbacks();
        m_instance = null;
    }

	void Update()
	{
        // Both timers advance only while the waiting popup is visible. The "0" format rounds to
        // whole seconds, so 12.6 shows as 13.
        if(waitingPopUp.activeSelf)
        {
            waitingTime += Time.deltaTime;
            matchingTime += Time.deltaTime;
            waitingTimeText.text = waitingTime.ToString("0");
            // After each REALPVP_ELO_RELAX_TIME seconds without a match, the counter resets and
            // random room entry is retried.
            if(matchingTime >= GameDefinitions.Instance.REALPVP_ELO_RELAX_TIME)
            {
                matchingTime = 0;
                CoopPhotonManager.Instance.RetryEnterRandomRoom();
            }
        }
	}

    public override void Show(bool playAnimation = true)
    {
        hasStart = false;

        // When realPVPExp is negative, a StartRealPVP request goes out first. Its callback
        // continues down the same path as the direct call below.
        if(DataManager.Instance.GetPlayerData.playerDBEntity.realPVPExp < 0)
        {
            StartRealPVP_ClientRequest request = new StartRealPVP_ClientRequest(onCallbackStartArena);
            request.DoGOP_SendRequest(false);
        }
        else
        {
            onCallbackStartArena();
        }
        // Coop mode starts in both branches, before either server response has returned.
        CoopDelegateManager.Instance.StartCoopMode();
    }

    private void onCallbackStartArena()
    {
      RealPVPGetSeasonBonus_ClientRequest request = new RealPVPGetSeasonBonus_ClientRequest(showUIHandler);
      request.DoGOP_SendRequest();
    }

    public void showUIHandler(RealPVPGetSeasonBonusResponse realPVPGetSeasonBonusResponse)
    {
        // A season rollover sends the player back to the previous panel, and this panel is not
        // shown.
        if(realPVPGetSeasonBonusResponse.result == GameOPResultCode.RealPVPSeasonUpdate)
        {
            SeasonUpdateHandler();
            return;
        }

        // Success means a season bonus is pending. It is applied locally, and the panel still
        // opens below.
        if (realPVPGetSeasonBonusResponse.result == GameOPResultCode.Success)
        {
            GetSeasonBonusHandler(realPVPGetSeasonBonusResponse);
        }

        // Any existing connection is dropped, so matching later begins from a new
        // ConnectToMasterServer call.
        if(PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }

        // Plain assignment replaces any delegates already on the manager; UnregistCallbacks later
        // removes these three.
        CoopPhotonManager.Instance.onJoinedLobbyCallback = OnJoinLobby_Callback;
        CoopPhotonManager.Instance.onOtherJoinedRoomCallback = OnOtherJoinRoom_Callback;
        CoopPhotonManager.Instance.onJoinedRoomCallback = OnJoinRoom_Callback;

        initUI();
        // The panel becomes visible here, after the season response, not in Show itself.
        base.Show();
    }

    private void SeasonUpdateHandler()
    {
        UI_MainUIManager.Instance.GoBackPreviousConfig();
        TextAlertSystem.Instance.Show(GameOPResultCode.RealPVPSeasonUpdate, 1.5f);
    }

    private void GetSeasonBonusHandler(RealPVPGetSeasonBonusResponse realPVPGetSeasonBonusResponse)
    {
        PlayerDBEntity playerDBEntity = DataManager.Instance.GetPlayerData.playerDBEntity;

        // The new starting level and exp come from the rank table's reset row for last season's
        // level.
        RealPVPRankLevelData resetRealPVPRankLevelData = RealPVPRankExcelManager.Instance.getResetSessionRealPVPRankLevelData(realPVPGetSeasonBonusResponse.lastSeasonRealPVPLevel);

        // The local copy is reset to the new season's starting values, so refreshSelfData can draw
        // them without another request. The -2 and -1 are the markers this code writes for
        // last-season and highest level.
        playerDBEntity.lastSeasonRealPVPLevel = -2;
        playerDBEntity.realPVPLevel = resetRealPVPRankLevelData.level;
        playerDBEntity.realPVPExp = resetRealPVPRankLevelData.currentExp;
        playerDBEntity.realPVPFightCount = 0;
        playerDBEntity.realPVPWinCount = 0;
        playerDBEntity.realPVPWinSTRK = 0;
        playerDBEntity.realPVPHighestLevel = -1;

        refreshSelfData();

        // The season popup opens only when last season's level is 0 or higher. It is deferred to
        // the end of the frame by showSeasonUI.
        if(realPVPGetSeasonBonusResponse.lastSeasonRealPVPLevel >= 0)
        {
            UI_RealPVPSeasonUpdatePopup.Instance.setData(realPVPGetSeasonBonusResponse);
            StartCoroutine(showSeasonUI());
        }
    }

    private IEnumerator showSeasonUI()
    {
         yield return new WaitForEndOfFrame();
         UI_RealPVPSeasonUpdatePopup.Instance.Show();
    }   

    public override void Hide(bool playAnimation = true)
    {
        // Cleanup runs only when the panel was showing. The popup is hidden, Photon is
        // disconnected only if it is connected, and the countdown coroutines are stopped.
        if(m_isShow)
        {
            UnregistCallbacks();
            HideWaitingPopUp(PhotonNetwork.connected);
            StopAllCoroutines();
        }

        base.Hide(playAnimation);
    }

    public void UnregistCallbacks()
    {
        CoopPhotonManager.Instance.onJoinedLobbyCallback -= OnJoinLobby_Callback;
        CoopPhotonManager.Instance.onOtherJoinedRoomCallback -= OnOtherJoinRoom_Callback;
        CoopPhotonManager.Instance.onJoinedRoomCallback -= OnJoinRoom_Callback;
    }

    private void initUI()
    {
        refreshTeamData();
        refreshSelfData();
        StartCoroutine(updateCanFight());
        StartCoroutine(updateSeasonDate());
    }
    public void refreshSelfData()
    {
        int highestLevel = DataManager.Instance.GetPlayerData.playerDBEntity.realPVPHighestLevel;
        
        // Old bonus icons are destroyed first, so repeated refreshes do not stack items.
        DestroyAllChildGameObject(seasonBonusGrid);
        // With no fights this season, the highest-rank widget gets -1 for both values and no bonus
        // items are listed.
        if (DataManager.Instance.GetPlayerData.playerDBEntity.realPVPFightCount <= 0)
        {
            notFightYetText.SetActive(true);
            highestRealPVPRank.setRankData(-1, -1);
        }
        else
        {
            notFightYetText.SetActive(false);
            highestRealPVPRank.setRankData(highestLevel, -1);

            RealPVPRankExcelEntity inRealPVPRankExcelEntity = RealPVPRankExcelManager.Instance.getRealPVPRankExcelEntity(highestLevel);

            if(inRealPVPRankExcelEntity != null && inRealPVPRankExcelEntity.seasonBonus != null)
            {
                foreach (ItemDBEntity eachSeasonBonus in inRealPVPRankExcelEntity.seasonBonus)
                {
                    GameObject newItemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, seasonBonusGrid, this.GetType());
                    newItemObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    ItemObject itemObject = newItemObj.GetComponent<ItemObject>();
                    
                    itemObject.setItem(eachSeasonBonus);
                    itemObject.setDisplayParameter(true, true, true, true);
                }
            }
        }

        m_curLevel = DataManager.Instance.GetPlayerData.playerDBEntity.realPVPLevel;
        m_curExp = DataManager.Instance.GetPlayerData.playerDBEntity.realPVPExp;
        
        nowRealPVPRank.setRankData(m_curLevel, m_curExp);

        RealPVPRankExcelEntity nowRealPVPRankExcelEntity = RealPVPRankExcelManager.Instance.getRealPVPRankExcelEntity(m_curLevel);
        // The rank row for the current level must exist. The lose-star and lose-level tips show
        // when their flags are false, and the streak tip shows when winSTRKBonus is true.
        tipLoseStar.SetActive(!nowRealPVPRankExcelEntity.isLoseStar);
        tipLoseLevel.SetActive(!nowRealPVPRankExcelEntity.isLoseLevel);
        tipSTRKBonus.SetActive(nowRealPVPRankExcelEntity.winSTRKBonus);
    }

    private void refreshTeamData()
    {
        HeroTeamDBEntity heroTeamDBEntity;
        DataManager.Instance.GetPlayerData.getHeroTeam(out heroTeamDBEntity, HeroTeamType.RealPVP);
        if (heroTeamDBEntity != null)
        {
            List<HeroDBEntity> heroList = heroTeamDBEntity.getHeroList(DataManager.Instance.GetPlayerData, false, true);
            // Slots are filled by index, so uiHeroes needs at least as many entries as the team
            // has heroes; extra slots keep their old content.
            for(var i = 0; i<heroList.Count; i++)
            {
                uiHeroes[i].SetInformation(heroList[i], TeamArrangePanel_SItem.ShowType.Common);
                uiHeroes[i].ActiveSelectHint(false);
            }
        }
    }
    
    IEnumerator updateCanFight()
    {
        while (true)
        {
            DateTime nowDate = DataManager.Instance.GetPlayerData.synchronizedNowTime;
            // Both lookups use a window from now to now plus the open schedule's interval.
            DateTime nextDate = nowDate.Add(GameDefinitions.Instance.REAL_PVP_OPEN_TIME.timeInterval);

            DorvimexTuple<DateTime, string> openTime;
            GameDefinitions.Instance.REAL_PVP_OPEN_TIME.getLastEvent(nowDate, nextDate, out openTime);

            DorvimexTuple<DateTime, string> closeTime;
            GameDefinitions.Instance.REAL_PVP_CLOSE_TIME.getLastEvent(nowDate, nextDate, out closeTime);


            // An open event earlier than the close event locks fighting, and an equal or later one
            // unlocks it. For example, open at 10:00 and close at 12:00 locks.
            if (DateTime.Compare(openTime.item1, closeTime.item1) < 0)
            {
                fightLockPic.SetActive(true);
                m_canFight = false;
            }
            else
            {
                fightLockPic.SetActive(false);
                m_canFight = true;
            }
            yield return new WaitForSeconds(1);
        }
    }
    IEnumerator updateSeasonDate()
    {
        while (true)
        {
            DateTime nowTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
            DorvimexTuple<DateTime, string> ev = null;
            // Asks for the first season update event from now on; without one, the text is cleared
            // and the check repeats each second.
            bool isGetEvent = GameDefinitions.Instance.REAL_PVP_SEASON_UPDATE_TIME.getFirstEvent(nowTime, DateTime.MaxValue, out ev);
                
            if (isGetEvent == true)
            {
                TimeSpan betweenTime = ev.item1.Subtract(nowTime);

                // When the update is more than an hour away, days and hours are shown with the
                // hour raised by one. For example, 2 days 3 hours 20 minutes shows 2 and 4, and
                // the loop then sleeps 20 × 60 = 1200 seconds.
                if (betweenTime.TotalHours > 1)
                {
                    string date = PanelContentExcelManager.GetContentText("Arena_SeasonDate_DayHour");
                    date = String.Format(date, betweenTime.Days.ToString(),(1 + betweenTime.Hours).ToString());
                    seasonTimeText.text = date;
                    yield return new WaitForSeconds(betweenTime.Minutes * 60);
                }
                else
                {
                    // Within the last hour, the text shows minutes and seconds and is redrawn
                    // every second.
                    string ms = betweenTime.Minutes.ToString();
                    // Pads to two digits: "5" gives "05".Substring(0, 2) = "05", and "12" gives
                    // "012".Substring(1, 2) = "12".
                    ms = ("0" + ms).Substring(ms.Length - 1, 2);
                    string ss = betweenTime.Seconds.ToString();
                    ss = ("0" + ss).Substring(ss.Length - 1, 2);
                    string date = PanelContentExcelManager.GetContentText("Arena_SeasonDate_MinuteSecond");
                    date = String.Format(date,ms, ss);
                    seasonTimeText.text = date;
                    yield return new WaitForSeconds(1);
                }
            }
            else
            {
                seasonTimeText.text = string.Empty;
                yield return new WaitForSeconds(1);
            }
        }
    }

    public void onDown_Item(ItemObject itemObj)
    {
        // Pressing an item opens its tooltip, anchored to the item's RectTransform, with an
        // ordered list of candidate sides. Releasing it closes all tooltips through onUp_Item.
        ItemDBEntity item = itemObj.item;
		RectTransform itemEachEvoMaterialRT = itemObj.GetComponent<RectTransform>();
		NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = item;
		NewToolTip.instance.Show(itemEachEvoMaterialRT, content, new List<ToolTipSide>() {
			ToolTipSide.Right,
			ToolTipSide.Left,
			ToolTipSide.CenterOfRect,
			ToolTipSide.CenterOfScreen,
		});
    }

    public void onUp_Item(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }

    public void btnOnClick_ShowRule()
    {
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.RealPVP);
    }
    public void btnOnClick_LeaderBoard()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.Ranking, true, null, null, null, null, null, null, -1, "Normal");
    }

    public void btnOnClick_PersonalRecord()
    {
        UI_RealPvPPersonalRecordPopUp.Instance.setPlayerData(DataManager.Instance.GetPlayerData);
        UI_RealPvPPersonalRecordPopUp.Instance.Show();
    }

    public void btnOnClick_FightRecord()
    {
        UI_RealPVPRecordDetailPopup.Instance.Show();
    }

    public void btnOnClick_RealPVPRank()
    {
        UI_RealPVPRankPopUp.Instance.Show();
    }

    public void btnOnClick_AdjustDefendTeam()
    {

        HeroTeamDBEntity heroTeamDBEntity;
        DataManager.Instance.GetPlayerData.getHeroTeam(out heroTeamDBEntity, HeroTeamType.RealPVP);
        
        // The RealPVP team is handed to the TeamArrange panel inside fight data that holds an
        // empty PlayerArenaData and 0.
        ArenaFightData playerArenaFightData = new ArenaFightData(new PlayerArenaData(), 0, heroTeamDBEntity);
        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, null, playerArenaFightData, null, null, -1, "Normal");
    }

    public void btnOnClick_StartFight()
    {
        checkCanFight();
    }

    private void checkCanFight()
    {
        // Uses the lock flag from updateCanFight, so the value can be up to a second old.
        if (!m_canFight)
            TextAlertSystem.Instance.Show(GameOPResultCode.RealPVPNotOpen, 1.5f);
        else
            checkSeasonUpdate();
    }

    private void checkSeasonUpdate()
    {
        // Season state is rechecked on every fight attempt, and startFight handles the response.
        RealPVPGetSeasonBonus_ClientRequest request = new RealPVPGetSeasonBonus_ClientRequest(startFight);
        request.DoGOP_SendRequest();
    }

    private void startFight(RealPVPGetSeasonBonusResponse realPVPGetSeasonBonusResponse)
    {
        if (realPVPGetSeasonBonusResponse.result == GameOPResultCode.RealPVPSeasonUpdate)
        {
            SeasonUpdateHandler();
            return;
        }

        // A pending bonus is applied and the attempt ends here; the player must press start again
        // to begin matching.
        if (realPVPGetSeasonBonusResponse.result == GameOPResultCode.Success)
        {
            GetSeasonBonusHandler(realPVPGetSeasonBonusResponse);
            return;
        }
        
        hasStart = false;
        m_fightData = new ArenaFightData();
        m_fightData.playerHeroTeam = new HeroTeamDBEntity();

        DataManager.Instance.GetPlayerData.getHeroTeam(out m_fightData.playerHeroTeam, HeroTeamType.RealPVP);

        // If there is no RealPVP team, the team-mismatch alert is shown instead of matching.
        if (m_fightData.playerHeroTeam != null)
        {
            List<HeroDBEntity> playerHeros = m_fightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, false, true);
            // At this point enemyData holds this player's own profile, guild data and heroes.
            // ConnectToMasterServer receives it with the nickname and playerKey, and
            // AddOtherPlayerData later swaps in the opponent's enemyData.
            m_fightData.enemyData = new PlayerArenaData(DataManager.Instance.GetPlayerData.playerDBEntity, new HeroTeamDBEntity(), playerHeros);
            m_fightData.enemyData.fillData(DataManager.Instance.GetPlayerData.guildContainer.guildData);
            
            CoopPhotonManager.Instance.ConnectToMasterServer(DataManager.Instance.GetPlayerData.playerDBEntity.nickname, m_fightData, DataManager.Instance.GetPlayerData.playerDBEntity.playerKey);
            ShowWaitingPopUp();
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.HeroPerTeamNotMatched, 1.5f);
        }
    }

    private void OnJoinLobby_Callback()
    {
        Debug.Log("OnJoinLobby_Callback");
        
        // Matching starts as soon as the lobby is joined.
        CoopPhotonManager.Instance.JoinRandomRoom();
    }

    private void OnJoinRoom_Callback()
    {
        // A client joining an existing room marks itself "o" = Add and begins the exchange at
        // once. The master marks itself "o" = Init and waits for OnOtherJoinRoom_Callback.
        if (!PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.player.SetCustomProperties(new Hashtable(){
            { "o", TeammateOperationType.Add }
            });
            
            StartCoroutine(AddOtherPlayerData());
        }
        else
        {
            PhotonNetwork.player.SetCustomProperties(new Hashtable(){
            { "o", TeammateOperationType.Init }
            });
        }
        
        // Joining a room restarts the relax countdown used by Update.
        matchingTime = 0;
    }

    private void OnOtherJoinRoom_Callback(PhotonPlayer player)
    {
        StartCoroutine(AddOtherPlayerData());
    }

    private void ShowWaitingPopUp()
    {
        waitingTime = 0;
        matchingTime = 0;
        waitingPopUp.gameObject.SetActive(true);
    }

    public void OnHideClick()
	{
	    // Cancelling is refused once the opponent exchange has started; otherwise the popup hides
	    // and the connection drops.
	    if(hasStart == false)
            HideWaitingPopUp(true);
	}

    private void HideWaitingPopUp(bool isDisconnect)
    {
        waitingTime = 0;
        matchingTime = 0;
        waitingPopUp.gameObject.SetActive(false);
        if (isDisconnect)
            PhotonNetwork.Disconnect();
    }


    IEnumerator AddOtherPlayerData()
    {
        // Set first, so the popup cannot be cancelled during the exchange.
        hasStart = true;
        if (PhotonNetwork.isMasterClient)
        {
            // The master closes and hides the room, so no further player can find or join it.
            PhotonNetwork.room.IsOpen = false;
            PhotonNetwork.room.IsVisible = false;
        }
        
        PhotonPlayer otherPlayer = null;
        var players = PhotonNetwork.playerList;
        // The first non-local player is taken as the opponent; the code expects one to be present.
        foreach (var player in players)
        {
            if (!player.IsLocal)
            {
                otherPlayer = player;
                break;
            }
        }

        // The opponent's "pk" and serialized "ArenaFightData" properties must already be set when
        // this runs. Only the enemyData of the latter is kept.
        otherPlayerKey = (int)otherPlayer.CustomProperties["pk"];
        ArenaFightData otherFightData = OperationBase.Deserialize<ArenaFightData>((string)otherPlayer.CustomProperties["ArenaFightData"]);
        
        m_fightData.enemyData = otherFightData.enemyData;
		
		var myPlayer = PhotonNetwork.player;
        // The local ready flag is published only after the opponent's data has been read.
        myPlayer.SetCustomProperties(new Hashtable(){
            { "isReady", true }
        });

        // Polls the opponent's "isReady" every 0.2 seconds. If the opponent leaves the player list
        // first, the exchange is reset, the popup is hidden and the connection is dropped.
        while (!(bool)otherPlayer.CustomProperties["isReady"])
        {
            if (Array.IndexOf(PhotonNetwork.playerList, otherPlayer) < 0)
            {
                hasStart = false;
                HideWaitingPopUp(true);
                yield break;
            }
            yield return new WaitForSeconds(0.2f);
        }

        GameStart();
    }

    private void GameStart()
    {
        // The room property "b" is set to true before the start request, which carries the
        // opponent's key and the seconds spent waiting.
        PhotonNetwork.room.SetCustomProperties(new Hashtable(){
            { "b", true }
        });

        RealPVPStartFight_ClientRequest request = new RealPVPStartFight_ClientRequest(otherPlayerKey, waitingTime, enterArena_Action);
        request.DoGOP_SendRequest(false);
    }
    
    private void enterArena_Action(RealPVPStartFightResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // On success the popup hides without disconnecting, and the in-game scene is entered
            // with the Photon connection still open. On failure the connection is dropped and the
            // result code is shown.
            HideWaitingPopUp(false);
            UI_MainUIManager.Instance.SwitchToInGameScene(m_fightData, null, true);
        }
        else
        {
            HideWaitingPopUp(true);
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
    }
}
