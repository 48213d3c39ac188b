/*
 * Shows an item's picture: Show(pic) runs the base Show, which hides every canvas and reactivates
 * this screen, then sets the sprite. Its buttons return to the item list, or open the hint
 * campaign with the hint on and this screen as the return target.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleUI_ItemDetail : UIManager {

	public Image ItemPicture;
	
	private static SampleUI_ItemDetail m_instance;
	public static SampleUI_ItemDetail Instance 				{get{return m_instance;}}
	


	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Awake(){
		m_instance = this;
	}



	public void Show(Sprite pic){

		Show ();

		ItemPicture.sprite = pic;

	}
	
	public void OnOut_Click(){
		
		SampleUI_ItemList.Instance.Show ();
	}

	public void OnHintCampaign_Click(){
		
		SampleUI_HintCampaign.Instance.Show (base.gameObject.GetComponent<UIManager>(), true);
	}
}
