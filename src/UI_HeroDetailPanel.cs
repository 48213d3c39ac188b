using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Spine.Unity;
using UnityEngine.Purchasing;

/// <summary>
/// 英雄细节面板
/// </summary>
public class UI_HeroDetailPanel : MultiUIPanelBase
{
    #region 嵌套类、变量定义

    /// <summary>
    /// Tag for each tab of the panel; ShowSubPanel matches tabDatas entries against it, and SkillUp
    /// and SigilAttribute also select which slot handler is shown.
    /// </summary>
    [System.Serializable]
    public enum HeroDetailTabTag
    {
        DetailAttribute,
        SkillUp,
        SigilAttribute,
        GerFrom
    }

    /// <summary>
    /// Pairs a tab tag with its button and sub panel; ShowSubPanel_OnClick finds the entry by
    /// button reference and ShowSubPanel toggles every entry by tag.
    /// </summary>
    [System.Serializable]
    public class HeroDetailTabData
    {
        public HeroDetailTabTag tag;
        public UI_TabLevelButton button;
        public MultiUIPanelBase panel;
    }

    public float HeroRaiseUpAnimationDelayTime = 0.1f;// 英雄强化时属性跳動時，跳到下一個屬性的時間
    /// <summary>
    /// Content name passed to UI_YesOrNoPopUp when confirming a rank-up; HeroStarUpContentName
    /// plays the same role for star-up.
    /// </summary>
    public string HeroRankUpContentName = string.Empty;
    public string HeroStarUpContentName = string.Empty;

    /// <summary>
    /// Objects switched on for an owned hero and off in Display mode by ReGetHero;
    /// displayHeroShowObjects always gets the opposite state.
    /// </summary>
    public List<GameObject> realHeroShowObjects = new List<GameObject>();
    public List<GameObject> displayHeroShowObjects = new List<GameObject>();

    public List<UI_GeneralLevelButton> levelButtons = new List<UI_GeneralLevelButton>();
    public List<HeroDetailTabData> tabDatas = new List<HeroDetailTabData>();

    public List<GameObject> skillLevelUpControl = new List<GameObject>();
    /// <summary>
    /// One marker per awaken tier; renewAwakenPics turns on the first awakenTier entries in list
    /// order.
    /// </summary>
    public List<GameObject> awakenPics = new List<GameObject>();

    public Sprite leaderSprite;
    public Sprite notLeaderSprite;
    public GameObject SubPanels;
    public string DefaultSubPanel;


    public Image AttributeTypeIcon;
    public Text Name;
    public Image Star;
    public Image StarForAttr;
    public Image RankFrame;
    public Text RankText;
    public Image elementImage;

    public GameObject Equipments;

    public Image SoulChipBar;
    public Text SoulChipAmount;
    public Text Level;
    public Text BattlePoint;
    public Text Exp;
    public Image ExpBar;

    /// <summary>
    /// Parent for the temporary objects spawned by the raise-up and rank-up animations; OnHide
    /// destroys all of its children.
    /// </summary>
    public GameObject AnimationDestroyPool;

    //升階星mask 
    public Image btnImage_Rankup;
    public Image btnImage_Starup;

    public GameObject rankUpReminder;
    public GameObject starUpReminder;

    //升階所需參數
    public HeroSingleAttribute beforeHeroHp = null;

    /// <summary>
    /// The hero shown; RenewDataCustom with updateMain re-reads it through ReGetHero, so a
    /// reference passed in may be replaced by another instance with the same heroId.
    /// </summary>
    private HeroDBEntity m_currentHero = null;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the Instance getter falls back to the main UI manager
    /// lookup when it is null.
    /// </summary>
    private static UI_HeroDetailPanel m_instance;

    public Text StarUpButtonText;
    public Text RankUpButtonText;
    public Text leaderText;
    public Image leaderImage;

    public UI_HeroDetailSubPanel_DetailAttribute attrSubPanel;
    public UI_HeroDetailSubPanel_SkillUp skillSubPanel;
    public UI_HeroDetailSubPanel_SigilAttribute sigilSubPanel;
    public UI_HeroDetailSubPanel_GetFrom getFromPanel;

    public Text AwakenButtonText;
    /// <summary>
    /// Decides where ReGetHero reads the hero from and which soul-chip price SetParameter shows.
    /// </summary>
    ShowType m_showType;
    public GameObject storyObject;
    public Text storyText;
    public Text heroLocationText;

    public EquipmentHandler m_equipHandler;
    public SigilHandler m_sigilHandler; // 圣印系统

    public UI_TabLevelButton startingTabButton;
    public UI_TabLevelButton skillTabButton;

    public GameObject rankUpEffectArea;
    public GameObject starUpEffectArea;

    /// <summary>
    /// Chooses which of the equipment and sigil handlers is visible and which gold-type resource is
    /// listed; RefreshEquipmentShowType applies it.
    /// </summary>
    EquipmentShowType m_equipShowType; // 显示装备的类型，装备 or 圣印

    /// <summary>
    /// True from the rank-up success animation until rankUpDelayCall or starUpDelayCall runs; while
    /// true the next, previous and awaken buttons do nothing.
    /// </summary>
    private bool isAnimation;
    public GameObject HeroModel;
    /// <summary>
    /// Taken from the loaded model's BattleUnitAI in onLoadABDone and reset to null by
    /// renewHeroModel, so it stays null until a bundle load finishes.
    /// </summary>
    private Animator characterAnimator;

    private List<EventHitBuilder> eventToSendList = new List<EventHitBuilder>();
    /// <summary>
    /// Full-width sizes of the two bars recorded in Initialize; SetParameter multiplies their x by
    /// a 0 to 1 ratio and keeps y, so they must be read before any resize.
    /// </summary>
    private Vector2 originExpBarSizeDelta = default(Vector2);
    private Vector2 originSoulClipBarSizeDelta = default(Vector2);

    #endregion



