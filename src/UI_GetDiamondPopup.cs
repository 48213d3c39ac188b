/*
 * Lists received items in a scrolling grid over a dark background, and on hide runs an optional
 * callback with an object supplied by the caller. Both Show overloads rebuild the grid before the
 * panel is shown and store the callback afterwards. OnHide invokes the callback once and then
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_GetDiamondPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    #region PublicVeriable
    private static UI_GetDiamondPopup m_instance;
    public GridLayoutGroup itemGrid;
    public ScrollRect scrollRect;
    public GameObject blackBackGround;
    #endregion

    #region PrivateVariable
    List<ItemDBEntity> itemList;
    /// <summary>
    /// Called from OnHide with returnObj, then cleared so a later hide does not repeat it.
    /// </summary>
    Action<object> onHideCallback;
    object returnObj;
    #endregion

    #region PublicProperty
    public static UI_GetDiamondPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GetDiamondPopup>();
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
    public virtual void Show(List<ItemDBEntity> itemList, Action<object> onHideCallback = null, object returnObj = null)
    {
        this.itemList = itemList;
        UpdateData();
        Show();
        this.onHideCallback = onHideCallback;
        this.returnObj = returnObj;
        // Only the list overload hides the payment popup's rank-up animation, and only when that
        // popup's instance exists.
        if (UI_PaymentPopUp.Instance != null)
        {
            UI_PaymentPopUp.Instance.rankUpAnimation.gameObject.SetActive(false);
        }
    }

    public virtual void Show(Dictionary<Int32, ItemDBEntity> itemDic, Action<object> onHideCallback = null, object returnObj = null)
    {
        itemList = new List<ItemDBEntity>();
        // Dictionary values are copied in the dictionary's enumeration order, and the keys are
        // ignored.
        foreach (ItemDBEntity item in itemDic.Values)
        {
            itemList.Add(item);
        }

        UpdateData();
        Show();
        this.onHideCallback = onHideCallback;
        this.returnObj = returnObj;
    }
    #endregion

    #region Override Method
    protected override void OnShow()
    {
        base.OnShow();
        blackBackGround.SetActive(true);
    }

    protected override void OnHide()
    {
        base.OnHide();
        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
        if (onHideCallback != null)
        {
            onHideCallback(returnObj);
        }
        onHideCallback = null;
    }

    public void AfterHide()
    {
        // The background is turned off only here, not in OnHide.
        blackBackGround.SetActive(false);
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
        // Old entries are destroyed before one ItemObject is loaded per item; a null list leaves
        // the grid empty.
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
        // Runs through CoroutineRunner, so it does not depend on this panel being active while the
        // grid is rebuilt before Show.
        CoroutineRunner.Instance.StartCoroutine(LateUpdateScrollRect());

    }

    private IEnumerator LateUpdateScrollRect()
    {
        yield return new WaitForEndOfFrame();

        // At the end of the frame, a vertical position of 1 scrolls the list to the top.
        scrollRect.verticalNormalizedPosition = 1;
    }
    #endregion
}
