/*
 * Drives the shop screen: one tab per configured merchant, a scroll grid of item slots for the
 * selected merchant, and buy, paid refresh and recycle actions. The selected merchant id in
 * m_nowMerchantID is the shared state. Tab clicks, config loads and next/previous navigation set
 * it, and RenewData validates it, then either asks the server for fresh merchant data or draws the
 * data already held. Drawing rebuilds the slots from the player's merchant item table and records
 * which item sits in each slot, and item clicks read that record back before opening the buy
 * popup. Buy and refresh responses redraw on success or refetch on failure, and a coroutine
 * rewrites the refresh countdown every minute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UE = UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

public class UI_ShopPanel : MultiUIPanelBase
{
	#region Public Fields

	public Text ShopTitle;
	public Text RefreshTime;
	public Image ShopModelPicture;
	public ScrollRect ScrollView;
	public UE.GameObject Grid;
	public string RefreshShopContentName;
	public UE.GameObject recycleButton;
	public Text refreshButtonText;
	public Text recycleButtonText;

	/// <summary>
	/// 表我們目前在哪一棟商店(改面板)
	/// </summary>
	public TabSwitcher tabController;
	#endregion

	#region Private Fields

	private static UI_ShopPanel m_instance;

	/// <summary>
	/// Id of the shop being shown. Empty means none is selected, and GetMerchant,
	/// setParameterByType and switchToShop treat empty as nothing to show or switch to.
	/// </summary>
	string m_nowMerchantID = string.Empty;

	/// <summary>
	/// Maps a slot index to the merchant item drawn in that slot. setSItemDataDict fills it and
	/// getMerchantItem reads it when a slot is clicked.
	/// </summary>
	Dictionary<int, MerchantItemDBEntity> m_indexToMerchantItemEntityDict;
	/// <summary>
	/// Maps a slot index to the slot component created in the grid. It is rebuilt on every redraw,
	/// and setSItemDataDict uses it to pair slots with items.
	/// </summary>
	Dictionary<int, ShopPanel_SItem> m_indexToSItemDict;
	#endregion

	#region Public Properties

	public static UI_ShopPanel Instance
	{
		get
		{
			// Awake normally sets the instance. If it is read before that, the panel manager is
			// asked for it.
			if (m_instance == null) m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ShopPanel>();
			return m_instance;
		}
	}
	#endregion

	#region Public Methods

	public override void Initialize()
	{
		// The tabs must exist before handlers are attached and tab 0 is activated below. Both
		// dictionaries must exist before any redraw uses them.
		initShopTab();

		m_indexToMerchantItemEntityDict = new Dictionary<int, MerchantItemDBEntity>();
		m_indexToSItemDict = new Dictionary<int, ShopPanel_SItem>();

		for (int i = 0; i < tabController.ButtonList.Count; i++)
		{
			tabController.ButtonList[i].OnClickAction = onClickTab;
		}

		tabController.ActiveButton(0);

		setText();
		// The countdown coroutine loops with no exit, rewriting the text every 60 seconds while
		// the panel runs it.
		StartCoroutine(updateRefreshTime());
		base.Initialize();
	}

	IEnumerator updateRefreshTime()
	{
		while (true)
		{
			var nowDate = DataManager.Instance.GetPlayerData.synchronizedNowTime;
			var tomorrow = nowDate.AddDays(1);
			// Time left until the next midnight. At 22:30 this is 1:30, shown as 1 hour and 30
			// minutes.
			TimeSpan dayDiff = tomorrow.Date - nowDate;
			// DayOfWeek counts Sunday as 0, so this lands on the coming Sunday at midnight. On a
			// Wednesday it adds 4 days, and on a Sunday it adds 7, giving the following Sunday
			// rather than zero.
			TimeSpan weekDiff = nowDate.AddDays(7 - (int)nowDate.DayOfWeek).Date - nowDate;
			DateTime first = new DateTime(nowDate.Year, nowDate.Month, 1);
			// Time left until midnight on the first day of next month.
			TimeSpan monthDiff = (first.AddMonths(1)) - nowDate;
			var refreshLocalizedText = PanelContentExcelManager.GetContentText("UI_ShopPanel_RefreshTime");
			// Format slots {0} to {5} receive hours and minutes to midnight, whole days to the
			// week boundary, hours again, whole days to the month boundary, and hours once more.
			// The localized text decides which of these it shows.
			RefreshTime.text =
				string.Format(
					refreshLocalizedText,
					(int)dayDiff.TotalHours,
					dayDiff.Minutes,
					(int)weekDiff.TotalDays,
					(int)dayDiff.TotalHours,
					(int)monthDiff.TotalDays,

					(int)dayDiff.TotalHours);
			yield return new UE.WaitForSeconds(60);
		}

	}
	
	/// <summary>
	/// Rebuilds the tab bar from the merchant table, one tab per entry, and stores each merchant id
	/// in the tab's Parameter, which checkButtonVisibility and activeTabButton read back.
	/// </summary>
	void initShopTab()
	{
		// Old tab objects and the list are cleared first, so running this again does not duplicate
		// tabs.
		MultiUIPanelBase.DestroyAllChildGameObject(tabController.gameObject);

		tabController.ButtonList.Clear();

		var sources = DataWithIDManager<MerchantExcelEntity, string>.Instance.GetList;
		foreach (var source in sources)
		{
			var tabGameObject = UI_PrefabLoader.Load("ShopTab", tabController.gameObject, GetType());
			TabButton tabButton = tabGameObject.GetComponent<TabButton>();
			tabButton.Parameter = source.id;
			tabButton.content.text = source.getName;
			tabButton.Tab_Switcher = tabController;
			tabController.ButtonList.Add(tabButton);
		}
	}



	public void setText()
	{
		refreshButtonText.text = PanelContentExcelManager.GetContentText("Shop_Refresh");
		recycleButtonText.text = PanelContentExcelManager.GetContentText("Shop_Recycle");
	}

	public UIWidgetConfig CreateConfig(string shopId)
	{
		UIWidgetConfig config = new UIWidgetConfig(this);
		// The id goes in parameter slot 0, where OnLoadConfig reads it back.
		config.paramList.Add(shopId);
		return config;
	}

	protected override void OnLoadConfig(UIWidgetConfig config)
	{
		base.OnLoadConfig(config);

		var shopId = config.GetParamter<string>(0);
		// A null id keeps whichever shop was shown last.
		if (shopId != null)
		{
			m_nowMerchantID = shopId;
		}
		activeTabButton();
		RenewData();
	}

	/// <summary>
	/// Revalidates the current merchant against the synchronized time. A failed check shows its
	/// alert and still draws whatever data is held. A reported refresh or a missing merchant record
	/// triggers a server fetch that draws on reply. In every other case the held data is drawn at
	/// once.
	/// </summary>
	public override void RenewData()
	{
		base.RenewData();

		#region 判斷Tag顯不顯示
		checkButtonVisibility();
		#endregion

		#region 取得商店資料

		var validateMerchant = new CheckMerchantGOP(m_nowMerchantID, DataManager.Instance.GetPlayerData.synchronizedNowTime);
		var validateMerchantResultCode = validateMerchant.execute(DataManager.Instance.GetPlayerData);
		var needRefresh = false;
		if (validateMerchantResultCode.IsGeneralSuccsess() == false)
		{
			TextAlertSystem.Instance.Show(validateMerchantResultCode);
		}
		else if (validateMerchantResultCode == GameOPResultCode.SuccessAndMerchantRefreshed)
		{
			needRefresh = true;
		}
		else
		{
			if (validateMerchant.merchantDB == null)
			{
				needRefresh = true;
			}
		}

		if (needRefresh)
		{
			fetchingNewMerchantData();
		}
		else
		{
			displayMerchantData();
		}
		#endregion
	}

	public void fetchingNewMerchantData()
	{
		// displayMerchantData is passed as the callback, so drawing waits for the reply.
		var getMerchantData = new GetMerchantData_ClientRequest(displayMerchantData);
		getMerchantData.SendRequest(false);
	}

	public void displayMerchantData()
	{
		#region sroll view
		// Scrolling is stopped before the slots underneath it are rebuilt.
		StopScrollView(ScrollView);
		#endregion

		#region 顯示自己持有多少貨幣
		ShowResourePanelByType();
		#endregion

		#region 商店種類
		setShopSellItems();
		#endregion

		#region 商品欄位
		setParameterByType();
		#endregion
	}

	void switchToShop(string merchantID)
	{
		// getAnotherShopID returns an empty id when no shop passes validation, and nothing happens
		// then.
		if (merchantID == string.Empty) return;
		var panelName = UI_Utility.ShopIdToPanelName(merchantID);
		UI_MainUIManager.Instance.switchPanels(panelName);
	}
	#region 顯示自己持有多少貨幣
	public void ShowResourePanelByType()
	{
		var merchant = GetMerchant();
		if (merchant != null)
		{
			var resources = merchant.excelEntity.displayCurrentcy;
			// A merchant without a currency list shows an empty resource panel instead of passing
			// null.
			if (resources == null) resources = new List<int>();
			UI_PartialResourcePanel.Instance.Show(resources,true);		
		}
	}
	#endregion

	private void setParameterByType()
	{
		UE.Sprite ShopModelPictureTexture = null;

		if (m_nowMerchantID != string.Empty)
		{
			var merchantExcelEntity = DataWithIDManager<MerchantExcelEntity, string>.Instance.GetDataByID(m_nowMerchantID);
			if (merchantExcelEntity != null)
			{
				ShopModelPictureTexture = ImageLoader.LoadOtherPic(merchantExcelEntity.ShopModelPictureName);
				var shopTitle = merchantExcelEntity.getName;
				var refreshTime = UI_Utility.GetShopNextRefreshTime(merchantExcelEntity);
				var titleImage = ImageLoader.LoadOtherPic(merchantExcelEntity.TitleImage);

				setParameter(ShopModelPictureTexture, shopTitle, titleImage, refreshTime);
			}
		}

		// The recycle button appears only in the recycle merchant's shop.
		if (m_nowMerchantID != GameDefinitions.Instance.RECYCLE_MERCHANT_ID)
		{
			recycleButton.SetActive(false);
		}
		else
		{
			recycleButton.SetActive(true);
		}
	}

	private void setParameter(
		UE.Sprite _shopModelPicture,
        string _shopTitle,
        UE.Sprite _shopTitleImage,
        string _refreshTime)
		{
		// A null sprite leaves the current picture in place.
		if (ShopModelPicture != null && _shopModelPicture != null)
		{
			ShopModelPicture.sprite = _shopModelPicture;
		}
		if (ShopTitle != null)
		{
			ShopTitle.text = _shopTitle;
		}

		if (RefreshTime != null)
		{
		}
	}






	private void setShopSellItems()
	{
		// Slots must be created first, because setSItemDataDict only pairs existing slots with
		// items and returns early if there are none.
		setScrollViewSItems();
		setSItemDataDict();

	}

	/// <summary>
	/// 取得當前商店Entity
	/// </summary>
	/// <returns></returns>
	public MerchantDBEntity GetMerchant()
	{
		var playerData = DataManager.Instance.GetPlayerData;
		var merchantDictionary = playerData.merchantDictionary;
		// Returns null when no shop is selected or when the player holds no record for it.
		if (m_nowMerchantID != string.Empty && merchantDictionary.ContainsKey(m_nowMerchantID))
		{
			return merchantDictionary[m_nowMerchantID];
		}
		return null;
	}

	private void setScrollViewSItems()
	{
		var merchant = GetMerchant();
		// Without a merchant record or a grid, the old slots stay as they are.
		if (merchant == null || Grid == null) return;

		DestroyAllChildGameObject(Grid);

		if (m_indexToSItemDict.Count > 0)
			m_indexToSItemDict.Clear();

		var itemTable = merchant.itemTable;
		// Creates one slot per item table entry, giving them positions 0 to Count-1 and the shared
		// click handler.
		for (int i = 0; i < itemTable.Count; i++)
		{
			var itemTemplateGO = UI_PrefabLoader.Load(PrefabName.ShopPanel_SItem, Grid, GetType());
			var sItem = itemTemplateGO.GetComponent<ShopPanel_SItem>();
			if ( sItem != null)
			{
				sItem.InitializeSItem(i, ShopItem_OnClick);
				// If two slots report the same index, the first one is kept.
				if (!m_indexToSItemDict.ContainsKey(sItem.m_Index))
				{
					m_indexToSItemDict.Add(sItem.m_Index, sItem);
				}

			}
		}
		// The scroll content returns to the origin so that a rebuilt list starts at its first
		// slot.
		ScrollView.content.anchoredPosition3D = UE.Vector3.zero;
	}

	private void setSItemDataDict()
	{
		var merchant = GetMerchant();
		if (m_indexToSItemDict.Count <= 0 || merchant == null) return;
		var sItemList = m_indexToSItemDict.Values.ToList();
		var itemTable = merchant.itemTable;

		if (m_indexToMerchantItemEntityDict.Count > 0)
			m_indexToMerchantItemEntityDict.Clear();

		// Each item table key is used as a position in the list of slot components. A key at or
		// beyond the slot count gets no slot and cannot be clicked. With 3 slots, keys 0 to 2 are
		// drawn and key 3 is skipped.
		foreach (var merchantItemDBEntityInTable in itemTable)
		{
			int sItemIndex = merchantItemDBEntityInTable.Key;

			if (sItemIndex < sItemList.Count)
			{
				var sItem = sItemList[sItemIndex];
				sItem.SetParameter(merchantItemDBEntityInTable.Value);
				if (!m_indexToMerchantItemEntityDict.ContainsKey(sItem.m_Index))
				{
					m_indexToMerchantItemEntityDict.Add(sItem.m_Index, merchantItemDBEntityInTable.Value);
				}
			}
		}
	}

	List<MerchantDBEntity> getShopList()
	{
		List<MerchantDBEntity> merchantList = new List<MerchantDBEntity>();
		var playerData = DataManager.Instance.GetPlayerData;
		var merchantDictionary = playerData.merchantDictionary;
		if (merchantDictionary.Count > 0)
		{
			merchantList = merchantDictionary.Values.ToList();
		}
		return merchantList;
	}

	/// <summary>
	/// Walks the merchant table one step at a time from the current shop, in the chosen direction
	/// with wrap-around, and returns the first id whose merchant check succeeds. With 4 merchants
	/// and the current one at index 3, next gives (3+4+1)%4 = 0, and previous from index 0 gives
	/// (0+4-1)%4 = 3. If the current id is not listed, IndexOf gives -1 and next starts at index 0.
	/// </summary>
	string getAnotherShopID(bool isNext)
	{
		var sourceList = DataWithIDManager<MerchantExcelEntity, string>.Instance.GetList;
		var showID = sourceList.Select(entity => entity.id).ToList();
		var index = showID.IndexOf(m_nowMerchantID);		
		bool hasCheck = false;
		int delatPosition = isNext ? 1 : -1;
		// One round at most: when no merchant passes validation, including the current one, none is given.
		for (int step = 0; !hasCheck && step < showID.Count; step++)
		{
			var newIndex = (index + showID.Count + delatPosition) % showID.Count;
			var newID = showID[newIndex];			
			var validateMerchant = new CheckMerchantGOP(newID, DataManager.Instance.GetPlayerData.synchronizedNowTime);
			validateMerchant.execute(DataManager.Instance.GetPlayerData);
			if (validateMerchant.result.IsGeneralSuccsess())			
			{
				hasCheck = true;
				return newID;
			}
			else
			{
				// A failed candidate becomes the new starting point, so the next step moves one
				// further along.
				index = newIndex;
				continue;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Hides each tab whose merchant fails the check at the synchronized time and shows the rest,
	/// so a hidden tab reappears once its shop passes again.
	/// </summary>
	public void checkButtonVisibility()
	{
		for (int i = 0; i < tabController.ButtonList.Count; i++)
		{
			var validateMerchant = new CheckMerchantGOP(tabController.ButtonList[i].Parameter, DataManager.Instance.GetPlayerData.synchronizedNowTime);
			var validateMerchantResultCode = validateMerchant.execute(DataManager.Instance.GetPlayerData);

			if (!validateMerchantResultCode.IsGeneralSuccsess())
			{
				tabController.ButtonList[i].gameObject.SetActive(false);

			}
			else
			{
				tabController.ButtonList[i].gameObject.SetActive(true);
			}
		}
	}

	#region OnClick Action
	public void NextShop_OnClick()
	{
		var merchantId = getAnotherShopID(true);		
		switchToShop(merchantId);
	}

	public void PreviousShop_OnClick()
	{
		var merchantId = getAnotherShopID(false);
		switchToShop(merchantId);
	}

	public void RefreshShop_OnClick()
	{
		MerchantDBEntity selectByType = GetMerchant();
		var merchantId = selectByType.merchantId;

		// With no VIP entry for this merchant the limit stays 0, so any refresh count blocks the
		// refresh.
		int maxRefreshCount = 0;
		if (DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.merchantRefreshCount.ContainsKey(merchantId))
		{
			maxRefreshCount = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.merchantRefreshCount[merchantId];
		}
		if (selectByType.refreshCount >= maxRefreshCount)
		{
			var responseCode = GameOPResultCode.MerchantQuotaReachMaximumTimes;
			TextAlertSystem.Instance.Show(responseCode);
			return;
		}
		// A missing cost item is reported with the same quota alert.
		var costItemEntity = DataManager.Instance.GetPlayerData.merchantDictionary[merchantId].getRefreshCostItem;
		if (costItemEntity == null)
		{
			var responseCode = GameOPResultCode.MerchantQuotaReachMaximumTimes;
			TextAlertSystem.Instance.Show(responseCode);
			return;
		}
		var itemQuantity = costItemEntity.quantity.ToString();
		var itemEntity = selectByType.getRefreshCostItem;
		if (itemEntity != null)
		{
			var itemName = itemEntity.excelData.getName;
			var textContentStr = itemQuantity + itemName;
			var contentText = PanelContentExcelManager.GetContentText(RefreshShopContentName);
			contentText = UI_Utility.ReplaceStringWithResourceContent(contentText, textContentStr);
			// The {0} in the localized text receives the refreshes left. A limit of 3 with 1
			// already used shows 2.
			contentText = string.Format(contentText, maxRefreshCount - selectByType.refreshCount);
			// The paid refresh request is sent only from the popup's confirm action.
			UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo, refreshConfirmAction, refreshCancelAction, contentText, string.Empty);
		}
	}

	public void Recycle_onClick()
	{
		var widgetText = PanelContentExcelManager.GetContentText("Shop_RecycleConfirm");
		UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo, recycle_Confirm, recycle_Cancel, widgetText, string.Empty);
	}

	public void recycle_Confirm()
	{
		List<Action> responseActions = new List<Action>();
		responseActions.Add(recycle_response);

		var transformAll = new TransformAllSoulGemClientRequest(responseActions);
		// responseActions carries recycle_response as the reply handler.
		transformAll.doGopSendRequest();

		UI_YesOrNoPopUp.Instance.Hide(true);

		// The resource panel is renewed right after sending, without waiting for the reply.
		UI_MainUIManager.Instance.RenewResourcesPanelAction.Invoke();
	}

	public void recycle_Cancel()
	{
		UI_YesOrNoPopUp.Instance.Hide(true);
	}

	public void recycle_response() {

	}

	public void ShopItem_OnClick(int index, UE.GameObject sItemObj)
	{
		ShopPanel_SItem sItem = sItemObj.GetComponent<ShopPanel_SItem>();
		if (sItem != null)
		{
			// Disabled slots, and indexes with no recorded item, open nothing.
			if (sItem.IsClickEnable)
			{
				var merchantItemDBEntity = getMerchantItem(index);
				if (merchantItemDBEntity != null)
				{
					UI_ShopBuyItemPopPanel.Instance.Show(merchantItemDBEntity, buyItemAction);
				}
			}
		}
	}

	MerchantItemDBEntity getMerchantItem(int index)
	{
		if (m_indexToMerchantItemEntityDict.ContainsKey(index))
		{
			return m_indexToMerchantItemEntityDict[index];
		}
		return null;
	}
	#endregion

	#region CallBack action

	void refreshCancelAction()
	{
		UI_YesOrNoPopUp.Instance.Hide(true);
	}

	void refreshConfirmAction()
	{
		UI_YesOrNoPopUp.Instance.Hide(true);


		var playerData = DataManager.Instance.GetPlayerData;
		MerchantDBEntity selectByType = GetMerchant();
		var refreshMerchant = new PayForRefreshMerchant_ClientRequest(selectByType.merchantId, refreshMerchantCallback);
		refreshMerchant.DoGop_AndSendRequest();
	}

	void refreshMerchantCallback(Dorvimex.Game.Photon.Operations.PayForRefreshMerchantResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			setShopSellItems();
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result);
			fetchingNewMerchantData();
		}

		UI_MainUIManager.Instance.RenewResourcesPanelAction.Invoke();
	}

	void buyItemAction(MerchantItemDBEntity merchantItem)
	{
		var merchant = GetMerchant();
		if (merchant == null) return;
		var merchantID = merchant.merchantId;
		// The purchase is identified by the merchant id and the item's pos, not by the slot index.
		var merchantItemPos = merchantItem.pos;
		var buyMerchantItem = new BuyMerchantItem_ClientRequest(merchantID, merchantItemPos, buyMerchantItemCallback);
		buyMerchantItem.DoGop_AndSendRequest();		
	}

	void buyMerchantItemCallback(Dorvimex.Game.Photon.Operations.BuyMerchantItemResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			setShopSellItems();
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result);
			fetchingNewMerchantData();
		}

		UI_MainUIManager.Instance.RenewResourcesPanelAction.Invoke();
	}

	public void itemNotEnoughAction(int itemID)
	{
		// Only the gold and diamond ids offer a route to more currency, and other ids show
		// nothing.
		if (itemID == GameDefinitions.Instance.ITEM_GOLD_ID)
		{
			UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, showMidasAfterResponseConfirm, showMidasAfterResponseCancel, "Gacha_GoMidas", string.Empty);
		}
		else if (itemID == GameDefinitions.Instance.ITEM_DIAMOND_ID)
		{
			UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, showPaymentAfterResponseConfirm, showPaymentAfterResponseCancel, "Gacha_GoPayment", string.Empty);

		}
	}
	public void showMidasAfterResponseConfirm()
	{
		UI_YesOrNoPopUp.Instance.Hide(true);
		UI_MidasHandPopUp.Instance.Show(true);
	}

	public void showMidasAfterResponseCancel()
	{
		UI_YesOrNoPopUp.Instance.Hide(true);
	}

	public void showPaymentAfterResponseConfirm()
	{
		UI_YesOrNoPopUp.Instance.Hide(true);
		UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale, PaymentType.CashToDiamond);
	}

	public void showPaymentAfterResponseCancel()
	{
		UI_YesOrNoPopUp.Instance.Hide(true);
	}

	public void onClickTab(string name)
	{
		// A tab click is validated first. A failed check keeps the current shop and only shows the
		// alert.
		var validateMerchant = new CheckMerchantGOP(name, DataManager.Instance.GetPlayerData.synchronizedNowTime);
		var validateMerchantResultCode = validateMerchant.execute(DataManager.Instance.GetPlayerData);

		if (!validateMerchantResultCode.IsGeneralSuccsess())
		{
			TextAlertSystem.Instance.Show(validateMerchantResultCode);
		}
		else
		{
			m_nowMerchantID = name;
			RenewData();
		}
		
	}

	public void activeTabButton()
	{
		for (int i = 0; i < tabController.ButtonList.Count; i++)
		{
			// Activates the tab whose Parameter matches the current id. With no match, the tab
			// state is left unchanged.
			if (tabController.ButtonList[i].Parameter == m_nowMerchantID)
			{
				tabController.ActiveButton(i);
			}
		}
	}
	#endregion
	#endregion

	#region Mono
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		// Clearing the instance on destroy makes the lookup in Instance run again the next time it
		// is read.
		m_instance = null;
	}

	void Start()
	{
	}

	void Update()
	{
	}
	#endregion
}
