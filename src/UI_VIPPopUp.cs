/*
 * Shows one VIP level's gift, with its prices, item icons and either a buy button or a disabled
 * button with a reason. Show sorts the VIP table once, reads and clamps the player's level, then
 * draws. Drawing has three modes. Players flagged hasFirstPayment see level 1 and a button to the
 * payment panel. Players who have not bought the level-1 gift see only level 1. Everyone else can
 * step through the levels. A successful purchase redraws the same level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_VIPPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public Text Title;

	public Text OriginalPrice;

	public Text OriginalContent;

	public Text OnSalePrice;

	public GameObject OnSalePriceGameObject;

	public Text ButtonText;

	public GameObject NextAndPreVButton;

	public GameObject itemGrid;

	public GameObject ExcuteButton;

	public GameObject NotExcuteButton;

	public Text NotExcuteButtonContent;

	private static UI_VIPPopUp m_instance;

	private bool m_isInitData;

	private List<VIPExcelEntity> m_sortedVIPExcel = new List<VIPExcelEntity>();

	private int m_vipLevel;

	private bool m_buyFirstPayGift;

	public static UI_VIPPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_VIPPopUp>();
			}
			return m_instance;
		}
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public void Show()
	{
		base.Show(true);
		reFreshData();
		setDisplayData();
	}

	public override void RenewData()
	{
		base.RenewData();
	}

	/// <summary>
	/// Sorts the table by ascending level once; the flag keeps later calls from sorting again.
	/// </summary>
	public void initData()
	{
		if (!m_isInitData)
		{
			m_sortedVIPExcel = VIPExcelManager.Instance.GetList;
			m_sortedVIPExcel.Sort((VIPExcelEntity x, VIPExcelEntity y) => x.level.CompareTo(y.level));
			m_isInitData = true;
		}
	}

	public void reFreshData()
	{
		initData();
		m_vipLevel = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level;
		modifyVIPLevel();
	}

	/// <summary>
	/// Clamps m_vipLevel into the table's level range: with levels 1 to 10, 12 becomes 10 and 0
	/// becomes 1. An empty table makes First or Last throw InvalidOperationException.
	/// </summary>
	private void modifyVIPLevel()
	{
		if (m_vipLevel > m_sortedVIPExcel.Last().level)
		{
			m_vipLevel = m_sortedVIPExcel.Last().level;
		}
		else if (m_vipLevel < m_sortedVIPExcel.First().level)
		{
			m_vipLevel = m_sortedVIPExcel.First().level;
		}
	}

	/// <summary>
	/// Only a positive answer is cached. Once the level-1 check reports the gift already bought,
	/// later calls skip the check, while any other result is checked again next time.
	/// </summary>
	private bool checkIsBuyFirstGift()
	{
		if (!m_buyFirstPayGift)
		{
			GameOPResultCode gameOPResultCode = new BuyVIPGiftGOP(1).check(DataManager.Instance.GetPlayerData);
			if (gameOPResultCode == GameOPResultCode.YouAlreadyBuyThisVIPGift)
			{
				m_buyFirstPayGift = true;
			}
		}
		return m_buyFirstPayGift;
	}

	private void setDisplayData()
	{
		// flag says whether purchase checks apply; it turns false in first-payment mode, where the
		// button always stays active.
		bool flag = true;
		if (DataManager.Instance.GetPlayerData.playerDBEntity.hasFirstPayment)
		{
			flag = false;
			m_vipLevel = 1;
			Title.text = PanelContentExcelManager.GetContentText("UI_VIPPopUp_First_Title");
			OriginalContent.text = PanelContentExcelManager.GetContentText("UI_VIPPopUp_Ribbon_Content");
			OnSalePriceGameObject.SetActive(false);
			NextAndPreVButton.SetActive(false);
			ButtonText.text = PanelContentExcelManager.GetContentText("UI_VIPPopUp_GoPayment");
		}
		else if (!checkIsBuyFirstGift())
		{
			m_vipLevel = 1;
			Title.text = string.Format(PanelContentExcelManager.GetContentText("UI_VIPPopUp_VIP_Title"), m_vipLevel);
			OriginalContent.text = PanelContentExcelManager.GetContentText("UI_VIPPopUp_Ribbon_Original_Content");
			OnSalePriceGameObject.SetActive(true);
			NextAndPreVButton.SetActive(false);
			ButtonText.text = PanelContentExcelManager.GetContentText("UI_VIPPopUp_BuyGift");
		}
		else
		{
			Title.text = string.Format(PanelContentExcelManager.GetContentText("UI_VIPPopUp_VIP_Title"), m_vipLevel);
			OriginalContent.text = PanelContentExcelManager.GetContentText("UI_VIPPopUp_Ribbon_Original_Content");
			OnSalePriceGameObject.SetActive(true);
			NextAndPreVButton.SetActive(true);
			ButtonText.text = PanelContentExcelManager.GetContentText("UI_VIPPopUp_BuyGift");
		}
		// The table entry is fetched with the level as its ID; both earlier modes force this to 1.
		VIPExcelEntity dataByID = VIPExcelManager.Instance.GetDataByID(m_vipLevel);
		OriginalPrice.text = dataByID.originalPrice.ToString();
		OnSalePrice.text = dataByID.onSalePrice.ToString();
		// Clearing the grid first keeps repeated redraws from stacking item icons.
		DestroyAllChildGameObject(itemGrid);
		foreach (ItemDBEntity item in dataByID.itemList)
		{
			ItemObject component = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid, GetType()).GetComponent<ItemObject>();
			component.setItem(item);
			component.setDisplayParameter(true, true, true, true);
			component.setCallback(clickItemObject, null, null);
		}
		bool flag2 = true;
		if (flag)
		{
			// An already-bought or level-too-low result swaps in the disabled button with a
			// matching reason; any other result keeps the buy button.
			GameOPResultCode gameOPResultCode = new BuyVIPGiftGOP(m_vipLevel).check(DataManager.Instance.GetPlayerData);
			if (gameOPResultCode == GameOPResultCode.YouAlreadyBuyThisVIPGift)
			{
				flag2 = false;
				NotExcuteButtonContent.text = PanelContentExcelManager.GetContentText("UI_VIPPopUp_AlreadyBuyGift");
			}
			else if (gameOPResultCode == GameOPResultCode.YouDoNotReachVIPLevel)
			{
				flag2 = false;
				NotExcuteButtonContent.text = PanelContentExcelManager.GetContentText("UI_VIPPopUp_VIPNotEnough");
			}
		}
		ExcuteButton.SetActive(flag2);
		NotExcuteButton.SetActive(!flag2);
	}

	/// <summary>
	/// First-payment players leave this popup for the payment panel; others send a purchase request
	/// for the shown level, which is answered in BuyVIPGiftResponse.
	/// </summary>
	public void OnPaymentButtonClick()
	{
		if (DataManager.Instance.GetPlayerData.playerDBEntity.hasFirstPayment)
		{
			Hide();
			UI_PaymentPopUp.Instance.Show();
		}
		else
		{
			new VIPGiftClientRequest(m_vipLevel, BuyVIPGiftResponse).doGopSendRequest();
		}
	}

	/// <summary>
	/// On success, the resource panel is refreshed, the gained items are shown and this popup is
	/// redrawn, so the shown level now gets the already-bought button. On failure, the result code
	/// is shown as an alert.
	/// </summary>
	private void BuyVIPGiftResponse(BuyVIPGiftResponse response)
	{
		if (GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
			UI_MainUIManager.Instance.RenewResourcesPanelAction();
			UI_GetVIPItemPopUp.Instance.Show(response.gainItemList);
			setDisplayData();
		}
		else
		{
			TextAlertSystem.Instance.Show(response.resultCode);
		}
	}

	/// <summary>
	/// Steps one level and then clamps, so at the highest level the view stays put.
	/// </summary>
	public void nextVIP()
	{
		m_vipLevel++;
		modifyVIPLevel();
		setDisplayData();
	}

	public void preVIP()
	{
		m_vipLevel--;
		modifyVIPLevel();
		setDisplayData();
	}

	private void clickItemObject(ItemObject itemObj)
	{
		UI_ItemDescriptionPopUp.Instance.Show(itemObj.item);
	}

	public void BlackBackground_OnClick()
	{
		Hide();
	}
}
