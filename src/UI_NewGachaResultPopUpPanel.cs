/*
 * Shows gacha results in a popup, either from a purchase response or from a time-based exchange.
 * Each Show overload resets paging state, hides the buttons, copies the won items and starts an
 * asset bundle load whose callback places a chest animation under backgroundParent. Once
 * showAfterSecondAnimation is called, setGachaItem lays out one page ("box") of GachaCard items;
 * each fresh card pulls its item through setGachaItemData, which tags it, records it and grants it
 * to the player's data. checkButtonState runs after each card ends and, once every card has ended,
 * reveals paging buttons or the confirm and buy-again buttons. flyInSequence is a separate
 * coroutine path over GachaResultSItem that pauses on each hero item until previousItemDone sets
 * isPreviousSItemDone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Data;
using Facebook.Unity;

public class UI_NewGachaResultPopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the Instance getter falls back to the UI manager
	/// lookup when it is null.
	/// </summary>
	private static UI_NewGachaResultPopUpPanel m_instance;

	/// <summary>
	/// Seconds between each card's fly-in trigger in flyInSequence, and the pause after each
	/// non-hero item is granted there.
	/// </summary>
	public float flyinInterval = 0.6f;

	public Sprite itemCardBack;
	public Sprite characterCardBack;
	public GameObject backgroundParent;
	/// <summary>
	/// Handshake flag for flyInSequence: the coroutine waits while it is false on a hero item and
	/// resets it after continuing; previousItemDone sets it.
	/// </summary>
	public bool isPreviousSItemDone = false;
	public GameObject Grid;
	public GameObject showOneButtonObj;
	public GameObject confirmButton;
	public GameObject nextButton;
	public GameObject preButton;
	public GameObject skipButton;

	public Animator AnimationModel;

	public ItemObject resourceItem;
	public Text ResourceCost;
	public Text title;

	public UI_PartialResouceItem partialResource;

	public GameObject BoxCountText;

	public ScrollRect scrollRect;

	public Text buyOneButtonText;

	/// <summary>
	/// Invoked by ShowOneButton_OnClick; Hide clears it only once the panel is initialized, while
	/// m_confirmAction is cleared on every Hide.
	/// </summary>
	private System.Action m_buyAgainAction = null;
	private System.Action m_confirmAction = null;

	private string gachaID = string.Empty;
	private string gachaName = string.Empty;
	/// <summary>
	/// The granted items in draw order; setItemList fills it with a copy, so later changes to the
	/// caller's list do not reach it.
	/// </summary>
	private List<ItemDBEntity> m_itemList = new List<ItemDBEntity>();
	/// <summary>
	/// Parallel to m_itemList by index: setGachaItemData reads both lists at the same index, so
	/// this list must be at least as long as the granted list.
	/// </summary>
	private List<ItemDBEntity> m_displayItemList = new List<ItemDBEntity>();
	/// <summary>
	/// Filled only by flyInSequence and read by getSItemData; index is the item's position in
	/// m_itemList.
	/// </summary>
	private Dictionary<int, ItemDBEntity> m_indexToItemDBEntityDict;
	/// <summary>
	/// Child name of showOneButtonObj to child object, built by setShowOneButton so an enum value
	/// can select a child by its name.
	/// </summary>
	private Dictionary<string, GameObject> m_showOneButtonDict;

	Stack<HeroDBEntity> heroList = new Stack<HeroDBEntity>();

	ItemDBEntity currentItem = null;
	GachaResultSItem currentSItem = null;

	private GameObject backgroundAnimation = null;

	public enum ShowOneButtonName
	{
		BuyOnceButton,
		BuyManyTimesButton
	}

	/// <summary>
	/// m_isSkip serves the flyInSequence path and is set by OnClickSkip; m_isGachaCardSItemSkip
	/// serves the GachaCard path and is set by Skip_OnClick.
	/// </summary>
	private bool setNextSItem = false;
	private bool m_isSkip = false;
	/// <summary>
	/// Pool whose items are listed on each card in setGachaItem; -1 for an exchange, where the
	/// exchange's gain rule supplies the list instead.
	/// </summary>
	private int m_normalGachaPoolId = -1;
	/// <summary>
	/// Items per box, used both to slice m_itemList into pages and as the number of cards per page.
	/// </summary>
	private int m_oneGachaItemCount = 1;
	private ExceptionExchangeDBEntity m_exceptionExchangeDBEntity = null;

	private List<GachaCardSItem> gachaCardSItemList = new List<GachaCardSItem>();
	/// <summary>
	/// One entry per revealed card, appended in reveal order, so entry k belongs to m_itemList[k];
	/// setGachaItem replays an entry instead of reanimating a card when paging back.
	/// </summary>
	private List<GachaCardData> m_gachaCardDataList = new List<GachaCardData> ();
	private Text m_boxCountTextComponent;
	/// <summary>
	/// Number of pages; a value above 1 is what makes the box counter visible.
	/// </summary>
	private int m_boxTotalCount = 0;

	private string m_displayAnimation = string.Empty;

	public static UI_NewGachaResultPopUpPanel Instance
	{
		get
		{
			if (m_instance == null)
			{
				// Asks the UI manager for an instance when Awake has not yet run or the previous
				// one was destroyed.
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewGachaResultPopUpPanel>();
			}

			return m_instance;
		}
	}

	/// <summary>
	/// Gacha ids whose soul gem results flyInSequence tags as duplicates.
	/// </summary>
	HashSet<string> soulgemIsDuplicateGachaIds = new HashSet<string>() { "SROnly1", "SROnly10", "URSR1", "URSR10" };

	void OnDestroy()
	{
		m_instance = null;
	}

	/// <summary>
	/// Resets per-show lookup tables and rebuilds the button map; m_itemList is only replaced when
	/// the panel has already been initialized once.
	/// </summary>
	public override void Initialize()
	{
		if (m_isInitialized == true)
		{
			m_itemList = new List<ItemDBEntity>();
		}

		m_isSkip = false;

		m_indexToItemDBEntityDict = new Dictionary<int, ItemDBEntity>();
		m_showOneButtonDict = new Dictionary<string, GameObject>();
		setShowOneButton();
		// Assumes BoxCountText has a Text child; setGachaItem writes the "page/total" counter
		// through this reference.
		m_boxCountTextComponent = BoxCountText.GetComponentInChildren<Text>();
		base.Initialize();
	}


	public override void Hide(bool playAnimation = false)
	{
		if (m_isInitialized == true)
		{
			m_buyAgainAction = null;
		}

		m_confirmAction = null;
		// Actions are dropped before the base hide, so a click that arrives after hiding invokes
		// nothing.
		UI_MainUIManager.Instance.checkExtendButtonsAndReminder();

		base.Hide(playAnimation);
	}

	/// <summary>
	/// Replaces the shown items without reopening the panel; m_gachaExcelEntity must be set before
	/// the load starts because onLoadABDone reads its displayAnimation.
	/// </summary>
	public void ReShowItemList(GachaExcelEntity gachaExcel, List<ItemDBEntity> _itemList)
	{
		m_isSkip = false;

		m_gachaExcelEntity = gachaExcel;

		clearGridAndItemData();

		// Removes the previous chest so that only the newly loaded one sits under
		// backgroundParent.
		DestroyAllChildGameObject(backgroundParent);

		string abName = "UI_AB_GachaChest.unity3d";
		// If the bundle is not in the version table, no animation is loaded and the panel
		// continues without one.
		if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
		{
			SingleBundleVersion bundleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
			// The load runs as a coroutine, so onLoadABDone may run after the rest of this method
			// has finished.
			StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, bundleVersion.version, bundleVersion.crcCode, true, onLoadABDone, null));
		}

		setItemList(_itemList);

	}

	/// <summary>
	/// Exchange entry point: all gained items form a single page, and the chest prefab name comes
	/// from displayAnimation rather than from a gacha entry.
	/// </summary>
	public void Show(string displayAnimation, ExceptionExchangeDBEntity exceptionExchangeDBEntity, List<ItemDBEntity> gainItems, ShowOneButtonName name, ItemDBEntity priceItemData, Action _buyAgainAction, Action _confirmAction)
	{
		this.m_displayAnimation = displayAnimation;

		m_isSkip = false;

		Show(true);

		DestroyAllChildGameObject(backgroundParent);

		string abName = "UI_AB_GachaChest.unity3d";
		if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
		{
			SingleBundleVersion bundleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
			StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, bundleVersion.version, bundleVersion.crcCode, true, onExLoadABDone, null));
		}

		clearGridAndItemData();

		// This id is not in soulgemIsDuplicateGachaIds, so soul gems here are never tagged as
		// duplicates in flyInSequence.
		gachaID = "ExceptionExchage";

		gachaName = PanelContentExcelManager.GetContentText("TimeChest");

		setItemList(gainItems);

		// One page holding every gained item: for 7 gained items, m_oneGachaItemCount is 7 and the
		// counter would read "1/1", though it stays hidden.
		m_boxTotalCount = 1;
		BoxCountText.SetActive(false);
		hideButton(true);

		this.m_exceptionExchangeDBEntity = exceptionExchangeDBEntity;
		this.m_normalGachaPoolId = -1;
		this.m_oneGachaItemCount = gainItems.Count;
		// The previous display list is emptied before being replaced, and the gained list then
		// serves as both the granted list and the display list.
		this.m_displayItemList.Clear();
		this.m_displayItemList = gainItems;

		this.m_buyAgainAction = _buyAgainAction;
		this.m_confirmAction = _confirmAction;

		showOneButton(name);

		showPrice(priceItemData);
		m_mappingHero = null;

		// Both paging indexes and the saved card data restart, so cards of an earlier result are
		// never replayed.
		m_nowBoxIndex = 0;
		m_nowItemIndex = 0;
		m_gachaCardDataList.Clear();
	}

	private HeroExcelEntity m_mappingHero = null;
	private GachaExcelEntity m_gachaExcelEntity;

	/// <summary>
	/// Purchase entry point; mappingHero is stored before the bundle load starts so that
	/// onLoadABDone can hand it to an EventGachaChest on the prefab.
	/// </summary>
	public void Show(GachaExcelEntity gachaExcelEntity, BuyGachaResponse response, int oneGachaCount, ShowOneButtonName name, ItemDBEntity priceItemData, Action _buyAgainAction, Action _confirmAction, HeroExcelEntity mappingHero = null)
	{
		m_mappingHero = mappingHero;
		m_gachaExcelEntity = gachaExcelEntity;
		m_isSkip = false;

		Show(true);

		DestroyAllChildGameObject(backgroundParent);

		string abName = "UI_AB_GachaChest.unity3d";
		if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
		{
			SingleBundleVersion bundleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
			StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, bundleVersion.version, bundleVersion.crcCode, true, onLoadABDone, null));
		}

		clearGridAndItemData();

		gachaID = response.updateGachaData.gachaId;

		gachaName = response.updateGachaData.excelEntity.getName;
		setItemList(response.getItems);

		// Integer division: 30 items at 10 per gacha give 3 pages, while 25 items give 2 and only
		// items 0 to 19 are ever paged.
		m_boxTotalCount = response.getItems.Count / oneGachaCount;
		BoxCountText.SetActive(false);
		hideButton(true);

		m_exceptionExchangeDBEntity = null;
		m_normalGachaPoolId = gachaExcelEntity.normalGachaPoolId;
		m_oneGachaItemCount = oneGachaCount;
		// Unlike the granted items, this list is assigned directly rather than copied.
		m_displayItemList = response.displayItems;

		m_buyAgainAction = _buyAgainAction;
		m_confirmAction = _confirmAction;

		showOneButton(name);
		showPrice(priceItemData);

		m_nowBoxIndex = 0;
		m_nowItemIndex = 0;
		m_gachaCardDataList.Clear();
	}

	/// <summary>
	/// Bundle callback for the purchase path: instantiates the prefab named by the gacha entry's
	/// displayAnimation and resets its local position and scale under backgroundParent.
	/// </summary>
	private void onLoadABDone(string abName)
	{
		GameObject loadedObject = DorvimexAssetBundleReader.LoadAsset<GameObject>(m_gachaExcelEntity.displayAnimation, "Assets/Media/UI/GachaChest/{0}.prefab", abName);
		backgroundAnimation = Instantiate(loadedObject);

		backgroundAnimation.transform.SetParent(backgroundParent.transform);
		backgroundAnimation.transform.localPosition = Vector3.zero;
		backgroundAnimation.transform.localScale = Vector3.one;
		if (backgroundAnimation.GetComponent<EventGachaChest>() != null && m_mappingHero != null)
		{
			backgroundAnimation.GetComponent<EventGachaChest>().SetHero(m_mappingHero);
		}
	}

	/// <summary>
	/// Same as onLoadABDone, except that the prefab name comes from m_displayAnimation set by the
	/// exchange Show.
	/// </summary>
	private void onExLoadABDone(string abName)
	{
		GameObject loadedObject = DorvimexAssetBundleReader.LoadAsset<GameObject>(m_displayAnimation, "Assets/Media/UI/GachaChest/{0}.prefab", abName);
		backgroundAnimation = Instantiate(loadedObject);

		backgroundAnimation.transform.SetParent(backgroundParent.transform);
		backgroundAnimation.transform.localPosition = Vector3.zero;
		backgroundAnimation.transform.localScale = Vector3.one;
		if (backgroundAnimation.GetComponent<EventGachaChest>() != null && m_mappingHero != null)
		{
			backgroundAnimation.GetComponent<EventGachaChest>().SetHero(m_mappingHero);
		}
	}

	/// <summary>
	/// Only the reference is replaced; the chest created by the bundle callback is not destroyed
	/// here and stays under backgroundParent.
	/// </summary>
	public void showAfterAnimation()
	{
		backgroundAnimation = UI_PrefabLoader.Load("Gacha_open_effect_UR", backgroundParent, GetType());
	}

	/// <summary>
	/// Entry point for the card reveal; it does nothing when the grid is missing or no items were
	/// stored.
	/// </summary>
	public void showAfterSecondAnimation()
	{
		if (Grid == null || m_itemList.Count <= 0)
		{
			return;
		}

		if (m_boxTotalCount > 1)
		{
			BoxCountText.SetActive(true);
		}
		
		setGachaItem();
	}

	/// <summary>
	/// Builds the current page: it clears the grid, lists the candidate items for the cards, finds
	/// the page's highest rank, then creates one GachaCard for each slot.
	/// </summary>
	private void setGachaItem()
	{
		// A new page starts unskipped, so hero popups show again after a skip on an earlier page.
		m_isGachaCardSItemSkip = false;
		Grid.SetActive(false);

		clearGridAndItemData();

		gachaCardSItemList.Clear();

		List<GameObject> sItemList = new List<GameObject>();
		List<ItemExcelEntity> allitemExcelList = new List<ItemExcelEntity>();

		if (m_exceptionExchangeDBEntity != null)
		{
			// 運用時間來交換
			foreach(ExceptionExchangeItemEntry entry in m_exceptionExchangeDBEntity.gainItemsRule)
			{
				ItemExcelEntity itemExcel = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(entry.itemId);
				allitemExcelList.Add(itemExcel);
			}
		}
		else
		{
			List<GachaItemExcelEntity> allItems = GachaMatchExcelManager.Instance.getPool(m_normalGachaPoolId).getAllItems();
			foreach(GachaItemExcelEntity entry in allItems)
			{
				ItemExcelEntity itemExcel = entry.itemDBEntity.excelData;
				allitemExcelList.Add(itemExcel);
			}
		}

		// Page counter, for example "2/3" when m_nowBoxIndex is 1 and m_boxTotalCount is 3.
		m_boxCountTextComponent.text = (m_nowBoxIndex + 1) + "/" + m_boxTotalCount;

		int count = m_oneGachaItemCount;

		// Page slice: with 10 per box, box 1 covers m_itemList[10] to m_itemList[19].
		int itemStartIndex = m_nowBoxIndex * m_oneGachaItemCount;
		int itemEndIndex = itemStartIndex + m_oneGachaItemCount;

		// Starts at -1 so the first item's rank always replaces it; the result is passed to every
		// fresh card on the page.
		int maxRank = -1;
		for (int itemIndex = itemStartIndex; itemIndex < itemEndIndex; itemIndex++)
		{
			ItemDBEntity itemDBEntity = m_itemList[itemIndex];
			if (itemDBEntity.excelData.itemRank > maxRank)
			{
				maxRank = itemDBEntity.excelData.itemRank;
			}
		}

		for (int i = 0; i < m_oneGachaItemCount; i++)
		{
			int itemIndex = itemStartIndex + i;

			GameObject sItemObj = UI_PrefabLoader.Load("GachaCard", Grid, GetType());
			GachaCardSItem sItem = sItemObj.GetComponent<GachaCardSItem>();
			gachaCardSItemList.Add(sItem);
			// Slots already revealed replay their saved data without the start animation; the
			// others receive setGachaItemData to fetch their item and gachaCardSItemEndHandler to
			// report when they end.
			if (itemIndex < m_gachaCardDataList.Count)
			{
				sItem.SetDataAndShowInfo(m_gachaCardDataList[itemIndex]);
				sItem.isShowStart = false;
			}
			else
			{
				sItem.init(allitemExcelList, maxRank, setGachaItemData, gachaCardSItemEndHandler);
				sItem.isShowStart = true;
			}
		}

		GridLayoutGroup grid = Grid.GetComponent<GridLayoutGroup>();
		// More than five cards use a fixed row constraint and five or fewer use a flexible layout,
		// set before the grid is reactivated.
		if (count > 5)
		{
			grid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
		}
		else
		{
			grid.constraint = GridLayoutGroup.Constraint.Flexible;
		}

		Grid.SetActive(true);
		skipButton.SetActive(true);

		// Cards replayed from saved data may all have ended already, so the buttons are checked
		// right away as well as in each end callback.
		checkButtonState();
	}

	/// <summary>
	/// Called by a card when it finishes; while skipping, hero popups are suppressed but the button
	/// check still runs.
	/// </summary>
	public void gachaCardSItemEndHandler(GachaCardSItem gachaCardSItem)
	{
		if (m_isGachaCardSItemSkip == false)
		{
			checkShowHeroPopUp(gachaCardSItem.itemDBEntity, gachaCardSItem.displayItemDBEntity);
		}

		checkButtonState();
	}

	/// <summary>
	/// Does nothing until every card on the page has ended, then hides Skip and shows Previous when
	/// an earlier page exists.
	/// </summary>
	private void checkButtonState()
	{
		foreach(GachaCardSItem entry in gachaCardSItemList)
		{
			bool isEnd = entry.isEnd();
			if (isEnd == false)
			{
				// 還有卡片正在動畫表演
				return;
			}
		}

		skipButton.SetActive(false);
		if (m_nowBoxIndex > 0)
		{
			// 還有上一頁
			preButton.SetActive(true);
		}

		// Only the last page reveals the confirm and buy-again buttons; on earlier pages only Next
		// appears.
		if (m_nowBoxIndex < m_boxTotalCount - 1)
		{
			// 還有下一頁
			nextButton.SetActive(true);
		}
		else
		{
			hideButton(false);
		}
	}

	private int m_nowBoxIndex = 0;
	private int m_nowItemIndex = 0;

	/// <summary>
	/// Card data callback: it hands out m_itemList and m_displayItemList entries in call order
	/// through the global counter m_nowItemIndex, not by the card's slot on the page.
	/// </summary>
	private void setGachaItemData(GachaCardSItem gachaCardSItem)
	{
		ItemDBEntity itemData = m_itemList[m_nowItemIndex];
		gachaCardSItem.itemDBEntity = itemData;
		gachaCardSItem.displayItemDBEntity = m_displayItemList[m_nowItemIndex];
		// The tag is computed before the grant below, so the player's held quantity does not yet
		// include this item.
		gachaCardSItem.tagtype = getTagType(itemData);
		saveGachaInfo(gachaCardSItem);

		m_nowItemIndex++;

		// Applies the item to local player data as soon as a card takes it, so every later tag
		// check sees the new totals.
		GainItemGOP gainItem = new GainItemGOP(itemData.itemId, itemData.quantity, 0f);
		gainItem.execute(DataManager.Instance.GetPlayerData);
	}

	private void saveGachaInfo(GachaCardSItem gachaCardSItem)
	{
		GachaCardData gachaCardData = new GachaCardData();
		gachaCardData.itemDBEntity = gachaCardSItem.itemDBEntity;
		gachaCardData.displayItemDBEntity = gachaCardSItem.displayItemDBEntity;
		gachaCardData.tagtype = gachaCardSItem.tagtype;

		m_gachaCardDataList.Add(gachaCardData);
	}

	/// <summary>
	/// Tags only hero and soul gem items; all other types get None. An unowned hero's full-hero
	/// item is shown as a plain hero, and an owned one counts as
	/// COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO gems.
	/// </summary>
	private GachaCardSItem.TagType getTagType(ItemDBEntity itemDBEntity)
	{
		GachaCardSItem.TagType tagType = GachaCardSItem.TagType.None;
		if (itemDBEntity.excelData.itemType == ItemType.FullHero || itemDBEntity.excelData.itemType == ItemType.HeroSoulGem)
		{
			bool isHero = false;
			int heroId = 0;
			int quantity = 0;
			int changeItemId = itemDBEntity.itemId;

			if (itemDBEntity.excelData.itemType == ItemType.HeroSoulGem)
			{
				isHero = false;
				heroId = itemDBEntity.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
				quantity = itemDBEntity.quantity;
			}
			else if (itemDBEntity.excelData.itemType == ItemType.FullHero)
			{
				heroId = itemDBEntity.excelData.itemAttributes[AttributeType.ItemHero].baseValue;

				if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId))
				{
					isHero = false;
					HeroExcelEntity tempHero = HeroExcelManager.Instance.GetDataByID(heroId);
					changeItemId = tempHero.soulGemItemId;
					quantity = GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO;
				}
				else
				{
					isHero = true;
					quantity = 1;
				}
			}

			HeroExcelEntity currentHero = HeroExcelManager.Instance.GetDataByID(heroId);

			if (isHero)
			{
				tagType = GachaCardSItem.TagType.None;
			}
			else if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId))
			{
				HeroDBEntity heroData = DataManager.Instance.GetPlayerData.heroDictionary[heroId];
				// The check uses the player's quantity of this item's own id: holding 40, gaining
				// 10 with an addStarPrice of 50 gives StarUp.
				if (DataManager.Instance.GetPlayerData.getItemQuantity(itemDBEntity.itemId) + quantity >= heroData.starPriceEntity.addStarPrice)
				{
					tagType = GachaCardSItem.TagType.StarUp;
				}
				else
				{
					tagType = GachaCardSItem.TagType.None;
				}
			}
			else
			{
				// Not owned: holding 0 and gaining 10 against a summonPrice of 80 is below the
				// price, so the next branch tags it New; holding 75 and gaining 10 tags it Summon.
				int needGem = HeroStarPriceExcelManager.Instance.GetDataByID(currentHero.startingStar).summonPrice;
				if (DataManager.Instance.GetPlayerData.getItemQuantity(itemDBEntity.itemId) + quantity >= needGem)
				{
					tagType = GachaCardSItem.TagType.Summon;
				}
				else if (DataManager.Instance.GetPlayerData.getItemQuantity(itemDBEntity.itemId) == 0)
				{
					tagType = GachaCardSItem.TagType.New;
				}
				else
				{
					tagType = GachaCardSItem.TagType.None;
				}
			}
		}

		return tagType;
	}

	/// <summary>
	/// Opens the hero popup only when the displayed item is a full hero with the same id as the
	/// granted item, and pauses every card; resumeGachaCard restarts them.
	/// </summary>
	private void checkShowHeroPopUp(ItemDBEntity itemData, ItemDBEntity displayItemData)
	{
		if (displayItemData.excelData.itemType == ItemType.FullHero && displayItemData.itemId == itemData.itemId)
		{
			GachaExcelEntity gachaExcelEntity = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(gachaID);

			UI_GachaHeroPopUpPanel.Instance.Show(displayItemData, gachaName);

			foreach (GachaCardSItem entry in gachaCardSItemList)
			{
				entry.PauseAnimation();
			}
		}
	}

	/// <summary>
	/// Counterpart of the pause in checkShowHeroPopUp, intended to run once the hero popup is
	/// closed.
	/// </summary>
	public void resumeGachaCard()
	{
		foreach (GachaCardSItem entry in gachaCardSItemList)
		{
			entry.resumeAnimation();
		}
	}

	public void onScroll(Vector2 v2)
	{
		Debug.Log(v2);
	}

	public void OnEndDrag(PointerEventData data)
	{
		Debug.Log("Stopped dragging " + name + "!");
	}

	public void closeAnimations()
	{
		DestroyAllChildGameObject(backgroundParent);
	}

	public void textLocalization()
	{
		buyOneButtonText.text = PanelContentExcelManager.GetContentText("GachaResult_Single");
		title.text = PanelContentExcelManager.GetContentText("GachaResult_Title");
	}

	/// <summary>
	/// Pops one hero and passes showNewHeroAction as the close callback, so the stack is shown one
	/// hero at a time, most recent first.
	/// </summary>
	public void showNewHero()
	{
		if (heroList.Count != 0)
		{
			HeroDBEntity heroData = heroList.Pop();
			UI_HeroBigPicturePopUp.Instance.Show(heroData, showNewHeroAction);
		}
	}

	public void showNewHeroAction()
	{
		// More heroes remain, so the popup is hidden without animation and refilled at once; only
		// the last one closes with animation.
		if (heroList.Count != 0)
		{
			UI_HeroBigPicturePopUp.Instance.Hide(false);
			showNewHero();
		}
		else
		{
			UI_HeroBigPicturePopUp.Instance.Hide(true);
		}
	}


	override protected void OnShow()
	{
		base.OnShow();
		RenewData();
	}

	#region public OverWrite Functions

	public override void RenewData()
	{
		base.RenewData();
	}

	#endregion

	/// <summary>
	/// A null price leaves the previous price display unchanged; partialResource gets the player's
	/// current quantity of the price item.
	/// </summary>
	private void showPrice(ItemDBEntity priceItem)
	{
		if (priceItem == null)
		{
			return;
		}

		resourceItem.setItem(priceItem);
		string tempString = priceItem.quantity.ToString();
		int playerHasQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(priceItem.itemId);
		partialResource.item = new ItemDBEntity(priceItem.itemId, playerHasQuantity);

		if (ResourceCost != null)
			ResourceCost.text = tempString;
	}

	/// <summary>
	/// Maps each child of showOneButtonObj by its name; when two children share a name, the first
	/// one is kept.
	/// </summary>
	private void setShowOneButton()
	{
		if (showOneButtonObj == null)
		{
			return;
		}

		if (m_showOneButtonDict.Count > 0)
		{
			m_showOneButtonDict.Clear();
		}

		for (int i = 0; i < showOneButtonObj.transform.childCount; i++)
		{
			GameObject tempObj = showOneButtonObj.transform.GetChild(i).gameObject;

			if (m_showOneButtonDict.ContainsKey(tempObj.name) == false)
			{
				m_showOneButtonDict.Add(tempObj.name, tempObj);
			}
		}
	}

	private void hideAllShowOneButton()
	{
		if (m_showOneButtonDict.Count <= 0)
		{
			return;
		}

		foreach (KeyValuePair<string, GameObject> entry in m_showOneButtonDict)
		{
			entry.Value.SetActive(false);
		}
	}

	/// <summary>
	/// Hides every option, then shows the child whose name equals the enum value text, for example
	/// "BuyOnceButton"; with no matching child, none is shown.
	/// </summary>
	private void showOneButton(ShowOneButtonName name)
	{
		hideAllShowOneButton();

		if (m_showOneButtonDict.ContainsKey(name.ToString()))
		{
			m_showOneButtonDict[name.ToString()].SetActive(true);
		}
	}

	/// <summary>
	/// Also clears the handshake flag, so a new result never starts as if a hero item had already
	/// been acknowledged.
	/// </summary>
	private void setItemList(List<ItemDBEntity> newItemList)
	{
		isPreviousSItemDone = false;

		if (m_itemList.Count > 0)
		{
			m_itemList.Clear();
		}

		for (int i = 0; i < newItemList.Count; i++)
		{
			ItemDBEntity itemDBData = newItemList[i];
			m_itemList.Add(itemDBData);
		}
	}

	private void clearGridAndItemData()
	{
		// Without a grid nothing is cleared, including the index map.
		if (Grid == null)
		{
			return;
		}

		if (m_indexToItemDBEntityDict.Count > 0)
		{
			m_indexToItemDBEntityDict.Clear();
		}

		DestroyAllChildGameObject(Grid);
	}

	/// <summary>
	/// Alternative reveal: it creates all result items, triggers their fly-in one every
	/// flyinInterval, then reveals them in order and grants each item.
	/// </summary>
	IEnumerator flyInSequence()
	{
		Grid.SetActive(false);

		List<GameObject> sItemList = new List<GameObject>();

		for (int i = 0; i < m_itemList.Count; i++)
		{
			GameObject sItemObj = UI_PrefabLoader.Load(PrefabName.GachaResultSItem, Grid, this.GetType());
			sItemList.Add(sItemObj);
			GachaResultSItem sItem = sItemList[i].GetComponent<GachaResultSItem>();
			sItem.init(m_itemList[i]);

			if (sItem != null)
			{
				sItem.m_Index = i;
				if (m_indexToItemDBEntityDict.ContainsKey(sItem.m_Index) == false)
				{
					m_indexToItemDBEntityDict.Add(sItem.m_Index, m_itemList[i]);
				}
			}
		}

		Grid.SetActive(true);

		for (int i = 0; i < sItemList.Count; i++)
		{
			sItemList[i].GetComponent<Animator>().SetTrigger("P1ToP2");
			yield return new WaitForSeconds(flyinInterval);
		}

		for (int i = 0; i < sItemList.Count; i++)
		{
			sItemList[i].GetComponent<Animator>().SetTrigger("Show");
			sItemList[i].GetComponent<GachaResultSItem>().setItem(m_itemList[i]);

			// Hero and soul gem items stop the sequence until isPreviousSItemDone is set by
			// previousItemDone, either from a popup callback or from Update while skipping.
			if (m_itemList[i].excelData.itemType == ItemType.FullHero || m_itemList[i].excelData.itemType == ItemType.HeroSoulGem)
			{
				sItemList[i].GetComponent<GachaResultSItem>().state = "ShowItem";
				currentItem = m_itemList[i];
				currentSItem = sItemList[i].GetComponent<GachaResultSItem>();

				while (!isPreviousSItemDone)
				{
					yield return new WaitForEndOfFrame();
				}

				isPreviousSItemDone = false;

				GachaResultSItem.TagType tagType = GachaResultSItem.TagType.None;

				bool isHero = false;
				int heroId = 0;
				int quantity = 0;
				int changeItemId = m_itemList[i].itemId;
				// For soul gems, duplicate depends only on gachaID being in
				// soulgemIsDuplicateGachaIds; for full heroes, it depends on the hero already
				// being owned.
				bool isDuplicate = false;

				if (m_itemList[i].excelData.itemType == ItemType.HeroSoulGem)
				{
					isDuplicate = false;
					isHero = false;
					heroId = m_itemList[i].excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
					quantity = m_itemList[i].quantity;

					if (soulgemIsDuplicateGachaIds.Contains(gachaID))
					{
						isDuplicate = true;
					}
				}
				else if (m_itemList[i].excelData.itemType == ItemType.FullHero)
				{
					heroId = m_itemList[i].excelData.itemAttributes[AttributeType.ItemHero].baseValue;

					if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId))
					{
						isDuplicate = true;
						isHero = false;
						HeroExcelEntity tempHero = HeroExcelManager.Instance.GetDataByID(heroId);
						changeItemId = tempHero.soulGemItemId;
						quantity = GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO;
					}
					else
					{
						isDuplicate = false;
						isHero = true;
						quantity = 1;
					}
				}

				HeroExcelEntity currentHero = HeroExcelManager.Instance.GetDataByID(heroId);

				if (isHero)
				{
					tagType = GachaResultSItem.TagType.FullHero;
				}
				else if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId))
				{
					HeroDBEntity heroData = DataManager.Instance.GetPlayerData.heroDictionary[heroId];
					if (DataManager.Instance.GetPlayerData.getItemQuantity(m_itemList[i].itemId) + quantity >= heroData.starPriceEntity.addStarPrice)
					{
						tagType = GachaResultSItem.TagType.StarUp;
					}
					else
					{
						tagType = GachaResultSItem.TagType.None;
					}
				}
				else
				{
					int needGem = HeroStarPriceExcelManager.Instance.GetDataByID(currentHero.startingStar).summonPrice;
					if (DataManager.Instance.GetPlayerData.getItemQuantity(m_itemList[i].itemId) + quantity >= needGem)
					{
						tagType = GachaResultSItem.TagType.Summon;
					}
					else if (DataManager.Instance.GetPlayerData.getItemQuantity(m_itemList[i].itemId) == 0)
					{
						tagType = GachaResultSItem.TagType.New;
					}
					else
					{
						tagType = GachaResultSItem.TagType.None;
					}
				}

				// An owned hero is shown as its soul gems, for example soulGemItemId with
				// COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO, while the grant below still uses the
				// original item.
				sItemList[i].GetComponent<GachaResultSItem>().setItem(new ItemDBEntity(changeItemId, quantity));
				sItemList[i].GetComponent<GachaResultSItem>().SetTag(tagType, isDuplicate);

				GainItemGOP gainItem = new GainItemGOP(m_itemList[i].itemId, m_itemList[i].quantity, 0.0f);
				gainItem.execute(DataManager.Instance.GetPlayerData);
			}
			else
			{
				currentItem = m_itemList[i];
				GainItemGOP gainItem = new GainItemGOP(m_itemList[i].itemId, m_itemList[i].quantity, 0.0f);
				gainItem.execute(DataManager.Instance.GetPlayerData);

				// Non-hero items are only spaced by time and never wait on the handshake.
				yield return new WaitForSeconds(flyinInterval);
			}
		}

		hideButton(false);
	}

	public void OnClickSkip()
	{
		m_isSkip = true;
	}

	/// <summary>
	/// Opens the popup for the current flipped item and clears currentItem; when skipping, no popup
	/// opens and Update completes the handshake instead.
	/// </summary>
	public void showAfterFlip()
	{
		if (currentItem != null && currentSItem != null)
		{
			if (currentItem.excelData.itemType == ItemType.HeroSoulGem)
			{
				if (!m_isSkip)
				{
					UI_GachaShowHeroPopUp.Instance.Show(currentItem, currentSItem);
					isPreviousSItemDone = false;
				}

				currentItem = null;
				currentSItem = null;
			}
			else if (currentItem.excelData.itemType == ItemType.FullHero && currentItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemHero))
			{
				int heroId = currentItem.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
				HeroExcelEntity tempHero = HeroExcelManager.Instance.GetDataByID(heroId);

				if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId))
				{
					// When skipping an owned hero, currentItem and currentSItem are left set, so
					// Update keeps signalling completion each frame until they are replaced.
					if (!m_isSkip)
					{
						ItemDBEntity duplicateHeroChangeItemData = new ItemDBEntity(tempHero.soulGemItemId, GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO);
						UI_GachaShowHeroPopUp.Instance.Show(duplicateHeroChangeItemData, currentSItem, true);
						isPreviousSItemDone = false;
						currentItem = null;
						currentSItem = null;
					}
				}
				else
				{
					HeroDBEntity heroData = new HeroDBEntity()
					{
						heroId = heroId,
						exp = 0,
						rank = 1,
						star = tempHero.startingStar
					};

					// A hero not yet owned gets a temporary rank 1 record at its starting star,
					// and closing the big picture both hides it and releases the waiting
					// coroutine.
					UI_HeroBigPicturePopUp.Instance.Show(heroData, () => { UI_HeroBigPicturePopUp.Instance.Hide(true); previousItemDone(); });
					isPreviousSItemDone = false;
					currentItem = null;
					currentSItem = null;
				}
			}
		}
	}

	public void BlackBackground_OnClick()
	{
		Confirm_OnClick();
	}

	public void ShowOneButton_OnClick()
	{
		m_buyAgainAction?.Invoke();
	}

	/// <summary>
	/// The card list is emptied first so no card callbacks act on this page, and the confirm action
	/// runs before Hide clears it.
	/// </summary>
	public void Confirm_OnClick()
	{
		gachaCardSItemList.Clear();

		m_confirmAction?.Invoke();
		UI_MainUIManager.Instance.RenewResourcesPanelAction();
		Hide(true);
	}

	private bool m_isGachaCardSItemSkip = false;
	/// <summary>
	/// Sets the flag before skipping each card, so end callbacks raised during the skip already
	/// suppress hero popups.
	/// </summary>
	public void Skip_OnClick()
	{
		m_isGachaCardSItemSkip = true;
		foreach (GachaCardSItem entry in gachaCardSItemList)
		{
			entry.Skip();
		}
	}

	/// <summary>
	/// Hides both paging buttons before the range check; for an out-of-range index they stay
	/// hidden, otherwise setGachaItem restores them through checkButtonState.
	/// </summary>
	public void pre_OnClick()
	{
		m_nowBoxIndex--;
		preButton.SetActive(false);
		nextButton.SetActive(false);

		if (m_nowBoxIndex < 0)
		{
			return;
		}

		setGachaItem();
	}

	public void Next_OnClick()
	{
		m_nowBoxIndex++;
		preButton.SetActive(false);
		nextButton.SetActive(false);

		// Next is only shown while m_nowBoxIndex is below m_boxTotalCount - 1, so this guard only
		// matters for a repeated click: with 3 pages, index 3 returns here.
		if (m_nowBoxIndex >= m_boxTotalCount)
		{
			return;
		}

		setGachaItem();
	}

	/// <summary>
	/// Returns null for any index flyInSequence did not register.
	/// </summary>
	private ItemDBEntity getSItemData(int index)
	{
		if (m_indexToItemDBEntityDict.ContainsKey(index))
		{
			return m_indexToItemDBEntityDict[index];
		}

		return null;
	}

	/// <summary>
	/// Hiding turns off all five controls, but showing restores only the buy-again group and
	/// Confirm; paging and Skip are managed by checkButtonState.
	/// </summary>
	private void hideButton(bool isHide)
	{
		if (isHide)
		{
			showOneButtonObj.SetActive(false);
			confirmButton.SetActive(false);

			preButton.SetActive(false);
			nextButton.SetActive(false);
			skipButton.SetActive(false);
		}
		else
		{
			showOneButtonObj.SetActive(true);
			confirmButton.SetActive(true);
		}
	}

	public void onclickB()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// While skipping the flyInSequence path, each frame with a pending result item releases
		// the coroutine's wait, so hero items pass without user input.
		if (m_isSkip && currentSItem != null)
		{
			previousItemDone();
		}
	}

	/// <summary>
	/// Releases flyInSequence from its wait on the current hero item; the coroutine clears the flag
	/// again right after continuing.
	/// </summary>
	public void previousItemDone()
	{
		isPreviousSItemDone = true;
	}

	void Awake()
	{
		m_instance = this;
	}
}
