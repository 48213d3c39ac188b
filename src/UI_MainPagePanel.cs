/*
 * Builds the game's main page. Initialize loads the decorated background and character. It then
 * shares two button slots among special gifts, lucky bags and milk gifts, and sets the
 * gold-and-exp banner from any running extra-campaign operation. Each OnShow clears the quick chat
 * window, rejoins chat (which rebuilds the window in its success callback), and re-evaluates
 * buttons that depend on operation status or player level. Click handlers switch panels through
 * UI_MainUIManager or open popups, and several first send a request that refreshes operation data
 * and open the view in its callback. Update polls a dialog table on a timer to drive the
 * character's speech bubble, which OnCharacterClick, OnBubbleClick and ResetBubble share through
 * nowDialog and lastUpdateBubbleTime.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.IngameData;
using Dorvimex.Core.Data;

/// <summary>
/// 主頁（非模組化版）：僅負責初始化、轉場、顯示頻道訊息
/// </summary>
public class UI_MainPagePanel : MultiUIPanelBase
{
	/// <summary>
	/// Parent of the chat line objects. OnShow empties it, showAllChatData rebuilds it, and
	/// addSingleChatToQuickWindow trims it to MAXIMUM_CHAT_MESSAGE_QUICK_WINDOW children.
	/// </summary>
	public GameObject chatQuickWindow;

	public bool isFromIngame = false;

	public GameObject charObject;
	public GameObject mainUI_BGLayer;
	public GameObject mainUI_CharLayer;

	public GameObject annoucementArea;
	/// <summary>
	/// Created at most once by updateAnnoucement; once it exists, later calls only refresh its
	/// pictures.
	/// </summary>
	UI_AnnoucementWidget annoucementWidget = null;

	public GameObject raidBossButton;

	public GameObject tutorialMissionButton;

	public GameObject puzzleButton;

	public Animator chaBubbleAnimator;
	public Text chaBubbleText;
	/// <summary>
	/// Set by Update when the chosen dialog carries a Click condition. OnCharacterClick shows the
	/// bubble only when this and nowDialog are both set.
	/// </summary>
	bool isAbleToClickBubble = false;
	/// <summary>
	/// Dialog currently driving the bubble. Update clears it at the start of each refresh,
	/// ResetBubble clears it, and OnBubbleClick reads its click action.
	/// </summary>
	DecorationDialogExcelEntity nowDialog;

	public bool isLogin = true;

	public RegisterPurchaseButton registerPurchaseButton;

	public GameObject stageBonusArea;
	public ItemObject chapterBonus;
	public Image FateRoadBigPic;
	public Text chapterBonusText;

	/// <summary>
	/// Only element 0 is written, by setSingleChat, so the array needs at least one entry.
	/// </summary>
	public ChatSystem_QuckWindow_SItem[] singleChatMessage;

    public DailyMissionArea dailyMissionArea;

    public MilkGiftButton milkGiftN;
    public MilkGiftButton milkGiftM;
    public SpecialGiftButton specialGiftButton1;
    public SpecialGiftButton specialGiftButton2;
    public UI_XOperation_SItem_ForLuckyBag luckyBagButton1;
    public UI_XOperation_SItem_ForLuckyBag luckyBagButton2;

    public Image GoldAndExpImage;
    public GameObject GoldAndExpText;

    public ButtonChecker ButtonChecker;

    /// <summary>
    /// Default banner sprite, captured in Initialize before checkEventStage runs. checkEventStage
    /// restores it when no extra campaign is working.
    /// </summary>
    Sprite goldAndExpOriginSprite;

    /// <summary>
    /// Remembered so that a character created later by LoadChar, possibly after an asynchronous
    /// bundle load, still gets the last visibility passed to SetCharacterActive.
    /// </summary>
    bool shouldCharActive = true;

    /// <summary>
    /// Starts at the default DateTime value, so the first Update passes the interval check at once
    /// and picks a dialog immediately.
    /// </summary>
    DateTime lastUpdateBubbleTime = new DateTime();

    /// <summary>
    /// 是否跳轉其他視窗後儲存位置
    /// </summary>
    bool m_save = true;

    //目前頻道，用於聊天室功能
    ChatMessageType m_chatType = ChatMessageType.None;
    /// <summary>
    /// Awake sets this and OnDestroy clears it, so the Instance getter only asks the manager when
    /// no live panel has registered itself.
    /// </summary>
    private static UI_MainPagePanel m_instance;
    /// <summary>
    /// 單例模式
    /// </summary>
    public static UI_MainPagePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_MainPagePanel>();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// PlayerPrefs key holding the yyyy-MM-dd day on which checkingAutoPopup last queued the month
    /// gift popup.
    /// </summary>
    public static string IS_XOP_POPUP_SHOW = "IS_XOP_POPUP_SHOW";

    //作為聊天命令列表更新用
    List<ChatMessageType> chatTypeList = new List<ChatMessageType>();

    //自動顯示的流程
    MultiUIPopUpPanel currentAutoPopup = null;

    List<NewsDBEntity> newsList;

    /// <summary>
    /// Emptied by handleShowChatData after each full rebuild of the quick window.
    /// </summary>
    Queue<ChatMessage> newMessageQueue = new Queue<ChatMessage>();

    /// <summary>
    /// Receives configs from checkingAutoPopup: the sign-in sheet and the once-per-day month gift
    /// popup.
    /// </summary>
    Queue<UIWidgetConfig> widgetConfigQueue = new Queue<UIWidgetConfig>();

    #region 生命週期
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion


    /// <summary>
    /// Order matters here. The chat popup is initialized first, icons are hidden before the base
    /// initialization, and the banner's default sprite is saved before the gift and event checks
    /// that may change it.
    /// </summary>
    public override void Initialize()
    {
        UI_ChatSystemPopUp.Instance.Initialize();

        m_save = true;
        isLogin = true;
        hideAllIcon();
        base.Initialize();

        updateBackgroundAndCharacter(true, true);

        // Must run before checkEventStage, which may overwrite GoldAndExpImage.sprite. This saved
        // value is what it restores when no campaign is running.
        goldAndExpOriginSprite = GoldAndExpImage.sprite;

        CheckGiftArea();
        checkEventStage();

        // Feeds the register-purchase button the payment entry looked up by
        // DEFAULT_REGISTER_PURCHASE_ID; the same id is checked again in onClickRegisterPurchase.
        registerPurchaseButton.setData(
            DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(GameDefinitions.Instance.DEFAULT_REGISTER_PURCHASE_ID));

        UI_NewsPopUp.Instance.checkToShow();
    }

    /// <summary>
    /// Each check returns how many of the two shared slots are left, so the order sets priority.
    /// With two eligible special gifts, both slots go to them and every lucky bag and milk button
    /// is hidden. With one, the first lucky bag button takes the last slot and the milk buttons get
    /// zero.
    /// </summary>
    public void CheckGiftArea()
    {
        int giftCheck = checkSpecialGift();

        giftCheck = checkLuckyBag(giftCheck);

        checkMilkGift(giftCheck);

    }

    /// <summary>
    /// Scans operations in manager order and stops at the first enabled, working ExtraCampaign. It
    /// swaps the banner picture and hides its text. A pic starting with http is loaded from the web
    /// through a coroutine; otherwise a local sprite is loaded.
    /// </summary>
    public void checkEventStage()
    {
        foreach (var item in XOperationBaseManager.Instance.GetList)
        {
            if (item.opeationType == XOpeartionType.ExtraCampaign)
            {
                var status = item.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
                if (item.isEnable && status == XOperationStatus.Working)
                {
                    if (item.pic.StartsWith("http"))
                    {
                        ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, GoldAndExpImage, item.picPath);
                    }
                    else
                    {
                        GoldAndExpImage.sprite = ImageLoader.LoadOtherPic(item.picPath);
                    }
                    GoldAndExpText.SetActive(false);
                    return;
                }
            }
        }

        // Reached only when no extra campaign qualified; restores the sprite saved in Initialize
        // and shows the text again.
        GoldAndExpImage.sprite = goldAndExpOriginSprite;
        GoldAndExpText.SetActive(true);
    }

    /// <summary>
    /// Collects enabled, working BuyableGift operations with at least one gift entry flagged
    /// showOnMainPage. The break adds each operation once, however many of its entries are flagged.
    /// Only the first two, in manager order, can get buttons.
    /// </summary>
    int checkSpecialGift(int availableCount = 2)
    {
        List<XOperationBase> specialGiftList = new List<XOperationBase>();
        foreach (var item in XOperationBaseManager.Instance.GetList)
        {
            if (item.opeationType == XOpeartionType.BuyableGift)
            {
                var status = item.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
                if (item.isEnable && status == XOperationStatus.Working)
                {
                    foreach (var gift in item.giftExtendTable.Values)
                    {
                        if (gift.showOnMainPage)
                        {
                            specialGiftList.Add(item);
                            break;
                        }
                    }
                }
            }
        }

        // Example: three qualifying operations and availableCount 2 fill both buttons and return
        // 0. One operation fills button 1, hides button 2 and returns 1.
        if (specialGiftList.Count >= 1 && availableCount > 0)
        {
            specialGiftButton1.gameObject.SetActive(true);
            specialGiftButton1.SetXopData(specialGiftList[0], onClick_SpecialGift);
            availableCount--;
        }
        else
        {
            specialGiftButton1.gameObject.SetActive(false);
        }

        if (specialGiftList.Count >= 2 && availableCount > 0)
        {
            specialGiftButton2.gameObject.SetActive(true);
            specialGiftButton2.SetXopData(specialGiftList[1], onClick_SpecialGift);
            availableCount--;
        }
        else
        {
            specialGiftButton2.gameObject.SetActive(false);
        }

        return availableCount;
    }

    /// <summary>
    /// Hides both buttons and leaves the slot count untouched when the player has no weighted gifts
    /// or none is still usable. Otherwise button 1 shows the most recently checked gift and button
    /// 2 shows the soonest-expiring one among the rest.
    /// </summary>
    int checkLuckyBag(int availableCount = 2)
    {
        if (DataManager.Instance.GetPlayerData.weightedGiftList == null || DataManager.Instance.GetPlayerData.weightedGiftList.Count == 0)
        {
            luckyBagButton1.gameObject.SetActive(false);
            luckyBagButton2.gameObject.SetActive(false);

            return availableCount;
        }


        // Keeps only gifts whose AvailableTime is still ahead of the synchronized server time and
        // whose bought amount is under the buy limit.
        var giftList = DataManager.Instance.GetPlayerData.weightedGiftList.FindAll(w =>
            w.AvailableTime > DataManager.Instance.GetPlayerData.synchronizedNowTime
            && w.alreadyBuyAmount < w.excelData.buyLimit);

        if (giftList.Count == 0)
        {
            luckyBagButton1.gameObject.SetActive(false);
            luckyBagButton2.gameObject.SetActive(false);

            return availableCount;
        }

        // giftList is non-empty here, so Max has a value. When several gifts tie on lastCheckTime,
        // FirstOrDefault takes the earliest in list order.
        DateTime lastTime = giftList.Max(w => w.lastCheckTime);
        var lastAddGift = giftList.Where(w => w.lastCheckTime == lastTime).FirstOrDefault();
        if (lastAddGift != null)
        {
            // Removed before button 2 is chosen so the same gift cannot appear on both buttons.
            // Example: lastCheckTime hours 3, 2, 1 with AvailableTime hours 5, 4, 6 put the first
            // gift on button 1 and the second on button 2.
            giftList.Remove(lastAddGift);
            if (availableCount > 0)
            {
                luckyBagButton1.gameObject.SetActive(true);
                luckyBagButton1.setData(lastAddGift, onClick_LuckyBag);
                luckyBagButton1.setSelected(false);
                availableCount--;
            }
            else
            {
                luckyBagButton1.gameObject.SetActive(false);
            }
        }

        if (giftList.Count > 0 && availableCount > 0)
        {
            // Button 2 shows the gift closest to expiring among those left; ties again go to the
            // earliest in list order.
            DateTime minTime = giftList.Min(w => w.AvailableTime);
            var minAvailableGift = giftList.Where(w => w.AvailableTime == minTime).FirstOrDefault();

            luckyBagButton2.gameObject.SetActive(true);
            luckyBagButton2.setData(minAvailableGift, onClick_LuckyBag);
            luckyBagButton2.setSelected(false);
            availableCount--;
        }
        else
        {
            luckyBagButton2.gameObject.SetActive(false);
        }

        return availableCount;
    }

    /// <summary>
    /// Records are ordered by selectReason ascending, then by cashPaid descending. When either
    /// payment id has no entry, the comparison returns equal. milkGiftN gets the first record and
    /// milkGiftM the second, as slots allow.
    /// </summary>
    void checkMilkGift(int availableCount = 2)
    {
        int keyCounter = 70001;

        List<MilkGiftPackageRecord> mainRecordList = new List<MilkGiftPackageRecord>();
        foreach (var record in DataManager.Instance.GetPlayerData.milkGiftItemRecord)
        {
            // Stamps each record with the key that onClick_MilkGift later passes to the gift
            // popup, which advances the key only for a package with a main item.
            record.Key.xopTempKey = record.Value.Any(item => item.isMain) ? keyCounter++ : keyCounter;
            mainRecordList.Add(record.Key);
        }

        mainRecordList.Sort((x, y) =>
        {
            if (x.selectReason != y.selectReason)
            {
                return ((int)x.selectReason).CompareTo((int)y.selectReason);
            }

            var xGift = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(x.paymentid);
            var yGift = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(y.paymentid);
            if (xGift != null && yGift != null)
            {
                // Arguments are swapped on purpose for descending order. Example: equal reasons
                // with cashPaid 30 and 90 put the 90 record first, so it lands on milkGiftN.
                return yGift.cashPaid.CompareTo(xGift.cashPaid);
            }

            return 0;
        });

        if (mainRecordList.Count >= 1 && availableCount > 0)
        {
            milkGiftN.gameObject.SetActive(true);
            // The sorted key is used to look its item list back up in the same dictionary, so keys
            // must still be present when this runs.
            milkGiftN.setData(mainRecordList[0], DataManager.Instance.GetPlayerData.milkGiftItemRecord[mainRecordList[0]], onClick_MilkGift);
            availableCount--;
        }
        else
        {
            milkGiftN.gameObject.SetActive(false);
        }

        if (mainRecordList.Count >= 2 && availableCount > 0)
        {
            milkGiftM.gameObject.SetActive(true);
            milkGiftM.setData(mainRecordList[1], DataManager.Instance.GetPlayerData.milkGiftItemRecord[mainRecordList[1]], onClick_MilkGift);
        }
        else
        {
            milkGiftM.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Passes the xopTempKey stamped by checkMilkGift, not an operation key, so clicks depend on
    /// that method having run first.
    /// </summary>
    public void onClick_MilkGift(MilkGiftButton giftButton)
    {
        var config = UI_XOP_Popup.Instance.CreateConfig(XOP_PopupType.Gift, giftButton.record.xopTempKey);
        UI_MainUIManager.Instance.showOneConfig(config);
    }

    public void onClick_SpecialGift(SpecialGiftButton giftButton)
    {
        var config = UI_XOP_Popup.Instance.CreateConfig(XOP_PopupType.Gift, giftButton.XOPBase.key);
        UI_MainUIManager.Instance.showOneConfig(config);
    }

    public void onClick_LuckyBag(UI_XOperation_SItem luckyBagButton)
    {
        var config = UI_XOP_Popup.Instance.CreateConfig(XOP_PopupType.Gift, luckyBagButton.data.key);
        UI_MainUIManager.Instance.showOneConfig(config);
    }

    /// <summary>
    /// Visibility follows whether the RaidBoss subsystem is available to the player.
    /// </summary>
    public void checkRaidBossButton()
    {
        if (DataManager.Instance.GetPlayerData.isSubSystemAvalible(SubSystemType.RaidBoss))
        {
            raidBossButton.SetActive(true);
        }
        else
        {
            raidBossButton.SetActive(false);
        }
    }

    /// <summary>
    /// Shown only for players at level 2 or above, and only while the tutorial mission operation
    /// exists, is enabled and is in Working status.
    /// </summary>
    public void checkTutorialMissionButton()
    {
        //教班任務活動的檢查與取消
        if (DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level < 2)
        {
            tutorialMissionButton.SetActive(false);
            return;
        }

        XOperationBase xop = XOperationBaseManager.Instance.GetList.Find(x => x.generator_key == GameDefinitions.Instance.TUTORIAL_MISSION_XOP_ID);
        if (xop == null)
        {
            tutorialMissionButton.SetActive(false);
            return;
        }

        var status = xop.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
        if (xop.isEnable && status == XOperationStatus.Working)
        {
            tutorialMissionButton.SetActive(true);
        }
        else
        {
            tutorialMissionButton.SetActive(false);
        }
    }

    /// <summary>
    /// Shown only when the manager finds a working Puzzle operation for the player's server at the
    /// synchronized time.
    /// </summary>
    void checkPuzzleButton()
    {
        XOperationBase result = XOperationBaseManager.Instance.GetFirstWorkXOPByType(
            XOpeartionType.Puzzle,
            DataManager.Instance.GetPlayerData.playerDBEntity.serverId,
            DataManager.Instance.GetPlayerData.synchronizedNowTime);

        puzzleButton.SetActive(result != null);
    }

    /*
     * 當Decoration相關物件有使用過的時候會載入最基本的Bundle，
     * 沒更新的時候會被Unload掉，所以所有相關Function都會檢查是否有Load
     */
    public void updateBackgroundAndCharacter(bool changeBG = false, bool changeChar = false)
    {

        if (changeBG)
        {
            string prefabName = DataManager.Instance.getCurrentDecoration(DecorationType.Main_BG).excelData.prefabName;

            if (!DorvimexAssetBundleReader.AssetBundles.ContainsKey("Decoration_" + prefabName + ".unity3d"))
            {
                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew
                    ("Decoration_" + prefabName + ".unity3d",
                    0,
                    0,
                    true,
                    (obj) =>
                    {
                        LoadBG(prefabName);
                        DorvimexAssetBundleReader.UnloadAssetBundle(obj);
                    }));
            }
            else
            {
                LoadBG(prefabName);
            }
        }

        if (changeChar)
        {
            string prefabName = DataManager.Instance.getCurrentDecoration(DecorationType.Main_Char).excelData.prefabName;
            if (!DorvimexAssetBundleReader.AssetBundles.ContainsKey("Decoration_" + prefabName + ".unity3d"))
            {
                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew
                     ("Decoration_" + prefabName + ".unity3d",
                     0,
                     0,
                     true,
                     (obj) =>
                     {
                         LoadChar(prefabName);
                         DorvimexAssetBundleReader.UnloadAssetBundle(obj);
                     }));
            }
            else
            {
                LoadChar(prefabName);
            }
        }
    }

    /// <summary>
    /// Empties the layer before adding the new object so only one background exists. Scale and
    /// local position are reset because SetParent keeps world placement by default.
    /// </summary>
    void LoadBG(string prefabName)
    {
        DestroyAllChildGameObject(mainUI_BGLayer);

        GameObject bgObject = UI_PrefabLoader.getMainUI_BG(prefabName);
        bgObject.transform.SetParent(mainUI_BGLayer.transform);
        bgObject.transform.localScale = Vector3.one;
        bgObject.transform.localPosition = Vector3.zero;

    }
    /// <summary>
    /// Same replacement as LoadBG, but it also keeps charObject, which SetCharacterActive uses, and
    /// applies the visibility remembered in shouldCharActive.
    /// </summary>
    void LoadChar(string prefabName)
    {
        DestroyAllChildGameObject(mainUI_CharLayer);

        charObject = UI_PrefabLoader.getMainUI_Char(prefabName);
        charObject.transform.SetParent(mainUI_CharLayer.transform);
        charObject.transform.localScale = Vector3.one;
        charObject.transform.localPosition = Vector3.zero;
        charObject.SetActive(shouldCharActive);
    }

    #region update公告

    //更新公告
    public void updateAnnoucement()
    {
        if (annoucementWidget == null)
        {
            if (DataWithIDManager<XAnnouncement, int>.Instance.GetList.Count > 0)
            {
                GameObject annoucementWidgetObject = UI_PrefabLoader.Load(typeof(UI_AnnoucementWidget).ToString(), annoucementArea, GetType());

                annoucementWidget = annoucementWidgetObject.GetComponent<UI_AnnoucementWidget>();

                List<XAnnouncement> toSetList =
                    DataWithIDManager<XAnnouncement, int>.Instance.GetList.Take(10).ToList();

                annoucementWidget.setData(toSetList);
            }
        }
        else
        {
            annoucementWidget.refreshPic();
        }
    }

    #endregion update公告
    //檢查是否有要跳出的彈窗，目前有簽到、XOP
    void checkingAutoPopup()
    {
        PlayerData player = DataManager.Instance.GetPlayerData;
        if (player != null && !player.playerDBEntity.isNormalDailyBonusGot)
        {
            UIWidgetConfig config = UI_SignInSheetPopUpPanel.Instance.CreateConfig();
            widgetConfigQueue.Enqueue(config);
        }

        string time = DataManager.Instance.GetPlayerData.synchronizedNowTime.ToString("yyyy-MM-dd");
        string str = PlayerPrefs.GetString(IS_XOP_POPUP_SHOW, "NULL");
        if (time != str)
        {
            PlayerPrefs.SetString(IS_XOP_POPUP_SHOW, time);

            UIWidgetConfig config = UI_XOP_Popup.Instance.CreateConfig(XOP_PopupType.Gift, GameDefinitions.Instance.MONTH_GIFT_XOP_ID);
            widgetConfigQueue.Enqueue(config);
        }
    }
    /// <summary>
    /// The quick window is emptied first. joinChatRoom then refills it from its success callback,
    /// after the other button checks and the daily mission refresh.
    /// </summary>
    protected override void OnShow()
    {
        DestroyAllChildGameObject(chatQuickWindow);
        joinChatRoom();

        showCampaignTarget();
        renewResourceAction();
        checkRaidBossButton();
        checkTutorialMissionButton();
        checkPuzzleButton();

        ButtonChecker.startCheck();
    }


    /// <summary>
    /// An empty mission content hides the stage bonus area; otherwise the text and big picture are
    /// filled in and the area is shown.
    /// </summary>
    public void showCampaignTarget()
    {
        ChapterMission mission = new ChapterMission();
        var missionData = mission.getChapterMissionData();

        if (missionData.content == string.Empty)
        {
            stageBonusArea.SetActive(false);
        }
        else
        {
            chapterBonusText.text = missionData.content;
            FateRoadBigPic.sprite = missionData.bonusBigPic;
            stageBonusArea.SetActive(true);
        }
    }
    /// <summary>
    /// Restarts the main BGM only when a main BGM entry exists and a different clip is playing, so
    /// returning to this page does not restart a track that is already on.
    /// </summary>
    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);

        if (AudioManager.Instance.audioDataTable.ContainsKey(PlayAudioType.BGM_Main)
            && AudioManager.Instance.m_audioSource.clip != AudioManager.Instance.audioDataTable[PlayAudioType.BGM_Main].audioClip)
        {
            AudioManager.Instance.PlayBGM(PlayAudioType.BGM_Main, true);
        }
    }

    public void hideAllIcon()
    {
    }

    public void checkAndActiveAllHiddenPlayerIcons()
    {
    }

    /// <summary>
    /// Panel switches here pass m_save, which Initialize sets to true; most handlers below pass
    /// true directly.
    /// </summary>
    public void Campaign_OnClick()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Normal, this.m_save);
    }
    public void SpecialStage_OnClick()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Special, this.m_save);
    }

    public void FarQuest_OnClick()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.FarQuest, this.m_save);
    }

    /// <summary>
    /// Asks the server whether PvP is open first. It switches panels only on a general success;
    /// otherwise it shows the result code as a 1.5 second alert.
    /// </summary>
    public void PvP_OnClick()
    {
        CheckPVPIsAvalibleClientRequest request = new CheckPVPIsAvalibleClientRequest((response) =>
        {
            if (response.result.IsGeneralSuccsess())
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.PVP, this.m_save);
            }
            else
            {
                TextAlertSystem.Instance.Show(response.result, 1.5f);
            }
        });

        request.DoGOP_SendRequest(false);
        
    }



