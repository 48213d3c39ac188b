/*
 * Drives a collapsible button panel and a dimming background shared by several screens.
 * ActiveUI(isActive, isGameHall) records whether the game hall is showing. In the game hall the
 * panel reopens in the state it was last left; elsewhere it starts closed. OnPanelButtonClick
 * toggles the panel, storing the new state in isPanelShow_GH in the game hall, and on other
 * screens showing or hiding the background along with it.
 */
using UnityEngine;

public class SampleUI_ExtendPanel : UIManager {
	
	public GameObject PanelButtons;
	public GameObject BlackBackground;
	
	private static SampleUI_ExtendPanel m_instance;
	public static SampleUI_ExtendPanel Instance 					{get{return m_instance;}}
	
	// ED flag
	private bool isPanelShow = false;
	/// <summary>
	/// Kept across visits so the game hall restores the panel as the player left it.
	/// </summary>
	private bool isPanelShow_GH = false;			//isPanelShow_GameHall

	// ED status
	enum Status{GameHall,others};
	Status status;


	#region monobehaviour function

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void Awake(){
		m_instance = this;
	}

	#endregion

	#region public function

	public void ActiveUI(bool isActive,bool isGameHall){

		base.ActiveUI (isActive);

		if (isGameHall) {

			status = Status.GameHall;
			isPanelShow = isPanelShow_GH;
			PanelButtons.SetActive (isPanelShow);
			
		} else {

			status = Status.others;
			ResetExtendPanel ();

		}

		// Every activation starts with the background hidden, even when the game-hall panel
		// reopens open.
		Active_BlackBackground (false);
	}

	public void Active_BlackBackground(bool isActive){

		BlackBackground.SetActive (isActive);

	}

	public void ResetExtendPanel(){

		PanelButtons.SetActive (false);
		isPanelShow = false;

	}

	#endregion

	#region event function
	public void OnPanelButtonClick(){
		
		if (isPanelShow) {
			
			PanelButtons.SetActive(false);
			isPanelShow = false;

			if(status == Status.GameHall ){
				isPanelShow_GH = isPanelShow;
			}else{
				Active_BlackBackground(false);
			}

		} else {
			
			PanelButtons.SetActive(true);
			isPanelShow = true;
			if(status == Status.GameHall ){
				isPanelShow_GH = isPanelShow;
			}else{
				Active_BlackBackground(true);
			}
			
		}
	}

	public void OnHeroListButton_Click(){
		
		SampleUI_HeroList.Instance.Show ();

	}

	public void OnItemListButton_Click(){
		
		SampleUI_ItemList.Instance.Show ();
		
	}

	#endregion
}
