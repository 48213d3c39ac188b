/*
 * Lists the roulettes open to the player, found by running a rule on the player's data, and shows
 * the wheel of the chosen one. RenewData rebuilds the roulette list and picks the remembered
 * roulette again by its id, or the first one listed. onClickRoulette then runs a refresh rule on
 * the player's data to read the drawn entries and the draw and reset counters. The spin and reset
 * buttons each send a request. On success they show the same wheel again through onClickRoulette,
 * so the grid and both prices follow the new counters. Awake sets the instance and OnDestroy
 * clears it.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using UnityEngine;

/// <summary>
/// The roulette screen: the roulettes open to the player, and for the one chosen the items still on
/// its wheel, the price of the next spin, a spin and a reset of the wheel for its price.
/// </summary>
public class UI_RoulettePanel : MultiUIPanelBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the getter asks the main UI manager only while this
    /// is null.
    /// </summary>
    private static UI_RoulettePanel m_instance;
    public static UI_RoulettePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RoulettePanel>();
            }
            return m_instance;
        }
    }

    public GameObject rouletteGrid;
    public GameObject itemGrid;
    public ItemObject spinPrice;
    public ItemObject resetPrice;

    /// <summary>
    /// The roulette shown now. The spin and reset buttons read its ids and excel data, so a
    /// roulette must have been chosen first.
    /// </summary>
    private RouletteSItem m_current;

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    /// <summary>
    /// Lists the roulettes open now and shows the one chosen before (the first at the start).
    /// </summary>
    public override void RenewData()
    {
        base.RenewData();
        // The id is saved before the list is destroyed, so the same roulette can be chosen again
        // once the list is rebuilt.
        string currentId = m_current != null ? m_current.rouletteId : null;
        m_current = null;
        DestroyAllChildGameObject(rouletteGrid);
        AquireForRouletteGOP roulettes = new AquireForRouletteGOP();
        roulettes.execute(DataManager.Instance.GetPlayerData);
        foreach (DorvimexTuple<int, RouletteExcelEntity, XOperationBase> roulette in roulettes.avalibleRoulettes)
        {
            RouletteSItem sItem = UI_PrefabLoader.Load(typeof(RouletteSItem).ToString(), rouletteGrid, GetType()).GetComponent<RouletteSItem>();
            sItem.init(roulette.item2.id, roulette.item1, roulette.item2, onClickRoulette);
            // The operation data is set only when the first value is not 0.
            if (roulette.item1 != 0)
            {
                sItem.setXOPData(roulette.item3);
            }
            // The first roulette is taken at once, and a later one replaces it only if its id
            // matches the saved one. Example: with A, B, C listed and B saved, m_current becomes
            // A, then B, and stays B.
            if (m_current == null || roulette.item2.id == currentId)
            {
                m_current = sItem;
            }
        }
        // With no roulette open, the item grid and both prices keep what they showed before.
        if (m_current != null)
        {
            onClickRoulette(m_current);
        }
    }

    /// <summary>
    /// Shows a roulette's wheel as its record stands now (the rule brings it up to date).
    /// </summary>
    public void onClickRoulette(RouletteSItem sItem)
    {
        if (m_current != null)
        {
            m_current.setHighlight(false);
        }
        m_current = sItem;
        m_current.setHighlight(true);
        m_current.refreshReminder();

        // The rule runs on the local data with the third argument false; onClick_Reset sends the
        // same kind of request with true.
        RefreshSingleRouletteGOP record = new RefreshSingleRouletteGOP(sItem.rouletteId, sItem.xopId, false);
        record.execute(DataManager.Instance.GetPlayerData);
        List<RouletteDBEntity.RouletteDBEntityEntry> drawn = record.dbData.itemEntry;
        DestroyAllChildGameObject(itemGrid);
        foreach (GachaItemExcelEntity item in sItem.excelData.roulettePool.getAllItems())
        {
            // An item is left off when a drawn entry matches its sequentialId, so the grid shows
            // only what is still on the wheel.
            if (drawn.Exists(e => e.matchId == item.sequentialId) == false)
            {
                ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid, GetType()).GetComponent<ItemObject>();
                itemObject.setItem(item.itemDBEntity);
            }
        }
        // The spin price follows the draw counter, unless the player holds enough of the
        // alternative item; in that case the alternative price is shown. The reset price follows
        // the reset counter.
        spinPrice.setItem(isPayAlternative() ? sItem.excelData.alternativePrice : sItem.excelData.getPriceItem(record.dbData.drawCounter));
        resetPrice.setItem(sItem.excelData.getResetItem(record.dbData.resetCounter));
    }

    // The alternative price (a ticket) is paid whenever the player holds it.
    private bool isPayAlternative()
    {
        ItemDBEntity alternative = m_current.excelData.alternativePrice;
        // The alternative is paid at exactly the required quantity too. Example: needing 1 and
        // holding 1 gives true.
        return DataManager.Instance.GetPlayerData.getItemQuantity(alternative.itemId) >= alternative.quantity;
    }

    public void onClick_BuyOne()
    {
        // The payment choice is worked out the same way as the price shown, so the two agree while
        // the player's items stay the same.
        new BuyOneRoulette_ClientRequest(m_current.rouletteId, m_current.xopId, isPayAlternative(), response =>
        {
            if (response.result.IsGeneralSuccsess())
            {
                UI_GetItemPopUp.Instance.Show(new List<ItemDBEntity> { response.gainitem });
                UI_MainUIManager.Instance.RenewResourcesPanelAction();
                // Shows the same roulette again, so the item won leaves the grid and the spin
                // price follows the new draw counter.
                onClickRoulette(m_current);
            }
            else
            {
                TextAlertSystem.Instance.Show(response.result, 1.5f);
            }
        }).DoGOP_SendRequest();
    }

    public void onClick_Reset()
    {
        new RefreshSingleRoulette_ClientRequest(m_current.rouletteId, m_current.xopId, true, response =>
        {
            if (response.result.IsGeneralSuccsess())
            {
                UI_MainUIManager.Instance.RenewResourcesPanelAction();
                // Shows the wheel again, so the grid and the reset price follow the new reset
                // counter.
                onClickRoulette(m_current);
            }
            else
            {
                TextAlertSystem.Instance.Show(response.result, 1.5f);
            }
        }).DoGOP_SendRequest();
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
