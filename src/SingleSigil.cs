/*
 * Shows one sigil slot on the hero info page. init stores the click callback and clears the sigil
 * object's own callback, so clicks go only through OnSigilClick. It also localizes all child
 * texts, inactive ones included. setParameter shows the given sigil, or hides the sigil object
 * when none is passed.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Entity;

/// <summary>
/// sigil Equip Status
/// </summary>
public class SingleSigil : MonoBehaviour {
    public SigilObject itemObj;
    public GameObject emptyObj;
    
    public HeroDBEntity hero;
    /// <summary>
    /// Key into the hero's sigil dictionary; SigilHandler.Renew looks up this slot's sigil by it.
    /// </summary>
    public string sigilPos = string.Empty;
    private Action<SingleSigil> onClickCallback;
    private bool isReplace;
    public enum EquipStatus
    {
        Equip,
        NoMaterial
    }

    public void init(Action<SingleSigil> onClickCallback)
    {
        this.onClickCallback = onClickCallback;
        itemObj.setCallback(null);
        LocalizationText[] gameObjects = gameObject.GetComponentsInChildren<LocalizationText>(true);
        foreach (LocalizationText item in gameObjects)
        {
            if (item != null)
            {
                item.replaceText();
            }
        }
    }

    public void setParameter(HeroDBEntity hero, SigilDBEntity item = null)
    {
        this.hero = hero;
        if (item == null)
        {
            itemObj.gameObject.SetActive(false);
            return;
        }
        else
        {
            itemObj.setItem(item);
            itemObj.gameObject.SetActive(true);
        }
    }

    public void OnSigilClick()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
}