    /// <summary>
    /// 单例
    /// </summary>
    public static UI_HeroDetailPanel Instance
    {
        get
        {
            // Uses the scene's own instance if Awake already ran, otherwise asks the main UI
            // manager for one and caches it.
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroDetailPanel>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// 当前的英雄，必须通过 ReGetHero 来获取
    /// </summary>
    public HeroDBEntity CurrentHero
    {
        get
        {
            return m_currentHero;
        }
    }

    /// <summary>
    /// 面板显示类型
    /// </summary>
    public ShowType UIShowType
    {
        get
        {
            return m_showType;
        }
    }

    /// <summary>
    /// 当前的子面板名称
    /// </summary>
    public string NowSubPanelName
    {
        get
        {
            // Reports the type name of the first active sub panel found by GetShowSubPanel; with
            // no sub panel active that call returns null and GetType cannot be called.
            return GetShowSubPanel().GetType().ToString();
        }
    }

    /// <summary>
    /// Builds the parameter list in Parameter enum order: hero at 0, sub panel slot at 1 left null,
    /// show type at 2.
    /// </summary>
    public UIWidgetConfig CreateConfig(HeroDBEntity heroData, ShowType type)
    {
        var config = new UIWidgetConfig(this);

        config.paramList.Add(heroData);
        config.paramList.Add(null);
        config.paramList.Add(type);

        return config;
    }

    //读取配置
    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        // Indices come from the Parameter enum, so they must match the order used by CreateConfig
        // and SaveConfig.
        this.m_currentHero = config.GetParamter<HeroDBEntity>((int)Parameter.HeroDBEntity_hero);
        storyObject.SetActive(false);
        ShowType showType = config.GetParamter<ShowType>((int)Parameter.ShowType_showType);
        this.m_showType = showType;
        this.m_equipShowType = EquipmentShowType.Equipment;
        // Refreshes everything except the shared resource panel action; this must follow the two
        // assignments above because ReGetHero branches on m_showType.
        RenewDataCustom(true, true, true, true, false, true);

        // All sub panels are hidden and the starting tab is clicked, so the tab shown after
        // loading does not depend on the sub panel stored at index 1.
        HideAllSubPanels();
        this.startingTabButton.onClick();
        this.renewRankMask();
        this.renewStarUp();
    }

    public override UIWidgetConfig SaveConfig()
    {
        // Saves the hero, the currently active sub panel and the show type in the same order
        // CreateConfig uses.
        var config = new UIWidgetConfig(this);

        config.paramList.Add(this.m_currentHero);
        var panel = GetShowSubPanel();
        config.paramList.Add(panel);
        config.paramList.Add(m_showType);

        return config;
    }

    private MultiUIPanelBase GetShowSubPanel()
    {
        // Checks the sub panels in a fixed order and returns the first active one, or null when
        // none is active.
        if (attrSubPanel.IsActive) return attrSubPanel;
        if (skillSubPanel.IsActive) return skillSubPanel;
        if (sigilSubPanel.IsActive) return sigilSubPanel;
        if (getFromPanel.IsActive) return getFromPanel;
        return null;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        // Captured once so SetParameter can scale the bars relative to their authored width
        // instead of their last drawn width.
        this.originExpBarSizeDelta = this.ExpBar.rectTransform.sizeDelta;
        this.originSoulClipBarSizeDelta = this.SoulChipBar.rectTransform.sizeDelta;
        foreach (var item in tabDatas)
        {
            // Each tab's sub panel is initialized before the handlers, which receive the click
            // callbacks for single equipment and sigil slots.
            item.panel.Initialize();
        }
        m_equipHandler.Initialize(Equipment_OnClick);
        m_sigilHandler.Initialize(Sigil_OnClick); // 圣印初始化
    }


    /// <summary>
    /// 部分内容刷新
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
    }

    public void HideAllSubPanels()
    {
        foreach (var item in tabDatas)
        {
            item.panel.Hide(true);
        }
    }

    /// <summary>
    /// 部分内容刷新
    /// </summary>
    public override void RenewData()
    {
        base.RenewData();
        // Full refresh including the shared resource panel action, unlike OnLoadConfig which skips
        // it.
        RenewDataCustom(true, true, true, true, true, true);
    }

    /// <summary>
    /// 客製化刷新
    /// </summary>
    /// <param name="updateMain"></param>
    /// <param name="updateAttr"></param>
    /// <param name="updateSkill"></param>
    /// <param name="updateModel"></param>
    /// <param name="updateResource"></param>
    public void RenewDataCustom(bool updateMain, bool updateAttr = false, bool updateSkill = false, bool updateModel = false, bool updateResource = false, bool updateSigil = false)
    {
        List<int> show = new List<int>();
        show.Add(1);
        show.Add(61);

        // When updateMain is true this list is replaced later in the same call, because
        // SetParameter ends with RefreshEquipmentShowType showing its own resource list.
        UI_PartialResourcePanel.Instance.Show(show);

        if (updateMain)
        {
            // ReGetHero must come first so RenewHero draws the freshly read hero; it also updates
            // the rank and star buttons.
            ReGetHero();
            RenewHero(CurrentHero);
        }

        //絶えotherPanel更新
        if (updateAttr)
        {
            this.attrSubPanel.RenewData();
        }

        if (updateSkill)
        {
            this.skillSubPanel.RenewData();
        }

        if (updateSigil)
        {
            this.sigilSubPanel.RenewData();
        }

        if (updateModel)
        {
            //model
            this.renewHeroModel();

        }
        if (updateResource)
        {
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }

        // Read without a null check, so callers must have a current hero set before any call.
        heroLocationText.text = m_currentHero.heroExcelEntity.summonHeroDialog;

        this.renewAwakenPics();
        this.renewLeader();

    }

    void renewAwakenPics()
    {
        for (int i = 0; i < awakenPics.Count; i++)
        {
            // Example: awakenTier 2 with four markers turns on indices 0 and 1 and turns off 2 and
            // 3.
            if (m_currentHero.awakenTier > i)
            {
                awakenPics[i].SetActive(true);
            }
            else
            {
                awakenPics[i].SetActive(false);
            }
        }
    }

    public void renewLeader()
    {
        if (this.m_currentHero != null)
        {
            // Compares the player's stored leader id with the shown hero and picks the matching
            // label and sprite; nothing changes when no hero is set.
            if (DataManager.Instance.GetPlayerData.playerDBEntity.LeaderHeroId == this.m_currentHero.heroId)
            {
                leaderText.text = PanelContentExcelManager.GetContentText("HeroDetail_AlreadyLeader");
                leaderImage.sprite = leaderSprite;
            }
            else
            {
                leaderText.text = PanelContentExcelManager.GetContentText("HeroDetail_SetAsLeader");
                leaderImage.sprite = notLeaderSprite;
            }
        }
    }