public void Shop_OnClick()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.NormalShop, this.m_save);
}

/// <summary>
/// 附魔介面
/// </summary>
public void onClickEnchantment()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.Enchantment, true);
}

/// <summary>
/// 公會介面
/// </summary>
public void onClickGuild()
{
    // Players with no guild data, or below Member rank, go to create or join. All others open the
    // guild panel.
    if (DataManager.Instance.GetPlayerData.guildContainer.selfData == null ||
        DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition < GuildPositionType.Member)
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.Guild_CreateOrJoin, true);
    }
    else
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.Guild_New, true);
    }
}

public void GoldAndExp_Onclick()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.GoldAndExp, true);
}

/// <summary>
/// Opens the same Enchantment panel as onClickEnchantment.
/// </summary>
public void MaterialAndEquipment_OnClcik()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.Enchantment, true);
}

public void Gacha_OnClick()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.Gacha, true);
}
public void ChatSystem_OnClick()
{
    UI_ChatSystemPopUp.Instance.Show(true);
}

public void BlackShop_OnClick()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.BlackShop, true);
}

public void onClickRanking()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.Ranking, true);
}

public void onClickMail()
{
    UI_MailPopUp.Instance.Show(true);
}

public void onClickIndexBook()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.IndexBook, true);
}

public void onClickFriend()
{
    UI_FriendListPopUp.Instance.Show(true);
}

