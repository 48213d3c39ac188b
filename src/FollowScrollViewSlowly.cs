/*
 * Moves this RectTransform along one axis as a scaled copy of another object's local position, so
 * a rate below 1 makes it cover less distance than the target. Start records the target's
 * position. Update then follows once the target has left that position.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ScrollType
{
    Horizontal = 0,
    Vertical
}

public class FollowScrollViewSlowly : MonoBehaviour
{
    enum TargetStatus
    {
        Moving = 0,
        Stop
    }

    /// <summary>
    /// 要跟隨的物件
    /// </summary>
    public GameObject m_followTarget;
    /// <summary>
    /// 要跟隨的物件範圍倍率
    /// </summary>
    public float m_slowRate;

    private RectTransform rectTransfrom;
    private TargetStatus targetStatus = TargetStatus.Stop;
    /// <summary>
    /// Set only in Start, so Update compares against the target's starting position.
    /// </summary>
    private Vector3 targetPreviousPos = Vector3.zero;

    public ScrollType scrollType;

    // Start is called before the first frame update
    void Start()
    {
        if (m_followTarget == null)
        {
            return;
        }

        rectTransfrom = this.gameObject.GetComponent<RectTransform>();
        // rectTransfrom is assigned only here, and only when a target exists at Start.
        targetPreviousPos = m_followTarget.GetComponent<RectTransform>().localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_followTarget == null)
        {
            return;
        }
        Vector3 targetCurrentPos = m_followTarget.GetComponent<RectTransform>().localPosition;
        // Uses the status from the previous frame, so following starts one frame after the target
        // first differs from its start. Example: horizontal mode, target x -400 and rate 0.5 give
        // x -200, with y and z kept.
        if (m_followTarget != null && targetStatus == TargetStatus.Moving)
        {
            if (scrollType == ScrollType.Horizontal)
            {
                rectTransfrom.localPosition = new Vector3(targetCurrentPos.x * m_slowRate, rectTransfrom.localPosition.y, rectTransfrom.localPosition.z);
            }
            else if (scrollType == ScrollType.Vertical)
            {
                rectTransfrom.localPosition = new Vector3(rectTransfrom.localPosition.x, targetCurrentPos.y * m_slowRate, rectTransfrom.localPosition.z);
            }
        }

        // Because the reference point never changes, the status stays Moving while the target is
        // away from its start. It returns to Stop only when the target is back exactly there.
        if (targetCurrentPos == targetPreviousPos)
        {
            targetStatus = TargetStatus.Stop;
        }
        else
        {
            targetStatus = TargetStatus.Moving;
        }
    }

}
