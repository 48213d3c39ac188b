/*
 * When shown, hides every canvas, then reactivates its owning manager, the extend panel in
 * game-hall mode and the player information screen. Hiding must come first or it would undo these
 * activations.
 */
using UnityEngine;

public class SampleUI_GameHallMainPanel : UIPanelBase {

	private static SampleUI_GameHallMainPanel m_instance;
	public static SampleUI_GameHallMainPanel Instance 				{get{return m_instance;}}
	
	
	// Use this for initialization
	void Start () {
		
	}

	protected override void OnShow ()
	{

		Sameple_UICanvasManager.HideAllCanvas ();
		UIManagerInstance.ActiveUI (true);
		SampleUI_ExtendPanel.Instance.ActiveUI (true,true);
		SampleUI_PlayerInfomation.Instance.ActiveUI (true);

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void Awake(){
		m_instance = this;
	}
}
