/*
 * Top bar that shows a chosen set of resource quantities. Show packs the item ids and a
 * fill-direction flag into a widget config and loads it, so the panel can be saved and restored
 * through SaveConfig and LoadConfig. RenewData hides every slot, then fills one slot per id with a
 * fresh quantity from the player data, starting from the right end or the left.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class UI_PartialResourcePanel : MultiUIPanelBase
{
    private static UI_PartialResourcePanel m_instance;
    public static UI_PartialResourcePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PartialResourcePanel>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Which items to show, in display order; set only through LoadConfig.
    /// </summary>
    private List<int> itemIds = new List<int>();
    /// <summary>
    /// When true the first id goes into the last slot, so the list fills from right to left.
    /// </summary>
    private bool isStartFromRight = true;

    public List<UI_PartialResouceItem> partialItems = new List<UI_PartialResouceItem>();

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void Show(List<int> _itemIds,bool _isStartFromRight = true){
        LoadConfig(CreateConfig(_itemIds,_isStartFromRight));
        base.Show(false);
    }

    public override UIWidgetConfig SaveConfig()
    {
        // Swaps a null list for an empty one, so a saved config always holds a list at parameter
        // 0.
        if(itemIds == null)
        {
            itemIds = new List<int>();
        }
        return CreateConfig(itemIds,isStartFromRight);
    }

    /// <summary>
    /// The order matters: parameter 0 is the id list and 1 the direction flag, and LoadConfig reads
    /// them back by those positions.
    /// </summary>
    public UIWidgetConfig CreateConfig(List<int> _itemIds,bool _isStartFromRight)
    {
        UIWidgetConfig config = base.CreateConfig();
        config.paramList.Add(_itemIds);
        config.paramList.Add(_isStartFromRight);
        return config;
    }

    public override void LoadConfig(UIWidgetConfig config)
    {
        base.LoadConfig(config);
        this.itemIds = config.GetParamter<List<int>>(0);
        this.isStartFromRight = config.GetParamter<bool>(1);
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        // Hides every slot first, so slots with no id stay hidden.
        foreach(UI_PartialResouceItem item in partialItems){
            item.gameObject.SetActive(false);
        }
        if(itemIds != null)
        {
            if(itemIds.Count > 0)
            {
                int index = 0;
                foreach(int itemId in itemIds)
                {
                    // A new entity is built each time, holding only the id and the quantity the
                    // player owns now.
                    ItemDBEntity itemEntity = new ItemDBEntity();
                    itemEntity.itemId = itemId;
                    itemEntity.quantity = DataManager.Instance.GetPlayerData.getItemQuantity(itemId);
                    int newIndex = index;
                    // With 4 slots from the right, index 0 goes to slot 3 and index 1 to slot 2. A
                    // fifth id gives slot -1 and is skipped.
                    if(isStartFromRight){
                        newIndex = partialItems.Count - 1 - newIndex;
                    }
                    if(newIndex >= 0 && newIndex < partialItems.Count)
                    {
                        partialItems[newIndex].gameObject.SetActive(true);
                        // Setting item triggers the slot's own redraw.
                        partialItems[newIndex].item = itemEntity;
                    }
                    index ++;
                }
            }
        }
    }
}
