/*
 * Lists where the current hero's soul gem item can be obtained, rebuilding HeroGetFromGrid on
 * every show. Utility.fillItemComeFromData creates the entries from the item record and wires each
 * one to onClick_MaterialStage.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using UnityEngine;

public class UI_HeroDetailSubPanel_GetFrom : MultiUIPanelBase {

    public GameObject HeroGetFromGrid;

    protected override void OnShow() {
        base.OnShow();
        RenewData();
    }

    public override void RenewData() {
        base.RenewData();
        SetInformation(UI_HeroDetailPanel.Instance.CurrentHero);
    }

    public void SetInformation(HeroDBEntity hero) {
        if (hero == null) {
            return;
        }
        // Clearing first keeps entries from a previously shown hero out of the grid, even when the
        // item lookup then fails.
        DestroyAllChildGameObject(HeroGetFromGrid);
        ItemExcelEntity itemEntity = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(hero.heroExcelEntity.soulGemItemId);
        if (itemEntity != null) {
            Utility.fillItemComeFromData(itemEntity, HeroGetFromGrid, onClick_MaterialStage, PrefabName.HeroGetFromItem);
        }
    }

    private void onClick_MaterialStage(EquipMaterialGetFromItem obj) {
    }
}
