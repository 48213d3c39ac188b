/*
 * UI line joining two grid slots: setData puts the end handles on each slot's middlePosition and
 * stretches the line rectangle between them, and setVisable shows or hides it through the
 * CanvasGroup alpha without deactivating the object.
 */
using UnityEngine;
 
public class ReGemLine : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public RectTransform rectStart;
    public RectTransform rectEnd;
    public RectTransform rectLine;
 
    public void init()
    {
        setVisable(false);
    }
 
    public void setData(ReGemGridSlot slotFrom, ReGemGridSlot slotTo)
    {
        this.transform.localPosition = Vector3.zero;
        // 位置
        Vector3 lineVector = slotFrom.middlePosition - slotTo.middlePosition;
 
        rectStart.transform.position = slotFrom.middlePosition;
        rectEnd.transform.position = slotTo.middlePosition;
        rectLine.transform.position = (slotFrom.middlePosition + slotTo.middlePosition) / 2.0f;
        // 旋轉角度
        rectLine.transform.localRotation = Quaternion.FromToRotation(Vector3.right, lineVector);
        // 長度
        lineVector = lineVector * (1.0f / this.transform.lossyScale.x);
        // Dividing by lossyScale.x turns world distance into local size: slots 200 world units
        // apart under a scale of 0.5 give a width of 400.
        rectLine.sizeDelta = new Vector2(lineVector.magnitude, rectLine.sizeDelta.y);
    }
 
    public void setVisable(bool isVisable)
    {
        canvasGroup.alpha = isVisable ? 1 : 0;
    }
}
