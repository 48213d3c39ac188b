/*
 * Shows the real-time PVP rank ladder, one row per rank level from the rank table. The rows are
 * built on the first Show, and every Show asks each row to refresh its current-rank display.
 */
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_RealPVPRankPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_RealPVPRankPopUp m_instance;


    public GameObject itemGrid;
    public ScrollRect scrollRect;

    /// <summary>
    /// Rank rows keyed by level; a duplicate level in the table would make Add throw.
    /// </summary>
    private Dictionary<int, RealPVPRankObject> realPVPRankObjectList;
    private List<RealPVPRankSubPanel> subPanelList = new List<RealPVPRankSubPanel>();

    private bool m_isInit;

    public static UI_RealPVPRankPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RealPVPRankPopUp>();
            }

            return m_instance;
        }
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public override void Show(bool playAnimation = true)
    {
        base.Show(playAnimation);
        if (!m_isInit)
        {
            Init();
        }
        RefreshData();
    }

    private void Init()
    {
        // Returns early once the rows exist, so reopening the popup reuses them instead of loading
        // more prefabs.
        if (realPVPRankObjectList != null)
        {
            return;
        }

        realPVPRankObjectList = new Dictionary<int, RealPVPRankObject>();

        List<RealPVPRankExcelEntity> list = RealPVPRankExcelManager.Instance.GetList;

        foreach (RealPVPRankExcelEntity entity in list)
        {
            RealPVPRankObject o = UI_PrefabLoader.Load("RealPVPRankObject", itemGrid, this.GetType()).GetComponent<RealPVPRankObject>();
            o.set(entity.level);
            realPVPRankObjectList.Add(entity.level, o);
        }
    }

    private void RefreshData()
    {
        foreach (RealPVPRankObject o in realPVPRankObjectList.Values)
        {
            o.UpdateCurrentRank();
        }
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }
}
