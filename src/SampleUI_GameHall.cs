/*
 * The game hall screen owns two sub-panels and remembers which one is current. The first OnShow
 * hides both and shows the main panel through SwitchSubPanel; later calls re-show the remembered
 * sub-panel. SwitchSubPanel("PVE") opens the hint campaign screen without the hint, passing this
 * screen as its return target, and unknown names do nothing.
 */
using UnityEngine;

public class SampleUI_GameHall : UIManager {

	private static SampleUI_GameHall m_instance;
	public static SampleUI_GameHall Instance 						{get{return m_instance;}}

	public SampleUI_GameHallMainPanel GameHallMainPanel_Instance;
	public SampleUI_PVE_Panel PVEPanel_Instance;

	private UIPanelBase m_currentSubPanel = null;

	private bool isFirstTimeShow = true;

	void Awake(){
		m_instance = this;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	#region UIManager function

	override protected void OnShow(){

		// The base call hides every canvas before this screen is activated again.
		base.OnShow ();

		if (this.isFirstTimeShow) {

			ShowDefaultPanel();
			this.isFirstTimeShow = false;

		} else {

			// Only the MAIN case records a sub-panel, so this re-shows the main panel.
			if(m_currentSubPanel != null || m_currentSubPanel != null){

				ShowPanel(m_currentSubPanel);

			}

		}

	}

	override public void Initialize ()
	{
		
		GameHallMainPanel_Instance.Initialize ();
		PVEPanel_Instance.Initialize ();
		
	}
	
	public void HideAllSubPanel(){
		
		// Deactivates the objects directly, without calling either panel's Hide.
		GameHallMainPanel_Instance.gameObject.SetActive (false);
		PVEPanel_Instance.gameObject.SetActive (false);
		
	}
	
	public void ShowDefaultPanel(){
		
		HideAllSubPanel ();
		SwitchSubPanel ("MAIN");
		
	}
	
	override public void SwitchSubPanel(string name)
	{
		
		switch (name)
		{
			
		case "PVE":
			SampleUI_HintCampaign.Instance.Show (base.gameObject.GetComponent<UIManager>(),false);
			break;

		case "MAIN":

			ShowPanel(GameHallMainPanel_Instance);
			m_currentSubPanel = GameHallMainPanel_Instance;
			break;
			
		}
	}

	#endregion

	#region event function

	public void OnPVE_Click(){
		
		SampleUI_PVE_Panel.Instance.Show ();
		
	}

	#endregion
}
