using UnityEngine;

public class SampleUI_GameController : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
		// Relies on the canvas manager's Awake having run, which sets its instance.
		Sameple_UICanvasManager.m_Instance.Initialize ();

	}
	
	// Update is called once per frame
	void Update () {

	}
}
