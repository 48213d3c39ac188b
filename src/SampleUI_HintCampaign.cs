/*
 * Shows one stage at a time from SelectView's children, with arrow buttons stepping between them
 * and an optional hint marker. Initialize must run before any showing, since it caches the stage
 * objects. Show(comeFromUI, isHintShow) runs OnShow(bool), which calls OnShow() to hide every
 * canvas, open the second-to-last stage and clear the return target, then sets up the hint. Show
 * stores the return target afterwards so the clearing does not erase it, and OnOut_Click goes back
 * to that target, or to the game hall if there is none.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SampleUI_HintCampaign : UIManager {
	
	
	public GameObject SelectView;
	
	
	private static SampleUI_HintCampaign m_instance;
	public static SampleUI_HintCampaign Instance 				{get{return m_instance;}}
	
	public GameObject Hint;
	
	//ED
	private UIManager m_comeFromUI;
	
	
	private GameObject[] m_stageList;
	private int m_stageIndex;
	public List<Vector2> LevelList = new List<Vector2> ();
	private bool m_isHintShow = false;
	
	
	
	
	// Use this for initialization
	void Start () {
		
	}
	void Awake(){
		m_instance = this;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	override public void Initialize()
	{
		
		int childCount = SelectView.transform.childCount;
		m_stageList = new GameObject[childCount];
		
		for (int i = 0; i < childCount; ++i)
		{
			m_stageList[i] = SelectView.transform.GetChild(i).gameObject;
		}
		
	}
	
	private void showStage(int index){
		
		for (int i = 0; i < m_stageList.Length ; i++) {
			
			if( i == index ){
				
				m_stageList[i].SetActive(true);
				
			}else{
				
				m_stageList[i].SetActive(false);
				
			}
		}
		
	}
	
	override protected void OnShow()
	{
		
		Sameple_UICanvasManager.HideAllCanvas ();
		// With four stages this opens index 2.
		m_stageIndex = m_stageList.Length - 2;
		
		showStage (m_stageIndex);
		
		m_comeFromUI = null;
		
	}

	protected void OnShow(bool isHintShow)
	{
		
		m_isHintShow = isHintShow;


		OnShow ();
		
		if(isHintShow){
			// This is the one-argument UIManager ActiveUI, which only sets the extend panel's
			// GameObject active state.
			SampleUI_ExtendPanel.Instance.ActiveUI (false);
			Hint.SetActive (true);
			// Places the hint at the first LevelList position; with an empty list the hint stays
			// where it is.
			MoveHint (0);
		}else{
			SampleUI_ExtendPanel.Instance.ActiveUI (true);
			Hint.SetActive (false);
		}
		
		
	}

	private void MoveHint(int index){
		
		if( LevelList.Count > 0){
			
			RectTransform rectTransform = Hint.GetComponent<RectTransform>();
			
			rectTransform.localPosition = new Vector3 ((float)LevelList[index].x, (float)LevelList[index].y, 0);
			
		}
	}

	public void OnToRight_Click(){
		
		m_stageIndex++;
		
		if(m_stageIndex >= m_stageList.Length){
			
			m_stageIndex = m_stageList.Length-1;
			
		}
		
		
		showStage (m_stageIndex);

		// The hint is visible only on stage index 1, and only when this screen was opened with the
		// hint.
		if (m_stageIndex == 1) {
			
			if(m_isHintShow){
				Hint.SetActive (true);
			}

		} else {

			if(m_isHintShow){
				Hint.SetActive (false);
			}
		}
		
	}
	
	public void OnToLeft_Click(){
		
		
		m_stageIndex--;
		if(m_stageIndex < 0){
			
			m_stageIndex = 0;
			
		}
		
		showStage (m_stageIndex);

		if (m_stageIndex == 1) {
			
			if(m_isHintShow){
				Hint.SetActive (true);
			}

		} else {

			if(m_isHintShow){
				Hint.SetActive (false);
			}
		}
		
	}
	
	public void Show(UIManager comeFromUI, bool isHintShow){
		
		OnShow (isHintShow);
		
		ActiveUI (true);
		
		m_comeFromUI = comeFromUI;
		
	}
	
	public void OnOut_Click(){
		
		if (m_comeFromUI != null || m_comeFromUI != null) {
			
			m_comeFromUI.Show ();
			
		} else {
			
			SampleUI_GameHall.Instance.Show ();
			
		}
		
		m_comeFromUI = null;
		
	}
}