public void onClickSignIn()
{
    UI_SignInSheetPopUpPanel.Instance.Show(true);
}

/// <summary>
/// Fetches fresh XO_OperationBase data first and opens the popup only in the response callback, so
/// the popup reads updated operations.
/// </summary>
public void onClickActivity()
{
    HashSet<PlayerDataType> needTypes = new HashSet<PlayerDataType>()
                {
                    PlayerDataType.XO_OperationBase
                };

    var request = new GetXDataClientRequest(needTypes, response =>
    {
        UI_XOP_Popup.Instance.Show(XOP_PopupType.Others);
    });

    request.doGopSendRequest();
}

public void onClickSetting()
{
    UI_ChannelOptionPopUp.Instance.Show(true);
}

public void onClickQuickWindow()
{
    UI_ChatSystemPopUp.Instance.Show(true);
}

public void onClickDecoration()
{
    UI_ChangeDecorationPopup.Instance.Show(true);
}
public void onClickRaidBoss()
{
    UI_RaidBossListPopUp.Instance.Show(true);
}

public void onClickSystemSetting()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.PlayerSetting, true);
}


public void OnClickRealPVP()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.RealPVP, true);
}
public void OnClickHeroList()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.HeroList, true);
}
public void OnClickItemList()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.ItemList, true);
}

