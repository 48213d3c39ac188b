/*
 * Lists items and opens the item detail with the clicked picture, or returns to the game hall. On
 * show, the base call hides every canvas, then the extend panel activates in non-hall mode, which
 * starts its button panel closed.
 */
using UnityEngine;

public class SampleUI_ItemList : UIManager {
	
	private static SampleUI_ItemList m_instance;
	public static SampleUI_ItemList Instance 				{get{return m_instance;}}
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Awake(){
		m_instance = this;
	}
	
	
	
	override protected void OnShow(){
		
		base.OnShow ();
		
		SampleUI_ExtendPanel.Instance.ActiveUI (true, false);
		
	}

	public void OnOut_Click(){
		
		SampleUI_GameHall.Instance.Show ();
		
	}

	public void OnItemList_Click(Sprite pic){

		SampleUI_ItemDetail.Instance.Show (pic);

	}
}
