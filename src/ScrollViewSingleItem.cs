/*
 * Base class for scroll view rows. InitializeSItem stores the row index and a click delegate, and
 * a pointer click on the row calls that delegate with the index and the row's GameObject. The
 * RectTransform is looked up on first use and cached. Subclasses can override OnPointerClick to
 * change this dispatch, as ShopPanel_SItem does.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// scroll view 裡頭的子項目要赦用這個個別類別
/// </summary>
public abstract class ScrollViewSingleItem : MonoBehaviour, IPointerClickHandler {
    /// <summary>
    /// Cleared in OnDestroy, so a destroyed row drops its reference to the owner's handler.
    /// </summary>
    public OnClick m_onClick;

    /// <summary>
    /// Row position given by InitializeSItem and passed back on click, so the owner can tell rows
    /// apart.
    /// </summary>
    public int m_Index;

    private RectTransform m_rectTransform;

    public RectTransform GetRectTransform
    {
        get
        {
            if (m_rectTransform == null)
            {
                m_rectTransform = this.gameObject.GetComponent<RectTransform>();
            }
            return m_rectTransform;
        }
        set
        {
            if (m_rectTransform == null)
            {
                m_rectTransform = this.gameObject.GetComponent<RectTransform>();
            }
            m_rectTransform = value;
        }
    }

    public delegate void OnClick(int index, GameObject item);

    public virtual void InitializeSItem(int sItemIndex, OnClick sItemOnClick) {
        m_Index = sItemIndex;
        m_onClick = sItemOnClick;
    }

    void OnDestroy() {
        m_onClick = null;
    }

    public virtual void OnPointerClick(PointerEventData eventData) {
        if (m_onClick != null) {
            m_onClick(m_Index, this.gameObject);
        }
    }
}
