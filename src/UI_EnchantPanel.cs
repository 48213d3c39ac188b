using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The enchantment screen: a hero, one of the hero's worn gear, and the items worth enchant points
/// it takes as materials (one more of an item each click).
/// </summary>
public class UI_EnchantPanel : MultiUIPanelBase
{
    private static UI_EnchantPanel m_instance;
    public static UI_EnchantPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_EnchantPanel>();
            }
            return m_instance;
        }
    }

    public GameObject heroGrid;
    public GameObject equipGrid;
    public GameObject materialGrid;
    public Text txtEnchantLevel;

    private HeroDBEntity m_hero;
    private int m_equipPos = -1;
    private Dictionary<int, int> m_materials = new Dictionary<int, int>();

    private class HeroEnchantEquip_ClientRequest : ClientRequestBaseClass<HeroEnchantEquipResponse>
    {
        public void DoSendRequest(int heroId, int equipPos, List<ItemDBEntity> materialList)
        {
            sendRequest(new HeroEnchantEquipRequest(heroId, equipPos, materialList), null, true);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        DestroyAllChildGameObject(heroGrid);
        foreach (HeroDBEntity hero in playerData.heroDictionary.Values)
        {
            RealHeroObject heroObject = UI_PrefabLoader.Load<RealHeroObject>(heroGrid, GetType());
            heroObject.setData(hero);
            heroObject.setCallback(Hero_OnClick);
        }

        // Only the slots that wear gear (an enchant value from 0) can be enchanted.
        DestroyAllChildGameObject(equipGrid);
        if (m_hero != null)
        {
            foreach (KeyValuePair<int, ItemDBEntity> equip in m_hero.equipItemDict.Where(e => e.Value.enchantValue >= 0))
            {
                int pos = equip.Key;
                ItemObject equipObject = UI_PrefabLoader.Load(PrefabName.ItemObject, equipGrid, GetType()).GetComponent<ItemObject>();
                equipObject.setItem(equip.Value);
                equipObject.setCallback(itemObj => Equip_OnClick(pos), null, null);
            }
        }

        DestroyAllChildGameObject(materialGrid);
        foreach (ItemDBEntity item in playerData.itemDictionary.Values.Where(i => i.quantity > 0 && i.excelData.enchantPoint > 0).OrderBy(i => i.itemId))
        {
            ItemObject materialObject = UI_PrefabLoader.Load(PrefabName.ItemObject, materialGrid, GetType()).GetComponent<ItemObject>();
            materialObject.setItem(new ItemDBEntity(item.itemId, item.quantity, 0f));
            materialObject.setCallback(Material_OnClick, null, null);
        }

        txtEnchantLevel.text = m_equipPos < 0 ? string.Empty : "+" + m_hero.equipItemDict[m_equipPos].enchantLevelData.level;
    }

    public void Hero_OnClick(RealHeroObject heroObject)
    {
        m_hero = heroObject.hero;
        m_equipPos = -1;
        RenewData();
    }

    public void Equip_OnClick(int pos)
    {
        m_equipPos = pos;
        m_materials.Clear();
        RenewData();
    }

    public void Material_OnClick(ItemObject itemObj)
    {
        int count;
        m_materials.TryGetValue(itemObj.item.itemId, out count);
        m_materials[itemObj.item.itemId] = count + 1;
    }

    /// <summary>
    /// Enchants the chosen gear with the chosen materials, on the player's data first as the item
    /// screens do.
    /// </summary>
    public void Enchant_OnClick()
    {
        List<ItemDBEntity> materialList = m_materials.Select(m => new ItemDBEntity(m.Key, m.Value, 0f)).ToList();
        m_materials.Clear();
        HeroEnchantEquipGOP gop = new HeroEnchantEquipGOP(m_hero.heroId, m_equipPos, materialList);
        if (gop.execute(DataManager.Instance.GetPlayerData).IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
            return;
        }
        new HeroEnchantEquip_ClientRequest().DoSendRequest(m_hero.heroId, m_equipPos, materialList);
        RenewData();
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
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
