/*
 * Shows a chest's possible items before opening the pop-up. Each item object is built with the
 * rule's maximum quantity, and its quantity text is then replaced by the range.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A new time chest of the gacha: the items it can give, each with its quantity range.
/// </summary>
public class UI_TimeChestPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_TimeChestPopUp m_instance;
    public static UI_TimeChestPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_TimeChestPopUp>();
            }
            return m_instance;
        }
    }

    public GameObject itemGrid;


    public void Show(ExceptionExchangeDBEntity chest)
    {
        // Cleared first, so showing a second chest does not add to the first one's items.
        DestroyAllChildGameObject(itemGrid);
        foreach (ExceptionExchangeItemEntry entry in chest.gainItemsRule)
        {
            ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid, GetType()).GetComponent<ItemObject>();
            itemObject.setItem(new ItemDBEntity(entry.itemId, entry.maxQuantity, 0f));
            itemObject.setDisplayParameter(true, true, true, true);
            // Example: min 2 and max 5 show "2~5"; min and max both 3 show "3".
            itemObject.txtQuantity.text = entry.minQuantity == entry.maxQuantity ? entry.maxQuantity.ToString() : entry.minQuantity + "~" + entry.maxQuantity;
        }
        base.Show(true);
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
