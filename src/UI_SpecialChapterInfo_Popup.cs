/*
 * Popup describing a campaign chapter: its name, description and sub name, plus a grid of every
 * distinct item that the chapter's stages display as drops. Pressing an item opens a tooltip
 * beside it, releasing it closes all tooltips, and clicking the dark background hides the popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_SpecialChapterInfo_Popup : MultiUIPopUpPanel,IBlackGroundOnClick
{
	public UnityEngine.UI.Text txtTitle;
	public UnityEngine.UI.Text txtDesc;
	public UnityEngine.UI.Text txtDesc2;
	public UnityEngine.UI.GridLayoutGroup grid;

	public Dorvimex.Game.Entity.CampaignChapterExcelEntity chapter;

	private static UI_SpecialChapterInfo_Popup m_instance;
	public static UI_SpecialChapterInfo_Popup Instance
	{
		get
		{
			if (m_instance == null) m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SpecialChapterInfo_Popup>();
			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;

	}
	void OnDestroy()
	{
		m_instance = null;
	}

	public void Show(Dorvimex.Game.Entity.CampaignChapterExcelEntity chapter)
	{
		base.Show(true);
		this.chapter = chapter;
		txtTitle.text = this.chapter.getName;
		txtDesc.text = this.chapter.getDescription;
		txtDesc2.text = this.chapter.getSubName;

		var sourceStages  = Dorvimex.Game.Entity.CampaignStageExcelManager.Instance.getStagesInOneChapter(chapter.ID);
		// Drops are merged by item id across all stages, and the first stage that lists an id
		// supplies its entity.
		var tempDict = new System.Collections.Generic.Dictionary<int,Dorvimex.Game.Entity.ItemDBEntity>();
		foreach (var aSource in sourceStages.Values)
		{
			foreach (var drops in aSource.displayDropItemsEntity)
			{
				if(!tempDict.ContainsKey(drops.itemId)){
					tempDict.Add(drops.itemId,drops);
				}
			}
		}

		// The grid is emptied before refilling so that repeated Show calls do not stack items.
		MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);
		foreach (var itemEntity in tempDict.Values)
		{
		 	// Entries without item data get no slot.
		 	if(itemEntity != null && itemEntity.excelData != null){
				var itemObje = UI_PrefabLoader.Load(PrefabName.ItemObject, grid.gameObject, GetType()).GetComponent<ItemObject>();
				itemObje.setItem(itemEntity);
				itemObje.setDisplayParameter(showQuantity: true);
				// Only press and release handlers are set, with no click handler.
				itemObje.setCallback(null, onItemDown, onItemUp);
			}

		}

	}
	private void onItemDown(ItemObject itemObj)
	{
			var fromItem = itemObj.GetComponent<UnityEngine.RectTransform>();
			var tooltip = NewToolTip.instance.getContent<NewToolTipContent_Item>();
			tooltip.item = itemObj.item;
			// Tooltip placement preference, in this order.
			var sidePriority = new System.Collections.Generic.List<ToolTipSide>();
			sidePriority.Add(ToolTipSide.Top);
			sidePriority.Add(ToolTipSide.Right);
			sidePriority.Add(ToolTipSide.Left);
			sidePriority.Add(ToolTipSide.CenterOfRect);
			sidePriority.Add(ToolTipSide.CenterOfScreen);
			NewToolTip.instance.Show(fromItem, tooltip, sidePriority);
	}

	private void onItemUp(ItemObject obj)
	{
		NewToolTip.instance.closeAll();
	}

	public void BlackBackground_OnClick()
	{
		Hide(true);
	}
}
