/*
 * Shows the player's gold, diamonds and current-over-maximum energy, and opens purchase popups and
 * an energy tooltip. RenewData runs a new CheckEnergyGOP and arms a countdown to its
 * nextEnergyTime. Update counts that down and calls RenewData again at zero, so the energy text
 * refreshes when the next point is due. OnShow renews at once, and the tooltip reads the checkGOP
 * from the latest renewal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class UI_ResourcesPanel : MultiUIPanelBase
{
	public Text MoneyAmount;
	public Text DiamondAmount;
    public Text MaxAP;
    public Text CurrentAP;
	
	public ItemObject moneyItem;
	public ItemObject diamondItem;
    public ItemObject energyItem;
	
	public RectTransform apBackground;
	
	#region Singleton
    private static UI_ResourcesPanel m_instance;
    public static UI_ResourcesPanel Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ResourcesPanel>();
            return m_instance;
        }
    }
	#endregion //Singleton
    public void Awake()
    {
        m_instance = this;
    }
    public void OnDestroy()
    {
        m_instance = null;
    }
	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        // The countdown runs only after RenewData has armed it with player data present.
        if (shouldUpdate)
        {
            updateSeconds -= Time.deltaTime;
            if (updateSeconds <= 0)
            {
                // The flag is cleared before RenewData, which sets it again when player data
                // exists.
                shouldUpdate = false;
                RenewData();
            }
        }
    }
	
	private bool shouldUpdate;
	private float updateSeconds;
	/// <summary>
	/// Starts as a new object, so the tooltip has something to read before the first RenewData.
	/// </summary>
	public CheckEnergyGOP checkGOP = new CheckEnergyGOP();
    public override void Initialize()
    {
        base.Initialize();
		
		// Binds each icon to the gold, diamond and energy item ids from GameDefinitions.
		moneyItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0));
		diamondItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0, 0));
		energyItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_PLAYER_ENERGY_ID, 0, 0));
    }

    public override void RenewData()
    {
		shouldUpdate = false;
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        // Without player data, every field shows zero and no refresh is scheduled.
        if (playerData == null)
        {
            MoneyAmount.text = "0";
            DiamondAmount.text = "0";
            CurrentAP.text = "0/";
            MaxAP.text = "0";
        }
        else
        {
			checkGOP = new CheckEnergyGOP();
			checkGOP.execute(playerData);
			
            shouldUpdate = true;
            // Example: a nextEnergyTime 90 seconds after the synchronized now gives updateSeconds
            // = 90. A time already past is clamped to 0.01, so the refresh fires on the next
            // frame.
            updateSeconds = (float)checkGOP.nextEnergyTime.Subtract(DataManager.Instance.GetPlayerData.synchronizedNowTime).TotalSeconds;
            if (updateSeconds <= 0)
            {
                updateSeconds = 0.01f;
            }
            MoneyAmount.text = playerData.getGoldValue().ToString();
            DiamondAmount.text = playerData.getDiamondValue().ToString();
            // Energy is floored before display, so 12.7 shows as "12/".
            CurrentAP.text = Mathf.FloorToInt(checkGOP.currentTimeEnergy).ToString() + "/";
            MaxAP.text = playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy.ToString();
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }
	
	public UIWidgetConfig createConfig()
	{
		return new UIWidgetConfig(this);
	}

	public void onClickPlusMoneyButton()
	{
        UI_MidasHandPopUp.Instance.Show();
	}

	public void onClickPlusAPButton()
	{
        UI_APPurchasePopUp.Instance.Show();
	}

	public void onClickPlusDiamondButton()
	{
		UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale,PaymentType.CashToDiamond);
	}

	public void onClickPlusSigilButton()
	{
		UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale, PaymentType.CashToSigilGold);
	}
	public void onPointerDown()
	{
		RectTransform apBG = this.apBackground;
		PlayerData playerData = DataManager.Instance.GetPlayerData;
		NewToolTipContent_EnergyInfo content = NewToolTip.instance.getContent<NewToolTipContent_EnergyInfo>();
		// The tooltip gets the checkGOP from the latest RenewData, so its figures match the text
		// on the panel.
		content.setData(playerData, this.checkGOP);
		NewToolTip.instance.Show(apBG, content, new System.Collections.Generic.List<ToolTipSide>() {
			ToolTipSide.Bottom,
			ToolTipSide.CenterOfScreen,
		});
	}
	public void onPointerUp()
	{
		NewToolTip.instance.closeAll();
	}
}