public void OnClickSigilList()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.SigilList, true);
}

/// <summary>
/// Sends a GenerateRandomSigil request with the given star value and the other arguments fixed.
/// </summary>
public void OnClickTempSigilButton(int star)
{
    GenerateRandomSigil_ClientRequest request = new GenerateRandomSigil_ClientRequest(10, star, 0, null);
    request.DoGOP_SendRequest();
}

public void OnClickScrapCombine()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.ScrapCombine, true);
}

public void OnClickAchievement()
{
    UI_NewAchievementPopup.Instance.Show(true);
}
public void OnClickDailyBonus()
{
    UI_NewDailyPopup.Instance.Show(true);
}

/// <summary>
/// Runs the register-purchase check locally against player data. On failure it hides the button and
/// shows the result code; on success it opens the purchase popup with the matching payment entry.
/// </summary>
public void onClickRegisterPurchase()
{
    CheckRegisterPurchaseGOP checkRegisterPurchaseGOP = new CheckRegisterPurchaseGOP(GameDefinitions.Instance.DEFAULT_REGISTER_PURCHASE_ID);
    GameOPResultCode result = checkRegisterPurchaseGOP.execute(DataManager.Instance.GetPlayerData);
    if (!checkRegisterPurchaseGOP.result.IsGeneralSuccsess())
    {
        registerPurchaseButton.gameObject.SetActive(false);
        TextAlertSystem.Instance.Show(result, 1.5f);
        return;
    }

    PaymentExcelEntity payment = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(GameDefinitions.Instance.DEFAULT_REGISTER_PURCHASE_ID);
    UI_RegisterPurchasePopup.Instance.Show(payment);
}

