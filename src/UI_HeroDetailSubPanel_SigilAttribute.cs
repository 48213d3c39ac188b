/*
 * Sums the attributes granted by the player's copy of the current hero's sigils, plus each sigil's
 * category bonus when that category is active. The totals are shown as striped rows, highest
 * sigil-derived value first. RenewData fetches the hero by id from player data. SetInformation
 * merges the attributes by type into one list, sorts it in descending order, then recreates the
 * grid rows.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroDetailSubPanel_SigilAttribute : MultiUIPanelBase {

    public GridLayoutGroup grid;
    public Color oddColor = Color.white;
    public Color evenColor = Color.cyan;

    protected override void OnShow() {
        base.OnShow();
        RenewData();
    }

    public override void RenewData() {
        base.RenewData();
        int heroID = UI_HeroDetailPanel.Instance.CurrentHero.heroId;
        HeroDBEntity hero = DataManager.Instance.GetPlayerData.getOneHero(heroID);
        SetInformation(hero);
    }

    public void SetInformation(HeroDBEntity hero) {
        if (hero == null) {
            return;
        }

        DestroyAllChildGameObject(grid.gameObject);
        // This list of pairs acts as a map keyed by attribute type. Each type is added at most
        // once, because repeated types are merged into the existing entry below.
        List<KeyValuePair<AttributeType, HeroSingleAttribute>> list = new List<KeyValuePair<AttributeType, HeroSingleAttribute>>();

        foreach (SigilDBEntity sigilDB in hero.sigilDic.Values) {
            if (sigilDB != null) {
                List<HeroSingleAttribute> attrList = sigilDB.GetAttributeList(false);
                foreach (HeroSingleAttribute attr in attrList) {
                    if (!list.Exists((KeyValuePair<AttributeType, HeroSingleAttribute> a) => (a.Key == attr.attributeType))) {
                        list.Add(new KeyValuePair<AttributeType, HeroSingleAttribute>(attr.attributeType, attr));
                    } else {
                        // A type that is already present is combined into the existing entry with
                        // plusToSelf instead of getting a second row. For example, two sigils that
                        // both grant the same attribute type produce one row.
                        KeyValuePair<AttributeType, HeroSingleAttribute> pair = list.Find((KeyValuePair<AttributeType, HeroSingleAttribute> a) => (a.Key == attr.attributeType));
                        pair.Value.plusToSelf(attr);
                    }
                }

                // The category attribute is added once for each sigil whose category is active for
                // this hero. It is merged in the same way as the sigil's own attributes.
                if (sigilDB.isCategoryActive(hero)) {
                    HeroSingleAttribute attr = sigilDB.categoryExcel.GetAttribute(true);
                    if (!list.Exists((KeyValuePair<AttributeType, HeroSingleAttribute> a) => (a.Key == attr.attributeType))) {
                        list.Add(new KeyValuePair<AttributeType, HeroSingleAttribute>(attr.attributeType, attr));
                    } else {
                        KeyValuePair<AttributeType, HeroSingleAttribute> pair = list.Find((KeyValuePair<AttributeType, HeroSingleAttribute> a) => (a.Key == attr.attributeType));
                        pair.Value.plusToSelf(attr);
                    }
                }
            }
        }

        // The comparison puts B before A, so larger totals come first. An entry whose base,
        // multiplier and flat sigil values sum to 30 precedes one that sums to 12.
        list.Sort((KeyValuePair<AttributeType, HeroSingleAttribute> kvpA, KeyValuePair<AttributeType, HeroSingleAttribute> kvpB) => {
            float valueA = kvpA.Value.baseValueFromSigil + kvpA.Value.multiValueFromSigil + kvpA.Value.valueFromSigil;
            return (kvpB.Value.baseValueFromSigil + kvpB.Value.multiValueFromSigil + kvpB.Value.valueFromSigil).CompareTo(valueA);
        });

        bool isEven = true;
        foreach (KeyValuePair<AttributeType, HeroSingleAttribute> pair in list) {

            GameObject go = UI_PrefabLoader.Load(PrefabName.AttributeObject, grid.gameObject, GetType());
            AttributeObject attributeObject = go.GetComponent<AttributeObject>();
            Color color = ((isEven) ? oddColor : evenColor);
            attributeObject.setSigilAttributeData(pair.Value, color);

            isEven = !isEven;
        }
    }
}
