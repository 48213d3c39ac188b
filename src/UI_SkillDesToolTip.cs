/*
 * Shows the skill description tooltip while the pointer is held on this object. Pressing loads the
 * SkillDescription content and anchors the shared ToolTip to parent's RectTransform; releasing
 * hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_SkillDesToolTip : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{
    public GameObject parent;

    private static UI_SkillDesToolTip m_instance;
    public static UI_SkillDesToolTip Instance
    {
        get
        {
            return m_instance;
        }
    }

	public void OnPointerUp (PointerEventData eventData)
	{
		ToolTip.Instance.Show(false);
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        GameObject content = ToolTipContent.LoadContent(ToolTipContentName.SkillDescription);

        RectTransform target = parent.GetComponent<RectTransform>();
        ToolTip.Instance.Show(true, target, content);
    }

   // Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
