using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Arena screen. Loading and refreshing are split across flags that Update drains once per frame,
/// so network callbacks only set shouldInit or should_refreshOpponentData and the UI work happens
/// on the next frame.
/// </summary>
public class UI_PvPPanel : MultiUIPanelBase {

    #region Variables
    private bool shouldInit = false;
    /// <summary>
    /// Stays false until initUI has run once. While false, Update skips the cooldown and season
    /// countdown, and SetOpponentData asks for a full init instead of a plain refresh.
    /// </summary>
    private bool isUIInitial = false; // Determine if all required UI has been instantiated once. (So far ArenaRankInfo part)
    
    public static readonly Color eloTop = new Color(204f / 255f, 180f / 255f, 252f / 255f);
    public static readonly Color eloBottom = new Color(81/255f, 71/255f, 222/255f);

    private bool should_refreshOpponentData = false; // Determine if UIs of opponent data should be updated.
    private ListOfPlayerArenaData opponentData = null; // Opponent data for client to refresh UIs

    public Text txtArenaCurrent = null;
    public Text txtArenaMax = null;
    public Text txtArenaNext = null;
    public Text txtArenaNextMeta = null;
    public Image imgArenaExpBar = null;
    public Image imgArenaRankBack = null; // Back part of rank badge
    public Image imgArenaRankFront = null; // Front part of rank badge
    public Text txtSeasonDate = null;
    /// <summary> Show your team's power </summary>
    public Text txtYourTeamPower = null;
    /// <summary> Next entering bonus info </summary>
    public GameObject objNextBonus = null;
    public GridLayoutGroup gridBonusItem = null;
    public ItemObject refreshCurrencyItem = null;
    public ItemObject merchantCurrencyItem = null;
    public Text txtRamainTimes = null;
    public Text txtMaxTimes = null;
    public GameObject objRefightArea = null;
    public GameObject objRechargeArea = null;
    public ItemObject rechargeCostItem = null; // Diamond
    public Text txtRechallengeTime = null;
    public Text txtCurrencyCost = null;
    public Button refreshOppButton = null;
    /// <summary> List of hero for display </summary>
    public List<TeamArrangePanel_SItem> uiHeroes = new List<TeamArrangePanel_SItem>();
    /// <summary> List of VS opponent </summary>
    public List<UI_ArenaOpponent> uiOpponents = new List<UI_ArenaOpponent>();

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. The getter falls back to the main UI manager when the
    /// panel has not woken yet.
    /// </summary>
    private static UI_PvPPanel m_instance = null;
    public static UI_PvPPanel Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PvPPanel>();
            }
            return m_instance;
        }
    }

    private List<ArenaRecordDBEntity> m_recodList = new List<ArenaRecordDBEntity>();
    #endregion Variables

    #region Unity
    private void Awake() {
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }

    // Use this for initialization
    void Start() {
        isUIInitial = false;
    }

    // Update is called once per frame
    void Update() {

        // The countdowns only tick after initUI, because they drive areas and buttons that initUI
        // prepares.
        if (isUIInitial) {
            updateRechallengeData();
            updateSeasonDate();
        }
        // Clearing shouldInit before initUI means one request runs one init. initUI itself sets
        // should_refreshOpponentData, so the opponent rows are filled later in this same Update
        // call.
        if (shouldInit) {
            // 第一次初始化時不會擋掉後面的初始化
            shouldInit = false;
            isUIInitial = true;
            initUI();
        }
        // refreshOpponentData reads opponentData.list, so this flag must only be raised after
        // opponentData has been assigned.
        if (should_refreshOpponentData == true) {
            should_refreshOpponentData = false;
            refreshOpponentData();
            refreshSelfData();
        }
    }

    #endregion Unity

    /// <summary>
    /// Initial function for PanelBase
    /// </summary>
    public override void Initialize() {
        base.Initialize();
        setText();
        
        refreshCurrencyItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0, 0));
        merchantCurrencyItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_ARENA_POINT_ID, 0, 0));
    }

    protected override void OnShow() {
        base.OnShow();
        // A negative arenaExp sends a start-arena request first; the opponent list is fetched in
        // that callback. Otherwise cached opponents are used when present, and only a null cache
        // goes to the server.
        if (DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp < 0) {
            isUIInitial = false;
            StartArena_ClientRequest req = new StartArena_ClientRequest(onCallbackStartArena);
            req.DoGOP_SendRequest(false);
        }
        else {
            opponentData = DataManager.Instance.getCurrentArenaOpponent();
            if (opponentData != null) {
                shouldInit = true;
            }
            else {
                requestServerForArenaOpponent();
            }
        }
    }
    #region Initial
    private void initUI() {
        // The challenge and information callbacks are assigned on every init, so a repeated init
        // replaces them rather than adding more.
        foreach (UI_ArenaOpponent op in uiOpponents) {
            op.onChallengeCallback = onClickOpponenetChallenge;
            op.onInformationCallback = onClickOpponenetInformation;
        }

        refreshTeamData();

        should_refreshOpponentData = true;
        
        refreshCooldownData();
    }
    #endregion Initial

    /// <summary>
    /// To set text according to game language
    /// </summary>
    public void setText() { }
    /// <summary>
    /// Set elo text color
    /// </summary>
    public void setElo(int data, Text rankText) {
        // The data argument is not read; every rank text gets the same fixed gradient.
        rankText.gameObject.GetComponent<Gradient>().topColor = eloTop;
        rankText.gameObject.GetComponent<Gradient>().bottomColor = eloBottom;
    }
    #region Refresh UI
    /// <summary>
    /// Refresh the information of your account
    /// </summary>
    public void refreshSelfData() {
        //set arena point data
        string picFileName = DataManager.Instance.GetPlayerData.playerDBEntity.picName;
        Sprite spriteSelfHead = ImageLoader.LoadPlayerIcon(picFileName);

        var rankData = DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData;
        txtArenaCurrent.text = rankData.currentExp.ToString();
        imgArenaRankBack.sprite = ImageLoader.LoadOtherPic(rankData.excelEntity.picBack);
        imgArenaRankFront.sprite = ImageLoader.LoadOtherPic(rankData.excelEntity.picFront);

        if (rankData.hasNextLevel) {
            txtArenaNextMeta.gameObject.SetActive(true);

            // Show expbar with exp gap
            txtArenaMax.text = "/" + rankData.nextLevelExp;
            // Gap to next rank. Example: currentExp 350 with nextLevelExp 500 shows "/500", 150 to
            // go, and a bar 0.7 full.
            txtArenaNext.text = (rankData.nextLevelExp - rankData.currentExp).ToString();
            imgArenaExpBar.fillAmount = (float)rankData.currentExp / (float)rankData.nextLevelExp;

            //arena next level gif part
            objNextBonus.SetActive(true);
            // Old bonus icons are destroyed first so that repeated refreshes do not stack them in
            // the grid.
            MultiUIPanelBase.DestroyAllChildGameObject(gridBonusItem.gameObject);
            ArenaRankExcelEntity nextArenaData = ArenaRankExcelManager.Instance.getDataFromLevel(rankData.level + 1);
            // Rank data with no entering bonus leaves the grid empty while the bonus area stays
            // visible.
            if (nextArenaData.enteringBonus != null) {
                foreach (ItemDBEntity item in nextArenaData.enteringBonus) {
                    GameObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, gridBonusItem.gameObject, GetType());
                    ItemObject itemObject = itemObj.GetComponent<ItemObject>();
                    itemObject.setItem(item);
                    itemObject.setDisplayParameter(true, true, true, true);
                    itemObject.setCallback(null, onDown_Item, onUp_Item);
                }
            }
        }
        else {
            txtArenaNextMeta.gameObject.SetActive(false);
            txtArenaMax.text = string.Empty;
            txtArenaNext.text = string.Empty;
            // At top rank the bar is drawn full and the next-rank texts are blanked.
            imgArenaExpBar.fillAmount = 1.0f;
            objNextBonus.SetActive(false);
        }
        
    }
    
    private void refreshTeamData() {
        HeroTeamDBEntity arenaDefenseTeam;
        DataManager.Instance.GetPlayerData.getHeroTeam(out arenaDefenseTeam, HeroTeamType.ArenaDefense);
        if (arenaDefenseTeam != null) {
            List<HeroDBEntity> heroList = arenaDefenseTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
            float teamPower = 0.0f;
            // uiHeroes needs at least as many slots as the defence team has heroes. Slots past the
            // team size keep whatever they showed before. Team power is the summed fight power,
            // rounded to a whole number.
            for (int i = 0; i < heroList.Count; i++) {
                uiHeroes[i].SetInformation(heroList[i], TeamArrangePanel_SItem.ShowType.Common);
                uiHeroes[i].ActiveSelectHint(false);
                teamPower += heroList[i].getFightPower(DataManager.Instance.GetPlayerData);
            }
            txtYourTeamPower.text = teamPower.ToString("0");
        }
    }

    /// <summary>
    /// Refresh the information of opponents
    /// </summary>
    public void refreshOpponentData() {
        int index = 0;
        foreach (UI_ArenaOpponent op in uiOpponents) {
            // Opponent slots beyond the list count are hidden. Each shown slot stores its index,
            // which onClickOpponenetChallenge passes into ArenaFightData.
            if (index < opponentData.list.Count) {
                uiOpponents[index].setVisible(true);
                uiOpponents[index].index = index;
                uiOpponents[index].playerArenaData = opponentData.list[index];
            }
            else {
                uiOpponents[index].setVisible(false);
            }
            index++;
        }
    }

    /// <summary>
    /// Refresh the cool down value
    /// </summary>
    public void refreshCooldownData() {
        txtRamainTimes.text = DataManager.Instance.GetPlayerData.playerDBEntity.arenaQuota.ToString();
        txtCurrencyCost.text = GameDefinitions.Instance.ARENA_OPPONENT_REFRESH_PRICE.quantity.ToString();
    }
    #endregion Refresh UI

    #region Area behaviour switching functions
    /// <summary>
    /// Refresh the countdown time of cool down. And Switch the area behaviour of recharge and refight.
    /// </summary>
    private void updateRechallengeData() {
        // With quota left, the refresh-opponent button is locked while its cooldown runs. With no
        // quota, refresh is locked, and the recharge area appears only while purchases remain in
        // the price table.
        if (DataManager.Instance.GetPlayerData.playerDBEntity.arenaQuota > 0) {
            objRechargeArea.SetActive(false);
            TimeSpan nextCooldown = DataManager.Instance.GetPlayerData.getNextArenaRefreshOpponentCooldown();
            if (nextCooldown.TotalSeconds > 0.0d) {
                refreshOppButton.interactable = false;
                objRefightArea.SetActive(true);
                // Total minutes are floored so that a cooldown over an hour keeps counting up,
                // e.g. 75m 5s shows "75:05".
                string minString = Math.Floor(nextCooldown.TotalMinutes).ToString("00");
                string secString = nextCooldown.Seconds.ToString("00");
                txtRechallengeTime.text = minString + ":" + secString;
            }
            else {
                refreshOppButton.interactable = true;
                objRefightArea.SetActive(false);
            }
        }
        else {
            refreshOppButton.interactable = false;
            objRefightArea.SetActive(false);
            if (DataManager.Instance.GetPlayerData.playerDBEntity.arenaBuyCount < GameDefinitions.Instance.ARENA_BUY_QUOTA_PRICE.Count) {
                // Setting the cost only when the area turns on keeps this per-frame path from
                // rebuilding the item every frame. arenaBuyCount indexes the price table, so the
                // bound check above keeps it inside the table.
                if (!objRechargeArea.activeSelf) {
                    objRechargeArea.SetActive(true);
                    rechargeCostItem.setItem(new ItemDBEntity(
                        GameDefinitions.Instance.ARENA_BUY_QUOTA_ITEM_ID,
                        GameDefinitions.Instance.ARENA_BUY_QUOTA_PRICE[DataManager.Instance.GetPlayerData.playerDBEntity.arenaBuyCount]));
                }
            }
            else {
                objRechargeArea.SetActive(false);
            }
        }
    }

    private void updateSeasonDate() {
        DateTime now = DataManager.Instance.GetPlayerData.synchronizedNowTime;
        DorvimexTuple<DateTime, string> nextEvent = null;
        bool success = GameDefinitions.Instance.ARENA_SEASON_UPDATE_TIME.getFirstEvent(now, DateTime.MaxValue, out nextEvent);
        if (success) {
            TimeSpan span = nextEvent.item1.Subtract(now);
            // Above one hour, the days and hours texts are used. Hours get +1 so that partial
            // hours round up, e.g. 2d 3h 20m shows 2 days 4 hours.
            if (span.TotalHours > 1) {
                // More than 1 hour to refresh
                string result = PanelContentExcelManager.GetContentText("Arena_SeasonDate_DayHour");
                result = string.Format(result, span.Days.ToString(), (1+span.Hours).ToString());
                txtSeasonDate.text = result;
            }
            else {
                // Less than 1 hour to refresh
                string result = PanelContentExcelManager.GetContentText("Arena_SeasonDate_MinuteSecond");
                result = string.Format(result, span.Minutes.ToString(), span.Seconds.ToString());
                txtSeasonDate.text = result;
            }
        }
        else {
            // When no upcoming season event is found, the date text is blanked.
            txtSeasonDate.text = string.Empty;
        }
    }

    #endregion

    #region Call Back Function & Request
    private void onCallbackStartArena() {
        // The flag is reset so that the opponent response leads to a full initUI.
        isUIInitial = false;
        requestServerForArenaOpponent();
    }

    /// <summary>
    /// Sendting the request of arena opponent data to server and waiting for server to return the reponse. 
    /// Used when the opponent data is null or a refresh is requested.
    /// </summary>
    private void requestServerForArenaOpponent(bool isRefresh = false) {
        // A server request is made when the cache is empty or isRefresh is set. Otherwise the
        // cached data is applied directly.
        if (isRefresh || DataManager.Instance.getCurrentArenaOpponent() == null) {
            GetArenaOpponent_ClientRequest opReq = new GetArenaOpponent_ClientRequest(onCallbackGetArenaOpponent, isRefresh);
            opReq.DoGOP_SendRequest(false);
        }
        else {
            SetOpponentData();
        }
    }

    /// <summary>
    /// The call back function to initial the arena opponents data and UI.
    /// </summary>
    private void onCallbackGetArenaOpponent(GetArenaOpponentResponse response) {
        if (response.result.IsGeneralSuccsess()) {
            // Fight records come only with this response, so the record popup shows an empty list
            // until a fetch has succeeded.
            m_recodList = response.record;
            SetOpponentData();
        }
        else {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
    }

    /// <summary>
    /// Reset the client opponenet data and determine to shouldInit or to refresh UI.
    /// </summary>
    private void SetOpponentData() {
        opponentData = DataManager.Instance.getCurrentArenaOpponent();

        if (isUIInitial) {
            should_refreshOpponentData = true;
        }
        else {
            shouldInit = true;
        }
    }

    #endregion

    #region Button Click Handler
    public void onDown_Item(ItemObject itemObj) {
        ItemDBEntity item = itemObj.item;
        RectTransform itemFrame = itemObj.GetComponent<RectTransform>();
        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = item;
        NewToolTip.instance.Show(itemFrame, content, new List<ToolTipSide> { ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    public void onUp_Item(ItemObject itemObj) {
        NewToolTip.instance.closeAll();
    }

    /// <summary>
    /// The call back function to call a page to show how to arrange your hero team.(to show the detail about arena rule)
    /// </summary>
    public void btnOnClick_ShowRule() {
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.PvP);
    }

    /// <summary>
    /// The call back function to call a page to show the arena level ranking.
    /// </summary>
    public void btnOnClick_LeaderBoard() {
        UI_MainUIManager.Instance.switchPanels(PanelName.Ranking);
    }

    /// <summary>
    /// The call back function to call a page to show the fight record of arena.
    /// </summary>
    public void btnOnClick_FightRecord() {
        UI_NormalPVPRecordPopup.Instance.Show(m_recodList);
    }

    /// <summary>
    /// The call back function to call a page to show the arena merchant.
    /// </summary>
    public void btnOnClick_ArenaMerchant() {
        UI_MainUIManager.Instance.switchPanels(PanelName.PVPShop);
    }

    /// <summary>
    /// The call back function to call a page to adjust your defend hero team.
    /// </summary>
    public void btnOnClick_AdjustDefendTeam() {
        HeroTeamDBEntity arenaDefenseTeam;
        DataManager.Instance.GetPlayerData.getHeroTeam(out arenaDefenseTeam, HeroTeamType.ArenaDefense);
         // Sending hard-coded ArenaFightData just to direct player to edit defender's team.
        ArenaFightData fightData = new ArenaFightData(new PlayerArenaData(), 0, arenaDefenseTeam);
        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, null, fightData);
    }

    /// <summary>
    /// The behaviour of refresh opponent cool down button
    /// </summary>
    public void btnOnClick_RefreshOpponent() {
        // The prefetched next set is tried first; an empty or missing set falls back to a server
        // request with isRefresh set.
        opponentData = DataManager.Instance.getNextArenaOpponent();
        if (opponentData == null || opponentData.list.Count == 0) {
            requestServerForArenaOpponent(true);
        }
        else {
            should_refreshOpponentData = true;
        }
    }

    /// <summary>
    /// The behaviour of the recharge button
    /// </summary>
    public void btnOnClick_ReleaseCooldown() {
        ArenaReleaseCooldown_ClientRequest req = new ArenaReleaseCooldown_ClientRequest(
            callback: handleRelaseCooldownCallback);
        req.DoGOP_SendRequest(false);
    }

    /// <summary>
    /// Handle response of arena refight relase cooldown.
    /// </summary>
    /// <param name="response"></param>
    public void handleRelaseCooldownCallback(ArenaRelaseCooldownResponse response) {
        if (response.result.IsGeneralSuccsess()) {
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }
        else {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
            // A season-update result closes the panel, since the arena cannot be used until the
            // season changes.
            if (response.result == GameOPResultCode.ArenaIsNotAvalibleForSeaonUpdate) {
                UI_MainUIManager.Instance.GoBackPreviousConfig();
            }
        }
    }

    /// <summary>
    /// The behaviour of the buy quota button
    /// </summary>
    public void btnOnClick_BuyQuota() {
        ArenaBuyQuota_ClientRequest req = new ArenaBuyQuota_ClientRequest(
            callback: handleBuyQuotaCallback);
        req.DoGOP_SendRequest(false);
    }

    /// <summary>
    /// Handle response of arena refight buy quota.
    /// </summary>
    /// <param name="response"></param>
    public void handleBuyQuotaCallback(ArenaBuyQuotaResponse response) {
        if (response.result.IsGeneralSuccsess()) {
            refreshCooldownData();
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }
        else {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
            if (response.result == GameOPResultCode.ArenaIsNotAvalibleForSeaonUpdate) {
                UI_MainUIManager.Instance.GoBackPreviousConfig();
            }
        }
    }

    /// <summary>
    /// The call back funtion to issue the data of hero team and where the opponet is.
    /// </summary>
    /// <param name="opponent">The opponent prefab on UI</param>
    private void onClickOpponenetChallenge(UI_ArenaOpponent opponent) {
        // Quota is checked here on the client before going to team arrangement.
        if (DataManager.Instance.GetPlayerData.playerDBEntity.arenaQuota <= 0) {
            TextAlertSystem.Instance.Show(GameOPResultCode.ArenaFightHasNoQuota, 1.5f);
            return;
        }
        HeroTeamDBEntity heroTeam;
        DataManager.Instance.GetPlayerData.getHeroTeam(out heroTeam, HeroTeamType.ArenaAttack);
        ArenaFightData fightData = new ArenaFightData(opponent.playerArenaData, opponent.index, heroTeam);
        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, null, fightData); 
    }

    /// <summary>
    /// The call back funtion to issue the data of hero team and who is the opponet.
    /// </summary>
    /// <param name="opponent">The opponent prefab on UI</param>
    private void onClickOpponenetInformation(UI_ArenaOpponent opponent) {
        UI_OpponentInfoPopUp.Instance.Show(true);
        UI_OpponentInfoPopUp.Instance.setData(opponent.playerArenaData);
    }
    #endregion Button Click Handler
}
