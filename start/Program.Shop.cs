// The start program's part for the shop's screens: what the engine's editor sets on them.
using UnityEngine;

public static partial class Program
{
	static partial void layoutShop(Component component)
	{
		UI_ShopPanel shop = component as UI_ShopPanel;
		if (shop != null)
		{
			shop.RefreshShopContentName = "Shop_RefreshConfirm";
		}
	}
}