/// <summary>
/// When no HyperArenaDefense team is stored, the player needs at least 9 heroes. With fewer, the
/// table entry is removed and an alert is shown instead of switching panels. Otherwise a team of
/// the 9 heroes with the highest exp is built and stored. Example: 12 heroes yield the top 9 by
/// exp; exactly 9 uses all of them.
/// </summary>
public void onClickSummitPVP()
{
    bool requestContinue = true;

    HeroTeamDBEntity teamEntity = null;
    if (!DataManager.Instance.GetPlayerData.getHeroTeam(out teamEntity, HeroTeamType.HyperArenaDefense))
    {
        if(DataManager.Instance.GetPlayerData.heroDictionary.Count < 9)
        {
            DataManager.Instance.GetPlayerData.heroTeamTable.Remove(HeroTeamType.HyperArenaDefense);
            requestContinue = false;
        }
        else
        {
            teamEntity = new HeroTeamDBEntity();
            var sorted = DataManager.Instance.GetPlayerData.heroDictionary.Values.ToList();

            // Sorts by exp descending so indices 0 to 8 are the strongest heroes. The count check
            // above guarantees those indices exist.
            sorted.Sort((x, y) => y.exp.CompareTo(x.exp));
            teamEntity.heroTeamName = "SummitPVPDefence";
            teamEntity.heroTeamIndex = 0;
            teamEntity.heroTeamType = HeroTeamType.HyperArenaDefense;
            for (int i = 0; i < 9; i++)
            {
                SingleHeroFightData sigleHeroFightData = new SingleHeroFightData(sorted[i].heroId, 100, 0);

                teamEntity.heroList.Add(sorted[i].heroId, sigleHeroFightData);
            }

            DataManager.Instance.GetPlayerData.setHeroTeam(HeroTeamType.HyperArenaDefense, teamEntity);
        }
    }

    if (requestContinue)
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.SummitPVP, true);
    }
    else
    {
        TextAlertSystem.Instance.Show(GameOPResultCode.HyperArenaRequestNineHeroes, 1.5f);
    }
}

