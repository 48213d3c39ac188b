/*
 * Shows the items won from a special gacha draw that hit the bonus, with a highlight effect chosen
 * by the first item's rank, and lists every item in a grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class UI_SpecialGachaWin_PopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

    public GridLayoutGroup itemGrid;
    public GameObject urEffect;
    public GameObject srEffect;

    private static UI_SpecialGachaWin_PopUp m_instance;

    public static UI_SpecialGachaWin_PopUp Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SpecialGachaWin_PopUp>();
            }
            return m_instance;
        }
    }
    List<ItemDBEntity> itemList;
    /// <summary>
    /// Needs at least one item, since the first entry's rank is read. Rank 8 turns on srEffect,
    /// rank 9 turns on urEffect, and any other rank leaves both off.
    /// </summary>
    public void Show(List<ItemDBEntity> itemList) {
        urEffect.SetActive(false);
        srEffect.SetActive(false);
        if (itemList[0].excelData.itemRank == 8) {
            srEffect.SetActive(true);
        }
        else if (itemList[0].excelData.itemRank == 9) {
            urEffect.SetActive(true);
        }
        this.itemList = itemList;
        UpdateData();
        Show(true);
    }

    private void Awake() {
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }

    protected override void OnShow() {
        base.OnShow();
    }

    public void BlackBackground_OnClick() {
        Hide(true);
    }

    void UpdateData() {
        // Clears the grid before adding one display object per item.
        DestroyAllChildGameObject(itemGrid.gameObject);
        if (itemList != null)
            foreach (ItemDBEntity item in itemList) {
                GameObject g = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid.gameObject, GetType());
                ItemObject itemObj = g.GetComponent<ItemObject>();
                itemObj.setDisplayParameter(true, true, true, true);
                itemObj.setItem(item);
            }
    }
}
