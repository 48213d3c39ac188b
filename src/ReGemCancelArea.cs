/*
 * UI area that cancels the current gem line when the pointer enters it, but only while its image
 * accepts raycasts and the controller passed to Init lets the player interact.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ReGemCancelArea : MonoBehaviour, IPointerEnterHandler
{
    public Image areaImage;

    private ReGemController controller;

    void Awake()
    {
        // The area ignores pointer events until SetAreaEnable(true) is called.
        SetAreaEnable(false);
    }

    public void Init(ReGemController controller)
    {
        this.controller = controller;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (controller != null && controller.isPlayerInteractble)
        {
            controller.cancelGemLine();
        }
    }

    public void SetAreaEnable(bool isEnable)
    {
        areaImage.raycastTarget = isEnable;
    }
}
