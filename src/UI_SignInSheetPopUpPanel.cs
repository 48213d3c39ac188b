/*
 * Displays the monthly daily-bonus calendar and claims the current day's bonus with the server.
 * OnShow caches the player data in pd, clears autoSignFailed and calls RenewData. RenewData
 * rebuilds one item per calendar entry and then calls checkAutoSign, which sends the claim request
 * when today's bonus is unclaimed. Tapping an item either claims the current day or opens the
 * detail pop-up. The shared callback handles every claim response: on success it shows the
 * confirmation pop-up and rebuilds, and on failure it sets autoSignFailed so the rebuild does not
 * resend the request.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Photon.Operations;

public class UI_SignInSheetPopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick {
    public Transform itemArea;
    public GameObject contentPopUp;
    public Text getBonusCount;
    public Image contentIcon;
    public Image contentFrame;
    public Text contentName;
    public Text level;
    public Text description;
    public Text signInContent;

    /// <summary>
    /// Cached player data, set in OnShow and showContentPopUp and read by RenewData and callback,
    /// so RenewData must not run before the panel has been shown.
    /// </summary>
    private PlayerData pd;
    /// <summary>
    /// Calendar entries for the current month, keyed by an int and kept in key order so the items
    /// are created in that order; callback looks up the claimed entry here by dailyBonusCount.
    /// </summary>
    private SortedDictionary<int, DailyBonusExcelEntity> bonusList;
    private List<Action> actionList;
    private List<GameObject> objectList;
    /// <summary>
    /// Set when a claim response fails; RenewData skips checkAutoSign while it is true, so a
    /// failing claim is not resent on every rebuild. OnShow clears it.
    /// </summary>
    private bool autoSignFailed;

    private static UI_SignInSheetPopUpPanel m_instance;
    /// <summary>
    /// Returns the instance registered in Awake, or asks the main UI manager for one when none is
    /// registered yet.
    /// </summary>
    public static UI_SignInSheetPopUpPanel Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SignInSheetPopUpPanel>();
            }
            return m_instance;
        }
    }

    private void Awake() {
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }
    public override void Initialize() {
        base.Initialize();
    }


    /// <summary>
    /// Rebuilds the calendar for the year and month of the synchronized server time, so the month
    /// shown follows the server clock and not the device clock.
    /// </summary>
    public override void RenewData() {
        resetAllPopUp();

        if (actionList == null) {
            actionList = new List<Action>();
        }
        if (bonusList == null) {
            bonusList = new SortedDictionary<int, DailyBonusExcelEntity>();
        }
        setText();
        objectList = ListTool.resetList(objectList);
        // Replaces the empty dictionary created above with the manager's data for that month.
        bonusList = DailyBonusExcelManager.Instance.getDataListByYM(DataManager.Instance.GetPlayerData.synchronizedNowTime.Year, DataManager.Instance.GetPlayerData.synchronizedNowTime.Month);
        foreach (KeyValuePair<int, DailyBonusExcelEntity> k in bonusList) {
            GameObject go = UI_PrefabLoader.Load(PrefabName.DailyBonusItem, itemArea.gameObject, GetType());
            SignInItem signIn = go.GetComponent<SignInItem>();
            signIn.init(k.Value);
            signIn.setCallback(onClick_SingIn, null, null);
            objectList.Add(go);
        }
        // Example: with dailyBonusCount 5 and today's bonus unclaimed this shows 4, and once the
        // bonus is claimed it shows 5.
        if (!pd.playerDBEntity.isNormalDailyBonusGot) {
            getBonusCount.text = (pd.playerDBEntity.dailyBonusCount - 1).ToString(); ;
        }
        else {
            getBonusCount.text = pd.playerDBEntity.dailyBonusCount.ToString();
        }
        // Runs last so the request goes out after the items exist; a successful response calls
        // RenewData again, which repeats this check.
        if (!autoSignFailed) {
            checkAutoSign();
        }
    }

    /// <summary>
    /// Sends a claim only when today's bonus is unclaimed and the month's data has an entry for the
    /// day numbered dailyBonusCount; with no such entry nothing is sent.
    /// </summary>
    public void checkAutoSign() {
        if (!DataManager.Instance.GetPlayerData.playerDBEntity.isNormalDailyBonusGot) {
            DailyBonusExcelEntity isBonusDay = DailyBonusExcelManager.Instance.getDataByYMD(DataManager.Instance.GetPlayerData.synchronizedNowTime.Year, DataManager.Instance.GetPlayerData.synchronizedNowTime.Month,
                DataManager.Instance.GetPlayerData.playerDBEntity.dailyBonusCount);
            if (isBonusDay != null) {
        GetDailyBonusClientRequest request = new GetDailyBonusClientRequest(isBonusDay.year, isBonusDay.month, isBonusDay.dayCount, callback);
        request.doGopSendRequest();
    }
        }
    }

    public void setText() {
        signInContent.text = PanelContentExcelManager.GetContentText("SignIn_Explain");
    }

    /// <summary>
    /// pd and the failure flag are set before RenewData because RenewData reads pd and consults the
    /// flag.
    /// </summary>
    protected override void OnShow() {
        base.OnShow();
        pd = DataManager.Instance.GetPlayerData;
        autoSignFailed = false;
        RenewData();
    }

    /// <summary>
    /// Updates the sign-in reminder before hiding, so it reflects any claim made while the panel
    /// was open.
    /// </summary>
    protected override void OnHide() {
        NewContentReminder.Instance.checkSignIn();
        base.OnHide();
    }

    public void BlackBackground_OnClick() {
        Hide(true);
    }

    #region MonoBehaviour Function
    void Start() {
    }
    void Update() {
    }
    #endregion

    #region UI Function
    public void resetAllPopUp()  {
        contentPopUp.SetActive(false);
    }

    public void onClickRuleButton() {
        resetAllPopUp();
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.DailyBonus);
    }

    /// <summary>
    /// Content pop up show.
    /// </summary>
    /// <param name="id">current day.</param>
    /// <param name="si">current item.</param>
    public void showContentPopUp(int id,SignInItem si) {
        resetAllPopUp();

        DailyBonusExcelEntity item = si.excelData;

        pd = DataManager.Instance.GetPlayerData;
        // Tapping the item whose id equals dailyBonusCount while today's bonus is unclaimed claims
        // it instead of showing details. For example, with count 5 unclaimed, tapping item 5 sends
        // the request, while tapping item 5 after claiming, or item 3, opens the detail view.
        if (id == pd.playerDBEntity.dailyBonusCount && !(id == pd.playerDBEntity.dailyBonusCount && pd.playerDBEntity.isNormalDailyBonusGot)) {

            GetDailyBonusClientRequest request = new GetDailyBonusClientRequest(pd.synchronizedNowTime.Year, pd.synchronizedNowTime.Month, pd.playerDBEntity.dailyBonusCount, callback);
            request.doGopSendRequest();
            return;
        }

        Sprite icon = null;
        Sprite frame = null;

        // Fills the detail view from the entry's normal reward item; the level text is hidden for
        // these rewards.
        ImageLoader.LoadItemPicAandFrame(item.normalItem.excelData.itemPic, item.normalItem.excelData.rankExcelEntity.rankPic, out icon, out frame);
        contentIcon.sprite = icon;
        contentFrame.sprite = frame;
        contentName.text = item.normalItem.excelData.getName;
        description.text = item.normalItem.getDisplayString;
        level.gameObject.SetActive(false);
        contentPopUp.SetActive(true);
    }

    /// <summary>
    /// Hide the content pop up.
    /// </summary>
    public void hideContentPopUp() {
        contentPopUp.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the panel when the gain-gift pop-up closes.
    /// </summary>
    public void closeGainGiftPopUp() {
        RenewData();
    }
    #endregion

    /// <summary>
    /// Handles both automatic and tapped claims.
    /// </summary>
    private void callback(GetDailyBonusResponse response) {
        if (response.result.IsGeneralSuccsess()) {
            DataManager.Instance.GetPlayerData.weightedGiftList = response.weightedGiftList;
            List<ItemDBEntity> giftList = new List<ItemDBEntity>();
            if (response.normalItem != null && response.normalItem.quantity > 0) {
                giftList.Add(response.normalItem);
            }
            if (response.VIPItem != null && response.VIPItem.quantity > 0) {
                giftList.Add(response.VIPItem);
            }
           
            string s = PanelContentExcelManager.GetContentText("GetRewardTitle");
            // Looks up the entry by dailyBonusCount as read from the player data at this point,
            // then rebuilds the panel and refreshes the resource panel.
            UI_DailyConfirmOnlyPopUpPanel.Instance.Show(bonusList[pd.playerDBEntity.dailyBonusCount]);
            RenewData();
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }
        else {
            // The flag is set before RenewData so the rebuild skips the automatic claim and does
            // not repeat the same failing request.
            autoSignFailed = true;
            RenewData();
            TextAlertSystem.Instance.Show(response.result);
        }
    }

    /// <summary>
    /// Registered as each item's click callback in RenewData.
    /// </summary>
    void onClick_SingIn(SignInItem sitem) {
        showContentPopUp(sitem.id, sitem);
    }
}
