/*
 * setData writes the card's name and description, rebuilds the item grid with one item object per
 * gained item and keeps the caller's action; it does not show the pop-up itself. Each hide runs
 * that action once.
 */
using System;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A month card just bought: its name, description and items; closing it runs the caller's action,
/// which shows the next card bought.
/// </summary>
public class UI_GetMonthCardPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_GetMonthCardPopUp m_instance;
    public static UI_GetMonthCardPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GetMonthCardPopUp>();
            }
            return m_instance;
        }
    }

    public Text txtName;
    public Text txtDescription;
    public GameObject itemGrid;

    private Action m_onHide;


    public void setData(GiftExcelEntity monthCard, Action onHide)
    {
        m_onHide = onHide;
        txtName.text = monthCard.getName;
        txtDescription.text = monthCard.getDesc;
        var itemList = monthCard.gainItemList;
        // Cleared first so items of the card shown before do not stay in the grid.
        DestroyAllChildGameObject(itemGrid);
        foreach (ItemDBEntity item in itemList)
        {
            ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid, GetType()).GetComponent<ItemObject>();
            itemObject.setItem(item);
            itemObject.setDisplayParameter(true, true, true, true);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        // The action is taken out and cleared before it runs: if it calls setData for the next
        // card, that card's action is not wiped once it returns.
        Action onHide = m_onHide;
        m_onHide = null;
        if (onHide != null)
        {
            onHide();
        }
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
