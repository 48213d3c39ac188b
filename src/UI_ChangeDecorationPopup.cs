/*
 * Lists the player's decorations of one kind in a grid that is rebuilt on each show, tab change
 * and server answer. Clicking an unlocked decoration asks the server to put it in use. Clicking a
 * locked one that IsAbleToUnlock allows asks the server to unlock it. Either answer triggers a
 * refresh. On hide, the new-content reminder rechecks decorations.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// The player's decorations of one kind (main background, main character, icon, frame): an
/// unlocked one is put in use, a locked one whose time has come is unlocked.
/// </summary>
public class UI_ChangeDecorationPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_ChangeDecorationPopup m_instance;
    public static UI_ChangeDecorationPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChangeDecorationPopup>();
            }
            return m_instance;
        }
    }

    public GameObject decorationGrid;

    /// <summary>
    /// Starts on player icons and keeps the last chosen kind between shows.
    /// </summary>
    private DecorationType m_type = DecorationType.PlayerIcon;

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    /// <summary>
    /// The tab buttons pass the kind's name.
    /// </summary>
    public void onClick_Tab(string typeName)
    {
        // The name must match a DecorationType member exactly, because Enum.Parse here is
        // case-sensitive and throws on an unknown name.
        m_type = (DecorationType)System.Enum.Parse(typeof(DecorationType), typeName);
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        DestroyAllChildGameObject(decorationGrid);
        // Fetched before the loop so that each item can be flagged as the one currently in use.
        DecorationDBEntity current = DataManager.Instance.getCurrentDecoration(m_type);
        List<DecorationExcelEntity> excelList;
        // If the table has no entry for this kind, the grid stays empty.
        if (DecorationExcelManager.Instance.byDecorationTable.TryGetValue(m_type, out excelList) == false)
        {
            return;
        }
        Dictionary<int, DecorationDBEntity> decorationTable = DataManager.Instance.GetPlayerData.decorationTable;
        foreach (DecorationExcelEntity excel in excelList)
        {
            DecorationDBEntity decoration;
            // Only decorations the player has a record of are shown, in the table's order. Those
            // without a record are skipped.
            if (decorationTable.TryGetValue(excel.id, out decoration))
            {
                UI_PrefabLoader.Load(PrefabName.Decoration_SItem, decorationGrid, GetType()).GetComponent<Decoration_SItem>()
                    .setData(decoration, current == decoration, onClickDecoration);
            }
        }
    }

    private void onClickDecoration(Decoration_SItem item)
    {
        DecorationDBEntity decoration = item.decoration;
        // Anything other than NotUnlock counts as owned, so a click equips it.
        if (decoration.decorationUnlock != DecorationUnlockType.NotUnlock)
        {
            new ChangeDecoration_ClientRequest(new Dictionary<DecorationType, int> { { m_type, decoration.decorationId } }, response => RenewData()).DoGOP_SendRequest();
        }
        else if (decoration.IsAbleToUnlock(DataManager.Instance.GetPlayerData))
        {
            // Unlocks by time. A locked decoration that fails IsAbleToUnlock makes the click do
            // nothing.
            new UnlockDecoration_ClientRequest(m_type, decoration.decorationId, DecorationUnlockType.TimeUnlock, response => RenewData()).DoGOP_SendRequest();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Rechecked on hide so the reminder reflects any changes made here.
        NewContentReminder.Instance.checkDecoration();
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
