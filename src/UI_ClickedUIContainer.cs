using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;

/// <summary>
/// A lazily created global list of page names. It is not thread-safe, and duplicates are kept in
/// the order they were added.
/// </summary>
public class ClickedUIContainer {

    #region Singleton:ClickedUIContainer

    private static ClickedUIContainer m_instance;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static  ClickedUIContainer Instance
	{
		get
		{	
			if (m_instance == null)
			{
				m_instance = new ClickedUIContainer();
			}
			return m_instance;	
		}
	}

    #endregion Singleton:ClickedUIContainer

	#region Public property
    private List<DorvimexTuple<string, DateTime>> m_pageNameList = new List<DorvimexTuple<string, DateTime>>();
	/// <summary>
	/// A copy is returned, so clearing the list afterwards leaves the caller's copy whole.
	/// </summary>
	public List<DorvimexTuple<string, DateTime>> GetPageTupleList()
	{
		return new List<DorvimexTuple<string, DateTime>>(m_pageNameList);
	}
	#endregion

	#region Public Function
    public void AddPageName(DorvimexTuple<string, DateTime> name)
	{
		m_pageNameList.Add(name);
	}
	
	public void ClearPageTupleList()
	{
		m_pageNameList.Clear();
	}
	#endregion    
}
