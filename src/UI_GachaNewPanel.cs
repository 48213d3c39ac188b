/*
 * Lists gacha entries on a panel. Showing the panel sends a request for the ex merchant's exchange
 * data, and the reply rebuilds the normal gacha cards before deciding whether the ex card is
 * visible. Normal cards come from two sources: always-enabled gacha rows, and gacha rows attached
 * to currently working ExtraGacha operations. They are sorted by whether the player holds the
 * alternative price item, then by a priority that depends on that result. The sub-panel pool grows
 * or shrinks to match the list, and the ex panel is then moved ahead of the normal cards in the
 * grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.DataStructures;

public class UI_GachaNewPanel : MultiUIPanelBase
{
    protected static UI_GachaNewPanel m_instance;
    /// <summary>
    /// Falls back to asking UI_MainUIManager for the panel when m_instance is null; Awake sets the
    /// field and OnDestroy clears it.
    /// </summary>
    public static UI_GachaNewPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GachaNewPanel>();
            }
            return m_instance;
        }
    }

    public GridLayoutGroup grid;
    public UI_GachaNewSubPanel exPanel;
    public List<UI_GachaNewSubPanel> normalPanels;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// playAnimation is ignored; GetExGachaData calls base.Show(true) itself before sending the
    /// request, so the panel appears before the data arrives.
    /// </summary>
    public override void Show(bool playAnimation)
    {
        GetExGachaData();
    }

	protected override void OnLoadConfig(UIWidgetConfig config)
    {
		base.OnLoadConfig(config);


    }

    private void GetExGachaData()
    {
        base.Show(true);
        // The reply goes to OnGetExGachaData, which hands it unchanged to RenewData.
        AquireExceptionExchangeDataClientRequest request = new AquireExceptionExchangeDataClientRequest(
            DataManager.Instance.GetPlayerData.GetExMerchantID(),
            OnGetExGachaData);
        request.doGopSendRequest();
    }

    private void OnGetExGachaData(AquireExceptionExchangeDataResponse response)
    {
        RenewData(response);
    }

    public void RenewData(AquireExceptionExchangeDataResponse response)
    {
        base.RenewData();

        // Normal cards are rebuilt whatever the response result, and before the ex panel is moved
        // to first sibling, so the ex card ends up in front of them.
        refreshNormalPanels();

        // The ex card stays visible only when the player's exExchangeTable has the current ex
        // merchant ID and the response succeeded; every other case hides it.
        if (DataManager.Instance.GetPlayerData.exExchangeTable.ContainsKey(DataManager.Instance.GetPlayerData.GetExMerchantID()))
        {
            if (response.resultCode.IsGeneralSuccsess())
            {
                exPanel.show();
                exPanel.gameObject.SetActive(true);
                exPanel.setData(response);
                // 例外扭蛋放在最前方
                exPanel.transform.SetAsFirstSibling();
            }
            else
            {
                exPanel.gameObject.SetActive(false);
            }
        }
        else
        {
            exPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 已發生的XOP放上來
    /// </summary>
    public void refreshNormalPanels()
    {
        // item1 is the gacha row, item2 says whether the player holds at least one of its
        // alternative price item, and item3 is the owning operation ID, or 0 for always-enabled
        // rows.
        List<DorvimexTuple<GachaExcelEntity, bool, int>> extendList = new List<DorvimexTuple<GachaExcelEntity,bool,int>>();
        foreach (GachaExcelEntity eachEntity in DataWithIDManager<GachaExcelEntity, string>.Instance.GetList)
        {
            // Rows with multiTimeId "0" are skipped; for the kept rows, multiTimeId is looked up
            // later as the second entity passed to setData.
            if (eachEntity.enableRule == GachaEnableMode.AlwaysEnable && eachEntity.multiTimeId != "0")
            {
                int itemId = eachEntity.alternativePrice.itemId;
                bool conditionClearence = DataManager.Instance.GetPlayerData.getItemQuantity(itemId) > 0;
                extendList.Add(new DorvimexTuple<GachaExcelEntity, bool, int>(eachEntity, conditionClearence, 0));
            }
        }
        
        XOperationBaseManager manager = XOperationBaseManager.Instance;
        DateTime nowTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
        // Only operations in Working status at the synchronized player time on the player's server
        // are fetched.
        HashSet<XOperationStatus> statusHolder = new HashSet<XOperationStatus>();
        statusHolder.Add(XOperationStatus.Working);

        List<XOperationBase> allXOp = manager.getAllWithStatus(nowTime, statusHolder, DataManager.Instance.GetPlayerData.playerDBEntity.serverId);
        foreach (XOperationBase xOp in allXOp)
        {
            if (xOp.opeationType != XOpeartionType.ExtraGacha)
                continue;
            foreach (XOperation_Gacha xOpGacha in xOp.gachaExtendList)
            {
                GachaExcelEntity entity = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(xOpGacha.gachaName);
                // Special entries and rows not in XOpEnable mode are skipped. A row listed by
                // several working operations is added once per operation, each with its own ID.
                if (xOpGacha.isSpecialEntry == false && entity.enableRule == GachaEnableMode.XOpEnable && entity.multiTimeId != "0")
                {
                    int itemId = entity.alternativePrice.itemId;
                    bool conditionClearence = DataManager.Instance.GetPlayerData.getItemQuantity(itemId) > 0;
                    extendList.Add(new DorvimexTuple<GachaExcelEntity, bool, int>(entity, conditionClearence, xOp.ID));
                }
            }
        }

        // Entries whose item2 is true sort first, because y.item2.CompareTo(x.item2) puts true
        // before false. Within each group, the lower priority value comes first. For example, row
        // A holds the item with priority 5 and row B lacks it with priority 1, so A comes before
        // B.
        extendList.Sort(
            (x, y) =>
            {
                if (x.item2 == y.item2)
                {
                    if (x.item2 == true)
                    {
                        return x.item1.displayPriorityWithItem.CompareTo(y.item1.displayPriorityWithItem);
                    }
                    else
                    {
                        return x.item1.displayPriorityWithoutItem.CompareTo(y.item1.displayPriorityWithoutItem);
                    }
                }
                return y.item2.CompareTo(x.item2);
            }
        );

        // New sub-panels are loaded under the grid and initialised before being pooled; extra ones
        // are destroyed from the end of the list.
        while (normalPanels.Count < extendList.Count)
        {
            GameObject go = UI_PrefabLoader.Load(typeof(UI_GachaNewSubPanel).ToString(), grid.gameObject, GetType());
            UI_GachaNewSubPanel temp = go.GetComponent<UI_GachaNewSubPanel>();
            temp.init();
            normalPanels.Add(temp);
        }
        while (normalPanels.Count > extendList.Count)
        {
            UI_PrefabLoader.DestroyGameObject(normalPanels[normalPanels.Count - 1].gameObject);
            normalPanels.RemoveAt(normalPanels.Count - 1);
        }
        for (int i = 0; i < extendList.Count; ++i)
        {
            GachaExcelEntity multiTimeEntity = 
                DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(extendList[i].item1.multiTimeId);
            normalPanels[i].setData(extendList[i].item1, multiTimeEntity, extendList[i].item3);
            // Moving each card to last sibling in sorted order makes the grid order match
            // extendList.
            normalPanels[i].transform.SetAsLastSibling();
        }
    }
}
