/*
 * Base for scroll-list entries that report pointer presses and releases. Pointer down and up call
 * delegates registered through SetAction, with down first in its argument order. Each delegate
 * receives the entry's GameObject and its list index m_Index, and either delegate may be left
 * null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class ToolTipSItem : ScrollViewSingleItem, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public delegate void OnPointerUpAction(GameObject itemObj, int index);
    public delegate void OnPointerDownAction(GameObject itemObj, int index);
    
    public OnPointerUpAction PointerUpAction;
    public OnPointerDownAction PointerDownAction;

    /// <summary>
    /// click時要叫用的function定義
    /// </summary>
    public virtual void SetAction(OnPointerDownAction _pointerDownAction, OnPointerUpAction _pointerUpAction)
    {
        PointerUpAction = _pointerUpAction;
        PointerDownAction = _pointerDownAction;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (PointerUpAction != null)
            PointerUpAction(gameObject, m_Index);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (PointerDownAction != null)
            PointerDownAction(gameObject, m_Index);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }
}
