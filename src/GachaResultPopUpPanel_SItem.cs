/*
 * Shows one received item in the result pop-up: setItem stores it, hands it to the ItemObject and
 * registers press and release handlers that open and close the item tooltip. The name is blank
 * when the item or its excel data is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


public class GachaResultPopUpPanel_SItem : ToolTipSItem
{
    private ItemDBEntity m_Item;

	public ItemObject itemObject;
	public Text ItemName;

	public ItemDBEntity getItem
	{
		get
		{
			return m_Item;
		}
	}

	public void setItem(ItemDBEntity item)
    {
        m_Item = item;
		itemObject.setItem(item);

		
		itemObject.setCallback(null, OnDown_Item, OnUp_Item);


        if (m_Item == null || m_Item.excelData == null)
        {
            ItemName.text = "";
        }
        else
        {
            ItemName.text = m_Item.excelData.getName;
        }
	}

	void Awake()
	{
		
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	
	}

    /// <summary>
    /// The tooltip shows the item the ItemObject holds at press time, trying top, bottom, rect
    /// centre, then screen centre.
    /// </summary>
    void OnDown_Item(ItemObject itemObj)
    {
        ItemDBEntity item = itemObj.item;

		RectTransform rectTransform = itemObj.GetComponent<RectTransform>();
		NewToolTipContent_Item newToolTipContent_item = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		newToolTipContent_item.item = item;

		List<ToolTipSide> orderOfSide = new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Bottom, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen };

		NewToolTip.instance.Show(rectTransform, newToolTipContent_item, orderOfSide);
    }

    void OnUp_Item(ItemObject obj)
    {
		NewToolTip.instance.closeAll();

    }
}
