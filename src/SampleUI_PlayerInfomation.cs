using UnityEngine;

/// <summary>
/// Holds only a static instance for other screens to activate.
/// </summary>
public class SampleUI_PlayerInfomation : UIManager {
	
	private static SampleUI_PlayerInfomation m_instance;
	public static SampleUI_PlayerInfomation Instance 				{get{return m_instance;}}
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Awake(){
		m_instance = this;
	}
}
