using System;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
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

	public static void ChangeImageMaterial(this Image image, MaterialName materialName)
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
	/// Whether the hero's slot could be filled now, combining its item when needed: the operation
	/// is run on a copy of the player's data (onCopy), so nothing changes.
	/// </summary>
	public static GameOPResultCode checkCombineAndEquip(HeroDBEntity hero, int equipPos, bool onCopy)
	{
		PlayerData playerData = DataManager.Instance.GetPlayerData;
		if (onCopy)
		{
			playerData = ProtoBuf.Serializer.DeepClone(playerData);
		}
		return new HeroCombineAndEquipGOP(hero.heroId, equipPos).execute(playerData);
	}

	/// <summary>
	/// How a hero's equipment slot shows: in colour when filled (IsIconNonGrey); otherwise grey,
	/// with a mark (IsIconGrey) when its item is owned or can be combined, AbleToEquip telling
	/// whether the hero's level allows it.
	/// </summary>
	public static void checkEquipIconStatus(HeroDBEntity hero, int equipPos, out bool IsIconNonGrey, out bool AbleToEquip, out bool IsIconGrey)
	{
		ItemDBEntity slotItem = hero.equipItemDict[equipPos];
		IsIconNonGrey = slotItem.enchantValue >= 0;
		AbleToEquip = false;
		IsIconGrey = false;
		if (IsIconNonGrey)
		{
			return;
		}
		GameOPResultCode result = checkCombineAndEquip(hero, equipPos, true);
		AbleToEquip = result.IsGeneralSuccsess();
		if (AbleToEquip)
		{
			IsIconGrey = true;
		}
		else if (result == GameOPResultCode.HeroLevelIsNotEnough)
		{
			PlayerData copy = ProtoBuf.Serializer.DeepClone(DataManager.Instance.GetPlayerData);
			IsIconGrey = copy.getItemQuantity(slotItem.itemId) > 0 || new CombineItemGOP(slotItem.itemId, 1).execute(copy).IsGeneralSuccsess();
		}
	}

	/// <summary>
	/// A hero at its table's starting star, for showing a hero the player may not own.
	/// </summary>
	public static HeroDBEntity CreateFakeHeroFromExcel(HeroExcelEntity heroExcel)
	{
		PlayerData playerData = DataManager.Instance.GetPlayerData;
		HeroDBEntity hero = DataFactoryBase.Instance.createHero(playerData, playerData.playerDBEntity);
		hero.heroId = heroExcel.id;
		hero.star = heroExcel.startingStar;
		return hero;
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
