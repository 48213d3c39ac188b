// The start program's part for the shop's screens: what the engine's editor sets on them.
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.Events;

public static partial class Program
{
	static partial void layoutShop(Component component)
	{
		UI_ShopPanel shop = component as UI_ShopPanel;
		if (shop != null)
		{
			shop.RefreshShopContentName = "Shop_RefreshConfirm";
		}

		// The hall's black market button: shown, with the time it stays open, while the merchant that
		// appeared at random after a stage is open; it opens the black market.
		UI_MainPagePanel main = component as UI_MainPagePanel;
		if (main != null)
		{
			var blackMarket = (UI_SpecialMerchantLevelButton)build(main.transform, typeof(UI_SpecialMerchantLevelButton), new Dictionary<Type, Component>());
			blackMarket.MerchantName = "black";
			blackMarket.levelConstraintType = SubSystemType.MerchantPage;
			blackMarket.onSuccessEvent = new UnityEvent();
			UnityEditor.Events.UnityEventTools.AddPersistentListener(blackMarket.onSuccessEvent, main.BlackShop_OnClick);
		}
	}
}
