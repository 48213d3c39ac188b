/*
 * Auto-advancing announcement carousel. setData rebuilds one page and one indicator toggle per
 * announcement, and the pictures are loaded on the next Update through a flag. Update moves the
 * HorizontalScrollSnap on once no scroll change has been reported for autoNextPageTime seconds,
 * wrapping from the last page back to the first. onChange_ScrollRect resets that timer and lights
 * the toggle of the page worked out from the content grid's position.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UI_AnnoucementWidget : MonoBehaviour
{
	public List<XAnnouncement> dataList;

	public GridLayoutGroup gridContent;

	public GridLayoutGroup gridToggles;

	private List<Annoucement_SItem> sItemList = new List<Annoucement_SItem>();

	private List<AnnoucementToggle_SItem> sToggleList = new List<AnnoucementToggle_SItem>();

	private bool shouldRefreshPic;

	private float notChangeTime;

	public HorizontalScrollSnap scrollSnap;

	public float autoNextPageTime = 5f;

	public void setData(List<XAnnouncement> dataList)
	{
		this.dataList = dataList;
		// Old pages and toggles are destroyed before rebuilding, so calling setData again never
		// duplicates them.
		MultiUIPanelBase.DestroyAllChildGameObject(gridContent.gameObject);
		MultiUIPanelBase.DestroyAllChildGameObject(gridToggles.gameObject);
		sItemList = new List<Annoucement_SItem>();
		sToggleList = new List<AnnoucementToggle_SItem>();
		int index = 0;
		foreach (XAnnouncement data in dataList)
		{
			GameObject pageObject = UI_PrefabLoader.Load(typeof(Annoucement_SItem).ToString(), gridContent.gameObject, GetType());
			Annoucement_SItem page = pageObject.GetComponent<Annoucement_SItem>();
			page.setData(data, onClick_SItem);
			sItemList.Add(page);
			GameObject toggleObject = UI_PrefabLoader.Load(typeof(AnnoucementToggle_SItem).ToString(), gridToggles.gameObject, GetType());
			AnnoucementToggle_SItem toggle = toggleObject.GetComponent<AnnoucementToggle_SItem>();
			toggle.setIndex(index);
			toggle.turnOnOff(isTurnOn: false);
			sToggleList.Add(toggle);
			index++;
		}
		// Picture loading waits for the next Update rather than running inside setData.
		shouldRefreshPic = true;
		setToggleList();
	}

	public void refreshPic()
	{
		shouldRefreshPic = true;
	}

	private void realRefreshPic()
	{
		for (int i = 0; i < sItemList.Count; i++)
		{
			refreshPic(sItemList[i]);
		}
	}

	private void refreshPic(Annoucement_SItem sItem)
	{
		// Pictures whose path starts with "http" load from the web through a coroutine, and any
		// other path loads as a local picture by name.
		if (sItem.data.pic.StartsWith("http"))
		{
			ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, sItem.imgBackground, sItem.data.pic);
		}
		else
		{
			sItem.imgBackground.sprite = ImageLoader.LoadOtherPic(sItem.data.pic);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (shouldRefreshPic)
		{
			shouldRefreshPic = false;
			realRefreshPic();
		}
		// The timer is reset only by onChange_ScrollRect, so the auto-advance keeps firing until
		// the scroll position actually reports a change.
		notChangeTime += Time.deltaTime;
		if (notChangeTime > autoNextPageTime)
		{
			// On the last page the carousel jumps back to page 0 instead of going to a next page.
			if (getCurrentIndex() >= sItemList.Count - 1)
			{
				scrollSnap.goToTargetScreen(0);
			}
			else
			{
				scrollSnap.NextScreen();
			}
		}
	}

	public void onClick_SItem(Annoucement_SItem sitem)
	{
		NavigationHelper.navigate(sitem.data.clickAction, sitem.data.clickActionParam);
	}

	public void onChange_ScrollRect(Vector2 v2)
	{
		notChangeTime = 0f;
		setToggleList();
	}

	private void setToggleList()
	{
		int currentIndex = getCurrentIndex();
		for (int i = 0; i < sToggleList.Count; i++)
		{
			sToggleList[i].turnOnOff(i == currentIndex);
		}
	}

	private int getCurrentIndex()
	{
		// With cell width 400, spacing 20 and content x = -840, the cell centre is -640 and the
		// page edge is -640 + 210 = -430. floor(-430 / 420) = -2, so the index is 2. At x = 0 the
		// edge is 410 and the index is 0.
		float cellCentreX = gridContent.transform.localPosition.x + 0.5f * gridContent.cellSize.x;
		float pageEdgeX = cellCentreX + 0.5f * (gridContent.cellSize.x + gridContent.spacing.x);
		return -1 * Mathf.FloorToInt(pageEdgeX / (gridContent.cellSize.x + gridContent.spacing.x));
	}
}
