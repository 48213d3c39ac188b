using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

//Used for managing equipment on heroInfo matk/xatk/matk section
public class EquipmentHandler : MonoBehaviour
{
    //Color of I and V and text ("mat/ enough") on icon
    public Color EquipmentLevelEnoughColor = Color.white;
    public Color EquipmentLevelNotEnoughColor = Color.red;

    //Grey scale amount of icon when player dosn't have enough material
    public float EquipmentEnable_GreyScaleEffectAmount = 0f;
    public float EquipmentDisable_GreyScaleEffectAmount = 1f;

    //All 8 equipment on 1 hero info page
    public List<SingleEquipment> equipList = new List<SingleEquipment>();

    //callback for panel
    public Action<SingleEquipment> singleOnClick;

    /// <summary>
    /// Empty; equipList is filled in the inspector rather than here.
    /// </summary>
    private void Awake()
    {
        
    }

	// Use this for initialization
	private void Start () {
	
	}

    /// <summary>
    /// Set callback for handler, init childs
    /// </summary>
    /// <param name="singleOnClick"></param>
    public void Initialize(Action<SingleEquipment> singleOnClick)
    {
        // Store the callback first so the children, wired in initChilds, route clicks to it.
        this.singleOnClick = singleOnClick;
        initChilds();
    }

    /// <summary>
    /// init all the 8 equipment one by one, assign callback
    /// </summary>
    private void initChilds()
    {
        foreach (SingleEquipment item in equipList)
        {
            item.init(onEquipClick);
        }
    }

    /// <summary>
    /// Everytime we open hero info panel, we need to update the equipment, call this.
    /// </summary>
    /// <param name="hero">Selected hero</param>
    public void Renew(HeroDBEntity hero)
    {
        if (hero == null)
        {
            return;
        }
        int innerIndex = 0;
        // Slots are filled in dictionary enumeration order, not by the key, so key order decides
        // which slot shows which item.
        foreach (var item in hero.equipItemDict)
        {
            //this check is for avoiding exception when there are more items than slots
            if (innerIndex < equipList.Count)
            {
                equipList[innerIndex].setParameter(hero, item.Value, item.Key);
            }
            // Items past the last slot are counted but not shown; slots beyond the item count keep
            // their previous data.
            innerIndex++;
        }
    }

    /// <summary>
    /// call back for panel
    /// </summary>
    /// <param name="obj">Selected equipment</param>
    private void onEquipClick(SingleEquipment obj)
    {
        if (singleOnClick != null)
        {
            singleOnClick(obj);
        }
    }

    public void closeAllPlusMark()
    {
        foreach (SingleEquipment item in equipList)
        {
            item.closePlusMark();
        }
    }
}
