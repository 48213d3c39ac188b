using UnityEngine;

/// <summary>
/// Animation-event target that shows the stars and gems after the rarity animation.
/// </summary>
public class UI_GahcaRarity : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void triggerEvent(){
        UI_GachaShowHeroPopUp.Instance.showStarsAndGems();
    }
}
