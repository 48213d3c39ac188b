using UnityEngine;

/// <summary>
/// Animation-event target: when the gacha start animation ends, the results are shown.
/// </summary>
public class UI_GachaStartEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void eventTriggerShowNext(){
        UI_NewGachaResultPopUpPanel.Instance.showAfterAnimation();
    }
}
