/*
 * Lists received items in a scrolling grid under a heading. Show stores the items, builds the grid
 * and sets the heading string before showing the panel, and OnShow then chooses the heading text
 * from that string.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_GetItemPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    #region PublicVeriable
    private static UI_GetItemPopUp m_instance;
    public Text txtItemFrom;
    public GridLayoutGroup itemGrid;
    public ScrollRect scrollRect;
    #endregion

    #region PrivateVariable
    List<ItemDBEntity> itemList;
    /// <summary>
    /// Heading for the next show; an empty value means the default reward text.
    /// </summary>
    string displayStr = string.Empty;
    #endregion

    #region PublicProperty
    public static UI_GetItemPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GetItemPopUp>();
            }
            return m_instance;
        }
    }
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion

    #region PublicFunction
    public virtual void Show(List<ItemDBEntity> itemList, string displayStr = "")
    {
        this.itemList = itemList;
        UpdateData();
        // Must be set before Show() because OnShow reads it.
        this.displayStr = displayStr;
        Show();
    }

    public virtual void Show(Dictionary<Int32, ItemDBEntity> itemDic, string displayStr = "")
    {
        // Dictionary values are copied into a new list in enumeration order.
        itemList = new List<ItemDBEntity>();
        foreach (ItemDBEntity item in itemDic.Values)
        {
            itemList.Add(item);
        }

        UpdateData();
        this.displayStr = displayStr;
        Show();
    }
    #endregion

    #region Override Method
    protected override void OnShow()
    {
        base.OnShow();

        // An empty string, including the default argument, falls back to the ArenaWin_RewardGain
        // content text.
        if (displayStr == string.Empty)
        {
            txtItemFrom.text = PanelContentExcelManager.GetContentText("ArenaWin_RewardGain");
        }
        else
        {
            txtItemFrom.text = displayStr;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
    }

    #endregion

    #region IBlackGroundOnClick
    public void BlackBackground_OnClick()
    {
        Hide();
    }
    #endregion


    #region PrivateFunction
    private void UpdateData()
    {
        // Clears previous entries, then adds one ItemObject per item with all four display flags
        // on; a null list leaves the grid empty.
        DestroyAllChildGameObject(itemGrid.gameObject);
        if (itemList != null)
        {
            foreach (ItemDBEntity item in itemList)
            {
                ItemObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid.gameObject, this.GetType()).GetComponent<ItemObject>();
                itemObj.setDisplayParameter(true, true, true, true);
                itemObj.setItem(item);
            }
        }
        // Started on CoroutineRunner rather than this panel, which is not yet shown when
        // UpdateData runs from Show.
        CoroutineRunner.Instance.StartCoroutine(LateUpdateScrollRect());

    }

    private IEnumerator LateUpdateScrollRect()
    {
        yield return new WaitForEndOfFrame();
        
        // After waiting for the end of the frame, a vertical position of 1 scrolls the list to the
        // top.
        scrollRect.verticalNormalizedPosition = 1;
    }
    #endregion
}
