/*
 * Shows the popup announcing a real-time PvP season reset: last season's rank, the rank the player
 * is reset to, and a preview of the season bonus items. setData must receive the server's bonus
 * response before Show, because Show calls initData, which reads that response. getSeasonBonus
 * applies each bonus item to the local player data, opens a confirmation listing them, and then
 * hides this popup.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class UI_RealPVPSeasonUpdatePopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public RealPVPRank lastRealPVPRank;
    public RealPVPRank thisRealPVPRank;

    public GameObject itemGrid;

    private static UI_RealPVPSeasonUpdatePopup m_instance;
    /// <summary>
    /// Fetched lazily from the main UI manager on first use and cached in m_instance.
    /// </summary>
    public static UI_RealPVPSeasonUpdatePopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RealPVPSeasonUpdatePopup>();
            }
            return m_instance;
        }
    }

    private RealPVPGetSeasonBonusResponse m_realPVPGetSeasonBonusResponse;
    public void setData(RealPVPGetSeasonBonusResponse realPVPGetSeasonBonusResponse)
    {
        m_realPVPGetSeasonBonusResponse = realPVPGetSeasonBonusResponse;
    }

    public override void Show(bool playAnimation = true)
    {
        // initData runs before base.Show, so the widgets are filled before any show animation
        // starts.
        initData();
        base.Show(playAnimation);
    }

    public void getSeasonBonus()
    {
        showGetItems();

        Hide();
    }

    void showGetItems()
    {
        // When the bonus list is null or empty, nothing is granted and no confirmation opens, but
        // getSeasonBonus still hides the popup.
        if (m_realPVPGetSeasonBonusResponse.seasonBonus == null || m_realPVPGetSeasonBonusResponse.seasonBonus.Count == 0)
        {
            return;
        }

        foreach (var ItemDBEntity in m_realPVPGetSeasonBonusResponse.seasonBonus)
        {
            // A new ItemDBEntity is built from each bonus entry's itemId and quantity before the
            // gain operation runs on local player data.
            ItemDBEntity item = new ItemDBEntity(ItemDBEntity.itemId, ItemDBEntity.quantity);
            GainItemGOP gainItemGOP = new GainItemGOP(item);
            gainItemGOP.execute(DataManager.Instance.GetPlayerData);
        }

        UI_ConfirmOnlyPopUp.Instance.Show("RealPvPSeasonBonus", m_realPVPGetSeasonBonusResponse.seasonBonus);
    }

    void initData()
    {
        // 上賽季排名
        int lastRank = m_realPVPGetSeasonBonusResponse.lastSeasonRealPVPLevel;
        lastRealPVPRank.setRankData(lastRank);

        // The rank the player resets to comes from the rank table's reset mapping for last
        // season's level. Its level and currentExp drive the new-rank display.
        RealPVPRankLevelData LastRankData = RealPVPRankExcelManager.Instance.getResetSessionRealPVPRankLevelData(lastRank);

        int rank = LastRankData.level;
        int exp = LastRankData.currentExp;

        thisRealPVPRank.setRankData(rank, exp);

        // 獎勵預覽
        MultiUIPanelBase.DestroyAllChildGameObject(itemGrid);
        foreach (ItemDBEntity itemData in m_realPVPGetSeasonBonusResponse.seasonBonus)
        {
            GameObject gameObject = UI_PrefabLoader.Load(PrefabName.ItemObject, this.itemGrid, this.GetType());
            gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            ItemObject item = gameObject.GetComponent<ItemObject>();
            item.setItem(itemData);
            item.setDisplayParameter(true, true, true, true);
        }
    }

    #region IBlackGroundOnClick implementation
    /// <summary>
    /// This is left empty, so tapping the dark background does not close the popup. The bonus is
    /// only taken through getSeasonBonus.
    /// </summary>
    public void BlackBackground_OnClick()
    {

    }
    #endregion
}
