/*
 * Shows the contents of a gacha or a time chest in category tabs. Each Show overload stores its
 * source and nulls the other; OnShow then sets the title, groups the source's items into itemTable
 * by display category, and turns on only the tabs that have items. Selecting a tab rebuilds the
 * grid for that category, either with per-item chances or with distinct item icons only. Which one
 * is used depends on both the gacha's own flag and the player's test group.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Linq;
using Dorvimex.Core.Data;
using System;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Core;

public class UI_GachaInfoPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_GachaInfoPopUp m_instance;

    /// <summary>
    /// Maps display category to items and their summed chances. Keys are ItemDBEntity objects
    /// created here, so finding one by id means scanning the keys.
    /// </summary>
    private Dictionary<ItemType, Dictionary<ItemDBEntity, float>> itemTable = new Dictionary<ItemType, Dictionary<ItemDBEntity, float>>();
    
    private GachaExcelEntity gachaData;

    private ExceptionExchangeDBEntity exGachaData;

    private bool hasContent = false;

    private bool isDisplayChance = false;

    public GameObject grid;
    public Text title;
    public NewTabGroup tabGroup;
    public ScrollRect scrollRect;

    public static UI_GachaInfoPopUp Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GachaInfoPopUp>();
            }
            return m_instance;
        }
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Logs the view under the gacha's id, then clears any time-chest source so that OnShow takes
    /// the gacha branch.
    /// </summary>
    public void Show(GachaExcelEntity gacha)
    {
        LogEvent(gacha.id);

        exGachaData = null;
        gachaData = gacha;
        isDisplayChance = gacha.isDisplayChance;

        Show(true);
    }

    /// <summary>
    /// Time chests never show chances, so isDisplayChance is forced off.
    /// </summary>
    public void Show(ExceptionExchangeDBEntity exGacha)
    {
        LogEvent("EXGacha");

        gachaData = null;
        exGachaData = exGacha;
        isDisplayChance = false;

        Show(true);
    }

    private void LogEvent(string gachaId)
    {
        var logParameter = new Dictionary<string, string>();
        var request = new CustomLog_ClientRequest(GetType().ToString(), gachaId, logParameter);
        request.doGopSendRequest();
    }

    protected override void OnShow()
    {
        base.OnShow();
        if (gachaData != null)
        {
            title.text = gachaData.getName;
        }
        if (exGachaData != null)
        {
            title.text = PanelContentExcelManager.GetContentText("TimeChest");
        }
        initItemTable();
        initTabs();
    }

    private void initItemTable()
    {
        itemTable.Clear();
        ItemType showType;
        ItemDBEntity itemData;

        if (gachaData != null)
        {
            // Each pool entry pairs an item, item1, with its chance, item2.
            var gachaItemList = GachaMatchExcelManager.Instance.getPool(gachaData.normalGachaPoolId).getAllItemsWithChance(DataManager.Instance.GetPlayerData, 1, 1.0f);

            for (int i = 0; i < gachaItemList.Count; i++)
            {
                showType = typeTransform((ItemExcelManager.Instance.GetDataByID(gachaItemList[i].item1.itemId).itemType));

                // Add into table
                if (!itemTable.ContainsKey(showType))
                {
                    itemTable.Add(showType, new Dictionary<ItemDBEntity, float>());
                }

                // Entries with the same id and quantity merge into one key whose chance is summed:
                // two entries of item 100 with quantity 5 at 0.1 and 0.2 become one row at 0.3.
                itemData = itemTable[showType].Keys.FirstOrDefault(gi => gi.itemId == gachaItemList[i].item1.itemId && gi.quantity == gachaItemList[i].item1.itemQuantity);

                if (itemData == null)
                {
                    itemData = new ItemDBEntity(gachaItemList[i].item1.itemId, gachaItemList[i].item1.itemQuantity, 0);
                    itemTable[showType].Add(itemData, gachaItemList[i].item2);
                }
                else
                {
                    itemTable[showType][itemData] += gachaItemList[i].item2;
                }
            }
        }
        else if (exGachaData != null)
        {
            hasContent = false;
            foreach (ExceptionExchangeItemEntry itemEntry in exGachaData.gainItemsRule)
            {
                showType = typeTransform((ItemExcelManager.Instance.GetDataByID(itemEntry.itemId).itemType));

                // Add into table
                if (!itemTable.ContainsKey(showType))
                {
                    itemTable.Add(showType, new Dictionary<ItemDBEntity, float>());
                }

                // Time-chest items merge by id alone; each gets quantity 1 and a chance of 1,
                // which is never displayed because isDisplayChance is false for this source.
                itemData = itemTable[showType].Keys.FirstOrDefault(gi => gi.itemId == itemEntry.itemId);

                if (itemData == null)
                {
                    itemData = new ItemDBEntity(itemEntry.itemId, 1, 0);
                    itemTable[showType].Add(itemData, 1.0f);
                }
            }
        }
    }
    /// <summary>
    /// Only buttons whose parameter exactly names an ItemType, and whose category has items, stay
    /// visible. The first such button in tabGroup order is clicked to select it. If none qualifies,
    /// no tab is selected and the grid stays empty. Enum.Parse cannot throw here because IsDefined
    /// was checked first.
    /// </summary>
    private void initTabs()
    {
        tabGroup.init(onClickTab);

        NewTabButton tempTab = null;

        foreach (NewTabButton tabBtn in tabGroup.tabButtons)
        {
            if (Enum.IsDefined(typeof(ItemType), tabBtn.parameter))
            {
                ItemType itemType = (ItemType)Enum.Parse(typeof(ItemType), tabBtn.parameter);

                if (itemTable.ContainsKey(itemType))
                {
                    // Has this tab
                    tabBtn.gameObject.SetActive(true);

                    if (tempTab == null)
                    {
                        tempTab = tabBtn;
                    }
                }
                else
                {
                    tabBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                tabBtn.gameObject.SetActive(false);
            }
        }

        if (tempTab != null)
        {
            tempTab.OnClick();
        }
    }

    /// <summary>
    /// Tab parameters that are not ItemType names are ignored.
    /// </summary>
    private void onClickTab(string tabParam)
    {
        if (Enum.IsDefined(typeof(ItemType), tabParam))
        {
            ItemType itemType = (ItemType)Enum.Parse(typeof(ItemType), tabParam);
            setUpGrid(itemType);
        }
    }

    public void setUpGrid(ItemType itemType)
    {
        DestroyAllChildGameObject(grid);
        if (itemTable.ContainsKey(itemType))
        {
            // Players are split by member key parity: an odd key, such as 7, reads the group B
            // flag, and an even key reads the group A flag.
            bool willDisplayGachaChance = (DataManager.Instance.GetPlayerData.memberDBEntity.memberKey % 2 != 0)
                ? GameDefinitions.Instance.GROUP_B_ABLE_TO_SEE_GACHA_CHANCE : GameDefinitions.Instance.GROUP_A_ABLE_TO_SEE_GACHA_CHANCE;
            if (isDisplayChance && willDisplayGachaChance)
            {
                foreach (var item in itemTable[itemType])
                {
                    GameObject obj = UI_PrefabLoader.Load(PrefabName.GachaInfo_SItem, grid, GetType());
                    obj.GetComponent<GachaInfoSItem>().init(item.Key, isDisplayChance, item.Value);
                }
            }
            else
            {
                // Without chances, entries are collapsed by item id so that quantity variants
                // appear once, each shown with quantity 0 and chance 0.
                List<int> gainList = new List<int>();

                foreach (var item in itemTable[itemType])
                {
                    if (!gainList.Contains(item.Key.itemId))
                    {
                        gainList.Add(item.Key.itemId);
                    }
                }

                foreach (int id in gainList)
                {
                    GameObject obj = UI_PrefabLoader.Load(PrefabName.GachaInfo_SItem, grid, GetType());
                    obj.GetComponent<GachaInfoSItem>().init(new ItemDBEntity(id, 0, 0), false, 0);
                }
            }
        }


        // Scroll list to top
        scrollRect.verticalNormalizedPosition = 1;
    }

    // Close popup when clicked on black background
    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // The grid is emptied on hide so that the next show starts with no rows.
        DestroyAllChildGameObject(grid);
    }

    /// <summary>
    /// Collapses item types into three tabs: FullHero and HeroSoulGem keep their own, and every
    /// other type, None included, falls into Currency.
    /// </summary>
    public ItemType typeTransform(ItemType inputType)
    {
        ItemType showType = ItemType.None;

        switch (inputType)
        {
            case ItemType.FullHero:
                showType = ItemType.FullHero;
                break;
            case ItemType.HeroSoulGem:
                showType = ItemType.HeroSoulGem;
                break;
            default:
                showType = ItemType.Currency;
                break;
        }

        return showType;
    }
}