    public void renewStarUp()
    {
        //覺醒 變成 回收碎片
        if (m_currentHero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO)
        {
            this.StarUpButtonText.text = PanelContentExcelManager.GetContentText("Hero_Btn_RecycleGems");
            int itemQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentHero.heroExcelEntity.soulGemItemId);
            starUpReminder.SetActive(itemQuantity > 0);
            UI_Utility.ChangeImageMaterial(btnImage_Starup, MaterialName.GreyScaleMat_Normal);
        }
        else
        {
            this.StarUpButtonText.text = PanelContentExcelManager.GetContentText("Hero_Btn_StarUp");
            // Below the cap a star-up operation is checked against the player's data; success
            // lights the reminder and normal material, failure hides the reminder and greys the
            // button.
            HeroStarUpGOP starUpGop = new HeroStarUpGOP(m_currentHero.heroId);
            if (starUpGop.checkStarUp(DataManager.Instance.GetPlayerData).IsGeneralSuccsess())
            {
                starUpReminder.SetActive(true);
                UI_Utility.ChangeImageMaterial(btnImage_Starup, MaterialName.GreyScaleMat_Normal);
            }
            else
            {
                starUpReminder.SetActive(false);
                UI_Utility.ChangeImageMaterial(btnImage_Starup, MaterialName.GreyScaleMat_GreyScale);
            }
        }

    }

    public void renewRankMask()
    {
        int heroId = m_currentHero.heroId;
        // Both variables refer to the same operation, so the result read below is the one written
        // by check.
        HeroRankUpGOP generalGameOP = new HeroRankUpGOP(heroId);
        HeroRankUpGOP gop = generalGameOP;
        gop.check(DataManager.Instance.GetPlayerData);
        if (generalGameOP.result.IsGeneralSuccsess())
        {
            UI_Utility.ChangeImageMaterial(btnImage_Rankup, MaterialName.GreyScaleMat_Normal);
            rankUpReminder.SetActive(true);
        }
        else
        {
            UI_Utility.ChangeImageMaterial(btnImage_Rankup, MaterialName.GreyScaleMat_GreyScale);
            rankUpReminder.SetActive(false);
        }
        this.RankUpButtonText.text = PanelContentExcelManager.GetContentText("Hero_Btn_RankUp");
    }

    public void ReGetHero()
    {
        if (m_currentHero == null)
        {
            return;
        }
        else
        {
            // True means the hero comes from owned or passed data and the real-hero objects are
            // shown; false shows the display objects instead.
            bool flag = true;
            if (m_showType == ShowType.Display)
            {
                // Display mode runs the gain-hero operation on a new empty PlayerData and takes
                // the hero from it, so the shown hero is a fresh sample rather than the player's
                // copy.
                GainHeroGOP getHeroGop = new GainHeroGOP(m_currentHero.heroId);
                PlayerData tempSampleData = new PlayerData();
                getHeroGop.execute(tempSampleData);
                m_currentHero = tempSampleData.getOneHero(m_currentHero.heroId);
                flag = false;
            }
            else
            {
                PlayerData myPlayerData = DataManager.Instance.GetPlayerData;
                // In PlayerControl mode the hero is re-read from the live player data by id. In
                // GuildMember mode the given hero is kept as it is.
                if (m_showType == ShowType.PlayerControl)
                {
                    HeroDBEntity herofromDataManager = myPlayerData.getOneHero(m_currentHero.heroId);
                    m_currentHero = herofromDataManager;
                }
                flag = true;
            }

            foreach (GameObject item in realHeroShowObjects)
            {
                item.SetActive(flag);
            }
            foreach (GameObject item in displayHeroShowObjects)
            {
                item.SetActive(!flag);
            }
        }

        // Runs even when there is no current hero, since the early return above leaves these calls
        // reachable only after the hero checks.
        this.renewRankMask();
        this.renewStarUp();

        storyObject.SetActive(false);
    }

    public void RenewHero(HeroDBEntity hero = null)
    {
        // A null argument falls back to the current hero; with neither, nothing is redrawn.
        if (hero == null)
        {
            if (m_currentHero != null)
            {
                hero = m_currentHero;
            }
            else
            {
                return;
            }
        }
        m_currentHero = hero;
        storyObject.SetActive(false);

        // Header first, then every sub panel, then the skill tab reminder, which reads state the
        // skill sub panel sets during its refresh.
        SetParameter();
        renewSubPanels();
        renewButtonReminder();
    }

    public void renewSubPanels()
    {
        foreach (var item in tabDatas)
        {
            item.panel.RenewData();
        }
    }

    private void renewButtonReminder()
    {
        foreach (var item in tabDatas)
        {
            // Only the SkillUp tab has a reminder handled here; every reminder on that button
            // follows skillSubPanel.hasNewSkills.
            switch (item.tag)
            {
                case HeroDetailTabTag.SkillUp:
                    foreach (var rEvent in item.button.reminderEventList)
                    {
                        rEvent.reminder.SetActive(skillSubPanel.hasNewSkills);
                    }
                    break;
            }
        }
    }

    public void SetParameter()
    {
        if (m_currentHero == null || m_currentHero == null) return;
        if (AttributeTypeIcon != null || AttributeTypeIcon != null)
        {
            Sprite sprite = ImageLoader.LoadHeroAttributeIcon(m_currentHero.heroExcelEntity.heroType);
            if (sprite != null)
            {
                AttributeTypeIcon.sprite = sprite;
            }
        }
        if (Name != null || Name != null)
        {
            Name.text = m_currentHero.heroExcelEntity.getName;
        }
        if (Star != null || Star != null)
        {
            // The same star sprite is assigned to both star images.
            Star.sprite = StarForAttr.sprite = ImageLoader.LoadHeroStar(m_currentHero.star);
        }

        if (RankFrame != null || RankFrame != null)
        {
            Sprite iconSprite = null;
            Sprite frameSprite = null;

            string frameName = m_currentHero.rankDataEntity.framePic;

            // Only the frame is used; an empty icon name is passed and the icon output is ignored,
            // and a missing frame keeps the old sprite.
            ImageLoader.LoadHeroIconAndFrame(string.Empty, frameName, out iconSprite, out frameSprite);

            if (frameSprite != null)
            {
                RankFrame.sprite = frameSprite;
            }

        }
        // Shows rank minus one, so rank 1 reads "+0" and rank 4 reads "+3".
        RankText.text = "+" + (m_currentHero.rank - 1).ToString();
        this.elementImage.sprite = ImageLoader.LoadHeroAttributeIcon(m_currentHero.heroExcelEntity.elementType);

        //开始显示装备
        this.m_equipHandler.Renew(m_currentHero);
        this.m_sigilHandler.Renew(m_currentHero);
        // Runs after both handlers are renewed so the visible one already holds the current hero's
        // slots.
        this.RefreshEquipmentShowType();

        //结果显示
        float soulChipWidthRatio = 0f;
        // At the star cap the bar is full and the text shows the gem count after a localized
        // label.
        if (m_currentHero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO)
        {
            int gemQu = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentHero.heroExcelEntity.soulGemItemId);

            SoulChipAmount.text = PanelContentExcelManager.GetContentText("Hero_AdditionalGems") + gemQu;
            soulChipWidthRatio = 1f;
        }
        else
        {
            int gemQ = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentHero.heroExcelEntity.soulGemItemId);
            int cullRequired = 0;

            // A display hero or one the player does not own is priced at its summon cost; an owned
            // hero uses the star-up cost.
            if (m_showType == ShowType.Display || !DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(m_currentHero.heroId))
            {
                cullRequired = m_currentHero.starPriceEntity.summonPrice;
            }
            else
            {
                cullRequired = (m_currentHero.starPriceEntity.addStarPrice);
            }

            SoulChipAmount.text = gemQ + " / " + cullRequired;

            // Example: 30 gems against a price of 50 gives 0.6, so the bar is drawn at 60% of its
            // recorded width; more gems than needed clamp to 1.
            float ratio = (float)gemQ / cullRequired;

            soulChipWidthRatio = Mathf.Clamp01(ratio);
        }

        this.SoulChipBar.rectTransform.sizeDelta = new Vector2(this.originSoulClipBarSizeDelta.x * soulChipWidthRatio, this.originSoulClipBarSizeDelta.y);
        //最大SLV
        int maxLevel = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.playerLevelData.maximumHeroLevel;

        this.Level.text = m_currentHero.levelData.level.ToString() + "/" + maxLevel.ToString();
        this.BattlePoint.text = Mathf.Floor(m_currentHero.getFightPower(DataManager.Instance.GetPlayerData)).ToString();

        float expRatio = 0f;

        // No next level, or a level at the player's hero cap, shows a label and a full bar;
        // otherwise the bar shows current over next-level experience.
        if (!m_currentHero.levelData.hasNextLevel)
        {
            Exp.text = PanelContentExcelManager.GetContentText("HeroList_MaxLevel");
            expRatio = 1;
        }
        else if (m_currentHero.levelData.level >= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.playerLevelData.maximumHeroLevel)
        {
            Exp.text = PanelContentExcelManager.GetContentText("HeroList_MaxLevelByPlayer");
            expRatio = 1;
        }
        else
        {
            int currentExp = m_currentHero.levelData.currentExp;
            int nextLevelExp = m_currentHero.levelData.nextLevelExp;

            // Example: 120 of 300 experience gives 0.4 and the text "120/300".
            expRatio = Mathf.Clamp01((float)currentExp / (float)nextLevelExp);
            Exp.text = currentExp.ToString() + "/" + nextLevelExp.ToString();
        }

        this.ExpBar.rectTransform.sizeDelta = new Vector2(this.originExpBarSizeDelta.x * expRatio, this.originExpBarSizeDelta.y);
    }

    void clearAnimationDestroyPoolChilds()
    {
        // Nothing happens when no pool is assigned.
        if (AnimationDestroyPool == null) return;
        DestroyAllChildGameObject(AnimationDestroyPool);
    }

    protected override void OnHide()
    {
        base.OnHide();
        this.clearAnimationDestroyPoolChilds();
        // Stops any raise-up animation still running so it does not continue after the panel is
        // hidden.
        HeroRaiseAnimationPlayer.Stop();
        // 動畫關閉時卸載模型
        if (HeroModel.transform.childCount > 0)
        {
            for (int i = 0; i < HeroModel.transform.childCount; i++)
            {
                UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
            }
        }

        // 進入其他頁面時，uncheck 裝備
        m_equipHandler.closeAllPlusMark();
    }

    #region in detailAttribute

    public void RankUpConfirmAction()
    {
        // The tutorial is held off from here until rankUpDelayCall sets the state back to Done,
        // and it is set even when the hero check below returns early.
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.AvoidTutorial;
        if (this.m_currentHero == null) return;
        int heroId = m_currentHero.heroId;
        // Life before the rank-up is stored in a public field before the request changes the hero.
        beforeHeroHp = m_currentHero.getHeroAttributes(false).getSingleAttr(AttributeType.Life);

        HeroRankUp_ClientRequest rUP = new HeroRankUp_ClientRequest(heroId);
        // RankUpSuccessAction runs as the request's callback; in Debugging mode it is also called
        // directly below.
        rUP.DoGOp_SendRequest(this.RankUpSuccessAction);

        UI_YesOrNoPopUp.Instance.Hide(true);

        if (UI_MainUIManager.Instance.Mode == UI_Mode.Debugging)
        {
            RankUpSuccessAction();
        }
    }

    public void RankUpSuccessAction()
    {
        HeroRankUpAnimation.PlayWithEquipment(Equipments, AnimationDestroyPool);

        #region get attribute ＋number
        // Sorted by attribute type so the animated lines appear in a stable order.
        SortedDictionary<AttributeType, int> addAttributeDict = new SortedDictionary<AttributeType, int>();

        // A temporary entity with the same hero id and the previous rank; the base values of its
        // equipped items' attributes are summed per attribute type.
        HeroDBEntity heroBeforeRankUp = new HeroDBEntity
        {
            heroId = m_currentHero.heroId,
            rank = m_currentHero.rank - 1
        };

        foreach (ItemDBEntity item in heroBeforeRankUp.equipItemDict.Values)
        {
            // += 這個屬性 value
            foreach (var item2 in item.excelData.itemAttributes)
            {
                if (!addAttributeDict.ContainsKey(item2.Key)) addAttributeDict.Add(item2.Key, 0);
                // Example: two items each giving 10 Life produce one entry Life 20, shown as a
                // localized name followed by " +20".
                addAttributeDict[item2.Key] += item2.Value.baseValue;
            }
        }

        List<String> attributeList = new List<string>();
        foreach (var item in addAttributeDict)
        {
            string text = Localizer.GetLocalization("AttributeTypeCategory", item.Key.ToString());
            text = text + " +" + item.Value;
            attributeList.Add(text);
        }
        #endregion


        // Refreshes main, attributes, skills and resources but not the model or sigils, so the
        // current model and animator keep playing.
        RenewDataCustom(true, true, true, false, true, false);
        renewRankMask();
        HeroRaiseAnimationPlayer.Play(attributeList, HeroRaiseUpAnimationDelayTime, AnimationDestroyPool);
        StartCoroutine(playCharacterAnimatorWithDelay());
        // Blocks hero switching until rankUpDelayCall clears it.
        this.isAnimation = true;
        this.rankUpEffectArea.SetActive(true);

    }

    public void showRankUpInfo()
    {
        StartCoroutine(rankUpDelayCall());
    }

    public IEnumerator rankUpDelayCall()
    {
        // Waits one frame before showing the result popup; the popup shows the previous rank as
        // rank minus one and the new rank.
        yield return new WaitForEndOfFrame();
        isAnimation = false;
        UI_HeroRankUpPopUp.Instance.Show(m_currentHero, (m_currentHero.rank - 1), m_currentHero.rank);
        rankUpEffectArea.SetActive(false);
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
        // Sends the character back from the victory pose started by
        // playCharacterAnimatorWithDelay.
        characterAnimator.SetTrigger("Restart");
    }

    public void RankUpCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void EvolutionConfirmAction()
    {
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.AvoidTutorial;
        // Star-up request with EvolutionSuccessAction as callback; in Debugging mode the callback
        // also runs directly.
        HeroStarUp_ClientRequest starUp = new HeroStarUp_ClientRequest(m_currentHero.heroId);
        starUp.DoGop_AndSendRequest(this.EvolutionSuccessAction);

        UI_YesOrNoPopUp.Instance.Hide(true);
        if (UI_MainUIManager.Instance.Mode == UI_Mode.Debugging)
        {
            EvolutionSuccessAction();
        }
    }

    public void EvolutionCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void EvolutionSuccessAction()
    {
        // Skills are not refreshed here; the popup reads new skills from the skill sub panel as it
        // already is.
        this.RenewDataCustom(true, true, false, false, true, false);
        this.renewStarUp();

        // The popup receives the star before and after as star minus one and star.
        UI_HeroStarUpPopUp.Instance.Show(m_currentHero, m_currentHero.star - 1, m_currentHero.star, skillSubPanel.getDisplayNewSkill());

        // Unlike rank-up, the tutorial state returns to Done immediately with no delayed step.
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
    }

    public void showStarUpInfo()
    {
        StartCoroutine(starUpDelayCall());
    }

    /// <summary>
    /// Same end step as rankUpDelayCall for the star-up effect: shows the popup after a frame,
    /// clears isAnimation, hides the effect area and restarts the character.
    /// </summary>
    public IEnumerator starUpDelayCall()
    {
        yield return new WaitForEndOfFrame();
        UI_HeroStarUpPopUp.Instance.Show(m_currentHero, m_currentHero.star - 1, m_currentHero.star, skillSubPanel.getDisplayNewSkill());
        isAnimation = false;
        starUpEffectArea.SetActive(false);
        UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
        characterAnimator.SetTrigger("Restart");
    }
    #endregion

    public void RankUp_OnClick()
    {
        int heroId = m_currentHero.heroId;

        // Both variables refer to the same operation; a passing check opens the confirmation
        // popup, a failing one shows the result code as an alert.
        HeroRankUpGOP rankUpGop = new HeroRankUpGOP(heroId);
        HeroRankUpGOP gop = rankUpGop;
        gop.check(DataManager.Instance.GetPlayerData);
        if (rankUpGop.result.IsGeneralSuccsess())
        {
            UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, RankUpConfirmAction, RankUpCancelAction, HeroRankUpContentName);
        }
        else
        {
            TextAlertSystem.Instance.Show(rankUpGop.result);
        }
    }

    IEnumerator playCharacterAnimatorWithDelay()
    {
        // A short delay before the victory trigger; when no model has loaded yet the animator is
        // null and nothing plays.
        yield return new WaitForSeconds(0.1f);
        //只在英雄強化時撥放
        Animator anim = characterAnimator;
        if (anim != null)
        {
            anim.SetTrigger("Victory");
        }
        yield break;
    }
    public void fakebuuton()
    {
        // Plays the raise-up animation with a single fixed entry.
        List<String> cache1 = new List<string>();
        cache1.Add("test");
        PlayRaiseUpAnimation(cache1);
    }

    public void PlayRaiseUpAnimation(List<string> attributeList)
    {
        HeroRaiseAnimationPlayer.Play(attributeList, HeroRaiseUpAnimationDelayTime, this.AnimationDestroyPool);
    }

    public void ShowSubPanel_OnClick(UI_TabLevelButton tabLevelButton) {
        // Stops at the first tab whose button is the clicked one; a button not in tabDatas changes
        // nothing.
        foreach (var item in tabDatas)
        {
            if (item.button == tabLevelButton) {
                ShowSubPanel(item.tag);
                break;
            }
        }
    }

    void ShowSubPanel(HeroDetailTabTag tag)
    {
        foreach (var item in tabDatas)
        {
            if (item.tag == tag)
            {
                // Exactly the matching tab gets its highlight and active panel; every other tab is
                // turned off.
                item.button.activeImage.enabled = true;
                item.panel.SetActive(true);
            }
            else
            {
                item.button.activeImage.enabled = false;
                item.panel.SetActive(false);
            }
        }

        // DetailAttribute and SkillUp show equipment slots and SigilAttribute shows sigils;
        // GerFrom leaves the current choice as it is.
        if (tag == HeroDetailTabTag.DetailAttribute)
        {
            this.m_equipShowType = EquipmentShowType.Equipment;
        }
        else if (tag == HeroDetailTabTag.SkillUp)
        {
            this.m_equipShowType = EquipmentShowType.Equipment;
            // Opening the skill tab marks its new skills as shown and then refreshes the tab
            // reminder.
            skillSubPanel.showNewSkills();
            renewButtonReminder();
        }
        else if (tag == HeroDetailTabTag.SigilAttribute)
        {
            this.m_equipShowType = EquipmentShowType.Sigil;
        }

        this.RefreshEquipmentShowType(); // 刷新显示装备类型

        return;
    }

    public void Evolution_OnClick()
    {
        // Only a hero not exactly at the star cap is checked; at the cap the alert reports the
        // system as unavailable.
        if (m_currentHero.star != GameDefinitions.Instance.MAX_STAR_OF_HERO)
        {
            HeroStarUpGOP starGop = new HeroStarUpGOP(m_currentHero.heroId);
            GameOPResultCode gopCode = starGop.checkStarUp(DataManager.Instance.GetPlayerData);
            if (gopCode.IsGeneralSuccsess())
            {
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, EvolutionConfirmAction, EvolutionCancelAction, HeroStarUpContentName);
            }
            else
            {
                TextAlertSystem.Instance.Show(gopCode);
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.SystemNotAvalible);
        }
    }

    public void GetSoulChip_OnClick()
    {
        // Opens the source tab directly without a tab button click.
        ShowSubPanel(HeroDetailTabTag.GerFrom);
    }

    public void EquipAll_OnClick()
    {
        string text = PanelContentExcelManager.GetContentText("HeroEquipAll_ConfirmText");
        UI_YesOrNoPopUp.Instance.Show(
            UI_YesOrNoPopUp.ShowType.DirectYesOrNo,
            equipAll_Confirm,
            () => { UI_YesOrNoPopUp.Instance.Hide(true); },
            text);
    }

    /// <summary>
    /// Each slot of the hero that passes the combine-and-equip check is collected, then all are
    /// sent in one request.
    /// </summary>
    void equipAll_Confirm()
    {
        List<int> equipCombine = new List<int>();
        List<int> animatedList = new List<int>();
        foreach (KeyValuePair<int, ItemDBEntity> item in m_currentHero.equipItemDict)
        {
            var equipInfo = UI_Utility.checkCombineAndEquip(m_currentHero, item.Key, true);
            if (equipInfo.IsGeneralSuccsess())
            {
                equipCombine.Add(item.Key);
                SingleEquipment se = m_equipHandler.equipList[item.Key];

                animatedList.Add(item.Key);
            }

        }
        // The request and refresh happen only when at least one slot passed; the panel redraws
        // right after sending, before the callback arrives.
        if (equipCombine.Count > 0)
        {
            HeroCombineAndEquip_ClientRequest cr = new HeroCombineAndEquip_ClientRequest(m_currentHero, equipCombine, onHeroCAndECallback);
            cr.DoGop_AndSenRequest();

            RenewDataCustom(true, true, false, false, true, false);
        }
        // Each collected slot plays its equip animation on its slot in the equipment handler.
        foreach (var item in animatedList)
        {
            m_equipHandler.equipList[item].setEquipAnimation();
        }
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void onHeroCAndECallback(HeroCombineAndEquip_ClientRequest cr)
    {
        // A response that does not match the request shows a system error and logs nothing.
        if (!cr.isIdentical)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.SystemError);
            return;
        }
        var getItemList = new List<ItemDBEntity>();
        foreach (KeyValuePair<int, GameOPResultCode> item in cr.response.equipItemResult)
        {
            // For every slot the server accepted, the combine materials of that slot's item are
            // added to the list used for the analytics metrics.
            if (item.Value.IsGeneralSuccsess())
            {
                var tempItemInfo = new ItemDBEntity(cr.hero.equipItemDict[item.Key].itemId, 1);
                getItemList.AddRange(tempItemInfo.excelData.combineMatrialsItemList);
            }
        }

        //“Equip”	{“HeroId:X”}	{“target”:”HeroEquipItemOperation”,”gem”:X1,”gold”:X2,”foodItemSourceDrop”:[{“ID”:X,”A”:Y}]}
        Dictionary<DimensionName, string> dimensions = DataManager.Instance.GetDimensionDic();
        // Dimensions start from the shared set returned by the data manager, then the joy-gem
        // delete marker, hero id and operation target are added.
        dimensions.Add(DimensionName.HeroJoyGemAmount, ((int)GASParameter_HeroJoyGemAmount.Delete).ToString());
        dimensions.Add(DimensionName.HeroStatus, cr.hero.heroId.ToString());
        dimensions.Add(DimensionName.JoyGemOpTarget, GASParameter_JoyGemOpTarget.HeroEquipItemOperation.ToString());

        Dictionary<MetricName, string> metrics = Utility.GetMetricDicByItemList(getItemList);

        // Logs one analytics event per accepted request, with the hero id in the label.
        GoogleAnalyticsV4.instance.LogEvent("Hero", "Equip", "HeroId:" + cr.hero.heroId, 0, dimensions, metrics);
    }
    #region new char_model

    /// <summary>
    /// Scale applied to loaded character models; onLoadABDone sets it on the model root and
    /// SetModelToUI on the model's first child.
    /// </summary>
    private Vector3 CharacterModelScaleSize = new Vector3(36, 36, 1);
    void SetModelToUI(string modelName)
    {
        //モデルの削除
        if (HeroModel.transform.childCount > 0)
        {
            // Old models are removed first so only one character sits under HeroModel.
            for (int i = 0; i < HeroModel.transform.childCount; i++)
            {
                UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
            }
        }
        //モデルの取得
        GameObject character = SpineModelLoader.LoadCharacter(modelName);
        // Nothing is added when the loader returns no prefab.
        if (character != null)
        {
            GameObject model = GameObject.Instantiate(character) as GameObject;

            if (model != null)
            {
                //ページに合わせるように配置する
                model.transform.SetParent(this.HeroModel.transform);
                model.transform.localScale = Vector3.one;
                model.transform.localPosition = Vector3.zero;
                //大きさの調整
                GameObject AttachPosition = model.transform.GetChild(0).gameObject;
                AttachPosition.transform.localScale = CharacterModelScaleSize;

            }
        }
    }

    #endregion

    public void PreviousButton_OnClick()
    {
        // Returns to the previous configuration kept by the main UI manager.
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }

    public void Equipment_OnClick(SingleEquipment se)
    {
        // Only a slot holding an item opens the equipment popup.
        if (se.itemObj.item != null)
        {
            UI_NewEquipmentPopUp.Instance.Show(m_currentHero, se.equipPos, null, se);
        }
    }

    public void Sigil_OnClick(SingleSigil se)
    {
        UI_SigilEquipPopUp.Instance.Show(m_currentHero, se.sigilPos);
    }

    private List<HeroDBEntity> getHeroList()
    {
        // Owned heroes in the dictionary's value order.
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        Dictionary<int, HeroDBEntity> heroDict = playerData.heroDictionary;
        List<HeroDBEntity> heroList = heroDict.Values.ToList();
        return heroList;
    }

    /// <summary>
    /// Returns true with the position of the current hero in getHeroList, or false with 0 when
    /// there is no hero or it is not owned.
    /// </summary>
    private bool getCurrentHeroListIndex(out int currentIndex)
    {
        currentIndex = 0;
        if (m_currentHero == null)
        {
            return false;
        }
        List<HeroDBEntity> heroList = getHeroList();
        for (int i = 0; i < heroList.Count; i++)
        {
            HeroDBEntity hero = heroList[i];
            if (m_currentHero.heroId == hero.heroId)
            {
                currentIndex = i;
                return true;
            }
        }
        return false;
    }

    public void NextHeroButton_OnClick()
    {
        // Ignored while isAnimation is set so a rank-up sequence cannot run against a different
        // hero.
        if (!isAnimation)
        {
            getAnotherHero(true);
            ListTool.resetList(skillLevelUpControl);
        }
    }

    public void PreviousHeroButton_OnClick()
    {
        if (!isAnimation)
        {
            getAnotherHero(false);
            ListTool.resetList(skillLevelUpControl);
        }
    }

    public void getAnotherHero(bool isNext)
    {
        int currentHeroId = m_currentHero.heroId;
        // Walks the data manager's ordered hero list, not the owned dictionary, skipping heroes
        // the player does not own.
        List<HeroExcelEntity> orderedHeroes = DataManager.Instance.orderingHeroForHeroList;
        List<int> heroIds = orderedHeroes.Select(h => h.id).ToList();
        int index = heroIds.IndexOf(currentHeroId);
        int step = isNext ? 1 : -1;
        HeroDBEntity nextHero = null;
        while (nextHero == null)
        {
            // Wraps around both ends; example with 5 heroes: index 0 stepping back gives (0 - 1 +
            // 5) % 5 = 4. If the current id is absent, IndexOf gives -1, so next starts at 0 and
            // previous at 3.
            index = (index + step + heroIds.Count) % heroIds.Count;
            int heroId = heroIds[index];
            // The loop continues until it lands on an owned hero.
            if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId))
            {
                nextHero = DataManager.Instance.GetPlayerData.heroDictionary[heroId];
            }
        }
        m_currentHero = nextHero;
        storyObject.SetActive(false);
        // Full refresh except the resource panel action, including a new model for the new hero.
        RenewDataCustom(true, true, true, true, false, true);
    }

    public void onClickFeedExp()
    {
        UI_FeedExpPopUp.Instance.Show(CurrentHero);
    }

    private void renewHeroModel()
    {
        // Cleared first so clicks and triggers do nothing until the new model is loaded and its
        // animator is taken.
        characterAnimator = null;
        if (HeroModel.transform.childCount > 0)
        {
            for (int i = 0; i < HeroModel.transform.childCount; i++)
            {
                UI_PrefabLoader.DestroyGameObject(HeroModel.transform.GetChild(i).gameObject);
            }
        }
        if (m_currentHero != null && m_currentHero.heroExcelEntity != null)
        {
            string prefabName = m_currentHero.heroExcelEntity.heroPrefab;
            // The bundle is found by prefab name plus ".unity3d" in the patcher's version table; a
            // hero with no entry gets no model.
            string bundleName = prefabName + ".unity3d";
            if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(bundleName))
            {
                SingleBundleVersion bundleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[bundleName];
                // Loads the bundle with the recorded version and CRC and calls onLoadABDone with
                // the bundle name once it finishes.
                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(bundleName, bundleVersion.version, bundleVersion.crcCode, true, new Action<string>(onLoadABDone), null));
            }
        }
    }

    public void onLoadABDone(string abName)
    {
        // The hero folder name is the bundle name without its ".unity3d" suffix.
        string heroName = abName.Replace(".unity3d", string.Empty);
        string assetKey = "_Character_";
        GameObject prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(assetKey, "Assets/Media/Ingame/Character/" + heroName + "/{0}.prefab", abName);
        GameObject model = Instantiate<GameObject>(prefab);
        if (model != null)
        {
            // Children are cleared again because the model could have been added by an earlier
            // load finishing in between.
            if (HeroModel.transform.childCount > 0)
            {
                foreach (Transform child in HeroModel.transform)
                {
                    UI_PrefabLoader.DestroyGameObject(child.gameObject);
                }
            }
            model.transform.SetParent(HeroModel.transform);
            model.transform.localScale = CharacterModelScaleSize;
            model.transform.localPosition = Vector3.zero;

            BattleUnitAI unitAI = model.GetComponent<BattleUnitAI>();
            // The animator is taken from the AI component before that component is destroyed
            // below.
            characterAnimator = unitAI.m_animator;
            unitAI.setSortingLayer("UI");
            // Puts the model on the UI sorting layer at a fixed order so it draws within the
            // panel.
            unitAI.setSortingLayerOrder(29);
            foreach (Renderer renderer in model.GetComponentsInChildren<Renderer>())
            {
                Material[] materials = renderer.sharedMaterials;
                for (int i = 0; i < materials.Length; i++)
                {
                    // Each shared material gets the shader Shader.Find returns for the same shader
                    // name.
                    materials[i].shader = Shader.Find(materials[i].shader.name);
                }
            }

            List<string> skins = m_currentHero.heroAwakenExcelEntity.skin;
            SkeletonRenderer skeletonRenderer = unitAI.getSkeleton();
            // Skins are applied in list order and names missing from the skeleton data are
            // skipped, so the last existing skin in the list is the one left set.
            for (int i = 0; i < skins.Count; i++)
            {
                Spine.Skin skin = skeletonRenderer.skeleton.data.FindSkin(skins[i]);
                if (skin != null)
                {
                    skeletonRenderer.skeleton.SetSkin(skins[i]);
                }
            }
            // Physics and AI components are removed so the model only displays and animates.
            Destroy(model.GetComponent<Rigidbody2D>());
            Destroy(model.GetComponent<BoxCollider2D>());
            Destroy(model.GetComponent<BattleUnitAI>());
        }
        // The bundle is unloaded once the model has been instantiated from it.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);
        StartCoroutine(delayShow(model));
    }

    public IEnumerator delayShow(GameObject charObj)
    {
        // Moves the model out of view for one fixed update, then back to the center; the null
        // check covers the model being destroyed during the wait.
        charObj.transform.localPosition = new Vector3(1000f, 1000f, 0f);
        yield return new WaitForFixedUpdate();
        if (charObj != null)
        {
            charObj.transform.localPosition = Vector3.zero;
        }
    }


    #region picLoad from Bundle

    public void HeroModel_OnClick()
    {
        //撥放英雄動畫
        if (characterAnimator != null)
        {
            // Picks one of three triggers at random; the integer Random.Range excludes its upper
            // bound, so indices 0 to 2 are possible.
            string[] animations = { "Attack", "Skill", "Victory" };
            int animationIndex = UnityEngine.Random.Range(0, animations.Length);

            // Random.Range(0, 2) yields 0 or 1, so SkillIndex becomes 0 or 0.5.
            float skillSelector = UnityEngine.Random.Range(0, 2) * 0.5f; // 0, 0.5
            characterAnimator.SetFloat("SkillIndex", skillSelector);

            characterAnimator.SetTrigger(animations[animationIndex]);
        }
    }
    #endregion
    #region awaken

    /// <summary>
    /// お怜醒map 進入執念
    /// </summary>
    public void onClickAwaken()
    {
        if (!isAnimation)
        {
            // Opens the awaken panel for the current hero unless an animation is running.
            UI_MainUIManager.Instance.switchPanels(
                        PanelName.HeroAwakenPanel
                        , true, m_currentHero);
        }
    }

    #endregion


    #region シミュレーション
    public void EquipAction()
    {
        this.RenewData();
    }
    public void itemNotEnoughAction()
    {
    }

    public void goldNotEnoughAction()
    {
        // After gold is gained through the popup, the skill sub panel rebuilds its scroll view.
        UI_MidasHandPopUp.Instance.getGoldCallback = skillSubPanel.setScrollViewItem;
        UI_MidasHandPopUp.Instance.Show();
    }

    public void showMidasAfterResponseConfirm()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
        UI_MidasHandPopUp.Instance.Show();
    }

    public void showMidasAfterResponseCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void onClickSetLeader()
    {
        // Sends the request without a local check; setLeaderCallback handles the result.
        SetLeaderClientRequest request = new SetLeaderClientRequest(this.CurrentHero.heroId, this.setLeaderCallback);
        request.doGopSendRequest();
    }

    public void setLeaderCallback(SetLeaderResponse response)
    {
        // The result alert shows either way; only on success is the local leader id changed and
        // the leader label redrawn.
        TextAlertSystem.Instance.Show(response.resultCode);
        if (response.resultCode.IsGeneralSuccsess())
        {
            DataManager.Instance.GetPlayerData.playerDBEntity.LeaderHeroId = this.m_currentHero.heroId;
            this.renewLeader();
        }
    }
    #endregion

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void showStory()
    {
        // Toggles the story; opening fills the text from the current hero's description first.
        if (storyObject.active)
        {
            storyObject.SetActive(false);
        }
        else
        {
            storyText.text = m_currentHero.heroExcelEntity.getDescription;
            storyObject.SetActive(true);
        }
    }

    /// <summary>
    /// 切换装备显示类型
    /// </summary>
    public void OnClickChangeEquipmentShowType()
    {
        // Flips between the two slot types; RefreshEquipmentShowType then applies it.
        if (this.m_equipShowType == EquipmentShowType.Equipment)
        {
            this.m_equipShowType = EquipmentShowType.Sigil;
        }
        else if (this.m_equipShowType == EquipmentShowType.Sigil)
        {
            this.m_equipShowType = EquipmentShowType.Equipment;
        }

        this.RefreshEquipmentShowType();
    }

    /// <summary>
    /// 根据装备类型显示设置当前的装备类
    /// </summary>
    private void RefreshEquipmentShowType()
    {
        // Exactly one handler is visible, matching the current type.
        this.m_equipHandler.gameObject.SetActive(this.m_equipShowType == EquipmentShowType.Equipment);
        this.m_sigilHandler.gameObject.SetActive(this.m_equipShowType == EquipmentShowType.Sigil);

        List<int> show = new List<int>();
        // The resource panel shows the gold of the visible slot type plus the talent item.
        show.Add(this.m_equipShowType == EquipmentShowType.Equipment
                 ? GameDefinitions.Instance.ITEM_GOLD_ID
                 : GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID);
        show.Add(GameDefinitions.Instance.ITEM_TALENT_ID);

        UI_PartialResourcePanel.Instance.Show(show);
    }

    /// <summary>
    /// 装备显示类型枚举 
    /// </summary>
    public enum EquipmentShowType
    {
        Equipment, // 装备类型
        Sigil, // 圣印类型
    }

    /// <summary>
    /// Indices into UIWidgetConfig.paramList; the order must match CreateConfig and SaveConfig.
    /// </summary>
    enum Parameter
    {
        HeroDBEntity_hero,
        MultiUIPanelBase_subPanel,
        ShowType_showType
    }

    /// <summary>
    /// PlayerControl re-reads the hero from the player's data, GuildMember keeps the hero passed
    /// in, and Display builds a sample hero and shows the display-only objects.
    /// </summary>
    public enum ShowType
    {
        PlayerControl,
        GuildMember,
        Display
    }
}
