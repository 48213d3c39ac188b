using UnityEngine;

/// <summary>
/// Base screen class: Show runs OnShow and then activates the object; Hide does the reverse.
/// </summary>
public class UIManager : MonoBehaviour {


	protected UIPanelBase m_currentPanel;
	
	
	// Use this for initialization
	void Awake () {
		
	}
	
	//MonoBehaviour
	void Start () {
		
	}

	/// <summary>
	/// Hides the previous panel before showing the new one; passing null throws.
	/// </summary>
	protected virtual void ShowPanel(UIPanelBase panel){
		
		if(m_currentPanel != null){
			m_currentPanel.Hide();
		}
		
		m_currentPanel = panel;
		
		m_currentPanel.Show();
		
	}

	virtual public void SwitchSubPanel(string name)
	{
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	virtual public void Initialize()
	{
		
	}
	
	virtual protected void OnShow()
	{
		
		// Hides every canvas by default, so overriders that call this run it before activating
		// anything of their own.
		Sameple_UICanvasManager.HideAllCanvas ();
		
	}

	
	virtual public void Show()
	{
		
		
		
		OnShow ();
		
		// Activation follows OnShow, so the hide-all step cannot hide this screen.
		ActiveUI (true);
		
		
	}
	
	//active UI object, and active its subUI object as well
	virtual public void ActiveUI(bool isActive)
	{
		
		
		
		gameObject.SetActive (isActive);
		
		
	}
	
	virtual protected void OnHide()
	{
		
	}
	
	virtual public void Hide()
	{

		OnHide ();
		ActiveUI (false);
		
	}

	/// <summary>
	/// Hides this screen's sub-panel of the given kind.
	/// </summary>
	public void hideOnePanel<T>() where T : UIPanelBase
	{
		T panel = GetComponentInChildren<T>(true);
		if (panel != null)
		{
			panel.Hide();
		}
	}
	
	
}
