// The start program's part for the shop's screens: what the engine's editor sets on them.
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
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

		// The chests a summon's result opens (the gachas' and the exchange's, in the chest bundle): their
		// animation's event calls for the open effect, whose animation's events show the cards and end it.
		// Its page count is a text under the count's object; its title and buy-again button take the texts
		// of its textLocalization's keys.
		UI_NewGachaResultPopUpPanel result = component as UI_NewGachaResultPopUpPanel;
		if (result != null)
		{
			child(result.BoxCountText, "Text").gameObject.AddComponent<UnityEngine.UI.Text>();
			result.title.gameObject.AddComponent<LocalizationText>().key = "GachaResult_Title";
			result.buyOneButtonText.gameObject.AddComponent<LocalizationText>().key = "GachaResult_Single";
			foreach (string chest in DataWithIDManager<GachaExcelEntity, string>.Instance.GetList.Select(g => g.displayAnimation).Concat(new[] { "Gacha_Start_effect_03" }))
			{
				Engine.RegisterPrefab("Assets/Media/UI/GachaChest/" + chest + ".prefab", () =>
				{
					GameObject opening = new GameObject(chest);
					opening.AddComponent<RectTransform>();
					opening.AddComponent<UI_GachaStartEffect>();
					animate(opening, new AnimatorState { name = "Open", events = new[] { "eventTriggerShowNext" } });
					return opening;
				});
			}
		}
		if (component is UI_GachaOpenEffect)
		{
			animate(component.gameObject, new AnimatorState { name = "Open", events = new[] { "eventTriggerShowItems", "eventTriggerCloseAnimation" } });
		}

		// The summon's list of what it gives: a tab for each kind of item its code shows (typeTransform's).
		UI_GachaInfoPopUp info = component as UI_GachaInfoPopUp;
		if (info != null && info.tabGroup.tabButtons.Count == 0)
		{
			foreach (ItemType kind in new[] { ItemType.FullHero, ItemType.HeroSoulGem, ItemType.Currency })
			{
				NewTabButton tab = newPart<NewTabButton>(info.tabGroup.transform);
				tab.parameter = kind.ToString();
				info.tabGroup.tabButtons.Add(tab);
			}
		}

		// A summon's card: it waits, spins through its candidates (each turn calling for the next) and lands,
		// showing what it holds, then tells it has ended.
		if (component is GachaCardSItem)
		{
			animate(component.gameObject,
				new AnimatorState { name = "new_gahca_start" },
				new AnimatorState { name = "new_gahca_spin", events = new[] { "NextRandom" } },
				new AnimatorState { name = "new_gahca_end", events = new[] { "ShowCardInfo", "GachaCardEnd" } });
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

	/// <summary>
	/// An animator playing the states (the first from the start), as the editor's controller and clips would.
	/// </summary>
	static void animate(GameObject obj, params AnimatorState[] states)
	{
		Animator animator = obj.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController();
		animator.runtimeAnimatorController.states.AddRange(states);
	}
}
