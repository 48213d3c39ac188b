/*
 * Keeps a static, name-keyed registry of the UIManager screens found on this object's direct
 * children, so any code can show the start screen or hide every screen. Initialize must run first.
 * It builds the dictionary, fills it, initializes each screen and then shows the one named by
 * m_StartCanvas; the static methods all read the dictionary it creates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Sameple_UICanvasManager : MonoBehaviour {

	
	public string m_StartCanvas ;		//init: StartMenu
	
	private static Sameple_UICanvasManager m_instance;
	public static Sameple_UICanvasManager m_Instance 		{get{return m_instance;}}

	private static Dictionary<string, UIManager> m_canvasDict;
	private bool m_isUIReady = false;
	private static string m_sCanvas;
	
	// Use this for initialization
	void Start () {
		
	}
	void Awake(){
		// The last instance to wake becomes the one returned by m_Instance.
		m_instance = this;
	}
	// Update is called once per frame
	void Update () {


	}
	
	public void Initialize()
	{
		m_canvasDict = new Dictionary<string, UIManager>();
		setCanvas();
		initializeAllCanvas();
		m_sCanvas = m_StartCanvas;
		ShowStartCanvas();
		m_isUIReady = true;
	}
	
	
	
	
	
	
	private void setCanvas()
	{	
		for (int i = 0; i < transform.childCount; ++i)
		{
			UIManager uiManager = transform.GetChild(i).GetComponent<UIManager>();
			if(uiManager != null )
			{
				string key = uiManager.gameObject.name;
				// When two children share a name, only the first is registered.
				if(m_canvasDict.ContainsKey(key))
				{
					continue;
				}
				m_canvasDict.Add(key, uiManager);
			}
		}
	}
	
	private void initializeAllCanvas()
	{	
		foreach (UIManager uiManager in m_canvasDict.Values)
		{
			if(uiManager != null)
			{
				uiManager.Initialize();
			}
		}
	}
	
	public static void ShowStartCanvas()
	{
		if (m_sCanvas != null || m_sCanvas != string.Empty)
		{
			if(m_canvasDict.ContainsKey(m_sCanvas))
			{
				// A start name with no matching child shows nothing.
				m_canvasDict[m_sCanvas].Show();	
			}
		}
	}

	public static void HideAllCanvas()
	{
		foreach(UIManager uiManager in m_canvasDict.Values)
		{
			if(uiManager != null)
			{
				uiManager.Hide();
			}
		}
	}
	
	
}
