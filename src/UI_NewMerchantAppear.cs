using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// Tells the player, once, that the black merchant has opened to them, and offers to go to it.
/// </summary>
public class UI_NewMerchantAppear : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_NewMerchantAppear m_instance;
    public static UI_NewMerchantAppear Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewMerchantAppear>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Whether the merchant was open at the last check; null before the first.
    /// </summary>
    private static bool? s_wasEnabled;

    /// <summary>
    /// Shows the pop-up on the main page when the merchant has opened since the last check; the
    /// state at the first check is only noted.
    /// </summary>
    public static void CheckAndShowGuidePopUp()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        MerchantExcelEntity merchant = DataWithIDManager<MerchantExcelEntity, string>.Instance.GetDataByID(GameDefinitions.Instance.BLACK_MERCHANT_ID);
        if (playerData == null || merchant == null)
        {
            return;
        }
        bool isEnabled = merchant.isAutoRefresh(playerData.playerDBEntity) != MerchantEnableStatus.DisableDueToLevel;
        bool wasEnabled = s_wasEnabled ?? isEnabled;
        if (isEnabled && wasEnabled == false)
        {
            if (UI_MainUIManager.Instance.CurrentPanel != PanelName.MainPage)
            {
                return;
            }
            Instance.Show(true);
        }
        s_wasEnabled = isEnabled;
    }

    public void onClick_GoToMerchant()
    {
        Hide(true);
        UI_MainUIManager.Instance.switchPanels(PanelName.BlackShop, true);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
