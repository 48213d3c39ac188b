// The start program's part for the heroes' screens: what the engine's editor sets on them (the hero
// detail's tabs, gear and sigil slots, the hero object's display types, the rank up pop-up's texts,
// the item, scrap and sigil lists' tabs, the slot machine's reel grids, the text keys the detail
// panel and its skill tab name).
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using UnityEngine;

public static partial class Program
{
	static partial void layoutHeroes(Component component)
	{
		UI_HeroDetailPanel detail = component as UI_HeroDetailPanel;
		if (detail != null)
		{
			detail.HeroStarUpContentName = "HeroDetail_StarUpConfirm";
			detail.HeroRankUpContentName = "HeroDetail_RankUpConfirm";
			if (detail.skillTabButton == detail.startingTabButton)
			{
				detail.skillTabButton = newPart<UI_TabLevelButton>(detail.transform);
			}
			var tabList = new[]
			{
				tab(detail, UI_HeroDetailPanel.HeroDetailTabTag.DetailAttribute, detail.startingTabButton, detail.attrSubPanel),
				tab(detail, UI_HeroDetailPanel.HeroDetailTabTag.SkillUp, detail.skillTabButton, detail.skillSubPanel),
				tab(detail, UI_HeroDetailPanel.HeroDetailTabTag.SigilAttribute, newPart<UI_TabLevelButton>(detail.transform), detail.sigilSubPanel),
				tab(detail, UI_HeroDetailPanel.HeroDetailTabTag.GerFrom, newPart<UI_TabLevelButton>(detail.transform), detail.getFromPanel),
			};
			detail.tabDatas = tabList.ToList();
		}

		UI_HeroDetailSubPanel_SkillUp skills = component as UI_HeroDetailSubPanel_SkillUp;
		if (skills != null)
		{
			skills.SkillPointIsFullContentName = "HeroSkill_PointIsFull";
			skills.BuySkillPointContentName = "HeroSkill_BuyPoint";
			skills.RequireVIPLevelContentName = "HeroSkill_RequireVIPLevel";
		}

		// The item, scrap and sigil lists' tabs, by the names their TabButton_OnClick takes.
		UI_ItemListSubPanel items = component as UI_ItemListSubPanel;
		if (items != null)
		{
			tabs(items.TabSwitcherInstance, "All", "Equipment", "HeroSoulGem", "Consumable");
		}
		UI_ScrapCombinePanel scraps = component as UI_ScrapCombinePanel;
		if (scraps != null)
		{
			tabs(scraps.TabSwitcherInstance, Enum.GetNames(typeof(ScrapCombineSortCategory)));
		}
		UI_SigilListSubPanel sigils = component as UI_SigilListSubPanel;
		if (sigils != null)
		{
			tabs(sigils.TabSwitcherInstance, Enum.GetNames(typeof(SigilListTabType)).Where(name => name != SigilListTabType.None.ToString()).ToArray());
		}

		// One sigil slot per position of the position table.
		SigilHandler sigilSlots = component as SigilHandler;
		if (sigilSlots != null && sigilSlots.sigilList.Count == 0)
		{
			foreach (SigilPositionExcelEntity position in SigilPositionExcelManager.Instance.GetList)
			{
				SingleSigil single = newPart<SingleSigil>(sigilSlots.transform);
				single.sigilPos = position.id;
				sigilSlots.sigilList.Add(single);
			}
		}

		// The slot machine's reels: a grid whose cell height the reel scrolls by.
		SlotObject slot = component as SlotObject;
		if (slot != null && slot.SlotContainer.GetComponent<UnityEngine.UI.GridLayoutGroup>() == null)
		{
			slot.SlotContainer.AddComponent<UnityEngine.UI.GridLayoutGroup>().cellSize = new Vector2(100, 100);
		}

		// The hero object prefab's parts that the screens show (a screen adds the selection mark).
		RealHeroObject heroObject = component as RealHeroObject;
		if (heroObject != null && heroObject.displayTypes.Count == 0)
		{
			heroObject.displayTypes.AddRange(new[] { RealHeroObjectDisplayType.HeroPic, RealHeroObjectDisplayType.HeroFrame, RealHeroObjectDisplayType.Level, RealHeroObjectDisplayType.Star, RealHeroObjectDisplayType.ElementType, RealHeroObjectDisplayType.AwakenSign });
		}

		// The rank up pop-up's rows of texts (the editor fills their serialized classes).
		UI_HeroRankUpPopUp rankUp = component as UI_HeroRankUpPopUp;
		if (rankUp != null)
		{
			rankUp.lifeAttrText = attributeTexts(rankUp.transform);
			rankUp.battlePointAttrText = attributeTexts(rankUp.transform);
		}

		// One slot per gear of a rank, as the rank table lists them.
		EquipmentHandler equipment = component as EquipmentHandler;
		if (equipment != null && equipment.equipList.Count == 0)
		{
			int slots = HeroRankExcelManager.Instance.GetList.Max(rank => rank.equipList.Count);
			for (int i = 0; i < slots; i++)
			{
				equipment.equipList.Add(newPart<SingleEquipment>(equipment.transform));
			}
		}
	}

	static void tabs(TabSwitcher switcher, params string[] names)
	{
		if (switcher.ButtonList.Count > 0)
		{
			return;
		}
		foreach (string name in names)
		{
			TabButton button = newPart<TabButton>(switcher.transform);
			button.Parameter = name;
			button.Tab_Switcher = switcher;
			switcher.ButtonList.Add(button);
		}
	}

	static UI_HeroDetailPanel.HeroDetailTabData tab(UI_HeroDetailPanel detail, UI_HeroDetailPanel.HeroDetailTabTag tag, UI_TabLevelButton button, MultiUIPanelBase panel)
	{
		if (button.onSuccessEvent == null)
		{
			button.onSuccessEvent = new UnityEngine.Events.UnityEvent();
		}
		button.onSuccessEvent.AddListener(() => detail.ShowSubPanel_OnClick(button));
		return new UI_HeroDetailPanel.HeroDetailTabData { tag = tag, button = button, panel = panel };
	}

	static UI_HeroRankUpPopUp.RankUpAttributeText attributeTexts(Transform parent)
	{
		return new UI_HeroRankUpPopUp.RankUpAttributeText { name = newPart<UnityEngine.UI.Text>(parent), attrFrom = newPart<UnityEngine.UI.Text>(parent), attrTo = newPart<UnityEngine.UI.Text>(parent), attrAdd = newPart<UnityEngine.UI.Text>(parent) };
	}

	/// <summary>A part of its own under the parent, its fields filled as the scene's are.</summary>
	static T newPart<T>(Transform parent) where T : Component
	{
		return (T)build(parent, typeof(T), new Dictionary<Type, Component>());
	}
}
