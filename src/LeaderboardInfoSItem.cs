/*
 * Fills one row of a leaderboard bonus table from an excel entity: rank range, bonus limit, reward
 * item slots and a striped background colour. init writes all of these, and getString turns a
 * negative rank into a localized text. Each reward slot shows a tooltip for its item while pressed
 * and closes every tooltip on release.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class LeaderboardInfoSItem : MonoBehaviour {
    public Image imgMain = null;
    public Text txtRankFrom = null, txtRankTo = null, txtBonusLimit = null;
    public List<ItemObject> gainItems = new List<ItemObject>();
    public Color colorOdd = Color.white, colorEven = Color.white;

    public void init(XopLeaderboardBonusExcelEntity excel, int index) {
        txtRankFrom.text = getString(excel.fromRank);
        txtRankTo.text = getString(excel.toRank);
        // A limit of zero or less shows "-" instead of a number.
        if (excel.getBonusLimit > 0) {
            txtBonusLimit.text = excel.getBonusLimit.ToString();
        }
        else {
            txtBonusLimit.text = "-";
        }
        // Hides every slot first so slots filled by an earlier init with more items do not stay
        // visible.
        foreach (ItemObject itemObj in gainItems) {
            itemObj.gameObject.SetActive(false);
        }
        int i = 0;
        foreach (ItemDBEntity item in excel.gainItemList) {
            // Items beyond the slot count are skipped; with 5 items and 3 slots, only the first
            // three show.
            if (i < gainItems.Count) {
                gainItems[i].gameObject.SetActive(true);
                gainItems[i].setItem(item);
                gainItems[i].setCallback(null, onClick_ItemDown, onClick_ItemUp);
            }
            ++i;
        }
        // Alternates row colours: index 0 gets colorEven and index 1 gets colorOdd.
        imgMain.color = index % 2 != 0 ? colorOdd : colorEven;
    }

    private string getString(int rank) {
        if (rank < 0) {
            return PanelContentExcelManager.GetContentText("Leaderboard_Info_EveryOne");
        }
        else {
            return rank.ToString();
        }
    }

    #region Button Click Handler
    
    public void onClick_ItemDown(ItemObject itemObj) {
        RectTransform itemFrame = itemObj.GetComponent<RectTransform>();
        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;
        NewToolTip.instance.Show(itemFrame, content, new List<ToolTipSide> { ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    public void onClick_ItemUp(ItemObject itemObj) {
        NewToolTip.instance.closeAll();
    }
    
    #endregion Button Click Handler
}
