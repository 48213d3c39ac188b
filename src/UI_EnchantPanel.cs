/*
 * Rebuilds the enchantment screen from the player's data on every change. It shows all heroes, the
 * selected hero's enchantable gear, and the items that carry enchant points. Selections are kept
 * in fields: the hero, the gear slot, and a count of clicks per material. Gear enchanting is
 * applied to the player's data and then sent to the server. Hero enchant rolls are checked
 * locally, sent to the server, and paid for only once the server answers. Every action that reads
 * m_hero needs a hero to be chosen first.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The enchantment screen: a hero, one of the hero's worn gear, and the items worth enchant points
/// it takes as materials (one more of an item each click); and the hero's own enchant, unlocked,
/// rolled (with the enchant resource, boosted with the boost item) and kept or dropped.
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
    public Text txtHeroEnchant;

    private HeroDBEntity m_hero;
    /// <summary>
    /// -1 means no slot is chosen, and RenewData then shows no level.
    /// </summary>
    private int m_equipPos = -1;
    /// <summary>
    /// Maps item id to the number of times that material was clicked. It is cleared when a slot is
    /// chosen or an enchant is made.
    /// </summary>
    private Dictionary<int, int> m_materials = new Dictionary<int, int>();

    /// <summary>The hero's last unlocked enchant.</summary>
    private int m_enchantId
    {
        // The highest key, for example 3 for keys 1, 2 and 3, or 0 when the hero has no enchant,
        // which RenewData treats as none to show.
        get { return m_hero.enchantDic.Count == 0 ? 0 : m_hero.enchantDic.Keys.Max(); }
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
        // Every hero the player owns is listed, each one selecting itself on click.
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
                // Copied out so each button's callback carries its own slot.
                int pos = equip.Key;
                ItemObject equipObject = UI_PrefabLoader.Load(PrefabName.ItemObject, equipGrid, GetType()).GetComponent<ItemObject>();
                equipObject.setItem(equip.Value);
                equipObject.setCallback(itemObj => Equip_OnClick(pos), null, null);
            }
        }

        DestroyAllChildGameObject(materialGrid);
        // Lists items the player holds at least one of that have a positive enchant point value,
        // ordered by item id.
        foreach (ItemDBEntity item in playerData.itemDictionary.Values.Where(i => i.quantity > 0 && i.excelData.enchantPoint > 0).OrderBy(i => i.itemId))
        {
            ItemObject materialObject = UI_PrefabLoader.Load(PrefabName.ItemObject, materialGrid, GetType()).GetComponent<ItemObject>();
            // The grid shows a new entity with the same id and quantity instead of the stored one.
            materialObject.setItem(new ItemDBEntity(item.itemId, item.quantity, 0f));
            materialObject.setCallback(Material_OnClick, null, null);
        }

        // Reads the chosen slot's level from m_hero, so a slot is only set after a hero, as
        // Hero_OnClick and Equip_OnClick do.
        txtEnchantLevel.text = m_equipPos < 0 ? string.Empty : "+" + m_hero.equipItemDict[m_equipPos].enchantLevelData.level;
        // Lists each attribute as type and value, adding " > " and the pending roll when there is
        // one. For example, param 12.5 with addValue 14 gives "... 12.5 > 14", and with addValue 0
        // just "... 12.5". Values show up to five decimals.
        txtHeroEnchant.text = m_hero == null || m_enchantId == 0 ? string.Empty : string.Join(", ", m_hero.enchantDic[m_enchantId].attributeDic.Values
            .Select(enchant => enchant.type + " " + enchant.param.ToString("0.#####") + (enchant.addValue == 0f ? string.Empty : " > " + enchant.addValue.ToString("0.#####"))).ToArray());
    }

    public void UnlockEnchant_OnClick()
    {
        new HeroEnchantUnlock_ClientRequest().DoSendRequest(m_hero.heroId, response =>
        {
            if (response.result.IsGeneralSuccsess() == false)
            {
                TextAlertSystem.Instance.Show(response.result, 1.5f);
                return;
            }
            // On success, the server's enchant table replaces the hero's, and RenewData then shows
            // the new last enchant.
            m_hero.enchantDic = response.hero.enchantDic;
            RenewData();
        });
    }

    /// <summary>
    /// Rolls the hero's enchant anew; the player's data pays the materials once the server's roll
    /// comes back, and holds the roll until it is kept or dropped.
    /// </summary>
    public void HeroEnchant_OnClick(bool isBoost)
    {
        // Fixed at click time so the local check, the request and the payment all use the same
        // hero and enchant.
        int heroId = m_hero.heroId;
        int enchantId = m_enchantId;
        HeroEnchantGop check = new HeroEnchantGop(heroId, enchantId, isBoost);
        // Checked locally so a roll the player can't afford is never sent.
        if (check.check(DataManager.Instance.GetPlayerData).IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(check.result, 1.5f);
            return;
        }
        new HeroEnchant_ClientRequest().DoSendRequest(heroId, enchantId, isBoost, response =>
        {
            if (response.result.IsGeneralSuccsess() == false)
            {
                TextAlertSystem.Instance.Show(response.result, 1.5f);
                return;
            }
            // The materials are taken from the player's data only after the server confirms the
            // roll.
            new HeroEnchantGop(heroId, enchantId, isBoost).execute(DataManager.Instance.GetPlayerData);
            foreach (KeyValuePair<AttributeType, float> roll in response.addValue)
            {
                // Each rolled value goes into addValue, which RenewData shows as the pending value
                // until it is kept or dropped.
                m_hero.enchantDic[enchantId].attributeDic[roll.Key].addValue = roll.Value;
            }
            RenewData();
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        });
    }

    public void ConfirmEnchant_OnClick(bool isKeep)
    {
        // The screen refreshes right away and does not wait for the server's answer.
        new HeroConfirmEnchant_ClientRequest(m_hero.heroId, m_enchantId, isKeep).DoGOp_SendRequest();
        RenewData();
    }

    public void Hero_OnClick(RealHeroObject heroObject)
    {
        m_hero = heroObject.hero;
        // A new hero clears the chosen slot, since slot numbers belong to the previous hero's
        // gear.
        m_equipPos = -1;
        RenewData();
    }

    public void Equip_OnClick(int pos)
    {
        m_equipPos = pos;
        // Choosing a slot starts a fresh set of materials.
        m_materials.Clear();
        RenewData();
    }

    public void Material_OnClick(ItemObject itemObj)
    {
        int count;
        // A missing id leaves count at 0, so the first click stores 1 and three clicks store 3.
        m_materials.TryGetValue(itemObj.item.itemId, out count);
        m_materials[itemObj.item.itemId] = count + 1;
    }

    /// <summary>
    /// Enchants the chosen gear with the chosen materials, on the player's data first as the item
    /// screens do.
    /// </summary>
    public void Enchant_OnClick()
    {
        // The picks are turned into entities and cleared before the attempt, so a rejected enchant
        // also drops them.
        List<ItemDBEntity> materialList = m_materials.Select(m => new ItemDBEntity(m.Key, m.Value, 0f)).ToList();
        m_materials.Clear();
        HeroEnchantEquipGOP gop = new HeroEnchantEquipGOP(m_hero.heroId, m_equipPos, materialList);
        // Applied to the player's data first. If that fails, an alert shows and nothing is sent.
        if (gop.execute(DataManager.Instance.GetPlayerData).IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
            return;
        }
        // Sent without a callback, so the screen relies on the local result above.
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
