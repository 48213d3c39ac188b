/*
 * Drives the hall's hero, enchant, item, decoration, sigil, awakening and scrap screens through
 * their own click handlers in a live Hall, then checks that the client's and the server's copies
 * of the player agree. Each test builds its own Hall inside a using block, so the in-process game
 * server and the client are torn down even when an assertion fails. Helpers open a screen, click
 * and run frames: a few frames let a panel or popup build, and about forty leave time for a
 * request to reach the server and its answer to come back. The Engine collection keeps these tests
 * from running alongside others that share the one static engine world.
 */
using System.Linq;
using Dorvimex.Game.Entity;
using Xunit;

/// <summary>
/// The heroes' jobs from the hall: hero list and detail, star, rank, gear, exp, skills, leader,
/// decoration, items.
/// </summary>
[Collection("Engine")]
public class HeroesJobsTests
{
	/// <summary>
	/// Opens the hero list from the main page, clicks the card whose hero id matches and returns
	/// the detail panel; First throws if no card carries that id, and each five-frame wait lets a
	/// panel fill its grid before it is read.
	/// </summary>
	static UI_HeroDetailPanel openHero(Hall hall, int heroId)
	{
		UI_MainPagePanel.Instance.OnClickHeroList();
		hall.Frames(5);
		UI_HeroListPanel.Instance.heroGrid.GetComponentsInChildren<RealHeroObject>().First(h => h.hero.heroId == heroId).onClick();
		hall.Frames(5);
		return UI_HeroDetailPanel.Instance;
	}

	/// <summary>
	/// Answers a pending yes-or-no popup: two frames let the popup show before its confirm handler
	/// runs, and forty more leave room for the server's answer to reach both copies of the player.
	/// </summary>
	static void confirm(Hall hall)
	{
		hall.Frames(2);
		UI_YesOrNoPopUp.Instance.Confirm_OnClick();
		hall.Frames(40);
	}

	[Fact]
	public void HeroListOpensAHerosDetailAndStepsToTheNextHero()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			RealHeroObject[] heroes = UI_HeroListPanel.Instance.heroGrid.GetComponentsInChildren<RealHeroObject>();
			// The grid is not in id order, so this pins the list's sort; hero 1 sits seventh.
			Assert.Equal(new[] { 9, 2, 3, 5, 6, 8, 1, 4, 7 }, heroes.Select(h => h.hero.heroId));
			Assert.Equal("Knight", detail.Name.text);
			// A filled attribute grid shows the detail panel was built for hero 1.
			Assert.NotEmpty(detail.attrSubPanel.grid.GetComponentsInChildren<AttributeObject>());

