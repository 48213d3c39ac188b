/*
 * Fills one gift-package button from a package record and its item list, and hands clicks back to
 * the caller with the button itself as the argument. setData stores the record, list and callback
 * before any check, so clicks still reach the callback when the record or list is null or no main
 * item exists; the visuals are then left as they were. Once a main item is found, prices come from
 * the record, and the image, two badges and name come from one tuple built for that item. The cash
 * display icon and the player's personal timer are set last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class MilkGiftButton : MonoBehaviour
{
	public Image imgMain;

	public Text txtName;

	public Text txtRealPrice;

	public Text txtFakePrice;

	public Image imgHeroElement;

	public Image imgHeroRarirty;

	public ItemObject itemPrice;

	public MilkGiftPackageRecord record;

	public List<MilkGiftItemRecord> itemList;

	public MilkGiftItemRecord mainItem;

	public MilkGiftTimer timer;

	private Action<MilkGiftButton> onClickCallback;

	public void setData(MilkGiftPackageRecord record, List<MilkGiftItemRecord> itemList, Action<MilkGiftButton> onClickCallback)
	{
		this.record = record;
		this.itemList = itemList;
		this.onClickCallback = onClickCallback;
		if (record == null || itemList == null)
		{
			return;
		}
		// If several items are flagged main, the last one in the list wins.
		foreach (MilkGiftItemRecord item in itemList)
		{
			if (item.isMain)
			{
				mainItem = item;
			}
		}
		if (mainItem == null)
		{
			return;
		}
		txtRealPrice.text = XDataHelper.getRealPrice(record).ToString();
		txtFakePrice.text = XDataHelper.getFakePrice(record).ToString();
		DorvimexTuple<Sprite, Sprite, Sprite, string> milkItemSprite = XDataHelper.getMilkItemSprite(mainItem);
		imgMain.sprite = milkItemSprite.item1;
		if (milkItemSprite.item2 != null)
		{
			imgHeroRarirty.gameObject.SetActive(value: true);
			imgHeroRarirty.sprite = milkItemSprite.item2;
		}
		else
		{
			imgHeroRarirty.gameObject.SetActive(value: false);
		}
		if (milkItemSprite.item3 != null)
		{
			imgHeroElement.gameObject.SetActive(value: true);
			imgHeroElement.sprite = milkItemSprite.item3;
		}
		else
		{
			imgHeroElement.gameObject.SetActive(value: false);
		}
		if (milkItemSprite.item4 != null)
		{
			txtName.text = milkItemSprite.item4;
		}
		else
		{
			txtName.text = string.Empty;
		}
		itemPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, 0, 0f));
		timer.SetData(DataManager.Instance.GetPlayerData.milkGiftPersonalRecord);
	}

	public void onClick()
	{
		if (onClickCallback != null)
		{
			onClickCallback(this);
		}
	}
}
