/*
 * Lists a chest's items as item objects in a grid, rebuilt on each Show, and closes when the dark
 * background is clicked.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;

/// <summary>
/// The items a far quest chest holds, before it can be opened.
/// </summary>
public class UI_BoxInformationPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_BoxInformationPopup m_instance;
    public static UI_BoxInformationPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_BoxInformationPopup>();
            }
            return m_instance;
        }
    }

    public GameObject itemGrid;


    public void Show(List<ItemDBEntity> itemList)
    {
        // Clears the previous chest's items first so repeated Show calls don't stack them. An
        // empty list leaves the grid empty and still shows the pop-up.
        DestroyAllChildGameObject(itemGrid);
        foreach (ItemDBEntity item in itemList)
        {
            // One ItemObject is loaded under the grid per entry, in the list's order.
            ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid, GetType()).GetComponent<ItemObject>();
            itemObject.setItem(item);
            itemObject.setDisplayParameter(true, true, true, true);
        }
        // Shown only after the grid is filled, so it never opens with stale items.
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
