using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using UnityEngine;

/// <summary>
/// The guardian chests, one per group, each showing its item; a click claims the group's chest
/// at the step the player has reached.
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

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        DestroyAllChildGameObject(chestGrid);
        foreach (GuardianChestGroupExcelEntity group in DataWithIDManager<GuardianChestGroupExcelEntity, int>.Instance.GetList)
        {
            GuardianChestGroupExcelEntity chestGroup = group;
            ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, chestGrid, GetType()).GetComponent<ItemObject>();
            itemObject.setItem(new ItemDBEntity(chestGroup.displayItemId, 0, 0f));
            itemObject.setDisplayParameter(true, true, true, false);
            itemObject.setCallback(item => claim(chestGroup), null, null);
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
        new AquireGuardianChest_ClientRequest(group.groupId, current.subId, response => RenewData()).DoGOP_SendRequest();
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
