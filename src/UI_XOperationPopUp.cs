/*
 * Operations popup with a list of entries and a detail area. Showing it selects the first entry,
 * or clears the title when the list is empty. setLeftSide marks the entry whose key matches as
 * selected, swaps in a detail sub-panel chosen by operation type, and makes that sub-panel the
 * scroll content. Entry clicks and in-panel navigation both go through setLeftSide. SaveConfig and
 * OnLoadConfig carry the selected operation so the panel can be rebuilt with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class UI_XOperationPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public GridLayoutGroup rightSideGrid;

	public Text leftSideTitle;

	public ScrollRect leftSideRect;

	private XOperationBase xOperation;

	public List<UI_XOperation_SItem> sitemList;

	private HashSet<XOpeartionType> allowXOpType;

	public UI_XOperationSubPanelBase subPanelScript;

	private static UI_XOperationPopUp m_instance;

	public static UI_XOperationPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_XOperationPopUp>();
			}
			return m_instance;
		}
	}

	public UI_XOperationPopUp()
	{
		sitemList = new List<UI_XOperation_SItem>();
		HashSet<XOpeartionType> hashSet = new HashSet<XOpeartionType>();
		hashSet.Add(XOpeartionType.MessageOnly);
		hashSet.Add(XOpeartionType.IncreaseRatio);
		hashSet.Add(XOpeartionType.ItemExchange);
		hashSet.Add(XOpeartionType.PurchaseBonus);
		hashSet.Add(XOpeartionType.ExtraMission);
		hashSet.Add(XOpeartionType.ExtraDailyBonus);
		hashSet.Add(XOpeartionType.CampaignItemDrops);
		hashSet.Add(XOpeartionType.ExtraGacha);
		hashSet.Add(XOpeartionType.Month);
		allowXOpType = hashSet;
	}

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		setRightSide();
		if (sitemList.Count > 0)
		{
			xOperation = sitemList[0].data;
		}
		else
		{
			xOperation = null;
		}
		setLeftSide(xOperation);
		GoogleAnalyticsV4.instance.LogScreen("UI_XOperationPopUp", DataManager.Instance.GetDimensionDic());
	}

	protected override void OnHide()
	{
		base.OnHide();
	}

	public override UIWidgetConfig SaveConfig()
	{
		UIWidgetConfig uIWidgetConfig = base.SaveConfig();
		// OnLoadConfig reads this back from index 0 and casts it to XOperationBase.
		uIWidgetConfig.paramList.Add(xOperation);
		return uIWidgetConfig;
	}

	protected override void OnLoadConfig(UIWidgetConfig config)
	{
		xOperation = (XOperationBase)config.paramList[0];
		setLeftSide(xOperation);
		base.OnLoadConfig(config);
	}

	public void setRightSide()
	{
	}

	/// <summary>
	/// Re-applies the current selection, and does nothing when none is set.
	/// </summary>
	public void setLeftSide()
	{
		if (xOperation != null)
		{
			setLeftSide(xOperation);
		}
	}

	public void setLeftSide(XOperationBase xOperation)
	{
		bool isListed = false;
		// Stored before any check, so even an unlisted operation becomes the one SaveConfig
		// records.
		this.xOperation = xOperation;
		if (xOperation == null)
		{
			leftSideTitle.text = string.Empty;
			return;
		}
		foreach (UI_XOperation_SItem sitem in sitemList)
		{
			if (sitem.data.key == xOperation.key)
			{
				sitem.setSelected(true);
				isListed = true;
			}
			else
			{
				sitem.setSelected(false);
			}
		}
		// An operation with no matching entry leaves the title and current sub-panel unchanged,
		// with every entry deselected.
		if (!isListed)
		{
			return;
		}
		leftSideTitle.text = xOperation.strName;
		if (subPanelScript != null)
		{
			// Only one sub-panel lives under leftSideRect, so the old one is destroyed before its
			// replacement is loaded.
			UnityEngine.Object.Destroy(subPanelScript.gameObject);
			subPanelScript = null;
		}
		Type subPanelType = getSubPanelType(xOperation);
		// The prefab is loaded by the sub-panel type's name, so each type returned by
		// getSubPanelType needs a prefab of that name.
		UI_XOperationSubPanelBase component = UI_PrefabLoader.Load(subPanelType.ToString(), leftSideRect.gameObject, GetType()).GetComponent<UI_XOperationSubPanelBase>();
		subPanelScript = component;
		subPanelScript.setData(xOperation, onClick_Sub_Navigation);
		leftSideRect.content = subPanelScript.GetComponent<RectTransform>();
	}

	/// <summary>
	/// Maps operation type to detail panel. Message-only, increase-ratio and campaign-drop
	/// operations share the message panel, null gets the empty panel, and any unmapped type gets
	/// the error panel.
	/// </summary>
	public Type getSubPanelType(XOperationBase data)
	{
		if (data == null)
		{
			return typeof(UI_XOperationSubPanel_Empty);
		}
		if (data.opeationType == XOpeartionType.MessageOnly || data.opeationType == XOpeartionType.IncreaseRatio || data.opeationType == XOpeartionType.CampaignItemDrops)
		{
			return typeof(UI_XOperationSubPanel_Message);
		}
		if (data.opeationType == XOpeartionType.ItemExchange)
		{
			return typeof(UI_XOperationSubPanel_Exchange);
		}
		if (data.opeationType == XOpeartionType.ExtraDailyBonus)
		{
			return typeof(UI_XOperationSubPanel_Daily);
		}
		if (data.opeationType == XOpeartionType.ExtraMission)
		{
			return typeof(UI_XOperationSubPanel_Mission);
		}
		if (data.opeationType == XOpeartionType.PurchaseBonus)
		{
			return typeof(UI_XOperationSubPanel_Payment);
		}
		if (data.opeationType == XOpeartionType.ExtraGacha)
		{
			return typeof(UI_XOperationSubPanel_Gacha);
		}
		if (data.opeationType == XOpeartionType.Month)
		{
			return typeof(UI_XOperationSubPanel_Month);
		}
		return typeof(UI_XOperationSubPanel_Error);
	}

	public void onClick_SItem(UI_XOperation_SItem sitem)
	{
		setLeftSide(sitem.data);
	}

	/// <summary>
	/// None is ignored. XOperation jumps to the operation whose ID is the parameter, so "12"
	/// selects ID 12; a parameter that fails to parse, or any other exception there, clears the
	/// title. Other actions go to NavigationHelper, and the popup closes without animation only
	/// when it reports success.
	/// </summary>
	public void onClick_Sub_Navigation(UI_XOperationSubPanelBase sub)
	{
		if (sub.data.clickAction == NavigationType.None)
		{
			return;
		}
		if (sub.data.clickAction == NavigationType.XOperation)
		{
			try
			{
				int id = int.Parse(sub.data.clickActionParam);
				setLeftSide(XOperationBaseManager.Instance.GetDataByID(id));
			}
			catch (Exception)
			{
				setLeftSide(null);
			}
		}
		else if (NavigationHelper.navigate(sub.data.clickAction, sub.data.clickActionParam))
		{
			Hide(false);
		}
	}

	public void BlackBackground_OnClick()
	{
		Hide();
	}
}
