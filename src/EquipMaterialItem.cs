/*
 * Shows one required crafting material in a list: its item icon, name, owned quantity and required
 * quantity. The owned count is colored by whether it covers the requirement. Assigning item or
 * requireQuantity re-renders at once, and OnClick passes the row to the callback stored by
 * SetParameter.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System;

public class EquipMaterialItem : ScrollViewSingleItem
{
    //===
    private ItemDBEntity m_item;
    private int m_requireQuantity;

    //===
    public ItemObject itemObject;

    public Text ItemName, ItemOwning, ItemRequire;
    public Image ObjBackground;

    //===
    public Color NotEnlightColor = UnityEngine.Color.white, EnlightColor = UnityEngine.Color.blue;
    
    //===
    private Action<EquipMaterialItem> onClickCallback;


    //===
    public ItemDBEntity item
    {
        get
        {
            return m_item;
        }
        set
        {
            m_item = value;
            renewData();
        }
    }

    public int requireQuantity
    {
        get
        {
            return m_requireQuantity;
        }
        set
        {
            m_requireQuantity = value;
            renewData();
        }
    }

    //===
    bool isInit = false;

    /// <summary>
    /// Only flips isInit on its first call; nothing else happens here.
    /// </summary>
    void init()
    {
        if (isInit == false)
        {
            isInit = true;
        }
    }

    //===

    public void SetParameter(ItemDBEntity item, int requireQuantity, Action<EquipMaterialItem> onClickCallback)
    {
        // Each setter re-renders, so this renders twice: first with the new item and the previous
        // requireQuantity, then with both new values.
        this.item = item;
        this.requireQuantity = requireQuantity;
        this.onClickCallback = onClickCallback;
    }

    //===
    private void renewData()
    {
        init();

        if (m_item == null)
        {
            itemObject.setItem(null);

            ItemName.text = string.Empty;
            ItemOwning.text = string.Empty;
            ItemRequire.text = string.Empty;

            // Coloring goes through the popup's shared color helper rather than colors held on
            // this row.
            UI_NewEquipmentPopUp.Instance.changeTextColorWithAvalible(true, ItemOwning);

        }
        else
        {
            itemObject.setItem(item);

            ItemName.text = item.excelData.getName;
            ItemOwning.text = item.quantity.ToString();
            ItemRequire.text = requireQuantity.ToString();

            // The owned count is available when it meets the requirement. Owning 5 with 5 required
            // is available; owning 3 with 5 required is not.
            UI_NewEquipmentPopUp.Instance.changeTextColorWithAvalible(item.quantity >= requireQuantity, ItemOwning);
        }
        // Every render clears the highlight, so a highlighted row loses it when its data changes.
        displayEnlighted(false);
    }

    //===
    public void displayEnlighted(bool isEnlight)
    {
        if (isEnlight == true)
        {
            ObjBackground.color = EnlightColor;
        }
        else
        {
            ObjBackground.color = NotEnlightColor;
        }
    }

    //===
    void Awake()
    {
    }

	void Start ()
    {
	    
	}
	
	void Update ()
    {
	    
	}

    //===
    public void OnClick()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
}