public void onClickExtraStage()
{
    UI_MainUIManager.Instance.switchPanels(PanelName.ExtraStage, true);
}

/// <summary>
/// Refreshes the guardian chest on the server and shows the popup only once the response arrives.
/// </summary>
public void onClickGuardianChest()
{
    var callback = new Action<RefreshGuardianChestResponse>(response =>
    {
        UI_GuardianChestPopup.Instance.Show(true);
    });

    RefreshGuardianChest_ClientRequest request = new RefreshGuardianChest_ClientRequest(callback);

    request.DoGOP_SendRequest(false);
}

public void onClickRoulette()
{
    HashSet<PlayerDataType> needTypes = new HashSet<PlayerDataType>()
                {
                    PlayerDataType.XO_OperationBase
                };

    GetXDataClientRequest request = new GetXDataClientRequest(needTypes, response =>
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.Roulette, true);
    });

    request.doGopSendRequest();
}

public void onClickGift()
{
    HashSet<PlayerDataType> needTypes = new HashSet<PlayerDataType>()
                {
                    PlayerDataType.XO_OperationBase
                };

    GetXDataClientRequest request = new GetXDataClientRequest(needTypes, response =>
    {
        UI_XOP_Popup.Instance.Show(XOP_PopupType.Gift);
    });

    request.doGopSendRequest();
}
/// <summary>
/// Refreshes operation data before looking up the tutorial mission by generator key, so the popup
/// receives the updated operation.
/// </summary>
public void onClick_TutorailMission()
{
    HashSet<PlayerDataType> needTypes = new HashSet<PlayerDataType>()
                {
                    PlayerDataType.XO_OperationBase
                };

    GetXDataClientRequest request = new GetXDataClientRequest(needTypes, response =>
    {
        XOperationBase xop = XOperationBaseManager.Instance.GetList.Find(x => x.generator_key == GameDefinitions.Instance.TUTORIAL_MISSION_XOP_ID);
        UI_TutorialMissionPopup.Instance.Show(xop);
    });

    request.doGopSendRequest();
}

public void onClick_SigilSlotMachine()
{
    UI_SigilSlotMachinePopUp.Instance.Show(true);
}


/// <summary>
/// Subscribes setSingleChat to incoming chat before sending the join request. On success,
/// joinChatSuccessAction rebuilds the quick window.
/// </summary>
public void joinChatRoom()
{
    DataManager.Instance.chatData.recieveChatCallback += setSingleChat;
    JoinChatRoom_ClientRequest request = new JoinChatRoom_ClientRequest(joinChatSuccessAction);

    request.SendRequest(false);
}

void joinChatSuccessAction()
{
    handleShowChatData();
}

public void RefalshChatBox()
{
    handleShowChatData();
}

