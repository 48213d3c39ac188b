/*
 * Lists the player's sigils in a scrolling grid under tabs filtered by hero key and favorite flag,
 * and tracks which grid items are selected. RenewContent stores the tab and calls RenewData;
 * getItemDataList builds that tab's list, and setScrollViewItemData fills the grid through a
 * coroutine that spawns ten items per frame. In the sell tab, clicks toggle sigils in the sell
 * panel and a held press shows a tooltip; in other tabs one sigil is selected at a time and its
 * details are shown. The sell panel calls RemoveSellSigil, AddMultiSellSigil and ReSorting to keep
 * the grid's marks and order in step.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Dorvimex.Game.Entity;
using System.Linq;
using Dorvimex.Game.Utilities;

public class UI_SigilListSubPanel : UI_RefreshScrollView_TabPanel<SigilDBEntity>
{

    public int ActiveDefaultTabButtonIndex;
    public GameObject filterBtn;
    /// <summary>
    /// Handle of the grid-loading coroutine. It runs on CoroutineRunner rather than on this
    /// component, so it is stopped explicitly on disable and before each reload.
    /// </summary>
    Coroutine currentCoroutine;
    // record the press object
    SigilObject pressingObj;

    private SigilListTabType m_currentTab = SigilListTabType.None;
    public SigilListTabType SortType { get { return m_currentTab; } set { m_currentTab = value; } }

    // record the selecting objs in sell panel
    private List<SigilObject> selectingObjList = new List<SigilObject>();

    #region Framework
    public override void Show(bool playAnimation = false)
    {
        base.Show(playAnimation);

        // Resetting to None makes the change check in TabButton_OnClick treat any tab as new after
        // the panel is shown.
        m_currentTab = SigilListTabType.None;
        selectingObjList = new List<SigilObject>();
        ActiveTabButton(ActiveDefaultTabButtonIndex);
    }
    void OnDisable()
    {
        try
        {
            CoroutineRunner.Instance.StopCoroutine(currentCoroutine);
        }
        catch (Exception) { }
    }
    #endregion

    #region Tab
    /// <summary>
    ///  此方法為tab按鈕被按下後的相關處理，會進而操作對應的 tabTable
    /// </summary>
    /// <param name="typeName"> 被按下的按鈕</param>
    public override void TabButton_OnClick(string typeName)
    {
        // Enum.Parse throws if typeName is not a member name of SigilListTabType.
        SigilListTabType tab = (SigilListTabType)Enum.Parse(typeof(SigilListTabType), typeName);

        // Clicking the tab that is already active does nothing.
        if (tab != m_currentTab)
        {
            selectingObjList = new List<SigilObject>();
            filterBtn.SetActive(!(tab == SigilListTabType.Sell));
            // Passes null to the detail panel and drops the selection, since the grid's content is
            // about to change.
            UI_SigilListPanel.Instance.ShowItemDetailPanel(null);
            if (tab == SigilListTabType.Sell)
            {
                UI_SigilListPanel.Instance.ShowSellPanel();
            }
            RenewContent(tab);
        }
    }
    #endregion

    #region DynamicLoad
    protected override void setScrollViewItemData()
    {
        // fixed for unknow null pointer exception
        if (Grid == null)
        {
            return;
        }

        try
        {
            // Stops a load still in progress, so two coroutines do not add items to the grid at
            // once; any exception from the stop call is ignored.
            CoroutineRunner.Instance.StopCoroutine(currentCoroutine);
        }
        catch (Exception) { }

        currentCoroutine = CoroutineRunner.Instance.StartCoroutine(DynamicLoadItems());
    }

    IEnumerator DynamicLoadItems()
    {
        // record the gameObj which is selected(typeTable not include sold)
        List<int> selectingSigilKeys = new List<int>();
        // Selection keys carry over a reload only outside the sell tab; in the sell tab the
        // selection starts empty.
        if (m_currentTab != SigilListTabType.Sell)
        {
            selectingSigilKeys = selectingObjList.Select(s => s.item.sigilKey).ToList();
        }

        // prepare
        selectingObjList = new List<SigilObject>();

        for (int index = 0; index < m_itemIndexToItemDataDict.Count; index++)
        {
            SigilDBEntity item = m_itemIndexToItemDataDict[index];

            GameObject gameObj = UI_PrefabLoader.Load(PrefabName.SigilObject, Grid, GetType());
            gameObj.transform.localScale = Vector3.one * 1.1f;
            gameObj.SetActive(true);

            SigilObject itemScript = gameObj.GetComponent<SigilObject>();
            itemScript.setItem(item);
            itemScript.setCallback(OnClick_ItemObject, OnSigilPointerDown, OnSigilPointerUp);

            // Sigils whose key was selected before the reload are marked again and collected into
            // the new selection list, so the list refers to the newly spawned objects.
            if (selectingSigilKeys.Contains(item.sigilKey))
            {
                selectingObjList.Add(itemScript);
                if (m_currentTab == SigilListTabType.Sell)
                {
                    itemScript.imgSelectingMask.gameObject.SetActive(true);
                }
                else
                {
                    itemScript.imgSelecting.gameObject.SetActive(true);
                }
            }

            // Spreads spawning over frames: for 25 items it yields after the 10th and 20th, then
            // once more after the loop.
            if ((index + 1) % 10 == 0)
            {
                yield return null;
            }
        }
        yield return null;
    }

    protected override List<SigilDBEntity> getItemDataList()
    {
        List<SigilDBEntity> sigilList = new List<SigilDBEntity>();
        // For None, the starting tab, the list stays empty.
        switch (m_currentTab)
        {
            case SigilListTabType.All:
                sigilList = DataManager.Instance.GetPlayerData.sigilList;
                break;
            case SigilListTabType.Equiping:
                // Equipped means having a hero key; the sell tab also excludes favorites.
                sigilList = DataManager.Instance.GetPlayerData.sigilList.FindAll(s => s.heroKey != null);
                break;
            case SigilListTabType.Others:
                sigilList = DataManager.Instance.GetPlayerData.sigilList.FindAll(s => s.heroKey == null);
                break;
            case SigilListTabType.Sell:
                sigilList = DataManager.Instance.GetPlayerData.sigilList.FindAll(s => s.isFavorite == false && s.heroKey == null);
                break;
        }

        // Outside the sell tab the player's filter is applied. FindAll returns a new list, so the
        // sorts below never reorder the player's own sigil list. The sell tab uses its own sort
        // settings and applies no filter.
        if (m_currentTab != SigilListTabType.Sell)
        {
            SigilFilterInput filter = DataManager.Instance.clientPlayerData.sigilFilterInput;
            sigilList = sigilList.FindAll(i => filter.isSigilAvailable(i)).ToList();
            sigilList.Sort((x, y) =>
                {
                    // CompareTo is called on y with x as the argument, which reverses the pair
                    // that the sort passes in.
                    return y.CompareTo(filter.sigilSortingOrder, filter.sigilSortingType, x);
                });
        }
        else
        {
            SigilFilterInput filter = DataManager.Instance.clientPlayerData.sigilSellFilterInput;

            sigilList.Sort((x, y) =>
                {
                    return y.CompareTo(filter.sigilSortingOrder, filter.sigilSortingType, x);
                });
        }

        return sigilList;
    }
    #endregion

    #region Renew
    public void RenewContent(SigilListTabType type)
    {
        m_currentTab = type;
        RenewData();
    }
    #endregion

    #region ItemObject
    private void OnClick_ItemObject(SigilObject itemObj)
    {
        // Clearing pressingObj keeps a pending delayed tooltip from opening after a click.
        pressingObj = null;
        if (m_currentTab == SigilListTabType.Sell)
        {
            // In the sell tab the sell panel is told first, then the mask here is toggled to match
            // the selection list.
            UI_SigilListPanel.Instance.AddOrRemoveSellSigilBySigilList(itemObj.item);

            if (selectingObjList.Contains(itemObj))
            {
                
                itemObj.imgSelectingMask.gameObject.SetActive(false);
                selectingObjList.Remove(itemObj);
            }
            else
            {
                itemObj.imgSelectingMask.gameObject.SetActive(true);
                selectingObjList.Add(itemObj);
            }
        }
        else
        {
            // Outside the sell tab selection is single: earlier highlights are cleared and the
            // list is replaced with just this item.
            foreach (var obj in selectingObjList)
            {
                obj.imgSelecting.gameObject.SetActive(false);
            }

            selectingObjList = new List<SigilObject>();
            selectingObjList.Add(itemObj);
            itemObj.imgSelecting.gameObject.SetActive(true);
            UI_SigilListPanel.Instance.ShowItemDetailPanel(itemObj);
        }
    }

    private void OnSigilPointerDown(SigilObject obj)
    {
        pressingObj = obj;
        if (m_currentTab == SigilListTabType.Sell)
        {
            // Only the sell tab shows a hold tooltip.
            StartCoroutine(LateShowTooltip(obj));
        }
    }

    IEnumerator LateShowTooltip(SigilObject obj)
    {
        // The press must last 0.2 seconds with the same object still held before the tooltip
        // appears.
        yield return new WaitForSeconds(0.2f);
        if (pressingObj == obj)
        {
            RectTransform rect = obj.gameObject.GetComponent<RectTransform>();
            NewToolTipContent_Sigil sigilToolTip = NewToolTip.instance.getContent<NewToolTipContent_Sigil>();
            sigilToolTip.sigil = obj.item;
            NewToolTip.instance.Show(rect, sigilToolTip, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.Bottom });
        }
    }

    private void OnSigilPointerUp(SigilObject obj)
    {
        NewToolTip.instance.closeAll();
        pressingObj = null;
    }
    #endregion

    public void RemoveSellSigil(SigilDBEntity sigil)
    {
        foreach (var obj in selectingObjList)
        {
            if (obj.item.sigilKey == sigil.sigilKey)
            {
                obj.imgSelectingMask.gameObject.SetActive(false);
                // The break right after Remove is required, because continuing the foreach after
                // the list has changed would throw.
                selectingObjList.Remove(obj);
                break;
            }
        }
    }

    /// <summary>
    /// Marks grid items whose key appears in sigilList, skipping ones already selected so none is
    /// added twice.
    /// </summary>
    public void AddMultiSellSigil(List<SigilDBEntity> sigilList)
    {
        foreach (Transform item in Grid.transform)
        {
            SigilObject obj = item.GetComponent<SigilObject>();

            // match the same key sigil
            if (obj != null && !selectingObjList.Contains(obj) && sigilList.Exists(s => s.sigilKey == obj.item.sigilKey))
            {
                selectingObjList.Add(obj);
                obj.imgSelectingMask.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Reorders the existing grid items by the current tab's sort settings without rebuilding them;
    /// moving each item to the end in sorted order leaves the siblings in that order.
    /// </summary>
    public void ReSorting()
    {
        List<SigilObject> temp = new List<SigilObject>();
        foreach (Transform t  in Grid.transform)
        {
        	SigilObject obj = t.GetComponent<SigilObject>();
            if (obj != null)
            {
                temp.Add(obj);
            }
        }

        SigilFilterInput filter = null;
        if (m_currentTab == SigilListTabType.Sell)
        {
            filter = DataManager.Instance.clientPlayerData.sigilSellFilterInput;
        }
        else
        {
            filter = DataManager.Instance.clientPlayerData.sigilFilterInput;
        }
        temp.Sort((x, y) =>
                {
                    return y.item.CompareTo(filter.sigilSortingOrder, filter.sigilSortingType, x.item);
                });

        foreach (SigilObject item in temp) 
        {
            item.transform.SetAsLastSibling();
        }
    }

    public override void Item_OnClick(int index, GameObject item)
    {
    }
}
