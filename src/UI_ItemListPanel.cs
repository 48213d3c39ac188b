/*
 * Hosts the item list screen: a tabbed list sub panel, an optional item detail sub panel, four tab
 * labels and a consumable reminder object. Initialize and RenewData fan out to the sub panels.
 * Show fills the tab labels from PanelContentExcelManager keys and then shows the list sub panel.
 * OnShow closes any open detail view and recomputes the reminder. Sub panels call back in through
 * Instance, for example to open the detail view. Awake stores the static instance and OnDestroy
 * clears it, so after destruction Instance falls back to UI_MainUIManager.tryGetInstance.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemListPanel : MultiUIPanelBase
{
    public UI_ItemListSubPanel_ItemDetail itemDetalSubPanel;

    public Text tagAll;
    public Text tagEquipment;
    public Text tagSoulGem;
    public Text tagConsumption;
    public GameObject playerConsumableReminder;

    #region static instance
    private static UI_ItemListPanel m_instance;
    #endregion

    #region instance getter
    public static UI_ItemListPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemListPanel>();
            }

            return m_instance;
        }
    }
    #endregion

    #region 場景內物件
    public UI_ItemListSubPanel subPanel;
    #endregion

    #region panel控制
    public override void Initialize()
    {
        base.Initialize();
        subPanel.Initialize();

        // The detail sub panel is optional here.
        if (itemDetalSubPanel != null || itemDetalSubPanel != null)
        {
            itemDetalSubPanel.Initialize();
        }
    }


    public override void Show(bool playAnimation = false)
    {
        base.Show(playAnimation);

        tagAll.text = PanelContentExcelManager.GetContentText("Item_TagAll");
        tagEquipment.text = PanelContentExcelManager.GetContentText("Item_TagEquipment");
        tagSoulGem.text = PanelContentExcelManager.GetContentText("Item_TagSoulGem");
        tagConsumption.text = PanelContentExcelManager.GetContentText("Item_TagConsumption");


        // 執行之下分頁
        subPanel.Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Each show starts with the detail view hidden, so an item picked during an earlier visit
        // is not left open.
        if (itemDetalSubPanel != null || itemDetalSubPanel != null)
        {
            itemDetalSubPanel.Hide(true);
        }

        checkPlayerConsumableReminder();
    }

    private void checkPlayerConsumableReminder()
    {
        // playerConsumableReminder
        bool isShowPlayerConsumableReminder = false;
        // The reminder is turned on by the first item with non-null excelData, type
        // PlayerConsumable and a quantity above zero, and the loop stops there. PlayerConsumable2
        // items do not turn it on.
        foreach (var item in DataManager.Instance.GetPlayerData.itemDictionary)
        {
            if (item.Value.excelData != null && item.Value.excelData.itemType == ItemType.PlayerConsumable && item.Value.quantity > 0)
            {
                isShowPlayerConsumableReminder = true;
                break;
            }
        }
        playerConsumableReminder.SetActive(isShowPlayerConsumableReminder);
    }

    public override void RenewData()
    {
        base.RenewData();
        // The list is refreshed first, then the detail view if one is assigned, and then the
        // reminder, so all three reflect the same player data.
        subPanel.RenewData();
        if (itemDetalSubPanel != null)
        {
            itemDetalSubPanel.RenewData();
        }
        checkPlayerConsumableReminder();
    }

    public void ShowItemDetailPanel(ItemDBEntity item, bool isShow)
    {
        // Without a detail sub panel the request is ignored, whether it asks to show or to hide.
        if (itemDetalSubPanel == null || itemDetalSubPanel == null)
        {
            return;
        }

        if (isShow)
        {
            itemDetalSubPanel.Show(item);
        }
        else
        {
            itemDetalSubPanel.Hide(true);
        }

    }

    #endregion

    #region MonoBehaviour

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        // Clearing the static field stops Instance from returning a destroyed panel.
        m_instance = null;
    }
    #endregion
}