//在主頁呼叫的最新的一筆聊天訊息
protected void setSingleChat(SendChatMessageEvent chatMessageEvent)
{
    ChatMessage chatMsg = null;

    if (chatMessageEvent == null || chatMessageEvent.chatMessage == null)
    {
        PlayerDBEntity Player = new PlayerDBEntity();
        Player.nickname = string.Empty;

        chatMsg = new ChatMessage()
        {
            chatMessageType = ChatMessageType.SystemAnnouncement,
            senderKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
            recieverkey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey,
            messageContent = PanelContentExcelManager.GetContentText("Chat_WelcomeMessage"),
            targetPlayerData = new PlayerPartialData(Player),
            messageTime = DataManager.Instance.GetPlayerData.synchronizedNowTime
        };
    }
    else
    {
        chatMsg = chatMessageEvent.chatMessage;
    }

    singleChatMessage[0].setData(chatMsg);
}

/// <summary>
/// Resets the channel list to guild, server-wide, both whisper directions and system announcements.
/// It then rebuilds the window and drops any queued new messages, since the rebuild already covers
/// them.
/// </summary>
void handleShowChatData()
{
    chatTypeList.Clear();

    //預設要搜尋的範圍：公會、世界
    chatTypeList.Add(ChatMessageType.Guild);
    chatTypeList.Add(ChatMessageType.ServerWide);

    //列出私人訊息環境
    chatTypeList.Add(ChatMessageType.WhisperSend);
    chatTypeList.Add(ChatMessageType.WhisperRecieve);

    //列出系統訊息環境
    chatTypeList.Add(ChatMessageType.SystemAnnouncement);

    showAllChatData();
    newMessageQueue.Clear();
}

/// <summary> 用於重整 ChatMessageQuickWindow </summary>
public void showAllChatData()
{
    List<ChatMessage> chatMessageList = new List<ChatMessage>();

    List<GameObject> temp = new List<GameObject>();
    for (int i = 0; i < Instance.chatQuickWindow.transform.childCount; i++)
    {
        Transform child = chatQuickWindow.transform.GetChild(i);
        temp.Add(child.gameObject);
    }

    for (int i = 0; i < temp.Count; i++)
    {
        UI_PrefabLoader.DestroyGameObject(temp[i]);
    }

    foreach (var chatType in chatTypeList)
    {
        Queue<ChatMessage> chatQueue = DataManager.Instance.chatData.getMessageByType(chatType);

        chatMessageList.AddRange(chatQueue);
    }

	if (chatMessageList.Count > 0)
	{
		chatMessageList.Sort((x, y) => { return x.messageTime.CompareTo(y.messageTime); });

		if (chatMessageList.Count > 10)
		{
			// Example: 25 merged messages give indices 15 to 24. Because each new item becomes the
			// first sibling, the newest message ends up on top.
			for (int i = chatMessageList.Count - 10; i < chatMessageList.Count; i++)
			{
				if (UI_ChannelOptionPopUp.Instance.isShowMessage(chatMessageList[i]))
				{
					// Trims popup markers from the message text before it is displayed.
					UpdateChatMessgaeForPopUp(chatMessageList[i]);
					addSingleChatToQuickWindow(chatMessageList[i]);
				}
			}
		}
		else
		{
			foreach (ChatMessage item in chatMessageList)
			{
				if (UI_ChannelOptionPopUp.Instance.isShowMessage(item))
				{
					UpdateChatMessgaeForPopUp(item);
					addSingleChatToQuickWindow(item);
				}
			}
		}
	}
}

/// <summary>
/// Builds one chat line. Content is translated, the sender label depends on channel type, and the
/// colored sender prefix plus content are written into the sender text. The line is moved to the
/// top, and the bottom (oldest) child is destroyed once the count exceeds the configured maximum.
/// </summary>
protected void addSingleChatToQuickWindow(ChatMessage chatMessage)
{
    GameObject instance = UI_PrefabLoader.Load(PrefabName.ChatSystem_QuickWindow_SItem, chatQuickWindow, GetType());
    ChatSystem_QuckWindow_SItem charObj = instance.GetComponent<ChatSystem_QuckWindow_SItem>();

    //----------------Content----------------
    string translateResult = UI_ChatSystemPopUp.Instance.getTranslateString(chatMessage.messageContent);
    charObj.content.text = translateResult;

    //text by type
    if (chatMessage.targetPlayerData != null)
    {
        charObj.sender.text = chatMessage.targetPlayerData.nickName;
    }

    if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)
    {
        charObj.chatType.sprite = UI_ChatSystemPopUp.Instance.systemTag;
        // System announcements replace any sender nickname with the localized announce label.
        charObj.sender.text = PanelContentExcelManager.GetContentText("Chat_Announce");
    }
    else if (chatMessage.chatMessageType == ChatMessageType.ServerWide)
    {
        charObj.chatType.sprite = UI_ChatSystemPopUp.Instance.worldTag;
    }
    else if (chatMessage.chatMessageType == ChatMessageType.WhisperRecieve)
    {
        charObj.chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
    }
    else if (chatMessage.chatMessageType == ChatMessageType.WhisperSend)
    {
        charObj.chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
        // Sent whispers show the recipient prefixed with To:, which reads targetPlayerData without
        // the null check used above.
        charObj.sender.text = "To:\u00A0" + chatMessage.targetPlayerData.nickName;
    }
    else if (chatMessage.chatMessageType == ChatMessageType.Guild)
    {
        charObj.chatType.sprite = UI_ChatSystemPopUp.Instance.guildTag;
    }

    // Non-breaking spaces keep the name, colon and text from being split across lines when the
    // label wraps.
    string showWord = "<color=#3CA3C3FF>" + charObj.sender.text + "\u00A0:\u00A0</color>" + translateResult;
    charObj.sender.text = showWord;

    // The channel label is localized by using the enum name as the content key.
    charObj.chatTypeText.text = PanelContentExcelManager.GetContentText(chatMessage.chatMessageType.ToString());

    charObj.transform.SetAsFirstSibling();

    //current maximum: config
    if (Instance.chatQuickWindow.transform.childCount > GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_QUICK_WINDOW)
    {
        Transform theLastOne = chatQuickWindow.transform.GetChild(Instance.chatQuickWindow.transform.childCount - 1);
        UI_PrefabLoader.DestroyGameObject(theLastOne.gameObject);
    }
}

