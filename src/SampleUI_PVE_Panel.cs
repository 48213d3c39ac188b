/*
 * Shows one stage at a time from the children of Select, opening on the last stage and stepping
 * with clamped arrow buttons. Initialize must run before the panel is shown, because it caches the
 * stages. OnShow hides every canvas before reactivating the owning manager and the extend panel in
 * non-hall mode.
 */
using UnityEngine;

public class SampleUI_PVE_Panel : UIPanelBase {

	public GameObject Select;

	private static SampleUI_PVE_Panel m_instance;
	public static SampleUI_PVE_Panel Instance 						{get{return m_instance;}}

	private GameObject[] stageList;
	private int stageIndex;
	
	// Use this for initialization
	void Start () {
		
	}
	void Awake(){
		m_instance = this;
		
	}

	public override void Initialize()
	{
		int childCount = Select.transform.childCount;
		stageList = new GameObject[childCount];
		
		for (int i = 0; i < childCount; ++i)
		{
			stageList[i] = Select.transform.GetChild(i).gameObject;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}



	private void showStage(int index){
		
		for (int i = 0; i < stageList.Length ; i++) {
			
			if( i == index ){
				
				stageList[i].SetActive(true);
				
			}else{
				
				stageList[i].SetActive(false);
				
			}
		}
		
	}
	
	protected override void OnShow(){
		
		Sameple_UICanvasManager.HideAllCanvas ();
		UIManagerInstance.ActiveUI (true);
		
		SampleUI_ExtendPanel.Instance.ActiveUI (true,false);
		stageIndex = stageList.Length - 1;
		showStage (stageIndex);
		
		
	}

	public void OnToRight_Click(){
		
		stageIndex++;

		// Clamped to the last stage: with three stages the panel opens at 2, right stays at 2, and
		// left steps to 1, then 0, then stays at 0.
		if(stageIndex >= stageList.Length){

			stageIndex = stageList.Length-1;

		}


		showStage (stageIndex);

	}
	
	public void OnToLeft_Click(){
		
		
		stageIndex--;
		if(stageIndex < 0){
			
			stageIndex = 0;
			
		}
		
		showStage (stageIndex);
		
	}

	public void OnOut_Click(){
		
		SampleUI_GameHall.Instance.Show ();
		
	}
}
