/*
 * Show stores the item, the two actions and the required level, shows the level increase, then
 * lists the heroes. A click runs the consume request on the player's data for that hero. Only if
 * that succeeds does the using action run; the pop-up then closes when the item has run out, or
 * redraws otherwise. OnHide runs the hide action whenever the pop-up is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives one hero consumable to a hero: the heroes at or above the item's required level are
/// listed, and a click uses one item on that hero (on the player's data at once, then sent to the
/// server) and runs the caller's using action; closing runs its hide action.
/// </summary>
public class UI_UseItemToHeroPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_UseItemToHeroPopUp m_instance;
    public static UI_UseItemToHeroPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_UseItemToHeroPopUp>();
            }
            return m_instance;
        }
    }

    public GameObject heroGrid;
    public Text txtIncreaseLevel;

    private ItemDBEntity m_item;
    private Action m_usingItemAction;
    private Action m_hideAction;
    private int m_requireLevel;

    public void Show(ItemDBEntity item, Action usingItemAction, Action hideAction, int requireLevel, int increaseLevel)
    {
        m_item = item;
        m_usingItemAction = usingItemAction;
        m_hideAction = hideAction;
        m_requireLevel = requireLevel;
        txtIncreaseLevel.text = increaseLevel.ToString();
        base.Show(true);
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        DestroyAllChildGameObject(heroGrid);
        // The level must be at or above the requirement; with requireLevel 10, heroes of level 10
        // and up are listed.
        foreach (HeroDBEntity hero in DataManager.Instance.GetPlayerData.heroDictionary.Values.Where(hero => hero.levelData.level >= m_requireLevel))
        {
            RealHeroObject heroObject = UI_PrefabLoader.Load<RealHeroObject>(heroGrid, GetType());
            heroObject.setData(hero);
            heroObject.setCallback(onClickHero);
        }
    }

    private void onClickHero(RealHeroObject heroObject)
    {
        // A false result stops the click here, so neither action runs and the list stays as it is.
        if (new ConsumeItemsToHero_ClientRequest(new List<ItemDBEntity> { new ItemDBEntity(m_item.itemId, UI_MainUIManager.USING_ITEM_TO_HERO_QUANTITY, 0f) }).DoGOP_AndSendRequest(heroObject.hero) == false)
        {
            return;
        }
        if (m_usingItemAction != null)
        {
            m_usingItemAction();
        }
        // The quantity is read after the use. Example: holding 1 and using 1 leaves 0, and the
        // pop-up closes.
        if (DataManager.Instance.GetPlayerData.getItemQuantity(m_item.itemId) <= 0)
        {
            Hide(true);
        }
        else
        {
            RenewData();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Runs on every hide, whether the item ran out or the background was clicked.
        if (m_hideAction != null)
        {
            m_hideAction();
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
