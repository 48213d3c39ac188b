using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

/// <summary>
/// An item of the bag in detail, shown as the item description shows it. An omni soul gem lists
/// the player's heroes whose soul gem it turns into; there the soul gems of the heroes at the top
/// star also turn to dust.
/// </summary>
public class UI_ItemDetailPopUp : UI_ItemDescriptionPopUp
{
    private static UI_ItemDetailPopUp m_detailInstance;
    public static new UI_ItemDetailPopUp Instance
    {
        get
        {
            if (m_detailInstance == null)
            {
                m_detailInstance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemDetailPopUp>();
            }
            return m_detailInstance;
        }
    }

    public UnityEngine.GameObject heroGrid;

    private ItemDBEntity m_item;

    public new void Show(ItemDBEntity item)
    {
        m_item = item;
        base.Show(item);
        DestroyAllChildGameObject(heroGrid);
        if (item.excelData.itemType != ItemType.ItemOmniSoulGem)
        {
            return;
        }
        foreach (HeroDBEntity hero in DataManager.Instance.GetPlayerData.heroDictionary.Values)
        {
            RealHeroObject heroObject = UI_PrefabLoader.Load<RealHeroObject>(heroGrid, GetType());
            heroObject.setData(hero);
            heroObject.setCallback(Transform_OnClick);
        }
    }

    /// <summary>
    /// One omni soul gem into the chosen hero's soul gem, on the player's data first as the item
    /// screens do.
    /// </summary>
    public void Transform_OnClick(RealHeroObject heroObject)
    {
        int soulGemId = heroObject.hero.heroExcelEntity.soulGemItemId;
        TransformOmniToSoulGemGOP gop = new TransformOmniToSoulGemGOP(soulGemId, 1);
        if (gop.execute(DataManager.Instance.GetPlayerData).IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
            return;
        }
        new TransformOmniToSoulGem_ClientRequest().DoSendRequest(soulGemId, 1);
        renewOwned();
    }

    public void TransformAll_OnClick()
    {
        new TransformAllSoulGemClientRequest(new List<Action> { renewOwned }).doGopSendRequest();
    }

    private void renewOwned()
    {
        txtOwned.text = DataManager.Instance.GetPlayerData.getItemQuantity(m_item.itemId).ToString();
        UI_ItemListPanel.Instance.RenewData();
    }

    void Awake()
    {
        m_detailInstance = this;
    }

    void OnDestroy()
    {
        m_detailInstance = null;
    }
}
