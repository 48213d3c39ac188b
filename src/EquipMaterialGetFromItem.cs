/*
 * Fills one row of a list that shows where an equipment material can be obtained: a campaign
 * stage, a far-quest drop, a merchant, a gacha, or no source at all. A SetParameter overload
 * stores the source entity and the click callback, then assigns displayType. That setter runs
 * renewData, which calls the matching renewData_ method. Each of those fills the icon and names,
 * decides availability from player data, writes the status texts through setText and setAvalible,
 * and sets sortingValue. OnClick later reads the same displayType and entity fields to open the
 * matching panel, then calls the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;

public class EquipMaterialGetFromItem : ScrollViewSingleItem
{
    //===
    public Sprite disableSprtie;

    //===
    public CampaignStageExcelEntity stageEntity;
    public FarQuestDropExcelEntity fqDrop;
    public MerchantExcelEntity merchant;
    public GachaExcelEntity gacha;
    /// <summary>
    /// Set by each renewData_ path. It is 0 for a missing entity, 1 for no source, 13 to 19 when
    /// the source is closed, and 29 to 39 when it is open or partly open. Nothing in this class
    /// reads it.
    /// </summary>
    public int sortingValue;

    //===
    public string DISABLE_TEXT = "_DISABLE";
    /// <summary>
    /// The defaults are opaque black for available and opaque red for unavailable. Status texts use
    /// the main pair. The Sub pair is used only for stageName in the empty-stage and
    /// empty-far-quest branches.
    /// </summary>
    public Color AvalibleColor = new Color(0f, 0f, 0f),
        NotAvalibleColor = new Color(1f, 0f, 0f),
        SubAvalibleColor = new Color(0f, 0f, 0f),
        SubNotAvalibleColor = new Color(1f, 0f, 0f);

    //===
    public Image enableBackground;
    public Image stageIcon;
    public Text chapterName;
    public Text stageName;

    //===
    public Text txtStatusNumberFirst;
    public Text txtStatusNumberSlash;
    public Text txtStatusNumberSecond;
    public Text txtStatusText;

    //===
    private Action<EquipMaterialGetFromItem> m_onClickCallback;

    /// <summary>
    /// Which kind of source the row shows.
    /// </summary>
    public enum DisplayType
    {
        None,
        Stage,
        FarQuest,
        Merchant,
        Gacha
    }

    //===
    private DisplayType _displayType = DisplayType.Stage;
    /// <summary>
    /// The setter re-renders on every assignment, even when the value is unchanged. Assigning
    /// displayType is therefore also how a row refreshes after its entity field changes.
    /// </summary>
    public DisplayType displayType
    {
        get
        {
            return _displayType;
        }
        set
        {
            _displayType = value;
            renewData();
        }
    }

    //===
    public void SetParameter(CampaignStageExcelEntity stage, Action<EquipMaterialGetFromItem> onClickCallback)
    {
        // The entity and callback must be stored before displayType is assigned, because that
        // assignment renders from these fields at once.
        stageEntity = stage;
        m_onClickCallback = onClickCallback;
        displayType = DisplayType.Stage;
    }

    /// <summary>
    /// Same order as the stage overload. renewData_FarQuest only checks whether fqDrop is null; its
    /// texts come from the FarQuestPage level constraint.
    /// </summary>
    public void SetParameter(FarQuestDropExcelEntity fq, Action<EquipMaterialGetFromItem> onClickCallback)
    {
        fqDrop = fq;
        m_onClickCallback = onClickCallback;
        displayType = DisplayType.FarQuest;
    }

    public void SetParameter(MerchantExcelEntity merchant, Action<EquipMaterialGetFromItem> onClickCallback)
    {
        // The parameter shadows the field, so the field is reached through this.
        this.merchant = merchant;
        m_onClickCallback = onClickCallback;
        displayType = DisplayType.Merchant;
    }

    public void SetParameter(GachaExcelEntity gacha, Action<EquipMaterialGetFromItem> onClickCallback)
    {
        this.gacha = gacha;
        m_onClickCallback = onClickCallback;
        displayType = DisplayType.Gacha;
    }

    /// <summary>
    /// Marks the row as having no source. The entity fields keep whatever they held, and
    /// renewData_None ignores them.
    /// </summary>
    public void SetParameter(Action<EquipMaterialGetFromItem> onClickCallback)
    {
        m_onClickCallback = onClickCallback;
        displayType = DisplayType.None;
    }

    //===
    private void renewData()
    {
        // Reloaded here so every branch below shows the current localized disable label.
        DISABLE_TEXT = PanelContentExcelManager.GetContentText("EquipGetFrom_Disable");

        // An if chain over the enum; a value outside the five names renders nothing.
        if (displayType == DisplayType.Stage)
        {
            renewData_Stage();
        }
        else if (displayType == DisplayType.Merchant)
        {
            renewData_Merchant();
        }
        else if (displayType == DisplayType.FarQuest)
        {
            renewData_FarQuest();
        }
        else if (displayType == DisplayType.Gacha)
        {
            renewData_Gacha();
        }
        else if (displayType == DisplayType.None)
        {
            renewData_None();
        }
    }

    private void renewData_Stage()
    {
        // Without a stage or its chapter the row is cleared, the names are colored as available,
        // and the status reads DISABLE_TEXT.
        if (stageEntity == null || stageEntity.getChapterExcelEntity == null)
        {
            stageIcon.sprite = ImageLoader.LoadOtherPic(string.Empty);
            chapterName.text = string.Empty;
            stageName.text = string.Empty;

            changeTextColorWithAvalible(true, chapterName);
            changeTextColorWithSubAvalible(true, stageName);

            sortingValue = 0;

            setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
            setAvalible(false, true, true, true);
        }
        else
        {
            stageIcon.sprite = ImageLoader.LoadStagePic(stageEntity.icon);
            chapterName.text = stageEntity.getChapterExcelEntity.getName;
            stageName.text = stageEntity.getName;

            // Both checks run even when the first one fails, because sortingValue below needs each
            // result on its own.
            var tmpCheckCampaignChapterGOP = new CheckCampaignChapterGOP(stageEntity.chapterId);
            tmpCheckCampaignChapterGOP.execute(DataManager.Instance.GetPlayerData);

            var tmpCheckCampaignStageGOP = new CheckCampaignStageGOP(stageEntity.ID, false, false, false);
            tmpCheckCampaignStageGOP.execute(DataManager.Instance.GetPlayerData);

            // Weekday chapters replace the stage icon with the chapter's picture from the
            // other-picture set.
            if(stageEntity.getChapterExcelEntity.episodeId == "Weekday")
            {
                stageIcon.sprite = ImageLoader.LoadOtherPic(stageEntity.getChapterExcelEntity.picture);
            }

            // The row is open only if both checks succeed and quota data exists. What the status
            // shows then depends on the stage's replay type.
            if (tmpCheckCampaignChapterGOP.result.IsGeneralSuccsess() &&
                tmpCheckCampaignStageGOP.result.IsGeneralSuccsess()
                )
            {

                if (tmpCheckCampaignStageGOP.quotaData != null)
                {
                    // Limited replay shows remaining quota over maximum quota. For example, quota
                    // 0 and maximumQuota 3 show "0 / 3" with the first number in NotAvalibleColor,
                    // while the status text keeps the available color.
                    if (stageEntity.campaignReplayAbleType == Dorvimex.Game.Utilities.CampaignReplayAbleType.ByChapter ||
                        stageEntity.campaignReplayAbleType == Dorvimex.Game.Utilities.CampaignReplayAbleType.ByStage)
                    {
                        var isAvalible = (tmpCheckCampaignStageGOP.quotaData.quota > 0);

                        setText(string.Empty, tmpCheckCampaignStageGOP.quotaData.quota.ToString(), "/", tmpCheckCampaignStageGOP.quotaData.maximumQuota.ToString());
                        setAvalible(true, isAvalible, true, true);
                    }
                    else if (stageEntity.campaignReplayAbleType == Dorvimex.Game.Utilities.CampaignReplayAbleType.NoLimit)
                    {
                        // Unlimited replay is open and shows no status text or counts.
                        setText(string.Empty, string.Empty, string.Empty, string.Empty);
                        setAvalible(true, true, true, true);
                    }
                    else
                    {
                        // Any other replay type is treated as unavailable.
                        setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                        setAvalible(false, true, true, true);
                    }
                }
                else
                {
                    setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                    setAvalible(false, true, true, true);
                }

                
            }
            else
            {
                setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                setAvalible(false, true, true, true);
            }

            // Ranking follows how far the player got, apart from the quota outcome above: stage
            // check passed gives 39, only the chapter check passed gives 29, and neither gives 19.
            if (tmpCheckCampaignStageGOP.result.IsGeneralSuccsess())
            {
                sortingValue = 39;
            }
            else if (tmpCheckCampaignChapterGOP.result.IsGeneralSuccsess())
            {
                sortingValue = 29;
            }
            else
            {
                sortingValue = 19;
            }
        }
    }

    private void renewData_Merchant()
    {
        if(merchant == null)
        {
            // Unlike the stage path, this branch leaves the name colors as they were.
            stageIcon.sprite = ImageLoader.LoadOtherPic(string.Empty);
            chapterName.text = string.Empty;
            stageName.text = string.Empty;

            setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
            setAvalible(false, true, true, true);

            sortingValue = 0;
        }
        else
        {
            stageIcon.sprite = ImageLoader.LoadOtherPic(merchant.TitleImage);
            chapterName.text = merchant.getName;
            stageName.text = string.Empty;

            // Open when requireLevel does not exceed the player's level. For example, requireLevel
            // 20 is open at level 20 and shows DISABLE_TEXT at level 19.
            var isAvalible = (merchant.requireLevel <= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level);
            
            if (isAvalible)
            {
                sortingValue = 37;

                setText(string.Empty, string.Empty, string.Empty, string.Empty);
                setAvalible(true, true, true, true);
            }
            else
            {
                sortingValue = 17;

                setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                setAvalible(false, true, true, true);
            }
        }
    }

    private void renewData_FarQuest()
    {
        if (fqDrop == null)
        {
            stageIcon.sprite = ImageLoader.LoadOtherPic(string.Empty);
            chapterName.text = string.Empty;
            stageName.text = string.Empty;

            setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
            setAvalible(false, true, true, true);


            changeTextColorWithAvalible(true, chapterName);
            changeTextColorWithSubAvalible(true, stageName);

            sortingValue = 0;
        }
        else
        {
            // Only whether fqDrop is present matters. The name and level gate come from the
            // FarQuestPage level constraint, and the icon is the fixed CloseBox picture.
            var constraint = LevelConstraintExcelManager.Instance.GetDataByID("FarQuestPage");

            stageIcon.sprite = ImageLoader.LoadOtherPic("CloseBox");
            chapterName.text = string.Empty;
            stageName.text = constraint.getName;

            var isAvalible = (constraint.levelRequire <= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level);

            if (isAvalible)
            {
                sortingValue = 35;

                setText(string.Empty, string.Empty, string.Empty, string.Empty);
                setAvalible(true, true, true, true);
            }
            else
            {
                sortingValue = 15;

                setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                setAvalible(false, true, true, true);
            }
        }
    }

    private void renewData_Gacha()
    {
        // A null gacha clears the icon and names but leaves the status texts, colors and
        // background as they were.
        if (gacha == null)
        {
            stageIcon.sprite = ImageLoader.LoadOtherPic(string.Empty);
            chapterName.text = string.Empty;
            stageName.text = string.Empty;
            sortingValue = 0;
        }
        else
        {
            var constraint = LevelConstraintExcelManager.Instance.GetDataByID("Gacha");

            stageIcon.sprite = ImageLoader.LoadOtherPic("CloseBox");
            chapterName.text = constraint.getName;
            stageName.text = gacha.getName;

            // Gated by VIP level rather than player level: the row is open when requireVIP is at
            // most the player's VIP level.
            var isAvalible = (gacha.requireVIP <= DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level);

            if (isAvalible)
            {
                sortingValue = 33;

                setText(string.Empty, string.Empty, string.Empty, string.Empty);
                setAvalible(true, true, true, true);
            }
            else
            {
                sortingValue = 13;

                setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                setAvalible(false, true, true, true);
            }
        }
    }

    private void renewData_None()
    {
        // Used when the material has no known source. It shows a fixed icon, a localized no-source
        // message in stageName, a disabled status, and sortingValue 1, which differs from the 0
        // the other paths give a missing entity.
        stageIcon.sprite = ImageLoader.LoadOtherPic("CloseBox");
        chapterName.text = string.Empty;
        stageName.text = PanelContentExcelManager.GetContentText("EquipGetFrom_NoComeFrom");

        setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
        setAvalible(false, true, true, true);

        sortingValue = 1;

    }
    //===
    void Awake()
    {

    }
    
	void Start ()
    {
	}

	void Update ()
    {

	}

    //===
    public void OnClick()
    {
        // Navigation depends on displayType. Whatever it does or refuses, the callback at the end
        // still runs.
        if (displayType == DisplayType.Stage)
        {
            if (stageEntity != null)
            {
                UI_MainUIManager.Instance.SwitchToHintCampaign(stageEntity);
            }
        }
        else if (displayType == DisplayType.Merchant)
        {
            if (merchant != null)
            {
                // Merchant access is checked again at click time using the synchronized current
                // time. A failing check shows its result code instead of switching panels.
                var tmp = new CheckMerchantGOP(merchant.id, DataManager.Instance.GetPlayerData.synchronizedNowTime);
                tmp.execute(DataManager.Instance.GetPlayerData);

                if (tmp.result.IsGeneralSuccsess() == true)
                {
                    var panelName = UI_Utility.ShopIdToPanelName(merchant.id);
                    UI_MainUIManager.Instance.switchPanels(panelName);
                }
                else
                {
                    TextAlertSystem.Instance.Show(tmp.result);
                }
            }
        }
        else if (displayType == DisplayType.FarQuest)
        {
            // Far-quest and gacha clicks compare the player level with the subsystem unlock level.
            // This is a separate test from the one renewData used to color the row.
            var level = DataManager.Instance.GetPlayerData.getSubSystemAvalibleLevel(Dorvimex.Game.Utilities.SubSystemType.FarQuestPage);

            if (DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level >= level)
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.FarQuest);
            }
            else
            {
                TextAlertSystem.Instance.Show(Dorvimex.Game.Utilities.GameOPResultCode.PlayerLevelIsNotEnough);
            }
        }
        else if (displayType == DisplayType.Gacha)
        {
            var level = DataManager.Instance.GetPlayerData.getSubSystemAvalibleLevel(Dorvimex.Game.Utilities.SubSystemType.Gacha);

            if (DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level >= level)
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.Gacha);
            }
            else
            {
                TextAlertSystem.Instance.Show(Dorvimex.Game.Utilities.GameOPResultCode.PlayerLevelIsNotEnough);
            }
        }
        else if (displayType == DisplayType.None)
        {

        }

        // Called for every display type, including None and refused navigation.
        if (m_onClickCallback != null)
        {
            m_onClickCallback(this);
        }
    }

    //===
    public void changeTextColorWithAvalible(bool isAvalible, Text text)
    {
        // Main color pair, used for the status texts and chapterName.
        if (isAvalible)
        {
            text.color = AvalibleColor;
        }
        else
        {
            text.color = NotAvalibleColor;
        }
    }

    public void changeTextColorWithSubAvalible(bool isAvalible, Text text)
    {
        // Sub color pair, used only for stageName.
        if (isAvalible)
        {
            text.color = SubAvalibleColor;
        }
        else
        {
            text.color = SubNotAvalibleColor;
        }
    }

    public void setText(string txt, string numFirst, string numSlash, string numSecond)
    {
        // The callers pass either a label with empty counts, or an empty label with the quota, "/"
        // and the maximum.
        txtStatusText.text = txt;
        txtStatusNumberFirst.text = numFirst;
        txtStatusNumberSlash.text = numSlash;
        txtStatusNumberSecond.text = numSecond;
    }

    public void setAvalible(bool txt, bool numFirst, bool numSlash, bool numSecond)
    {
        // Only the first flag touches the background: false swaps in disableSprtie, and true
        // leaves the current sprite. Each flag then colors its own status text with the main pair.
        if (txt == false)
        {
            enableBackground.sprite = disableSprtie;
        }

        changeTextColorWithAvalible(txt, txtStatusText);
        changeTextColorWithAvalible(numFirst, txtStatusNumberFirst);
        changeTextColorWithAvalible(numSlash, txtStatusNumberSlash);
        changeTextColorWithAvalible(numSecond, txtStatusNumberSecond);
    }
}
