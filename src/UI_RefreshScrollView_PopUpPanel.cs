using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tabbed pop-up whose Grid lists one item object per entry of its data; RenewData empties the Grid
/// and fills it again from getItemDataList, and a tab click goes to TabButton_OnClick with the
/// tab's name.
/// </summary>
public abstract class UI_RefreshScrollView_PopUpPanel<T> : MultiUIPopUpPanel
{
	public GameObject Grid;
	public GameObject MainScrollView;
	public TabSwitcher TabSwitcherInstance;

	/// <summary>
	/// The listed data by its position in the list.
	/// </summary>
	protected Dictionary<int, T> m_itemIndexToItemDataDict = new Dictionary<int, T>();

	protected abstract List<T> getItemDataList();

	protected abstract void setScrollViewItemData();

	public abstract void Item_OnClick(int index, GameObject item);

	public abstract void TabButton_OnClick(string typeName);

	public override void Initialize()
	{
		base.Initialize();
		if (TabSwitcherInstance != null)
		{
			foreach (TabButton tabButton in TabSwitcherInstance.ButtonList)
			{
				tabButton.OnClickAction = TabButton_OnClick;
			}
		}
	}

	public override void RenewData()
	{
		base.RenewData();
		DestroyAllChildGameObject(Grid);
		m_itemIndexToItemDataDict = new Dictionary<int, T>();
		List<T> dataList = getItemDataList();
		for (int i = 0; i < dataList.Count; i++)
		{
			m_itemIndexToItemDataDict.Add(i, dataList[i]);
		}
		setScrollViewItemData();
	}

	public void ActiveTabButton(int index)
	{
		if (TabSwitcherInstance != null)
		{
			TabSwitcherInstance.ActiveButton(index);
		}
	}
}
