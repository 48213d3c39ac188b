using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// The guardian chests, one per group, each showing its item, the chests held of the most the VIP
/// level keeps and the time to the next one; a click claims the group's chest at the step the
/// player has reached and shows what it gave.
/// </summary>
public class UI_GuardianChestPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_GuardianChestPopup m_instance;
    public static UI_GuardianChestPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuardianChestPopup>();
            }
            return m_instance;
        }
    }

    public GameObject chestGrid;

    private Dictionary<GuardianChestGroupExcelEntity, TextOnly_SItem> m_chestTexts = new Dictionary<GuardianChestGroupExcelEntity, TextOnly_SItem>();

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        DestroyAllChildGameObject(chestGrid);
        m_chestTexts.Clear();
        foreach (GuardianChestGroupExcelEntity group in DataWithIDManager<GuardianChestGroupExcelEntity, int>.Instance.GetList)
        {
            GuardianChestGroupExcelEntity chestGroup = group;
            ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, chestGrid, GetType()).GetComponent<ItemObject>();
            itemObject.setItem(new ItemDBEntity(chestGroup.displayItemId, 0, 0f));
            itemObject.setDisplayParameter(true, true, true, false);
            itemObject.setCallback(item => claim(chestGroup), null, null);
            m_chestTexts[chestGroup] = UI_PrefabLoader.Load(typeof(TextOnly_SItem).ToString(), chestGrid, GetType()).GetComponent<TextOnly_SItem>();
        }
        showChestTexts();
    }

    void Update()
    {
        showChestTexts();
    }

    /// <summary>
    /// Each group's chests held and the time until the next one is charged ("full" when the VIP
    /// level's most are held).
    /// </summary>
    private void showChestTexts()
    {
        PlayerData player = DataManager.Instance.GetPlayerData;
        int max = player.playerDBEntity.VIPLevelData.vipExcelData.guardianChestMaxCount;
        foreach (KeyValuePair<GuardianChestGroupExcelEntity, TextOnly_SItem> pair in m_chestTexts)
        {
            GuardianChestDBEntity chest = player.guardianChestTable[pair.Key.groupId];
            string next = chest.currentCount >= max ? PanelContentExcelManager.GetContentText("GuardianChest_Full")
                : TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(chest.previousChargeTime + pair.Key.getTimeSpanAffectByVIP(player) - player.synchronizedNowTime);
            pair.Value.SetParameter(string.Format(PanelContentExcelManager.GetContentText("GuardianChest_Count"), chest.currentCount, max, next));
        }
    }

    /// <summary>
    /// Nothing is claimed before the group's first step is reached.
    /// </summary>
    private void claim(GuardianChestGroupExcelEntity group)
    {
        GuardianChestSubExcelEntity current;
        GuardianChestSubExcelEntity next;
        group.getCurrentAndNextSubExcel(DataManager.Instance.GetPlayerData, out current, out next);
        if (current == null)
        {
            return;
        }
        new AquireGuardianChest_ClientRequest(group.groupId, current.subId, response =>
        {
            if (response.resultCode.IsGeneralSuccsess())
            {
                UI_GetItemPopUp.Instance.Show(response.itemList);
            }
            RenewData();
        }).DoGOP_SendRequest();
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
