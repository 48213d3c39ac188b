using System;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// Small helpers the screens share.
/// </summary>
public static class UI_Utility
{
	/// <summary>
	/// The mark in a panel text where a resource's words go, so that the text's {0} slots stay
	/// free for string.Format.
	/// </summary>
	public const string RESOURCE_CONTENT_MARK = "{resource}";

	public static void ChangeImageMaterial(Image image, MaterialName materialName)
	{
		if (image == null)
		{
			return;
		}
		image.material = ImageLoader.LoadMaterial(materialName);
	}

	public static string ReplaceStringWithResourceContent(string content, string resourceContent)
	{
		return content.Replace(RESOURCE_CONTENT_MARK, resourceContent);
	}

	/// <summary>
	/// The shop screen of a merchant; an unknown merchant opens the normal shop.
	/// </summary>
	public static PanelName ShopIdToPanelName(string merchantId)
	{
		GameDefinitions definitions = GameDefinitions.Instance;
		if (merchantId == definitions.ARENA_MERCHANT_ID)
		{
			return PanelName.PVPShop;
		}
		if (merchantId == definitions.RAID_MERCHANT_ID)
		{
			return PanelName.FarQuestShop;
		}
		if (merchantId == definitions.BLACK_MERCHANT_ID)
		{
			return PanelName.BlackShop;
		}
		if (merchantId == definitions.RECYCLE_MERCHANT_ID)
		{
			return PanelName.RecycleShop;
		}
		return PanelName.NormalShop;
	}

	/// <summary>
	/// The time of the merchant's next automatic refresh, e.g. "21:00"; empty when it has none.
	/// </summary>
	public static string GetShopNextRefreshTime(MerchantExcelEntity merchant)
	{
		DorvimexTuple<DateTime, string> nextEvent;
		if (merchant.autoRefreshTime == null
			|| merchant.autoRefreshTime.getFirstEvent(DataManager.Instance.GetPlayerData.synchronizedNowTime, DateTime.MaxValue, out nextEvent) == false)
		{
			return string.Empty;
		}
		return nextEvent.item1.ToString("HH:mm");
	}
}
