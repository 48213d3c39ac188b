/*
 * Builds one block of the rank preview for a single rank picture. The first Init loads the
 * picture, clears the grid and creates a RealPVPRankItem for each excel row whose rankPic matches,
 * keeping them in m_itemList. Later Init calls skip the rebuild and only refresh the current-rank
 * highlight through UpdateNowRank.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// real pvp 段位預覽介面中的一個區塊
/// e.g. 菜鳥區塊
/// </summary>
public class RealPVPRankSubPanel : MonoBehaviour
{
    public Image rankPic;
    public GameObject rankGrid;

    private List<RealPVPRankItem> m_itemList = new List<RealPVPRankItem>();
    /// <summary>
    /// Set after the first build; later Init calls ignore rankPicName, so the block keeps the
    /// picture and rows it was first built with.
    /// </summary>
    private bool m_isInit;

    public void Init(string rankPicName)
    {
        if (!m_isInit)
        {
            rankPic.sprite = ImageLoader.LoadOtherPic(rankPicName);
            m_itemList = new List<RealPVPRankItem>();

            MultiUIPanelBase.DestroyAllChildGameObject(rankGrid);

            List<RealPVPRankExcelEntity> realPVPRankExcel = RealPVPRankExcelManager.Instance.GetList;

            foreach (var rankData in realPVPRankExcel)
            {
                // Rows are grouped by exact rankPic string match, in excel list order.
                if (rankData.rankPic == rankPicName)
                {
                    RealPVPRankItem item = UI_PrefabLoader.Load(PrefabName.RealPVPRankItem, rankGrid, GetType()).GetComponent<RealPVPRankItem>();
                    item.Init(rankData);
                    m_itemList.Add(item);
                }
            }

            m_isInit = true;
        }

        UpdateNowRank();
    }

    public void UpdateNowRank()
    {
        foreach (RealPVPRankItem item in m_itemList)
        {
            item.RefreshCurrent();
        }
    }
}
