/*
 * Shows the items won from a gacha draw as a grid, together with the draw price, one of the
 * buy-again buttons and a trigger on an animator. Show copies the list before calling Show(true),
 * whose OnShow path builds the grid from that copy; ReShowItemList rebuilds the grid in place
 * without showing the panel again. Both then queue every FullHero item on a stack and present the
 * heroes one at a time in the hero picture popup, where each closing step calls back to show the
 * next. The buy-again and confirm callbacks are stored for each show and cleared on hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using System;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class UI_GachaResultPopUpPanel : MultiUIPopUpPanel,IBlackGroundOnClick
{
    public enum ShowOneButtonName
    {
        BuyOnceButton,
        BuyManyTimesButton
    }

    private static UI_GachaResultPopUpPanel m_instance;

    public GameObject Grid;

    /// <summary>
    /// Copy of the list last passed in; setItemList replaces its contents rather than the
    /// reference.
    /// </summary>
    private List<ItemDBEntity> m_itemList = new List<ItemDBEntity>();

    /// <summary>
    /// Maps each grid slot index to the item in that slot; it is rebuilt with the grid and read by
    /// getSItemData.
    /// </summary>
    private Dictionary<int, ItemDBEntity> m_indexToItemDBEntityDict;

    private System.Action m_buyAgainAction;

    private System.Action m_confirmAction;

    public GameObject ShowOneButtonObj;
    /// <summary>
    /// Child objects of ShowOneButtonObj keyed by name, filled by setShowOneButton during
    /// Initialize.
    /// </summary>
    private Dictionary<string, GameObject> m_showOneButtonDict;

    public Animator AnimationModel;

    // The UI Object that shows the type of resource
    public ItemObject resourceItem;

    public Text ResourceCost;
    
    public Text characterToSoul;

    /// <summary>
    /// Heroes waiting to be shown; because this is a stack, the last hero in the list is shown
    /// first.
    /// </summary>
    private Stack<HeroDBEntity> heroList = new Stack<HeroDBEntity>();

    public Text title;

    public Text buyOneButtonText;
    public Text buyManyButtonText;

    public static UI_GachaResultPopUpPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GachaResultPopUpPanel>();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// m_itemList is replaced only when m_isInitialized is already set, while both dictionaries are
    /// recreated every time. The button dictionary is filled after base.Initialize has run.
    /// </summary>
    public override void Initialize()
    {
        if (m_isInitialized)
        {
            m_itemList = new List<ItemDBEntity>();
        }

        m_indexToItemDBEntityDict = new Dictionary<int, ItemDBEntity>();
        m_showOneButtonDict = new Dictionary<string, GameObject>();

        base.Initialize();

        setShowOneButton();
    }

    // When hiding, run more.
    public override void Hide(bool playAnimation = false)
    {
        // The buy-again callback is dropped only once the panel is initialized, and the confirm
        // callback always is. The UI manager's extend buttons and reminders are rechecked before
        // the base hide runs.
        if(m_isInitialized)
        {
            m_buyAgainAction = null;
        }

        m_confirmAction = null;

        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();

        base.Hide(playAnimation);
    }

    /// <summary>
    /// Keeps the current price, button and callbacks; only the grid, the animation trigger and the
    /// hero queue are redone.
    /// </summary>
    public void ReShowItemList(List<ItemDBEntity> _itemList)
    {
        clearGridAndItemData();

        setItemList(_itemList);
        showItemToGrid();
        
        activeAnimationModel();

        // The soul note starts hidden and is turned on if any won hero is already in the player's
        // heroDictionary.
        characterToSoul.gameObject.SetActive(false);

        for (int i = 0; i < _itemList.Count; ++i)
        {
            if (_itemList[i].excelData.itemType == ItemType.FullHero)
            {
                // The hero id is taken from the base value of the item's ItemHero attribute.
                ItemAttribute ia = _itemList[i].excelData.itemAttributes[AttributeType.ItemHero];
                HeroDBEntity heroDB = new HeroDBEntity();

                heroDB.heroId = ia.baseValue;
                heroList.Push(heroDB);

                if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroDB.heroId))
                    characterToSoul.gameObject.SetActive(true);
            }
        }

        showNewHero();

        textLocalization();
    }

    public void Show(List<ItemDBEntity> _itemList, ShowOneButtonName name, ItemDBEntity priceItemData,  System.Action _buyAgainAction, System.Action _confirmAction)
    {
        // The list must be stored before Show(true), because the show path reaches RenewData and
        // builds the grid from m_itemList.
        setItemList(_itemList);
        m_buyAgainAction = _buyAgainAction;
        m_confirmAction = _confirmAction;

        Show(true);

        characterToSoul.gameObject.SetActive(false);

        showPrice(priceItemData);
        showOneButton(name);
        activeAnimationModel();

        for (int i = 0; i < _itemList.Count; ++i)
        {
            if (_itemList[i].excelData.itemType == ItemType.FullHero)
            {
                ItemAttribute ia = _itemList[i].excelData.itemAttributes[AttributeType.ItemHero];
                HeroDBEntity heroDB = new HeroDBEntity();

                heroDB.heroId = ia.baseValue;
                heroList.Push(heroDB);

                if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroDB.heroId))
                    characterToSoul.gameObject.SetActive(true);
            }
        }

        showNewHero();

        textLocalization();
    }

    public void textLocalization()
    {
        buyOneButtonText.text = PanelContentExcelManager.GetContentText("GachaResult_Single");
        buyManyButtonText.text = PanelContentExcelManager.GetContentText("GachaResult_Multiple");
        title.text = PanelContentExcelManager.GetContentText("GachaResult_Title");
    }

    /// <summary>
    /// Pops one hero and passes showNewHeroAction as the popup's callback, which chains the
    /// remaining heroes.
    /// </summary>
    public void showNewHero()
    {
        if (heroList.Count != 0)
        {
            HeroDBEntity heroDB = heroList.Pop();
            UI_HeroBigPicturePopUp.Instance.Show(heroDB, showNewHeroAction);
        }
    }

    /// <summary>
    /// With heroes left, the popup is hidden without animation and reused for the next one; after
    /// the last, it hides with animation. For a list of hero1, an item and hero2, hero2 is shown
    /// first, then hero1, then the popup closes.
    /// </summary>
    public void showNewHeroAction()
    {
        if (heroList.Count != 0)
        {
            UI_HeroBigPicturePopUp.Instance.Hide(false);
            showNewHero();
        }
        else
            UI_HeroBigPicturePopUp.Instance.Hide(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();    // Set the items to UI
    }

    // ------------------------------------
    // --             Set Up             --
    // ------------------------------------

    public override void RenewData()
    {
        base.RenewData();
        
        showItemToGrid();
    }

    /// <summary>
    /// A null price leaves the previous price display as it was.
    /// </summary>
    private void showPrice(ItemDBEntity priceItem)
    {
        if(priceItem == null)
        {
            return;
        }

        resourceItem.setItem(priceItem);

        string cost = priceItem.quantity.ToString();

        // If there is cost UI, set it up
        if (ResourceCost != null)
        {
            ResourceCost.text = cost;
        }
    }

    /// <summary>
    /// Buttons are looked up by child object name, so the children must be named like the
    /// ShowOneButtonName values, BuyOnceButton and BuyManyTimesButton. If two children share a
    /// name, the first one is kept.
    /// </summary>
    private void setShowOneButton()
    {
        if (ShowOneButtonObj == null)
        {
            return;
        }

        // If already have stuff in this dictionary, clear it.
        if (m_showOneButtonDict.Count > 0)
        {
            m_showOneButtonDict.Clear();
        }

        // Go through each button and add it to the database "m_showOneButtonDict"
        for (int i = 0; i < ShowOneButtonObj.transform.childCount; i++)
        {
            GameObject childObj = ShowOneButtonObj.transform.GetChild(i).gameObject;

            if (!m_showOneButtonDict.ContainsKey(childObj.name))
            {
                m_showOneButtonDict.Add(childObj.name, childObj);
            }
        }
    }

    private void hideAllShowOneButton()
    {
        if (m_showOneButtonDict.Count <= 0)
        {
            return;
        }
        foreach (KeyValuePair<string,GameObject> kv in m_showOneButtonDict)
        {
            kv.Value.SetActive(false);
        }
    }

    private void showOneButton(ShowOneButtonName name)
    {
        // Hide all buttons so it only shows the one it wants
        hideAllShowOneButton();

        // Show the button
        if (m_showOneButtonDict.ContainsKey(name.ToString()))
        {
            m_showOneButtonDict[name.ToString()].SetActive(true);
        }
    }

    private void activeAnimationModel()
    {
        if (AnimationModel == null)
        {
            return;
        }

        AnimationModel.SetTrigger("S");
    }

    private void setItemList(List<ItemDBEntity> newItemList)
    {
        if (m_itemList.Count > 0)
        {
            m_itemList.Clear();
        }

        for(int i = 0; i < newItemList.Count; i++)
        {
            ItemDBEntity tempItem = newItemList[i];

            m_itemList.Add(tempItem);
        }
    }

    private void clearGridAndItemData()
    {
        if(Grid == null)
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
    /// An empty list returns before clearing, so the grid is rebuilt only when there are items.
    /// </summary>
    private void showItemToGrid()
    {
        if (Grid == null || m_itemList.Count <= 0)
        {
            return;
        }

        clearGridAndItemData();

        for (int i = 0; i < m_itemList.Count; i++)
        {
            ItemDBEntity tempItem = m_itemList[i];

            GameObject tempObj = UI_PrefabLoader.Load(PrefabName.GachaResultPopUpPanel_SItem, Grid, GetType());

            GachaResultPopUpPanel_SItem tempSItemScript = tempObj.GetComponent<GachaResultPopUpPanel_SItem>();

            if (tempSItemScript != null)
            {
                // The slot index equals the item's position in m_itemList, so each index appears
                // once.
                tempSItemScript.m_Index = i;
                tempSItemScript.setItem(tempItem);

                if (!m_indexToItemDBEntityDict.ContainsKey(tempSItemScript.m_Index))
                {
                    m_indexToItemDBEntityDict.Add(tempSItemScript.m_Index, tempItem);
                }
            }
        }

    }

    // ------------------------------------
    // --             On Click           --
    // ------------------------------------
    public void BlackBackground_OnClick()
    {
        // Tapping the background behaves like confirm: the confirm callback runs, then the panel
        // hides.
        Confirm_OnClick();
    }
    /// <summary>
    /// Runs the buy-again callback without hiding the panel.
    /// </summary>
    public void ShowOneButton_OnClick()
    {
        if(m_buyAgainAction != null)
        {
            m_buyAgainAction();
        }
    }

    public void Confirm_OnClick()
    {
        if(m_confirmAction != null)
        {
            m_confirmAction();
        }

        Hide(true);
    }

    /// <summary>
    /// Returns null for an index that has no slot.
    /// </summary>
    private ItemDBEntity getSItemData(int index)
    {
        if (m_indexToItemDBEntityDict.ContainsKey(index))
        {
            return m_indexToItemDBEntityDict[index];
        }

        return null;
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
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
	
	}
}