/// <summary>
/// Stores the flag even when no character exists yet, so LoadChar applies it when the character is
/// created.
/// </summary>
public void SetCharacterActive(bool isActive)
{
    shouldCharActive = isActive;
    if (charObject != null)
    {
        charObject.SetActive(isActive);
    }
}

/// <summary>
/// For content starting with ##ShowPopUp or ##ShowTextAlert, the text is split on
/// MAIL_SPECIAL_SPLIT_MARK with empty pieces dropped, the first piece is discarded and the rest are
/// joined with ##. Example: pieces A, B, C become B##C. The message object is changed in place, so
/// the trimmed text is what a later rebuild sees.
/// </summary>
void UpdateChatMessgaeForPopUp(ChatMessage message)
{
	if (message.messageContent.StartsWith("##ShowPopUp") ||
           message.messageContent.StartsWith("##ShowTextAlert"))
	{
		string[] splitText = message.messageContent.Split(new string[] { GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK }, StringSplitOptions.RemoveEmptyEntries);

		string[] secondTimeAddText = new string[splitText.Length - 1];

		for (int i = 1; i < splitText.Length; i++)
		{
			secondTimeAddText[i - 1] = splitText[i];
		}

		message.messageContent = string.Join("##", secondTimeAddText);
	}
}
/// <summary>
/// Uses the device clock, not synchronized time. Once per DECORATION_DIALOG_REFRESH_TIME it picks a
/// dialog for the player. A click-conditioned dialog hides any visible bubble and waits for
/// OnCharacterClick. Any other dialog sets the text from the current character's picName and shows
/// the bubble. With no dialog, a visible bubble is hidden.
/// </summary>
void Update()
{
    if (DateTime.Now > lastUpdateBubbleTime + GameDefinitions.Instance.DECORATION_DIALOG_REFRESH_TIME)
    {
        nowDialog = null;
        lastUpdateBubbleTime = DateTime.Now;

        DecorationDialogExcelEntity dialog =
            DecorationDialogExcelManager.Instance.getDialog(DataManager.Instance.GetPlayerData);


        if (dialog != null)
        {
            nowDialog = dialog;
            if (dialog.condition.ContainsKey(DecorationDialogExcelEntity.ConditionType.Click))
            {
                isAbleToClickBubble = true;
                if (chaBubbleAnimator.gameObject.activeSelf)
                {
                    chaBubbleAnimator.SetTrigger("Hide");
                }
            }
            else
            {
                if (chaBubbleAnimator.gameObject.activeSelf)
                {
                    chaBubbleText.text = nowDialog.GetContentString(DataManager.Instance.getCurrentDecoration(DecorationType.Main_Char).excelData.picName);
                }
                else
                {
                    chaBubbleText.text = nowDialog.GetContentString(DataManager.Instance.getCurrentDecoration(DecorationType.Main_Char).excelData.picName);
                    chaBubbleAnimator.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (chaBubbleAnimator.gameObject.activeSelf)
            {
                nowDialog = null;
                chaBubbleAnimator.SetTrigger("Hide");
            }
        }
    }
}
/// <summary>
/// Clears the bubble and restarts the timer, so Update waits a full interval before choosing the
/// next dialog.
/// </summary>
public void ResetBubble()
{
    nowDialog = null;
    chaBubbleText.text = string.Empty;
    chaBubbleAnimator.gameObject.SetActive(false);

    lastUpdateBubbleTime = DateTime.Now;
}
/// <summary>
/// Shows a click-conditioned dialog on demand and restarts the timer so Update does not replace it
/// right away.
/// </summary>
public void OnCharacterClick()
{
    if (nowDialog != null && isAbleToClickBubble)
    {
        chaBubbleText.text = nowDialog.GetContentString(DataManager.Instance.getCurrentDecoration(DecorationType.Main_Char).excelData.picName);
        chaBubbleAnimator.gameObject.SetActive(true);
        lastUpdateBubbleTime = DateTime.Now;
    }
}
/// <summary>
/// Navigates with the current dialog's click action and parameter; with no dialog the click does
/// nothing.
/// </summary>
public void OnBubbleClick()
{
    if (nowDialog != null)
    {
        NavigationHelper.navigate(nowDialog.clickAction, nowDialog.clickActionParam);
    }
}
#region 新增的按鈕控制

public void OnCoopButtonClick()
{
   
        UI_CoopRoomListPopUp.Instance.Show(true);
   
}
public void OnLoginSevenDaysButtonClick()
{
    UI_LoginSevenDaysEventPopUp.Instance.Show();

}
public void OnPaymentButtonClick()
{
  
        UI_PaymentPopUp.Instance.Show(true);

  
}
public void OnFirstPaymentButtonClick()
{
   
        UI_VIPPopUp.Instance.Show();
   
}

public void OnPuzzleGameClick()
{
    UI_PuzzlePopup.Instance.Show();
}

#endregion

/// <summary>
/// Also runs from the component's context menu in the editor; OnShow calls it to refresh the daily
/// mission area.
/// </summary>
[ContextMenu("UpdateMission")]
public void renewResourceAction()
{
    dailyMissionArea.renew();
}
}
