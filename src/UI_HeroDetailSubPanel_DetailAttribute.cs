/*
 * Shows the current hero's description and a striped list of its combined attributes, then toggles
 * which action panel is visible for the detail panel's show type. RenewData takes the hero object
 * as given in Display mode; in other modes it re-reads the hero by id from the player's data. It
 * then fills the grid and switches the panels. Each refresh destroys the grid's children before
 * adding rows, so rows from earlier refreshes do not pile up.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroDetailSubPanel_DetailAttribute : MultiUIPanelBase {

    public Text CharacterInfo;

    public GameObject PlayerControlPanel;
    public GameObject GuildMemberPanel;

    public GridLayoutGroup grid;
    public Color oddColor = Color.white;
    public Color evenColor = Color.cyan;

    protected override void OnShow() {
        base.OnShow();
        RenewData();
    }

    public override void RenewData() {
        base.RenewData();

        HeroDBEntity hero;
        UI_HeroDetailPanel.ShowType uiShowType = UI_HeroDetailPanel.Instance.UIShowType;

        // In Display mode the panel's hero object is used as is. In other modes the player's own
        // record with the same hero id is fetched instead.
        if (uiShowType == UI_HeroDetailPanel.ShowType.Display)
        {
            hero = UI_HeroDetailPanel.Instance.CurrentHero;
        }
        else
        {
            int heroID = UI_HeroDetailPanel.Instance.CurrentHero.heroId;
            hero = DataManager.Instance.GetPlayerData.getOneHero(heroID);
        }

        SetInformation(hero);

        modifyUIByShowType();
    }

    /// <summary>
    /// 根據ShowType來顯示不同UI
    /// </summary>
    private void modifyUIByShowType() {
        // Only PlayerControlPanel is null-checked. Display and any other show type fall to the
        // default case and leave both panels as they were.
        if (PlayerControlPanel == null) {
            return;
        }

        UI_HeroDetailPanel.ShowType showType = UI_HeroDetailPanel.Instance.UIShowType;
        switch (showType) {
            case UI_HeroDetailPanel.ShowType.PlayerControl:
                PlayerControlPanel.SetActive(true);
                GuildMemberPanel.SetActive(false);
                break;
            case UI_HeroDetailPanel.ShowType.GuildMember:
                PlayerControlPanel.SetActive(false);
                GuildMemberPanel.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void SetInformation(HeroDBEntity hero) {
        if (hero == null) {
            return;
        }
        CharacterInfo.text = hero.heroExcelEntity.getDescription;

        DestroyAllChildGameObject(grid.gameObject);

        HeroTotalAttribute heroTotalAttribute = hero.getHeroAttributes(true, DataManager.Instance.GetPlayerData, false);

        bool isEven = true;
        foreach (KeyValuePair<AttributeType, HeroSingleAttribute> pair in heroTotalAttribute.attributes) {
            // A row is added only when the base or added value floors to 2 or more. A base of 1.9
            // with 0 added is skipped, while a base of 2.0 is shown.
            if (Mathf.FloorToInt(pair.Value.baseValue) > 1 || Mathf.FloorToInt(pair.Value.addValue) > 1) {
                GameObject go = UI_PrefabLoader.Load(PrefabName.AttributeObject, grid.gameObject, GetType());
                AttributeObject attributeObject = go.GetComponent<AttributeObject>();
                // Colors alternate, starting with oddColor on the first row shown. The flag flips
                // only for rows that are actually added, so skipped attributes do not break the
                // striping.
                Color color = ((isEven) ? oddColor : evenColor);
                attributeObject.setData(pair.Value, color);

                isEven = !isEven;
            }
        }
    }
}
