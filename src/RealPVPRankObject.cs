/*
 * Shows one rank level with its season bonus items. set stores the level, clears the container,
 * draws the rank badge, spawns an ItemObject at 0.8 scale for each seasonBonus entry, and
 * highlights the background if the level is the player's realPVPLevel. UpdateCurrentRank can be
 * called again later to refresh only the highlight.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class RealPVPRankObject : MonoBehaviour {
    public RealPVPRank realPVPRank;
    public GameObject itemListContainer;
    public Image bgImage;
    public Sprite normalBg;
    public Sprite currentBg;

    private int m_level;

    public void set(int level) {
        m_level = level;

        // Clearing first stops items from an earlier set call from piling up when the object is
        // reused.
        MultiUIPanelBase.DestroyAllChildGameObject(itemListContainer);
        RealPVPRankExcelEntity rankExcel = RealPVPRankExcelManager.Instance.getRealPVPRankExcelEntity(level);

        realPVPRank.setRankData(rankExcel.level, -1);

        if (rankExcel.seasonBonus != null) {
            foreach (ItemDBEntity item in rankExcel.seasonBonus) {
                GameObject itemObjPrefab = UI_PrefabLoader.Load(PrefabName.ItemObject, itemListContainer, GetType());
                itemObjPrefab.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                ItemObject itemObj = itemObjPrefab.GetComponent<ItemObject>();
                itemObj.setItem(item);
                itemObj.setDisplayParameter(true, true, true, true);
            }
        }

        UpdateCurrentRank();
    }

    public void UpdateCurrentRank() {
        // Uses playerDBEntity.realPVPLevel, a different field from the realPVPLevelData.level that
        // RealPVPRankItem checks.
        bgImage.sprite = (m_level == DataManager.Instance.GetPlayerData.playerDBEntity.realPVPLevel) ? currentBg : normalBg;
    }
}
