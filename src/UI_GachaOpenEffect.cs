using UnityEngine;

/// <summary>
/// Animation-event receivers: the open animation calls these at set frames to drive the result
/// panel.
/// </summary>
public class UI_GachaOpenEffect : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void eventTriggerShowItems()
    {
        UI_NewGachaResultPopUpPanel.Instance.showAfterSecondAnimation();
    }

    public void eventTriggerCloseAnimation()
    {
        UI_NewGachaResultPopUpPanel.Instance.closeAnimations();
    }
}
