/*
 * Forwards pointer press and release on this object to two UnityEvents assigned in the Inspector,
 * so a scene can attach handlers to both without code.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UI_ResourcesTooltipArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public UnityEvent onPointerDown;
	public UnityEvent onPointerUp;

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
		onPointerDown.Invoke();
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
		onPointerUp.Invoke();
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
