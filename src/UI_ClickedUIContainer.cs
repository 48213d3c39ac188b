using System.Collections.Generic;

/// <summary>
/// A lazily created global list of page names. It is not thread-safe, and duplicates are kept in
/// the order they were added.
/// </summary>
public class UI_ClickedUIContainer {

    #region Singleton:UI_ClickedUIContainer

    private static UI_ClickedUIContainer m_instance;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static  UI_ClickedUIContainer Instance
	{
		get
		{	
			if (m_instance == null)
			{
				m_instance = new UI_ClickedUIContainer();
			}
			return m_instance;	
		}
	}

    #endregion Singleton:UI_ClickedUIContainer

	#region Public property
    private List<string> m_pageNameList = new List<string>();
	/// <summary>
	/// The live list is returned, so callers can change it directly.
	/// </summary>
	public List<string> pageNameList
	{
		get{ return m_pageNameList;}
	}
	#endregion

	#region Public Function
    public void AddPageName(string name)
	{
		m_pageNameList.Add(name);
	}
	
	public void ClearPanelNameList()
	{
		m_pageNameList.Clear();
	}
	#endregion    
}
