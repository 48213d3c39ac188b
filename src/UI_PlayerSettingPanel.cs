/*
 * Player settings screen: shows name, icon, level, exp, the hero level cap, the player key and
 * guild membership, and sends the player on to renaming, icon changes, the guild page, system
 * settings or the login scene. The icon change builds a picker from every hero entry and sends the
 * chosen picture to the server. When the server replies, the picker closes and the screen redraws.
 * The guild check appears twice and both copies must agree.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class UI_PlayerSettingPanel : MultiUIPanelBase
{
    private static UI_PlayerSettingPanel m_instance;
    public static UI_PlayerSettingPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PlayerSettingPanel>();
            }
            return m_instance;
        }
    }

    public Text txtPlayerName;
    public Image imgPlayerIcon;
    public Text txtLevel;
    public Text txtExp;
    public Text txtHeroLevel;
    public Text playerKey;

    public GameObject objHasGuild;
    public GameObject objNoGuild;
    public Text txtGuildName;
    public Text txtGuildId;
    

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        txtPlayerName.text = playerData.playerDBEntity.nickname;
        imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(playerData.playerDBEntity.picName);
        txtLevel.text = playerData.playerDBEntity.levelData.level.ToString();
        txtExp.text = playerData.playerDBEntity.levelData.currentExp + " / " + playerData.playerDBEntity.levelData.nextLevelExp;
        // The hero level cap comes from the player's level entry, not from any hero.
        txtHeroLevel.text = playerData.playerDBEntity.levelData.playerLevelData.maximumHeroLevel.ToString();
        playerKey.text = playerData.playerDBEntity.playerKey.ToString();

        // Counts as in a guild only with both guild objects present and a position other than
        // waiting to join or none; a pending application counts as no guild.
        bool hasGuild = (
            playerData.guildContainer.selfData != null
            && playerData.guildContainer.guildData != null
            && playerData.guildContainer.selfData.guildPosition != GuildPositionType.AwaitForJoin
            && playerData.guildContainer.selfData.guildPosition != GuildPositionType.None
            );
        objHasGuild.SetActive(hasGuild);
        objNoGuild.SetActive(!hasGuild);

        // Guild name and id are written only in the guild case, so the hidden fields keep their
        // old text otherwise.
        if(hasGuild)
        {
            txtGuildName.text = playerData.guildContainer.guildData.guildName;
            txtGuildId.text = playerData.guildContainer.guildData.guildKey.ToString();
        }
    }

    public void OnClick_ChangeNickName()
    {
        UI_ChangeNamePopUp.Instance.Show(true);
    }

    public void OnClick_ChangePlayerPic()
    {
        //change player icon
        Dictionary<string, IconStruct> iconDict = new Dictionary<string, IconStruct>();
        List<GameObject> testList = new List<GameObject>();
        foreach(HeroExcelEntity hero in HeroExcelManager.Instance.GetList)
        {
            // Names each icon by prefixing the hero id, e.g. id 12 gives "shero12". Add throws if
            // two heroes share an id, since the name is the dictionary key.
            string iconName = "shero" + hero.id.ToString();
            // Every choice uses the same fixed frame name, whatever the hero's rank.
            IconStruct iconStruct = new IconStruct(iconName, "heroRank_01");
            iconDict.Add(iconName, iconStruct);
        }

        UI_SelectIconPopUp.Instance.setTitle(PanelContentExcelManager.GetContentText("PlayerSetting_ChangeIconButton"));
        // The picker gets the two loaders to turn names into sprites, and calls
        // callbackSelectImage with the chosen entry.
        UI_SelectIconPopUp.Instance.Show(callbackSelectImage, iconDict,ImageLoader.LoadPlayerIcon, ImageLoader.LoadHeroFrame);
    }

    public void callbackSelectImage(IconStruct iconStruct)
    {
        //為了避免現階段版本不對應美術與原畫頭像差異的問題，目前將只更換圖片
        //目前統一使用DefaultFrameName作為框框
        ChangePlayerPicClientRequest request = new ChangePlayerPicClientRequest(iconStruct.frontPicName, "DefaultFrameName", changePicCallback);
        request.doGopSendRequest();
    }

    /// <summary>
    /// Hides the picker and redraws from the player data without reading the response.
    /// </summary>
    private void changePicCallback(ChangePlayerPicResponse obj)
    {
        UI_SelectIconPopUp.Instance.Hide(true);
        RenewData();
    }

    public void OnClick_GoToGuild()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        // Must match the check in RenewData, so that the guild button and the guild section agree.
        bool hasGuild = (
            playerData.guildContainer.selfData != null
            && playerData.guildContainer.guildData != null
            && playerData.guildContainer.selfData.guildPosition != GuildPositionType.AwaitForJoin
            && playerData.guildContainer.selfData.guildPosition != GuildPositionType.None
            );
        if(hasGuild)
        {
            UI_MainPagePanel.Instance.onClickGuild();
        }else{
            // Outside a guild, the button shows a 1.5 second alert with the not-in-guild code.
            TextAlertSystem.Instance.Show(GameOPResultCode.YouAreNotInGuild, 1.5f);
        }
    }

    public void OnClick_ReturnToLoginPage()
    {
        ChangeSceneHelper.gotoStartingScene();
    }

    public void OnClick_SystemSetting()
    {   
        UI_SystemSettingPanel.Instance.Show(true);
    }

    public void OnClick_Close()
    {
        // Closing goes back to the previously saved UI config rather than just hiding this panel.
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