			// Stepping forward and then back must land on hero 1 again, so the two handlers walk
			// the same list in opposite directions.
			detail.NextHeroButton_OnClick();
			hall.Frames(3);
			Assert.NotEqual(1, detail.CurrentHero.heroId);
			detail.PreviousHeroButton_OnClick();
			hall.Frames(3);
			Assert.Equal(1, detail.CurrentHero.heroId);
		}
	}

	[Fact]
	public void StarUpSpendsSoulGemsOnBothCopies()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			Assert.Equal("Star up", detail.StarUpButtonText.text);
			// With enough soul gems the handler raises a yes-or-no popup rather than sending at
			// once, and confirm answers it.
			detail.Evolution_OnClick();
			confirm(hall);

			// Star reaches 2 on both copies; item 4001, which the transform-all test shows at 50
			// untouched, falls to 30, so this star costs 20 gems.
			Assert.Equal(2, hall.ClientPlayer.heroDictionary[1].star);
			Assert.Equal(2, hall.ServerPlayer.heroDictionary[1].star);
			Assert.Equal(30, hall.ClientPlayer.getItemQuantity(4001));
			Assert.Equal(30, hall.ServerPlayer.getItemQuantity(4001));
		}
	}

	[Fact]
	public void StarUpWithTooFewSoulGemsShowsTheAlert()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 2);
			// Hero 2 lacks the gems, so the handler stops before any popup: the alert shows after
			// two frames and the server's star stays 1.
			detail.Evolution_OnClick();
			hall.Frames(2);

			Assert.False(UI_YesOrNoPopUp.Instance.m_isShow);
			Assert.Equal("Not enough items.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(1, hall.ServerPlayer.heroDictionary[2].star);
		}
	}

	[Fact]
	public void EquipAllThenRankUpShowsTheNewRankAndGoesOnToTheNextHero()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			// Equip all fills six slots once confirmed; item 2001 falls from 8, the count the item
			// list shows, to 2, a drop of six.
			detail.EquipAll_OnClick();
			confirm(hall);
			Assert.Equal(6, hall.ServerPlayer.heroDictionary[1].equipDict.Count);
			Assert.Equal(2, hall.ClientPlayer.getItemQuantity(2001));
			Assert.Equal(2, hall.ServerPlayer.getItemQuantity(2001));

			// Rank up needs every slot filled, which equip all just did; the extra 120 frames let
			// the rank-up popup finish showing.
			detail.RankUp_OnClick();
			confirm(hall);
			hall.Frames(120);
			Assert.True(UI_HeroRankUpPopUp.Instance.m_isShow);
			// Stepping to the next hero while the rank-up popup is up must still move off hero 1.
			detail.NextHeroButton_OnClick();
			hall.Frames(3);
			Assert.NotEqual(1, detail.CurrentHero.heroId);

			// Reopening hero 1 through the list rebuilds the panels before rank 2 is read from
			// both copies.
			openHero(hall, 1);
			Assert.Equal(2, hall.ClientPlayer.heroDictionary[1].rank);
			Assert.Equal(2, hall.ServerPlayer.heroDictionary[1].rank);
		}
	}

	[Fact]
	public void EquipAllShortOfScrapsShowsTheSlotsCode()
	{
		using (var hall = new Hall())
		{
			// Hero 1's equip all uses up gear first, so hero 2's runs short: it ends with four
			// slots filled, the alert, and item 2101 at 2 on both copies.
			openHero(hall, 1).EquipAll_OnClick();
			confirm(hall);
			openHero(hall, 2).EquipAll_OnClick();
			confirm(hall);

			Assert.Equal("Not enough items.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(4, hall.ClientPlayer.heroDictionary[2].equipDict.Count);
			Assert.Equal(4, hall.ServerPlayer.heroDictionary[2].equipDict.Count);
			Assert.Equal(2, hall.ClientPlayer.getItemQuantity(2101));
			Assert.Equal(2, hall.ServerPlayer.getItemQuantity(2101));
		}
	}

	[Fact]
	public void RankUpWithoutTheGearShowsTheAlert()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			// An empty slot stops rank up before any popup or request: the alert shows after two
			// frames and the server's rank stays 1.
			detail.RankUp_OnClick();
			hall.Frames(2);

			Assert.False(UI_YesOrNoPopUp.Instance.m_isShow);
			Assert.Equal("Some equipment slots are still empty.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(1, hall.ServerPlayer.heroDictionary[1].rank);
		}
	}

	[Fact]
	public void GearSlotEquipsItsSword()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			// The first slot opens the new-equipment popup for an Iron Sword; equipping spends one
			// of the 8 swords, leaving 7, and the new piece starts with enchant value 0.
			detail.Equipment_OnClick(detail.m_equipHandler.equipList[0]);
			hall.Frames(3);
			Assert.Contains("Iron Sword", UI_NewEquipmentPopUp.Instance.txtName.text);
			UI_NewEquipmentPopUp.Instance.onClick_Equip();
			hall.Frames(40);

			Assert.Equal(0, hall.ClientPlayer.heroDictionary[1].equipDict[0].enchantValue);
			Assert.Equal(0, hall.ServerPlayer.heroDictionary[1].equipDict[0].enchantValue);
			Assert.Equal(7, hall.ClientPlayer.getItemQuantity(2001));
			Assert.Equal(7, hall.ServerPlayer.getItemQuantity(2001));
		}
	}

	/// <summary>
	/// Equips all of hero 1's gear so a worn piece exists, opens the enchant panel, picks hero 1
	/// and selects the first gear in its grid, leaving the panel ready for materials.
	/// </summary>
	static UI_EnchantPanel enchantASword(Hall hall)
	{
		UI_HeroDetailPanel detail = openHero(hall, 1);
		detail.EquipAll_OnClick();
		confirm(hall);
		UI_MainPagePanel.Instance.onClickEnchantment();
		hall.Frames(5);
		UI_EnchantPanel panel = UI_EnchantPanel.Instance;
		panel.heroGrid.GetComponentsInChildren<RealHeroObject>().First(h => h.hero.heroId == 1).onClick();
		hall.Frames(2);
		panel.equipGrid.GetComponentsInChildren<ItemObject>().First().OnClick();
		hall.Frames(2);
		return panel;
	}

	[Fact]
	public void EnchantRaisesAWornGearsEnchantLevel()
	{
		using (var hall = new Hall())
		{
			UI_EnchantPanel panel = enchantASword(hall);
			// Freshly equipped gear has enchant value 0, shown as +0.
			Assert.Equal("+0", panel.txtEnchantLevel.text);
			ItemObject stone = panel.materialGrid.GetComponentsInChildren<ItemObject>().First(i => i.item.itemId == 14);
			// Each click queues one more of that material; two stones of item 14 are queued here.
			stone.OnClick();
			stone.OnClick();
			panel.Enchant_OnClick();
			hall.Frames(40);

			// Two stones take the value from 0 to 20, shown as +1, and item 14 from 3, the count
			// the next test leaves untouched, to 1.
			Assert.Equal("+1", panel.txtEnchantLevel.text);
			Assert.Equal(20, hall.ClientPlayer.heroDictionary[1].equipDict[0].enchantValue);
			Assert.Equal(20, hall.ServerPlayer.heroDictionary[1].equipDict[0].enchantValue);
			Assert.Equal(1, hall.ClientPlayer.getItemQuantity(14));
			Assert.Equal(1, hall.ServerPlayer.getItemQuantity(14));
		}
	}

	[Fact]
	public void EnchantWithMoreMaterialsThanOwnedShowsTheAlert()
	{
		using (var hall = new Hall())
		{
			UI_EnchantPanel panel = enchantASword(hall);
			ItemObject stone = panel.materialGrid.GetComponentsInChildren<ItemObject>().First(i => i.item.itemId == 14);
			// Four clicks queue one stone more than the three owned, so enchanting is refused: the
			// alert shows, the level stays +0 and no stone is spent.
			for (int i = 0; i < 4; i++)
			{
				stone.OnClick();
			}
			panel.Enchant_OnClick();
			hall.Frames(5);

			Assert.Equal("Not enough items.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal("+0", panel.txtEnchantLevel.text);
			Assert.Equal(3, hall.ClientPlayer.getItemQuantity(14));
			Assert.Equal(0, hall.ServerPlayer.heroDictionary[1].equipDict[0].enchantValue);
		}
	}

	[Fact]
	public void EnchantPastTheTopLevelKeepsTheTopValue()
	{
		using (var hall = new Hall())
		{
			UI_EnchantPanel panel = enchantASword(hall);
			ItemObject[] materials = panel.materialGrid.GetComponentsInChildren<ItemObject>();
			// Three stones, one item 15 and one sword 2001 would carry the value past the top; it
			// stops at 60, shown as +3.
			for (int i = 0; i < 3; i++)
			{
				materials.First(m => m.item.itemId == 14).OnClick();
			}
			materials.First(m => m.item.itemId == 15).OnClick();
			materials.First(m => m.item.itemId == 2001).OnClick();
			panel.Enchant_OnClick();
			hall.Frames(40);

			Assert.Equal("+3", panel.txtEnchantLevel.text);
			Assert.Equal(60, hall.ClientPlayer.heroDictionary[1].equipDict[0].enchantValue);
			Assert.Equal(60, hall.ServerPlayer.heroDictionary[1].equipDict[0].enchantValue);
			// The sword spent as material must leave both copies with the same count.
			Assert.Equal(hall.ClientPlayer.getItemQuantity(2001), hall.ServerPlayer.getItemQuantity(2001));
		}
	}

	/// <summary>
	/// Opens the enchant panel on hero 1 and unlocks its hero enchant, which starts with attack,
	/// defence and life at 0.
	/// </summary>
	static UI_EnchantPanel unlockAHerosEnchant(Hall hall)
	{
		UI_MainPagePanel.Instance.onClickEnchantment();
		hall.Frames(5);
		UI_EnchantPanel panel = UI_EnchantPanel.Instance;
		panel.heroGrid.GetComponentsInChildren<RealHeroObject>().First(h => h.hero.heroId == 1).onClick();
		hall.Frames(2);
		panel.UnlockEnchant_OnClick();
		hall.Frames(40);
		return panel;
	}

	[Fact]
	public void HerosEnchantUnlocksRollsAndIsKept()
	{
		using (var hall = new Hall())
		{
			UI_EnchantPanel panel = unlockAHerosEnchant(hall);
			Assert.Equal("Atk 0, Def 0, Life 0", panel.txtHeroEnchant.text);
			// A roll with false, the unboosted kind, spends one stone, 3 to 2, and shows the
			// pending result with " > " between old and new until it is kept or dropped.
			panel.HeroEnchant_OnClick(false);
			hall.Frames(40);
			Assert.Contains(" > ", panel.txtHeroEnchant.text);
			Assert.Equal(2, hall.ClientPlayer.getItemQuantity(14));
			Assert.Equal(2, hall.ServerPlayer.getItemQuantity(14));
			// Keeping the roll writes it to enchant slot 1 on both copies: exactly two of the
			// params are above 0, both copies match, and the pending arrow goes away.
			panel.ConfirmEnchant_OnClick(true);
			hall.Frames(40);

			var client = hall.ClientPlayer.heroDictionary[1].enchantDic[1].attributeDic.Values.Select(e => e.param).ToArray();
			var server = hall.ServerPlayer.heroDictionary[1].enchantDic[1].attributeDic.Values.Select(e => e.param).ToArray();
			Assert.Equal(2, client.Count(param => param > 0));
			Assert.Equal(server, client);
			Assert.DoesNotContain(" > ", panel.txtHeroEnchant.text);
		}
	}

	[Fact]
	public void BoostedEnchantWithoutTheBoostItemsShowsTheAlert()
	{
		using (var hall = new Hall())
		{
			UI_EnchantPanel panel = unlockAHerosEnchant(hall);
			// The boosted roll needs boost materials the player lacks, so nothing is spent: item
			// 14 stays 3 and item 15 stays 1 on the server.
			panel.HeroEnchant_OnClick(true);
			hall.Frames(5);

			Assert.Equal("Not enough boost materials.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(3, hall.ServerPlayer.getItemQuantity(14));
			Assert.Equal(1, hall.ServerPlayer.getItemQuantity(15));
		}
	}

	[Fact]
	public void FeedExpRaisesTheHerosLevel()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			// One plus click and a confirm end at level 3, with both copies agreeing on exp and on
			// potions (item 5).
			detail.onClickFeedExp();
			hall.Frames(3);
			UI_FeedExpPopUp.Instance.onClickPlusLevel();
			hall.Frames(2);
			UI_FeedExpPopUp.Instance.onClickConfirm();
			hall.Frames(40);

			Assert.Equal("The hero gained experience.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(3, hall.ClientPlayer.heroDictionary[1].levelData.level);
			Assert.Equal(hall.ClientPlayer.heroDictionary[1].exp, hall.ServerPlayer.heroDictionary[1].exp);
			Assert.Equal(hall.ClientPlayer.getItemQuantity(5), hall.ServerPlayer.getItemQuantity(5));
			// Fewer than 20 left shows some of the 20 potions were spent.
			Assert.True(hall.ServerPlayer.getItemQuantity(5) < 20);
		}
	}

	[Fact]
	public void FeedExpLoweredBackToTheHerosLevelSpendsNothing()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			int level = hall.ClientPlayer.heroDictionary[1].levelData.level;
			detail.onClickFeedExp();
			hall.Frames(3);
			// With the target lowered to the hero's own level or below, confirming feeds nothing:
			// the level is unchanged and all 20 potions remain.
			UI_FeedExpPopUp.Instance.onClickMinusLevel();
			UI_FeedExpPopUp.Instance.onClickConfirm();
			hall.Frames(40);

			Assert.Equal(level, hall.ClientPlayer.heroDictionary[1].levelData.level);
			Assert.Equal(20, hall.ClientPlayer.getItemQuantity(5));
			Assert.Equal(20, hall.ServerPlayer.getItemQuantity(5));
		}
	}

	[Fact]
	public void FeedExpPastWhatThePotionsGiveShowsTheAlert()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			detail.onClickFeedExp();
			hall.Frames(3);
			// Twenty plus clicks ask for more than 20 potions can pay; the target stops at 6, the
			// alert shows, and nothing is spent since confirm never runs.
			for (int i = 0; i < 20; i++)
			{
				UI_FeedExpPopUp.Instance.onClickPlusLevel();
			}
			hall.Frames(2);

			Assert.Equal("Not enough items.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal("6", UI_FeedExpPopUp.Instance.level.text);
			Assert.Equal(20, hall.ServerPlayer.getItemQuantity(5));
		}
	}

	[Fact]
	public void SkillTabRaisesASkillLevelAndBuysSkillPoints()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			// The skill tab lists two skills for hero 1; the first, Shield Bash, is skill 101.
			detail.ShowSubPanel_OnClick(detail.skillTabButton);
			hall.Frames(3);
			Assert.True(detail.skillSubPanel.IsActive);
			HeroDetailPanel_SkillUp_SItem[] skills = detail.skillSubPanel.Grid.GetComponentsInChildren<HeroDetailPanel_SkillUp_SItem>();
			Assert.Equal(2, skills.Length);
			Assert.Equal("Shield Bash", skills[0].txtName.text);
			// Raising Shield Bash to level 2 spends gold (item 1), and both copies must agree on
			// what is left.
			skills[0].OnClick_SkillUp();
			hall.Frames(40);

			Assert.Equal(2, hall.ClientPlayer.heroDictionary[1].skillDict[101].level);
			Assert.Equal(2, hall.ServerPlayer.heroDictionary[1].skillDict[101].level);
			Assert.Equal(hall.ClientPlayer.getItemQuantity(1), hall.ServerPlayer.getItemQuantity(1));

			// At VIP level 2 (as a payment would make it), for the day's first price in diamonds.
			hall.ClientPlayer.playerDBEntity.totalPurchaseDiamond = hall.ServerPlayer.playerDBEntity.totalPurchaseDiamond = 500;
			// Read before buying so the +20 can be checked against it.
			int points = hall.ServerPlayer.playerDBEntity.skillPointQuota;
			// Buying goes through a yes-or-no popup; one buy adds 20 to the quota and leaves 460
			// diamonds (item 2) on both copies.
			detail.skillSubPanel.BuySkillPointButton_OnClick();
			confirm(hall);
			Assert.Equal(points + 20, hall.ServerPlayer.playerDBEntity.skillPointQuota);
			Assert.Equal(points + 20, hall.ClientPlayer.playerDBEntity.skillPointQuota);
			Assert.Equal(460, hall.ServerPlayer.getItemQuantity(2));
			Assert.Equal(460, hall.ClientPlayer.getItemQuantity(2));
		}
	}

	[Fact]
	public void SetLeader()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 3);
			// Setting hero 3 as leader needs no popup; after the round trip both copies hold 3 and
			// the label reads Leader.
			detail.onClickSetLeader();
			hall.Frames(40);

			Assert.Equal(3, hall.ClientPlayer.playerDBEntity.LeaderHeroId);
			Assert.Equal(3, hall.ServerPlayer.playerDBEntity.LeaderHeroId);
			Assert.Equal("Leader", detail.leaderText.text);
		}
	}

	[Fact]
	public void DecorationChangesTheBackgroundAndThePlayerIcon()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickDecoration();
			hall.Frames(3);
			UI_ChangeDecorationPopup popup = UI_ChangeDecorationPopup.Instance;
			// The tab name picks the decoration kind; this player's background tab lists
			// decorations 1 and 3.
			popup.onClick_Tab("Main_BG");
			hall.Frames(2);
			Assert.Equal(new[] { 1, 3 }, popup.decorationGrid.GetComponentsInChildren<Decoration_SItem>().Select(d => d.decoration.decorationId));
			// Picking background 3 sends a request, and forty frames let it land before the tab
			// changes.
			popup.decorationGrid.GetComponentsInChildren<Decoration_SItem>().First(d => d.decoration.decorationId == 3).onClick();
			hall.Frames(40);
			popup.onClick_Tab("PlayerIcon");
			hall.Frames(2);
			// Icon decoration 6 sets the player's picture name, which both copies then read as
			// shero2.
			popup.decorationGrid.GetComponentsInChildren<Decoration_SItem>().First(d => d.decoration.decorationId == 6).onClick();
			hall.Frames(40);

			Assert.Equal(3, hall.ClientPlayer.playerDBEntity.decorationBackground);
			Assert.Equal(3, hall.ServerPlayer.playerDBEntity.decorationBackground);
			Assert.Equal("shero2", hall.ClientPlayer.playerDBEntity.picName);
			Assert.Equal("shero2", hall.ServerPlayer.playerDBEntity.picName);
		}
	}

	[Fact]
	public void ItemListSellsAnEquipment()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.OnClickItemList();
			hall.Frames(5);
			UI_ItemListSubPanel list = UI_ItemListPanel.Instance.subPanel;
			// Tab button 1 shows equipment, here only the Iron Sword (item 2001).
			list.TabSwitcherInstance.ButtonList[1].Button_OnClick();
			hall.Frames(3);
			list.Grid.GetComponentsInChildren<ItemObject>().Single().OnClick();
			hall.Frames(3);
			UI_ItemListSubPanel_ItemDetail detail = UI_ItemListPanel.Instance.itemDetalSubPanel;
			Assert.Equal("8", detail.ItemQuantity.text);
			Assert.Equal("Sell", detail.sellButtonText.text);
			Assert.Equal("Soul gems", UI_ItemListPanel.Instance.tagSoulGem.text);
			detail.SellButton_OnClick();
			hall.Frames(2);
			// Raising the sale count by one brings the total to 100 gold; 8 going to 6 shows two
			// were sold, gold lands at 25100, and the detail's count refreshes to 6.
			UI_ItemSellPopUp.Instance.onClick_ChangeQuantity(1);
			Assert.Equal("100", UI_ItemSellPopUp.Instance.txtTotalGold.text);
			UI_ItemSellPopUp.Instance.onClick_Sell();
			hall.Frames(40);

			Assert.Equal(6, hall.ClientPlayer.getItemQuantity(2001));
			Assert.Equal(6, hall.ServerPlayer.getItemQuantity(2001));
			Assert.Equal(25100, hall.ServerPlayer.getItemQuantity(1));
			Assert.Equal("6", detail.ItemQuantity.text);
		}
	}

	[Fact]
	public void ItemListUsesAPlayerConsumableAndShowsAnEquipmentsDetail()
	{
		using (var hall = new Hall())
		{
			float energy = hall.ServerPlayer.playerDBEntity.currentEnergy;
			UI_MainPagePanel.Instance.OnClickItemList();
			hall.Frames(5);
			UI_ItemListSubPanel list = UI_ItemListPanel.Instance.subPanel;
			UI_ItemListSubPanel_ItemDetail detail = UI_ItemListPanel.Instance.itemDetalSubPanel;
			// Tab 3 lists usable items such as item 10; using it through the multi-use popup
			// leaves 2 and adds at least 30 energy.
			list.TabSwitcherInstance.ButtonList[3].Button_OnClick();
			hall.Frames(3);
			list.Grid.GetComponentsInChildren<ItemObject>().First(i => i.item.itemId == 10).OnClick();
			hall.Frames(3);
			Assert.True(detail.UseButton.activeSelf);
			detail.UseButton_OnClick();
			hall.Frames(3);
			UI_ItemUseMultiPopUp.Instance.onClick_Use();
			hall.Frames(40);

			Assert.Equal(2, hall.ClientPlayer.getItemQuantity(10));
			Assert.Equal(2, hall.ServerPlayer.getItemQuantity(10));
			Assert.True(hall.ServerPlayer.playerDBEntity.currentEnergy >= energy + 30);

			// Back on the equipment tab, the detail button opens the full equipment popup for the
			// sword.
			list.TabSwitcherInstance.ButtonList[1].Button_OnClick();
			hall.Frames(3);
			list.Grid.GetComponentsInChildren<ItemObject>().Single().OnClick();
			hall.Frames(3);
			detail.DetailButton_OnClick();
			hall.Frames(3);
			Assert.True(UI_ItemDetailPopUp.Instance.m_isShow);
			Assert.Contains("Iron Sword", UI_ItemDetailPopUp.Instance.txtName.text);
		}
	}

	/// <summary>
	/// Opens the item list's soul-gem tab (button 2), selects the omni gem 4000 and opens its
	/// detail popup, whose hero grid picks the hero to convert into.
	/// </summary>
	static UI_ItemDetailPopUp openOmniSoulGem(Hall hall)
	{
		UI_MainPagePanel.Instance.OnClickItemList();
		hall.Frames(5);
		UI_ItemListSubPanel list = UI_ItemListPanel.Instance.subPanel;
		list.TabSwitcherInstance.ButtonList[2].Button_OnClick();
		hall.Frames(3);
		list.Grid.GetComponentsInChildren<ItemObject>().First(i => i.item.itemId == 4000).OnClick();
		hall.Frames(3);
		UI_ItemListPanel.Instance.itemDetalSubPanel.DetailButton_OnClick();
		hall.Frames(3);
		return UI_ItemDetailPopUp.Instance;
	}

	[Fact]
	public void SoulGemInTheItemListShowsItsHero()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.OnClickItemList();
			hall.Frames(5);
			UI_ItemListSubPanel list = UI_ItemListPanel.Instance.subPanel;
			list.TabSwitcherInstance.ButtonList[2].Button_OnClick();
			hall.Frames(3);
			// A hero's own soul gem (4002) jumps straight to that hero's detail, hero 2, instead
			// of an item detail.
			list.Grid.GetComponentsInChildren<ItemObject>().First(i => i.item.itemId == 4002).OnClick();
			hall.Frames(5);

			Assert.True(UI_HeroDetailPanel.Instance.m_isShow);
			Assert.Equal(2, UI_HeroDetailPanel.Instance.CurrentHero.heroId);
			Assert.Equal("Swordsman", UI_HeroDetailPanel.Instance.Name.text);
		}
	}

	[Fact]
	public void OmniSoulGemTurnsIntoAHerosSoulGem()
	{
		using (var hall = new Hall())
		{
			UI_ItemDetailPopUp popup = openOmniSoulGem(hall);
			Assert.Equal("10", popup.txtOwned.text);
			// Picking hero 1 turns one 4000 into one 4001: 10 to 9 and 50 to 51 on both copies,
			// and the owned count refreshes.
			popup.heroGrid.GetComponentsInChildren<RealHeroObject>().First(h => h.hero.heroId == 1).onClick();
			hall.Frames(40);

			Assert.Equal("9", popup.txtOwned.text);
			Assert.Equal(51, hall.ClientPlayer.getItemQuantity(4001));
			Assert.Equal(51, hall.ServerPlayer.getItemQuantity(4001));
			Assert.Equal(9, hall.ClientPlayer.getItemQuantity(4000));
			Assert.Equal(9, hall.ServerPlayer.getItemQuantity(4000));
		}
	}

	[Fact]
	public void TransformAllWithNoSoulGemsOfATopStarHeroShowsTheAlert()
	{
		using (var hall = new Hall())
		{
			UI_ItemDetailPopUp popup = openOmniSoulGem(hall);
			// No top-star hero's gems are owned yet, so transform all alerts and changes nothing:
			// hero 1's 4001 stays 50 and dust (item 13) stays 0.
			popup.TransformAll_OnClick();
			hall.Frames(5);

			Assert.Equal("Not enough items to change.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(50, hall.ServerPlayer.getItemQuantity(4001));
			Assert.Equal(0, hall.ServerPlayer.getItemQuantity(13));
		}
	}

	[Fact]
	public void TransformAllTurnsATopStarHerosSoulGemsIntoDust()
	{
		using (var hall = new Hall())
		{
			UI_ItemDetailPopUp popup = openOmniSoulGem(hall);
			// Clicking hero 9 turns omni gems into its gem 4009; transform all then empties 4009
			// into 10 dust (item 13), leaving hero 1's 50 gems alone.
			popup.heroGrid.GetComponentsInChildren<RealHeroObject>().First(h => h.hero.heroId == 9).onClick();
			hall.Frames(40);
			popup.TransformAll_OnClick();
			hall.Frames(40);

			Assert.Equal("Done.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(0, hall.ClientPlayer.getItemQuantity(4009));
			Assert.Equal(0, hall.ServerPlayer.getItemQuantity(4009));
			Assert.Equal(10, hall.ClientPlayer.getItemQuantity(13));
			Assert.Equal(10, hall.ServerPlayer.getItemQuantity(13));
			Assert.Equal(50, hall.ServerPlayer.getItemQuantity(4001));
		}
	}

	[Fact]
	public void MainCharactersDialogueAndItsBubbleLeadToTheHeroList()
	{
		using (var hall = new Hall())
		{
			hall.Frames(3);
			UI_MainPagePanel main = UI_MainPagePanel.Instance;
			// A character click puts the dialogue line in the bubble, and clicking the bubble
			// opens the hero list.
			main.OnCharacterClick();
			hall.Frames(1);
			Assert.Equal("Your heroes are waiting.", main.chaBubbleText.text);
			main.OnBubbleClick();
			hall.Frames(5);
			Assert.True(UI_HeroListPanel.Instance.m_isShow);
		}
	}

	[Fact]
	public void IndexBookOpensAndShowsAnEntry()
	{
		using (var hall = new Hall())
		{
			// The index book lists ten entries, and onClickItem opens the equipment popup on an
			// entry whose name contains Gold.
			UI_MainPagePanel.Instance.onClickIndexBook();
			hall.Frames(5);
			Assert.Equal(10, UI_IndexBookPanel.Instance.itemArea.childCount);
			UI_IndexBookPanel.Instance.onClickItem();
			hall.Frames(3);
			Assert.True(UI_EquipmentPopUp.Instance.m_isShow);
			Assert.Contains("Gold", UI_EquipmentPopUp.Instance.txtName.text);
		}
	}

	[Fact]
	public void DefaultTeamTakesHeroesUpToATeamsSize()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.OnClickHeroList();
			hall.Frames(5);
			// In default-team mode card clicks pick the team; the fourth pick, hero 7, is refused
			// with the team-size alert, so preset team 0 holds 4,5,6 on both copies.
			UI_HeroListPanel.Instance.onClickDefaultTeam();
			hall.Frames(5);
			RealHeroObject[] heroes = UI_HeroListPanel.Instance.heroGrid.GetComponentsInChildren<RealHeroObject>();
			foreach (int heroId in new[] { 4, 5, 6, 7 })
			{
				heroes.First(h => h.hero.heroId == heroId).onClick();
				hall.Frames(20);
			}

			Assert.StartsWith("The team does not have the right number", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(new[] { 4, 5, 6 }, heroes.Where(h => h.isSelect).Select(h => h.hero.heroId).OrderBy(id => id));
			Assert.Equal("4,5,6", hall.ClientPlayer.heroTeamTable[HeroTeamType.PresetTeam][0].heroIdListString);
			Assert.Equal("4,5,6", hall.ServerPlayer.heroTeamTable[HeroTeamType.PresetTeam][0].heroIdListString);
		}
	}

	[Fact]
	public void AwakenUnlocksTheFirstTier()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			// The awaken panel opens on the first tier with its Awaken button; awakening costs
			// 1000 gold, from the 25000 that the sale test's 25100 after a 100-gold sale shows, to
			// 24000.
			detail.onClickAwaken();
			hall.Frames(5);
			HeroTierObject tier = UI_HeroAwakenPanel.Instance.HeroTierInfo;
			Assert.Equal("First awakening", tier.title.text);
			Assert.True(tier.AwakenButton.activeSelf);
			Assert.Equal("Awaken", tier.buttonText.text);
			tier.onClickAwakenButton();
			hall.Frames(60);

			Assert.Equal(1, hall.ClientPlayer.heroDictionary[1].awakenTier);
			Assert.Equal(1, hall.ServerPlayer.heroDictionary[1].awakenTier);
			Assert.Equal(24000, hall.ServerPlayer.getItemQuantity(1));
			Assert.Equal(24000, hall.ClientPlayer.getItemQuantity(1));
		}
	}

	[Fact]
	public void AwakenedTierLevelsUpWithItsMaterials()
	{
		using (var hall = new Hall())
		{
			UI_HeroDetailPanel detail = openHero(hall, 1);
			detail.onClickAwaken();
			hall.Frames(5);
			HeroTierObject tier = UI_HeroAwakenPanel.Instance.HeroTierInfo;
			tier.onClickAwakenButton();
			// After awakening, the same tier shows Lv.0, a level-up button and two materials; one
			// level up spends one hero-1 gem, 50 to 49, and 100 gold, 24000 to 23900.
			hall.Frames(120);
			Assert.Equal("Lv.0", tier.equipLevel.text);
			Assert.Equal("Level up", tier.buttonText.text);
			Assert.Equal(2, tier.materialGrid.GetComponentsInChildren<AwakenMaterialObject>().Length);
			tier.onClickFunctionButton();
			hall.Frames(120);

			Assert.Equal("Lv.1", tier.equipLevel.text);
			Assert.Equal(1, hall.ClientPlayer.heroDictionary[1].awakenDic[1].Level);
			Assert.Equal(1, hall.ServerPlayer.heroDictionary[1].awakenDic[1].Level);
			Assert.Equal(49, hall.ClientPlayer.getItemQuantity(4001));
			Assert.Equal(49, hall.ServerPlayer.getItemQuantity(4001));
			Assert.Equal(23900, hall.ServerPlayer.getItemQuantity(1));
			Assert.Equal(23900, hall.ClientPlayer.getItemQuantity(1));
		}
	}

	[Fact]
	public void AwakenLevelUpWithoutTheHerosSoulGemsShowsTheAlert()
	{
		using (var hall = new Hall())
		{
			// Hero 3 can awaken on gold, but its level up needs hero 3's soul gems, which it
			// lacks: the level stays 0 and gold stays at the 24000 left by awakening.
			UI_HeroDetailPanel detail = openHero(hall, 3);
			detail.onClickAwaken();
			hall.Frames(5);
			HeroTierObject tier = UI_HeroAwakenPanel.Instance.HeroTierInfo;
			tier.onClickAwakenButton();
			hall.Frames(120);
			tier.onClickFunctionButton();
			hall.Frames(40);

			Assert.Equal("Not enough items.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal("Lv.0", tier.equipLevel.text);
			Assert.Equal(0, hall.ServerPlayer.heroDictionary[3].awakenDic[1].Level);
			Assert.Equal(24000, hall.ServerPlayer.getItemQuantity(1));
		}
	}

	[Fact]
	public void SlotMachineDrawsASigilThatRanksUpAndSells()
	{
		using (var hall = new Hall())
		{
			// One draw spends one item 12, 10 to 9, and adds one sigil to both copies.
			UI_MainPagePanel.Instance.onClick_SigilSlotMachine();
			hall.Frames(5);
			UI_SigilSlotMachinePopUp.Instance.OnStartButtonClick();
			hall.Frames(40);
			Assert.Single(hall.ClientPlayer.sigilList);
			Assert.Single(hall.ServerPlayer.sigilList);
			Assert.Equal(9, hall.ClientPlayer.getItemQuantity(12));
			Assert.Equal(9, hall.ServerPlayer.getItemQuantity(12));
			UI_SigilSlotMachinePopUp.Instance.Hide(false);
			hall.Frames(3);

			UI_MainPagePanel.Instance.OnClickSigilList();
			hall.Frames(5);
			// The sigil list holds only the drawn sigil, and its detail area shows the name and
			// set.
			UI_SigilListPanel.Instance.sigilSubPanel.Grid.GetComponentsInChildren<SigilObject>().Single().OnClick();
			hall.Frames(3);
			UI_SigilDetailArea area = UI_SigilListPanel.Instance.sigilDetalSubPanel.sigilDetailArea;
			Assert.Contains("Sharp", area.sigilNameText.text);
			Assert.Contains(" set of ", area.sigilCatText.text);
			// Rank up raises the sigil to 1 and spends item 11, the two copies agreeing on what is
			// left.
			area.OnRankUpButtonClick();
			hall.Frames(40);
			Assert.Equal(1, hall.ClientPlayer.sigilList[0].rank);
			Assert.Equal(1, hall.ServerPlayer.sigilList[0].rank);
			Assert.Equal(hall.ServerPlayer.getItemQuantity(11), hall.ClientPlayer.getItemQuantity(11));
			Assert.True(hall.ServerPlayer.getItemQuantity(11) < 5000);

			// Selling goes through a yes-or-no popup; both lists end empty and item 11 matches on
			// both sides.
			area.OnSellButtonClick();
			confirm(hall);
			Assert.Empty(hall.ClientPlayer.sigilList);
			Assert.Empty(hall.ServerPlayer.sigilList);
			Assert.Equal(hall.ServerPlayer.getItemQuantity(11), hall.ClientPlayer.getItemQuantity(11));
		}
	}

	[Fact]
	public void TempSigilButtonDrawsTenSigils()
	{
		using (var hall = new Hall())
		{
			// Called with 0, the button draws ten sigils at once and spends all ten of item 12.
			UI_MainPagePanel.Instance.OnClickTempSigilButton(0);
			hall.Frames(40);

			Assert.Equal(10, hall.ClientPlayer.sigilList.Count);
			Assert.Equal(10, hall.ServerPlayer.sigilList.Count);
			Assert.Equal(0, hall.ClientPlayer.getItemQuantity(12));
			Assert.Equal(0, hall.ServerPlayer.getItemQuantity(12));
		}
	}

	[Fact]
	public void SigilEquipsOnAHeroAndDisassemblesOff()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClick_SigilSlotMachine();
			hall.Frames(5);
			UI_SigilSlotMachinePopUp.Instance.OnStartButtonClick();
			hall.Frames(40);
			UI_SigilSlotMachinePopUp.Instance.Hide(false);
			// The drawn sigil's position picks the matching slot on hero 1's detail, so the equip
			// popup lists only that sigil.
			string position = hall.ClientPlayer.sigilList[0].position;

			UI_HeroDetailPanel detail = openHero(hall, 1);
			detail.Sigil_OnClick(detail.m_sigilHandler.sigilList.First(s => s.sigilPos == position));
			hall.Frames(3);
			UI_SigilEquipPopUp popup = UI_SigilEquipPopUp.Instance;
			popup.sigilGrid.GetComponentsInChildren<SigilObject>().Single().OnClick();
			hall.Frames(2);
			// Equipping sets the sigil's hero key to 1; disassembling from the current-sigil area
			// clears it to null, and item 11 stays in step on both copies.
			popup.selectingSigilArea.OnEquipButtonClick();
			hall.Frames(40);
			Assert.Equal(1, hall.ClientPlayer.sigilList[0].heroKey);
			Assert.Equal(1, hall.ServerPlayer.sigilList[0].heroKey);

			popup.currentSigilArea.OnDisassembleButtonClick();
			hall.Frames(40);
			Assert.Null(hall.ClientPlayer.sigilList[0].heroKey);
			Assert.Null(hall.ServerPlayer.sigilList[0].heroKey);
			Assert.Equal(hall.ServerPlayer.getItemQuantity(11), hall.ClientPlayer.getItemQuantity(11));
		}
	}

	[Fact]
	public void ScrapCombineMakesAnEquipmentFromItsScraps()
	{
		using (var hall = new Hall())
		{
			// Tab 1 lists scrap 2101; one click combines scraps into one sword 2001, 8 to 9,
			// leaves 7 scraps, and spends 100 gold, 25000 to 24900.
			UI_MainPagePanel.Instance.OnClickScrapCombine();
			hall.Frames(5);
			UI_ScrapCombinePanel panel = UI_ScrapCombinePanel.Instance;
			panel.TabSwitcherInstance.ButtonList[1].Button_OnClick();
			hall.Frames(2);
			panel.Grid.GetComponentsInChildren<ItemObject>().Single(i => i.item.itemId == 2101).OnClick();
			hall.Frames(40);

			Assert.Equal(9, hall.ClientPlayer.getItemQuantity(2001));
			Assert.Equal(9, hall.ServerPlayer.getItemQuantity(2001));
			Assert.Equal(7, hall.ClientPlayer.getItemQuantity(2101));
			Assert.Equal(7, hall.ServerPlayer.getItemQuantity(2101));
			Assert.Equal(24900, hall.ServerPlayer.getItemQuantity(1));
			Assert.Equal(24900, hall.ClientPlayer.getItemQuantity(1));
		}
	}
}
