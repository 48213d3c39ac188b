/*
 * Shows the player's summary in the header: icon, name, level, VIP badge, experience bar and star
 * count, plus the first-payment button. Loading a config first decides whether that button shows,
 * then redraws from the shared player data. The instance is set in Awake, looked up through the UI
 * manager when missing, and cleared on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

public class UI_PlayerRoughInfoPanel : MultiUIPanelBase
{
    public Image PlayerIcon;
    public Image PlayerIconFrame;
    public Text PlayerName;
    public Text PlayerLevel;
    public Image imgVIPLevel;
    public Text txtEXP;
    public Image imgEXP;
    public Button btnFirstPayment;
    public Text txtStar;


    
    

    private static UI_PlayerRoughInfoPanel m_instance;
    public static UI_PlayerRoughInfoPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PlayerRoughInfoPanel>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Checking the first-payment state here means it is evaluated only when a config loads, not on
    /// every RenewData.
    /// </summary>
    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        checkFirstPaymentButton();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        // Checks the decoration reminder before the redraw, on each refresh.
        NewContentReminder.Instance.checkDecoration();
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        string playerIconName = playerData.playerDBEntity.picName;
        PlayerIcon.sprite = ImageLoader.LoadPlayerIcon(playerIconName);
        PlayerName.text = playerData.playerDBEntity.nickname;
        PlayerLevel.text = playerData.playerDBEntity.levelData.level.ToString();
        VIPExcelEntity vipData = playerData.playerDBEntity.VIPLevelData.vipExcelData;
        imgVIPLevel.sprite = ImageLoader.LoadOtherPic(vipData.picSmall);
        // Example: 30 of 120 exp shows "30 / 120" and fills a quarter of the bar. At the top level
        // the text is empty and the bar full.
        if(playerData.playerDBEntity.levelData.hasNextLevel == true)
        {
            int currentExp = playerData.playerDBEntity.levelData.currentExp;
            int allExp = playerData.playerDBEntity.levelData.nextLevelExp;
            txtEXP.text = currentExp.ToString() + " / " + allExp.ToString();
            imgEXP.fillAmount = (float)currentExp / (float)allExp;
        }else{
            txtEXP.text = string.Empty;
            imgEXP.fillAmount = 1;
        }

        txtStar.text = playerData.getItemQuantity(GameDefinitions.Instance.ITEM_STAR_ID).ToString();
    }

    private void checkFirstPaymentButton()
    {
        //如果為false時，新手雞腿會顯示
        bool isDone = false;
        AccumPaymentMainExcelEntity mainData = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.FIRST_PAYMENT_MAIN_ID);
        // Counts as done only when the table exists, has key 0, and that entry holds the
        // first-payment id; if any of these is missing the button stays visible.
        if ((DataManager.Instance.GetPlayerData.accumPaymentTable != null) && DataManager.Instance.GetPlayerData.accumPaymentTable.ContainsKey(0) && DataManager.Instance.GetPlayerData.accumPaymentTable[0].ContainsKey(GameDefinitions.Instance.FIRST_PAYMENT_MAIN_ID))
        {
            XOperation_AccumPayment_Record mainRecord = DataManager.Instance.GetPlayerData.accumPaymentTable[0][GameDefinitions.Instance.FIRST_PAYMENT_MAIN_ID];
            // A positive acquired sub id means a first-payment reward was already claimed.
            if(mainRecord.aquireSubId > 0)
            {
                isDone = true;
            }
        }

        btnFirstPayment.gameObject.SetActive(!isDone);
    }


    public void PlayerIcon_OnClick()
    {
        UI_ChangeDecorationPopup.Instance.Show(true);
    }

    public void onClick_FirstPayment()
    {
        AccumPaymentMainExcelEntity mainEntity = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.FIRST_PAYMENT_MAIN_ID);
        UI_FirstPaymentPopup.Instance.Show(mainEntity);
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
