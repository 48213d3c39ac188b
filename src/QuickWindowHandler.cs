/*
 * Opens the chat pop-up when a press on this element is released at exactly the mouse position
 * where it started, so any pointer movement in between, such as a drag, does not open it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class QuickWindowHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    Vector3 mousePos;

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        mousePos = Input.mousePosition;
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (mousePos == Input.mousePosition)
        {
            UI_ChatSystemPopUp.Instance.Show(true);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
