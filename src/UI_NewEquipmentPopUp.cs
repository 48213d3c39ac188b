/*
 * Shows the item a hero has at one equipment position, with its name, attributes and one row per
 * combine material giving how many the player owns against how many are needed. Show stores the
 * hero, position and callback that RenewData reads, so it must run before any refresh. Clicking a
 * material fills the detail panel with every campaign stage whose displayed drops contain that
 * material, and clicking a stage hides this pop-up and opens that stage's information panel.
 * Equipping checks the combine locally, sends the combine-and-equip request and hides at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One equipment slot of a hero: the item with its attributes and the materials that combine into
/// it; picking a material shows the detail of where it drops (stages), from which a stage opens.
/// The equip button combines what is needed and equips the item.
/// </summary>
public class UI_NewEquipmentPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_NewEquipmentPopUp m_instance;
    public static UI_NewEquipmentPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                // Looked up through the main UI manager only while Awake has not yet stored this
                // object.
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewEquipmentPopUp>();
            }
            return m_instance;
        }
    }

    public ItemObject itemObject;
    public Text txtName;
    public Text txtAttributes;
    public GameObject materialGrid;
    public GameObject detailPanel;
    public GameObject getFromGrid;
    public GameObject btnEquip;
    public Color avalibleColor = Color.white;
    public Color notAvalibleColor = Color.red;

    private HeroDBEntity m_hero;
    private int m_equipPos;
    private Action m_onEquipped;

    /// <summary>
    /// Whether the detail of a material's sources is shown.
    /// </summary>
    public bool IsDetailPanel
    {
        get
        {
            return detailPanel.activeSelf;
        }
    }

    public void Show(HeroDBEntity hero, int equipPos, Action onEquipped, SingleEquipment equipment)
    {
        // These fields must be set before RenewData, which reads the item from the hero at this
        // position.
        m_hero = hero;
        m_equipPos = equipPos;
        m_onEquipped = onEquipped;
        base.Show(true);
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        ItemDBEntity item = m_hero.equipItemDict[m_equipPos];
        itemObject.setItem(item);
        itemObject.setDisplayParameter(true, true, true, false);
        txtName.text = item.excelData.getName;
        txtAttributes.text = item.getDisplayString;
        // The equip button is shown only while the item's enchantValue is below zero; at 0 or
        // above it is hidden.
        btnEquip.SetActive(item.enchantValue < 0);
        // Closed on every refresh so the sources of a material from an earlier item are not left
        // showing.
        detailPanel.SetActive(false);

        // Without clearing, each RenewData would add another full set of material rows to the
        // grid.
        DestroyAllChildGameObject(materialGrid);
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        foreach (KeyValuePair<int, int> material in item.excelData.combineMaterials)
        {
            EquipMaterialItem materialItem = UI_PrefabLoader.Load<EquipMaterialItem>(materialGrid, GetType());
            // Each row pairs a new entity holding the player's owned count with the needed amount,
            // e.g. owning 3 against material.Value 5.
            materialItem.SetParameter(new ItemDBEntity(material.Key, playerData.getItemQuantity(material.Key), 0f), material.Value, onClickMaterial);
        }
    }

    public void changeTextColorWithAvalible(bool isAvalible, Text text)
    {
        text.color = isAvalible ? avalibleColor : notAvalibleColor;
    }

    private void onClickMaterial(EquipMaterialItem materialItem)
    {
        DestroyAllChildGameObject(getFromGrid);
        int itemId = materialItem.item.itemId;
        // Scans the whole stage list; a material that no stage drops leaves the grid empty, yet
        // the panel still opens.
        foreach (CampaignStageExcelEntity stage in CampaignStageExcelManager.Instance.GetList.Where(stage => stage.displayDropItems.Contains(itemId)))
        {
            UI_PrefabLoader.Load<EquipMaterialGetFromItem>(getFromGrid, GetType()).SetParameter(stage, onClickGetFrom);
        }
        detailPanel.SetActive(true);
    }

    private void onClickGetFrom(EquipMaterialGetFromItem getFromItem)
    {
        Hide(true);
        UI_MainUIManager.Instance.switchPanels(PanelName.StageInformation, true, stage: getFromItem.stageEntity);
    }

    public void onClick_CloseDetail()
    {
        detailPanel.SetActive(false);
    }

    public void onClick_Equip()
    {
        // On a failed local check an alert shows for 1.5 seconds and no request is sent.
        GameOPResultCode result = UI_Utility.checkCombineAndEquip(m_hero, m_equipPos, true);
        if (result.IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(result, 1.5f);
            return;
        }
        new HeroCombineAndEquip_ClientRequest(m_hero, new List<int> { m_equipPos }, request =>
        {
            if (m_onEquipped != null)
            {
                m_onEquipped();
            }
        }).DoGop_AndSenRequest();
        // Hides without waiting for the response; m_onEquipped, when set, runs later from the
        // request's callback.
        Hide(true);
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
