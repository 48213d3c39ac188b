/*
 * Each shop feature reachable from the hall is exercised through its UI click handlers inside a
 * Hall that holds a client PlayerData and a server PlayerData. Frames run with hall.Frames or
 * hall.Until until the expected pop-up shows or a counter changes. Each test then checks prices,
 * counters and item quantities on both copies, which must agree after every reply. Refused
 * purchases must show a text alert and leave the server's diamonds as they were. The helpers open
 * the summon screen and reveal gacha result pages, and each Hall is disposed at the end of its
 * test's using block.
 */
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop's jobs from the hall: gacha, shops, payments, gifts and lucky bags, puzzle, roulette, guardian chest,
/// Midas hand.
/// </summary>
[Collection("Engine")]
public class ShopJobsTests
{
	/// <summary>
	/// These are item ids, as players' item tables key them, passed to getItemQuantity and
	/// itemDictionary.
	/// </summary>
	const int DIAMOND = 2;
	const int GOLD = 1;
	const int TICKET = 601;

	/// <summary>
	/// This reads the player's diamond count through getItemQuantity.
	/// </summary>
	static int Diamonds(PlayerData player) { return player.getItemQuantity(DIAMOND); }

	[Fact]
	public void OneDrawFromTheDiamondSummonShowsTheResultAndBothCopiesPayForIt()
	{
		using (var hall = new Hall())
		{
			UI_GachaNewSubPanel subPanel = OpenSummon(hall);
			Assert.Equal("Diamond Summon", UI_MutipleBuyChestPopUp.Instance.txtTitle.text);
			Assert.Equal("Summon x1", UI_MutipleBuyChestPopUp.Instance.oneText.text);
			// Buying one draw from the pop-up leads to the result panel, which is waited for until
			// it exists and is shown.
			UI_MutipleBuyChestPopUp.Instance.OnOneButtonClick();
			hall.Until(() => UI_NewGachaResultPopUpPanel.Instance != null && UI_NewGachaResultPopUpPanel.Instance.m_isShow);

			Assert.Equal("100", UI_NewGachaResultPopUpPanel.Instance.ResourceCost.text);
			RevealCards(hall, 1);
			// The draw costs 100, so 480 - 100 = 380 on the client and on the server.
			Assert.Equal(380, Diamonds(hall.ClientPlayer));
			Assert.Equal(380, Diamonds(hall.ServerPlayer));
			// After the draw the client's first-time flag for "diamond_1" is cleared, and the
			// server's draw count for it is 1.
			Assert.False(hall.ClientPlayer.gachaDictionary["diamond_1"][0].isFirstTime);
			Assert.Equal(1, hall.ServerPlayer.gachaDictionary["diamond_1"][0].gachaCount);

			// What the summon gives, its heroes' tab shown first.
			UI_NewGachaResultPopUpPanel.Instance.Confirm_OnClick();
			// The info pop-up needs two frames to fill its grid, which then holds the pool's three
			// heroes.
			subPanel.onClickInfo();
			hall.Frames(2);
			Assert.Equal(3, UI_GachaInfoPopUp.Instance.grid.transform.childCount);
		}
	}

	[Fact]
	public void SeveralDrawsPayTheSeveralDrawPriceAndThenADrawWithTooFewDiamondsOffersThePayments()
	{
		using (var hall = new Hall())
		{
			UI_GachaNewSubPanel subPanel = OpenSummon(hall);
			// Choosing several draws buys five of them.
			UI_MutipleBuyChestPopUp.Instance.OnManyButtonClick();
			hall.Until(() => UI_NewGachaResultPopUpPanel.Instance != null && UI_NewGachaResultPopUpPanel.Instance.m_isShow);
			// Five draws cost 450, not 5 × 100 = 500.
			Assert.Equal("450", UI_NewGachaResultPopUpPanel.Instance.ResourceCost.text);
			RevealCards(hall, 5);
			// 480 - 450 = 30 diamonds remain on both copies.
			Assert.Equal(30, Diamonds(hall.ClientPlayer));
			Assert.Equal(30, Diamonds(hall.ServerPlayer));
			Assert.Equal(1, hall.ServerPlayer.gachaDictionary["diamond_5"][0].gachaCount);
			UI_NewGachaResultPopUpPanel.Instance.Confirm_OnClick();

			// 100 diamonds for one draw, 30 held: the server refuses and the screen offers the payments.
			subPanel.OnClick_BuyOne();
			hall.Frames(2);
			UI_MutipleBuyChestPopUp.Instance.OnOneButtonClick();
			hall.Until(() => UI_YesOrNoPopUp.Instance.m_isShow);
			Assert.Equal("Not enough diamonds. Go to the payment page?", UI_YesOrNoPopUp.Instance.Content.text);
			// The refused draw takes no diamonds from either copy.
			Assert.Equal(30, Diamonds(hall.ClientPlayer));
			Assert.Equal(30, Diamonds(hall.ServerPlayer));
		}
	}

	[Fact]
	public void AnEventsDrawTheServerRefusesShowsWhyAndNoItems()
	{
		using (var hall = new Hall())
		{
			// An event's pool of the diamond summon, 100 diamonds a draw; 30 held.
			hall.ClientPlayer.itemDictionary[DIAMOND].quantity = hall.ServerPlayer.itemDictionary[DIAMOND].quantity = 30;
			// This event operation has key 900 and is of the ExtraGacha type. Its pool table is
			// registered next under the same key.
			var xop = new XOperationBase { generator_key = 900, strWorkingTimeJudger = "empty", strDisplayTimeJudger = "empty",
				xOperationGenerator = new XOperationGenerator { opeationType = XOpeartionType.ExtraGacha, pic = "" } };
			// Operation 900's pool 1 is mapped to the "diamond_1" summon, so each draw is priced
			// at 100 diamonds.
			XOperation_GachaManager.Instance.byOperationTable[900] = new System.Collections.Generic.Dictionary<int, XOperation_Gacha> { { 1, new XOperation_Gacha { gachaName = "diamond_1" } } };
			var panel = (UI_XOperationSubPanel_Gacha)UI_PrefabLoader.Build(typeof(UI_XOperationSubPanel_Gacha));
			panel.setData(xop, null);
			// Clicking the panel's draw item sends the request, and 30 frames give the refusal
			// time to arrive.
			panel.GetComponentInChildren<XOperationGacha_SItem>().onClick();
			hall.Frames(30);

			Assert.Equal("Not enough items.", TextAlertSystem.Instance.txtMessage.text);
			// No item pop-up is shown, and the client's 30 diamonds are untouched.
			Assert.False(UI_GetItemPopUp.Instance != null && UI_GetItemPopUp.Instance.m_isShow);
			Assert.Equal(30, Diamonds(hall.ClientPlayer));
		}
	}

	[Fact]
	public void TheSummonsTimeChestIsMadeForThePlayerAndBoughtOnceForItsPriceAndItsItemsInBothCopies()
	{
		using (var hall = new Hall())
		{
			// The server's quantities of the chest's three items are recorded before the buy.
			int[] before = new[] { 4001, 4004, 4007 }.Select(hall.ServerPlayer.getItemQuantity).ToArray();
			// Opening the summon screen shows the time chest pop-up first.
			UI_MainPagePanel.Instance.Gacha_OnClick();
			hall.Until(() => UI_TimeChestPopUp.Instance != null && UI_TimeChestPopUp.Instance.m_isShow);
			UI_GachaNewSubPanel chest = UI_GachaNewPanel.Instance.exPanel;
			Assert.True(chest.gameObject.activeSelf);
			Assert.Equal(3, UI_TimeChestPopUp.Instance.itemGrid.transform.childCount);
			// Each chest item shows its quantity as the range 5~10.
			Assert.Equal("5~10", UI_TimeChestPopUp.Instance.itemGrid.GetComponentInChildren<ItemObject>().txtQuantity.text);
			hall.Frames(2);
			Assert.Equal("100", chest.txtP1OneValue.text);
			Assert.Equal("0/1", chest.gachaCountText.text);
			// The countdown shows 30:00, or 29:xx if a second ticked over before this check.
			Assert.Matches(@"^(30:00|29:\d\d)$", chest.txtTimeLowerText.text);
			ExceptionExchangeDBEntity offer = hall.ServerPlayer.exExchangeTable[hall.ServerPlayer.GetExMerchantID()];
			// The chest made for the player has the same gain rule on both copies.
			Assert.Equal(offer.strGainItemsRule, hall.ClientPlayer.exExchangeTable[hall.ClientPlayer.GetExMerchantID()].strGainItemsRule);
			UI_TimeChestPopUp.Instance.BlackBackground_OnClick();

			chest.OnClick_BuyEx();
			hall.Until(() => UI_NewGachaResultPopUpPanel.Instance != null && UI_NewGachaResultPopUpPanel.Instance.m_isShow);
			Assert.Equal("100", UI_NewGachaResultPopUpPanel.Instance.ResourceCost.text);
			// The chest's result is one page of three cards.
			RevealCards(hall, 1, 3);
			Assert.Equal(380, Diamonds(hall.ClientPlayer));
			Assert.Equal(380, Diamonds(hall.ServerPlayer));
			// The gain per item is measured against the server's earlier quantity. Each must lie
			// between 5 and 10, and the client's gains must equal the server's.
			int[] gained = new[] { 4001, 4004, 4007 }.Select((item, i) => hall.ServerPlayer.getItemQuantity(item) - before[i]).ToArray();
			Assert.All(gained, quantity => Assert.InRange(quantity, 5, 10));
			Assert.Equal(gained, new[] { 4001, 4004, 4007 }.Select((item, i) => hall.ClientPlayer.getItemQuantity(item) - before[i]));
			Assert.Equal(1, hall.ClientPlayer.exExchangeTable[2].alreadyBuyCount);
			// With the one allowed buy used, the count shows 1/1 with the bought count in red.
			Assert.Equal("<color=red>1</color>/1", chest.gachaCountText.text);
			UI_NewGachaResultPopUpPanel.Instance.Confirm_OnClick();

			// Its one buy made, the next is refused.
			chest.OnClick_BuyEx();
			hall.Frames(30);
			Assert.Equal("No more exchanges left.", TextAlertSystem.Instance.txtMessage.text);
			// The refused buy leaves 380 diamonds and the buy count at 1.
			Assert.Equal(380, Diamonds(hall.ServerPlayer));
			Assert.Equal(1, hall.ServerPlayer.exExchangeTable[2].alreadyBuyCount);
		}
	}

	[Fact]
	public void ADrawOfAHeldHeroShowsItsSoulGemsOnTheCardWithNoHeroPopUpAndTheSameGemsInBothCopies()
	{
		using (var hall = new Hall())
		{
			// The summon's pool holds heroes 1-3, all held: each draw gives 10 of its soul gems.
			int[] gems = { 4001, 4002, 4003 };
			int before = gems.Sum(hall.ServerPlayer.getItemQuantity);
			// The hero count is recorded so the test can check that drawing held heroes adds none.
			int heroes = hall.ServerPlayer.heroDictionary.Count;
			OpenSummon(hall);
			UI_MutipleBuyChestPopUp.Instance.OnManyButtonClick();
			hall.Until(() => UI_NewGachaResultPopUpPanel.Instance != null && UI_NewGachaResultPopUpPanel.Instance.m_isShow);
			UI_NewGachaResultPopUpPanel result = UI_NewGachaResultPopUpPanel.Instance;
			for (int page = 1; page <= 5; page++)
			{
				// Each page holds a single card because every draw is shown on its own page.
				hall.Until(() => result.Grid.GetComponentsInChildren<GachaCardSItem>().Length == 1);
				GachaCardSItem card = result.Grid.GetComponentInChildren<GachaCardSItem>();
				// Entering the card with the pointer reveals it one by one, unlike the Skip used
				// in RevealCards. The test then waits until isEnd reports true.
				card.OnPointerEnter(null);
				hall.Until(card.isEnd);
				// Drawing a held hero shows no hero pop-up. The card instead reads as 10 of a soul
				// gem.
				Assert.False(UI_GachaHeroPopUpPanel.Instance.m_isShow);
				Assert.Matches(@" Soul Gem</color>x 10$", card.itemNum.GetComponent<UnityEngine.UI.Text>().text);
				if (page < 5)
				{
					result.Next_OnClick();
				}
			}
			// Five draws of 10 gems each add 50 to the server's total across the three gems.
			Assert.Equal(before + 50, gems.Sum(hall.ServerPlayer.getItemQuantity));
			Assert.Equal(gems.Select(hall.ServerPlayer.getItemQuantity), gems.Select(hall.ClientPlayer.getItemQuantity));
			Assert.Equal(heroes, hall.ServerPlayer.heroDictionary.Count);
			Assert.Equal(heroes, hall.ClientPlayer.heroDictionary.Count);
		}
	}

	[Fact]
	public void TheTimeChestPastItsCooldownIsOfferedAnewAndBought()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.Gacha_OnClick();
			hall.Until(() => UI_TimeChestPopUp.Instance != null && UI_TimeChestPopUp.Instance.m_isShow);
			UI_TimeChestPopUp.Instance.BlackBackground_OnClick();
			// The chest pop-up is closed and the test goes back from the summon screen, so the
			// next Gacha_OnClick opens it anew.
			UI_PreviousPagePanel.Instance.PreviousButton_OnClick();
			hall.Frames(2);

			// Its buyable time and cooldown pass on both copies.
			int id = hall.ServerPlayer.GetExMerchantID();
			ExceptionExchangeExcelEntity excel = hall.ServerPlayer.exExchangeTable[id].excelData;
			// Moving the last check time back by the buyable time plus the cooldown is done on
			// both copies, so they stay in step.
			hall.ServerPlayer.exExchangeTable[id].lastCheckTime -= excel.buyableTime + excel.cooldownTime;
			hall.ClientPlayer.exExchangeTable[id].lastCheckTime -= excel.buyableTime + excel.cooldownTime;
			UI_MainPagePanel.Instance.Gacha_OnClick();
			hall.Until(() => UI_TimeChestPopUp.Instance.m_isShow);
			UI_TimeChestPopUp.Instance.BlackBackground_OnClick();
			UI_GachaNewSubPanel chest = UI_GachaNewPanel.Instance.exPanel;
			hall.Frames(2);
			Assert.True(chest.gameObject.activeSelf);
			Assert.Equal("100", chest.txtP1OneValue.text);
			// After the cooldown the chest is offered again at 100 diamonds with none bought.
			Assert.Equal("0/1", chest.gachaCountText.text);

			chest.OnClick_BuyEx();
			hall.Until(() => UI_NewGachaResultPopUpPanel.Instance != null && UI_NewGachaResultPopUpPanel.Instance.m_isShow);
			// The buy shows one page of three cards, and 480 - 100 = 380 diamonds remain on both
			// copies.
			RevealCards(hall, 1, 3);
			Assert.Equal(380, Diamonds(hall.ClientPlayer));
			Assert.Equal(380, Diamonds(hall.ServerPlayer));
			Assert.Equal(1, hall.ServerPlayer.exExchangeTable[id].alreadyBuyCount);
			Assert.Equal(1, hall.ClientPlayer.exExchangeTable[id].alreadyBuyCount);
		}
	}

	// The result's chest opens and shows a page of cards, each skipped to what it holds; the drawn items then agree on
	// both copies.
	static void RevealCards(Hall hall, int pages, int cards = 1)
	{
		UI_NewGachaResultPopUpPanel result = UI_NewGachaResultPopUpPanel.Instance;
		// Each page waits for the expected number of cards, skips their reveal, and waits until
		// every card has finished.
		for (int page = 1; page <= pages; page++)
		{
			hall.Until(() => result.Grid.GetComponentsInChildren<GachaCardSItem>().Length == cards);
			result.Skip_OnClick();
			hall.Until(() => result.Grid.GetComponentsInChildren<GachaCardSItem>().All(card => card.isEnd()));
			// The last page is not followed by Next, so the panel stays on it and its confirm
			// button can be checked.
			if (page < pages)
			{
				result.Next_OnClick();
			}
		}
		Assert.True(result.confirmButton.activeSelf);
		// Once revealed, items 4001 to 4003 and the hero count must agree between server and
		// client.
		foreach (int item in new[] { 4001, 4002, 4003 })
		{
			Assert.Equal(hall.ServerPlayer.getItemQuantity(item), hall.ClientPlayer.getItemQuantity(item));
		}
		Assert.Equal(hall.ServerPlayer.heroDictionary.Count, hall.ClientPlayer.heroDictionary.Count);
	}

	// The summon screen, and its buy button's choice between one draw and several (the player has three heroes).
	static UI_GachaNewSubPanel OpenSummon(Hall hall)
	{
		UI_MainPagePanel.Instance.Gacha_OnClick();
		// This waits until the summon screen has built its single normal summon panel.
		hall.Until(() => UI_GachaNewPanel.Instance.normalPanels.Count == 1);
		UI_GachaNewSubPanel subPanel = UI_GachaNewPanel.Instance.normalPanels[0];
		// Pressing the buy button opens the pop-up that chooses between one draw and several.
		// After two frames it must be shown.
		subPanel.OnClick_BuyOne();
		hall.Frames(2);
		Assert.True(UI_MutipleBuyChestPopUp.Instance.m_isShow);
		return subPanel;
	}

	[Fact]
	public void TheGuardianChestOpensAtTheStepReachedForItsGoldInBothCopiesUntilNoneIsLeft()
	{
		using (var hall = new Hall())
		{
			int gold = hall.ServerPlayer.getItemQuantity(GOLD);
			UI_MainPagePanel.Instance.onClickGuardianChest();
			hall.Until(() => UI_GuardianChestPopup.Instance != null && UI_GuardianChestPopup.Instance.m_isShow);
			Transform chests = UI_GuardianChestPopup.Instance.chestGrid.transform;
			// The grid holds two children: the chest itself at index 0 and a text line with the
			// count and the time to the next chest.
			Assert.Equal(2, chests.childCount);
			Assert.Equal(1, hall.ClientPlayer.guardianChestTable[1].currentCount);
			// One of three chests is ready, and the next arrives in an hour. A second may already
			// have passed, giving 00:59:xx.
			Assert.Matches(@"^1/3 chests, next: (01:00:00|00:59:\d\d)$", chests.GetComponentInChildren<TextOnly_SItem>().TextContent.text);

			// Opening the one ready chest gives 1000 gold on both copies and drops the count to 0.
			chests.GetChild(0).GetComponent<ItemObject>().OnClick();
			hall.Until(() => UI_GetItemPopUp.Instance != null && UI_GetItemPopUp.Instance.m_isShow);
			Assert.Matches(@"^0/3 chests, next: (01:00:00|00:59:\d\d)$", chests.GetComponentInChildren<TextOnly_SItem>().TextContent.text);
			Assert.Equal(0, hall.ClientPlayer.guardianChestTable[1].currentCount);
			Assert.Equal(gold + 1000, hall.ClientPlayer.getItemQuantity(GOLD));
			Assert.Equal(gold + 1000, hall.ServerPlayer.getItemQuantity(GOLD));
			Assert.Equal(0, hall.ServerPlayer.guardianChestTable[1].currentCount);

			// The next chest comes an hour later.
			hall.Frames(2);
			// The item pop-up is hidden before clicking the chest again.
			UI_GetItemPopUp.Instance.Hide(true);
			chests.GetChild(0).GetComponent<ItemObject>().OnClick();
			hall.Frames(30);
			Assert.Equal("No chests to open.", TextAlertSystem.Instance.txtMessage.text);
			// The refused open leaves the server's gold at its earlier gain.
			Assert.Equal(gold + 1000, hall.ServerPlayer.getItemQuantity(GOLD));
		}
	}

	[Fact]
	public void TheMidasHandTurnsDiamondsIntoGoldInBothCopies()
	{
		using (var hall = new Hall())
		{
			int gold = hall.ServerPlayer.getItemQuantity(GOLD);
			// The gold plus button opens the Midas hand pop-up, which has three uses left.
			UI_ResourcesPanel.Instance.onClickPlusMoneyButton();
			hall.Frames(2);
			Assert.Equal("3/3", UI_MidasHandPopUp.Instance.txtUseLeft.text);
			UI_MidasHandPopUp.Instance.onClick_Use();
			// This waits for the server to record the first use.
			hall.Until(() => hall.ServerPlayer.playerDBEntity.midasHandCount == 1);

			Assert.Equal("2/3", UI_MidasHandPopUp.Instance.txtUseLeft.text);
			// The gold gained equals the midasHandValue of the player's level data.
			int value = hall.ClientPlayer.playerDBEntity.levelData.playerLevelData.midasHandValue;
			Assert.Equal(gold + value, hall.ClientPlayer.getItemQuantity(GOLD));
			Assert.Equal(gold + value, hall.ServerPlayer.getItemQuantity(GOLD));
			// One use costs 10 diamonds: 480 - 10 = 470.
			Assert.Equal(470, Diamonds(hall.ClientPlayer));
			Assert.Equal(470, Diamonds(hall.ServerPlayer));
		}
	}

	[Fact]
	public void EnergyIsBoughtWithDiamondsAtTheDaysNextPriceInBothCopies()
	{
		using (var hall = new Hall())
		{
			float energy = hall.ClientPlayer.playerDBEntity.currentEnergy;
			UI_ResourcesPanel.Instance.onClickPlusAPButton();
			hall.Frames(2);
			// The day's first energy purchase costs 50, and once it is bought the next costs 100.
			Assert.Equal("50", UI_APPurchasePopUp.Instance.txtPrice.text);
			UI_APPurchasePopUp.Instance.onClick_Buy();
			hall.Until(() => hall.ClientPlayer.playerDBEntity.buyEnergyCount == 1);

			Assert.Equal("100", UI_APPurchasePopUp.Instance.txtPrice.text);
			Assert.Equal(1, hall.ServerPlayer.playerDBEntity.buyEnergyCount);
			// 480 - 50 = 430 diamonds remain on both copies.
			Assert.Equal(430, Diamonds(hall.ClientPlayer));
			Assert.Equal(430, Diamonds(hall.ServerPlayer));
			// The purchase adds the level's maximumEnergy to the energy held before.
			float full = energy + hall.ServerPlayer.playerDBEntity.levelData.playerLevelData.maximumEnergy;
			Assert.Equal(full, hall.ClientPlayer.playerDBEntity.currentEnergy);
			Assert.Equal(full, hall.ServerPlayer.playerDBEntity.currentEnergy);
		}
	}

	[Fact]
	public void APaymentIsAnsweredUnpaidAndTheVIPGiftAboveThePlayersLevelIsRefused()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.OnPaymentButtonClick();
			hall.Frames(5);
			Transform items = UI_PaymentPopUp_OnSale.Instance.PaymentScrollView.content;
			// The sale list holds exactly one payment item.
			Assert.Equal(1, items.childCount);
			UI_PaymentPopUp_OnSale.Instance.paymentSItem_OnClick(0, items.GetChild(0).gameObject);
			hall.Frames(30);
			// The payment is answered as declined, and the alert shows the text "PaymentDeclined".
			Assert.Equal("PaymentDeclined", TextAlertSystem.Instance.txtMessage.text);
			UI_PaymentPopUp.Instance.Hide(true);

			UI_MainPagePanel.Instance.OnFirstPaymentButtonClick();
			hall.Frames(5);
			Assert.Equal("VIP 1 gift", UI_VIPPopUp.Instance.Title.text);
			// The VIP 1 gift is above the player's VIP level, so its button shows why it can't be
			// taken.
			Assert.Equal("VIP level too low", UI_VIPPopUp.Instance.NotExcuteButtonContent.text);
			UI_VIPPopUp.Instance.OnPaymentButtonClick();
			hall.Frames(30);
			Assert.Equal("Your VIP level is too low.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(480, Diamonds(hall.ClientPlayer));
			Assert.Equal(480, Diamonds(hall.ServerPlayer));
			// Nothing was charged and no VIP gift was recorded on the server.
			Assert.Empty(hall.ServerPlayer.vipGiftTable);
		}
	}

	[Fact]
	public void TheShopSellsAnItemAndRefreshesForItsPrice()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.Shop_OnClick();
			hall.Frames(5);
			Transform grid = UI_ShopPanel.Instance.Grid.transform;
			// The basic shop's grid holds three items.
			Assert.Equal(3, grid.childCount);
			// This is the first sold item of slot 0, whose quantity the purchase should add.
			ItemDBEntity soul = hall.ClientPlayer.merchantDictionary["basic"].itemTable[0].soldItemList[0];
			int held = hall.ServerPlayer.getItemQuantity(soul.itemId);
			grid.GetChild(0).GetComponent<ShopPanel_SItem>().onClick();
			hall.Frames(2);
			UI_ShopBuyItemPopPanel.Instance.ConfirmBuyItem_OnClick();
			// This waits for the client to gain the item's quantity, then checks the server's
			// count and the 50-diamond price: 480 - 50 = 430.
			hall.Until(() => hall.ClientPlayer.getItemQuantity(soul.itemId) == held + soul.quantity);
			Assert.Equal(held + soul.quantity, hall.ServerPlayer.getItemQuantity(soul.itemId));
			Assert.Equal(430, Diamonds(hall.ClientPlayer));
			Assert.Equal(430, Diamonds(hall.ServerPlayer));

			UI_ShopPanel.Instance.RefreshShop_OnClick();
			hall.Frames(2);
			// The refresh asks for confirmation and names its price of 10 diamonds.
			Assert.StartsWith("Refresh the shop for 10", UI_YesOrNoPopUp.Instance.Content.text);
			UI_YesOrNoPopUp.Instance.Confirm_OnClick();
			// The refresh restocks the slot sold out before.
			hall.Until(() => hall.ClientPlayer.merchantDictionary["basic"].itemTable[0].buyCount == 0);
			// The refresh costs 10: 430 - 10 = 420 on both copies, with each refresh count at 1.
			Assert.Equal(420, Diamonds(hall.ClientPlayer));
			Assert.Equal(420, Diamonds(hall.ServerPlayer));
			Assert.Equal(1, hall.ClientPlayer.merchantDictionary["basic"].refreshCount);
			Assert.Equal(1, hall.ServerPlayer.merchantDictionary["basic"].refreshCount);
			Assert.Equal(0, hall.ServerPlayer.merchantDictionary["basic"].itemTable[0].buyCount);
			// The restocked slot no longer shows its sold-out mark.
			Assert.False(grid.GetChild(0).GetComponent<ShopPanel_SItem>().soldOutObj.activeSelf);
		}
	}

	[Fact]
	public void TheNextShopWithNoShopOpenAfterTheDayTurnedKeepsTheShopShown()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.Shop_OnClick();
			hall.Frames(5);
			string title = UI_ShopPanel.Instance.ShopTitle.text;
			// The day turns with the shop shown: its stock awaits the day's refresh, and the black market hasn't appeared.
			foreach (MerchantItemDBEntity item in hall.ClientPlayer.merchantDictionary["basic"].itemTable.Values)
			{
				// Only the client's refresh times are moved back a day.
				item.lastRefreshTime = item.lastRefreshTime.AddDays(-1);
			}
			// The click runs on a pool thread and must return within 5 s. Wait returns false on
			// timeout, so the test fails instead of hanging if the click never returns.
			Assert.True(System.Threading.Tasks.Task.Run(() => UI_ShopPanel.Instance.NextShop_OnClick()).Wait(5000));
			hall.Frames(5);
			// With no other shop open, the same shop stays shown.
			Assert.Equal(title, UI_ShopPanel.Instance.ShopTitle.text);
		}
	}

	[Fact]
	public void TheBlackMarketIsClosedUntilItAppearsAfterASweepThenTheHallShowsItsTimeAndItOpens()
	{
		using (var hall = new Hall())
		{
			var button = UI_MainPagePanel.Instance.GetComponentInChildren<UI_SpecialMerchantLevelButton>();
			hall.Frames(2);
			// Before the black market has appeared, its hall button is hidden and a click says the
			// shop is closed.
			Assert.False(button.button.gameObject.activeSelf);
			button.onClick();
			hall.Frames(5);
			Assert.Equal("The shop is closed.", TextAlertSystem.Instance.txtMessage.text);

			// The first normal stage, passed with three stars, swept once: the black market appears.
			UI_MainPagePanel.Instance.Campaign_OnClick();
			hall.Frames(5);
			// The first chapter tile, then the first stage block, lead to the stage panel where a
			// single sweep is made.
			UI_CampaignEpisodePanel.Instance.chapterGrid.GetComponentsInChildren<SpecialChapterPanel_SItem>()[0].OnClick_WholeButton();
			hall.Frames(5);
			UI_NewCampaignPanel.Instance.chapterView.allBlockGrid.GetComponentsInChildren<NewCampaignStageBlock>()[0].onClick();
			hall.Frames(5);
			UI_StageInformationPanel.Instance.onClick_Sweep(1);
			// The sweep makes the "black" merchant on the client, and its update time matches the
			// server's.
			hall.Until(() => hall.ClientPlayer.merchantDictionary.ContainsKey("black"));
			Assert.Equal(hall.ServerPlayer.merchantDictionary["black"].latestUpdateTime, hall.ClientPlayer.merchantDictionary["black"].latestUpdateTime);
			UI_StageInformationPanel.Instance.Hide(true);
			// Returning to the main page lets the hall button pick up the new merchant.
			UI_MainUIManager.Instance.switchPanels(PanelName.MainPage);
			hall.Frames(5);

			Assert.True(button.button.gameObject.activeSelf);
			// The time left shows as minutes and seconds starting from about 60 minutes, so 59:xx
			// or 60:xx.
			Assert.Matches(@"^(59|60):\d\d$", button.latestTimeText.text);
			button.onClick();
			hall.Frames(5);
			Assert.Equal("Black Market", UI_ShopPanel.Instance.ShopTitle.text);
			// The opened black market lists two items.
			Assert.Equal(2, UI_ShopPanel.Instance.Grid.transform.childCount);
		}
	}

	[Fact]
	public void TheRouletteSpinsOnceForItsPriceAndItsWheelIsResetForItsOwn()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickRoulette();
			hall.Until(() => UI_RoulettePanel.Instance != null && UI_RoulettePanel.Instance.m_isShow);
			hall.Frames(2);
			Assert.Equal(1, UI_RoulettePanel.Instance.rouletteGrid.transform.childCount);
			// The wheel starts with four items and a spin price of 20.
			Assert.Equal(4, UI_RoulettePanel.Instance.itemGrid.transform.childCount);
			Assert.Equal(20, UI_RoulettePanel.Instance.spinPrice.item.quantity);

			UI_RoulettePanel.Instance.onClick_BuyOne();
			hall.Until(() => UI_GetItemPopUp.Instance != null && UI_GetItemPopUp.Instance.m_isShow);
			hall.Frames(2);
			// After one spin the wheel shows three items, and the next spin costs 40.
			Assert.Equal(3, UI_RoulettePanel.Instance.itemGrid.transform.childCount);
			Assert.Equal(40, UI_RoulettePanel.Instance.spinPrice.item.quantity);
			Assert.Equal(1, hall.ClientPlayer.rouletteDictionary["roulette_1"][0].drawCounter);
			Assert.Equal(1, hall.ServerPlayer.rouletteDictionary["roulette_1"][0].drawCounter);
			int diamonds = Diamonds(hall.ServerPlayer);
			// Rather than assuming the price, the test only checks that diamonds and gold agree on
			// both copies.
			Assert.Equal(diamonds, Diamonds(hall.ClientPlayer));
			Assert.Equal(hall.ServerPlayer.getItemQuantity(GOLD), hall.ClientPlayer.getItemQuantity(GOLD));
			UI_GetItemPopUp.Instance.Hide(true);

			// The reset restores four items for 10 diamonds on both copies.
			UI_RoulettePanel.Instance.onClick_Reset();
			hall.Until(() => hall.ServerPlayer.rouletteDictionary["roulette_1"][0].resetCounter == 1);
			hall.Until(() => UI_RoulettePanel.Instance.itemGrid.transform.childCount == 4);
			Assert.Equal(diamonds - 10, Diamonds(hall.ServerPlayer));
			Assert.Equal(diamonds - 10, Diamonds(hall.ClientPlayer));

			// With a summon ticket (given to both copies, as a gift gives it) the spin takes the ticket instead.
			foreach (PlayerData player in new[] { hall.ServerPlayer, hall.ClientPlayer })
			{
				// GainItemGOP is executed on each PlayerData in turn, so both copies hold one
				// ticket.
				new GainItemGOP(TICKET, 1).execute(player);
			}
			UI_RoulettePanel.Instance.onClick_BuyOne();
			hall.Until(() => hall.ClientPlayer.rouletteDictionary["roulette_1"][0].ticketDrawCounter == 1);
			Assert.Equal(1, hall.ServerPlayer.rouletteDictionary["roulette_1"][0].ticketDrawCounter);
			// The ticket spin uses up the ticket on both copies and is counted under
			// ticketDrawCounter.
			Assert.Equal(0, hall.ServerPlayer.getItemQuantity(TICKET));
			Assert.Equal(0, hall.ClientPlayer.getItemQuantity(TICKET));
			Assert.Equal(Diamonds(hall.ServerPlayer), Diamonds(hall.ClientPlayer));
		}
	}

	[Fact]
	public void TheEventsGiftIsBoughtOnceForDiamondsAndASecondPurchaseIsRefused()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickGift();
			hall.Until(() => UI_XOP_Popup.Instance != null && UI_XOP_Popup.Instance.m_isShow);
			// The gift tile whose data key is 1 opens the buyable gift sub-panel.
			GiftTile(tile => tile.data.key == 1).OnClickSItem();
			var gift = (UI_XOperationSubPanel_BuyAbleGift)UI_XOP_Popup.Instance.subPanelScript;
			gift.onClick_BuyGift();
			hall.Until(() => UI_ConfirmOnlyPopUp.Instance != null && UI_ConfirmOnlyPopUp.Instance.m_isShow);
			// The gift costs 30 diamonds, 480 - 30 = 450, and leaves 30000 gold on both copies.
			Assert.Equal(450, Diamonds(hall.ClientPlayer));
			Assert.Equal(450, Diamonds(hall.ServerPlayer));
			Assert.Equal(30000, hall.ClientPlayer.getItemQuantity(GOLD));
			Assert.Equal(30000, hall.ServerPlayer.getItemQuantity(GOLD));

			gift.onClick_BuyGift();
			hall.Frames(30);
			// The second purchase is refused and the server keeps 450 diamonds.
			Assert.Equal("You have bought all of this gift.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(450, Diamonds(hall.ServerPlayer));
		}
	}

	// A tile of the gift screen's list.
	static UI_XOperation_SItem GiftTile(System.Func<UI_XOperation_SItem, bool> which)
	{
		// Enumerable.First throws if no tile matches, which fails the test at this point.
		return System.Linq.Enumerable.First(UI_XOP_Popup.Instance.gridXOPButtons.GetComponentsInChildren<UI_XOperation_SItem>(), which);
	}

	[Fact]
	public void TheHallShowsTheEventsSpecialGiftAndALuckyBagAndNoMilkGiftWithoutPayments()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel main = UI_MainPagePanel.Instance;
			Assert.True(main.specialGiftButton1.gameObject.activeSelf);
			Assert.True(main.luckyBagButton1.gameObject.activeSelf);
			// With no payments made, the milk gift button stays hidden.
			Assert.False(main.milkGiftN.gameObject.activeSelf);

			main.luckyBagButton1.OnClickSItem();
			hall.Until(() => UI_XOP_Popup.Instance != null && UI_XOP_Popup.Instance.m_isShow);
			var bag = (UI_XOperationSubPanel_BuyableWeightedGift)UI_XOP_Popup.Instance.subPanelScript;
			// The pop-up opened from the lucky bag button shows the same operation: the same
			// picture, and a name equal to the button's label.
			Assert.Equal(main.luckyBagButton1.data.leftPic, bag.data.leftPic);
			Assert.Equal(main.luckyBagButton1.LuckyBagName.text, bag.data.xOperationGenerator.strName);
			UI_XOP_Popup.Instance.Hide(true);

			main.specialGiftButton1.onClick();
			hall.Until(() => UI_XOP_Popup.Instance.m_isShow);
			var gift = (UI_XOperationSubPanel_BuyAbleGift)UI_XOP_Popup.Instance.subPanelScript;
			// The special gift opened from the hall is gift 2 and has one gain item.
			Assert.Equal(2, gift.giftExcel.id);
			Assert.Equal(1, gift.gridGainItems.transform.childCount);
		}
	}

	[Fact]
	public void TheLuckyBagIsBoughtForDiamondsWithItsDrawnItemsInBothCopiesAndOnlyUpToItsLimit()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickGift();
			hall.Until(() => UI_XOP_Popup.Instance != null && UI_XOP_Popup.Instance.m_isShow);
			// The tile is chosen by its type and by the name "Lucky bag".
			GiftTile(tile => tile is UI_XOperation_SItem_ForLuckyBag && ((UI_XOperation_SItem_ForLuckyBag)tile).LuckyBagName.text == "Lucky bag").OnClickSItem();
			var bag = (UI_XOperationSubPanel_BuyableWeightedGift)UI_XOP_Popup.Instance.subPanelScript;
			Assert.Equal("0/1", bag.txtPersonalTime.text);
			// The bag can give any of three items. One purchase shows one drawn item.
			Assert.Equal(3, bag.gridGainItems.transform.childCount);

			bag.onClick_BuyGift();
			hall.Until(() => UI_ConfirmOnlyPopUp.Instance != null && UI_ConfirmOnlyPopUp.Instance.m_isShow);
			Assert.Equal("1/1", bag.txtPersonalTime.text);
			Assert.Equal(1, UI_ConfirmOnlyPopUp.Instance.ItemGrid.transform.childCount);
			// The bag costs 50: 480 - 50 = 430 on both copies, and the server's bought amount for
			// weighted gift 1 becomes 1.
			Assert.Equal(430, Diamonds(hall.ClientPlayer));
			Assert.Equal(430, Diamonds(hall.ServerPlayer));
			Assert.Equal(1, hall.ServerPlayer.weightedGiftList.Find(w => w.weightedGiftId == 1).alreadyBuyAmount);
			// Gold, item 4001 and item 5 are compared because the drawn item lands on both copies.
			foreach (int item in new[] { GOLD, 4001, 5 })
			{
				Assert.Equal(hall.ServerPlayer.getItemQuantity(item), hall.ClientPlayer.getItemQuantity(item));
			}

			bag.onClick_BuyGift();
			hall.Frames(30);
			// The limit of one is reached, so the second purchase is refused and no diamonds are
			// taken.
			Assert.Equal("You cannot buy this gift any more.", TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(430, Diamonds(hall.ServerPlayer));
		}
	}

	[Fact]
	public void ThePuzzlesBagsGiveItsRarePiecesWhoseBonusIsClaimedOnceAndTheBoardRanksThePlayer()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.OnPuzzleGameClick();
			hall.Until(() => UI_PuzzlePopup.Instance != null && UI_PuzzlePopup.Instance.m_isShow);
			UI_PuzzlePopup puzzle = UI_PuzzlePopup.Instance;
			// The board ranks the player first.
			hall.Until(() => puzzle.selfData.txtRank.text == "1");
			Assert.Equal("Puzzle points", puzzle.selfData.txtValueName.text);
			// The bonus button stays disabled until all three rare pieces are held.
			Assert.False(puzzle.rarePuzzleGetBonus.interactable);

			// Each bag gives one of the rare puzzle's three pieces, drawn at random, until all are held.
			puzzle.weightedGiftGrid.transform.GetChild(0).GetComponent<PersonalGiftSItem>().onClickToBuy();
			hall.Until(() => UI_XOP_Popup.Instance != null && UI_XOP_Popup.Instance.m_isShow);
			var bag = (UI_XOperationSubPanel_BuyableWeightedGift)UI_XOP_Popup.Instance.subPanelScript;
			// The loop buys until the bonus button becomes enabled. Each buy waits until the
			// client's record list for 1301 holds one more entry, so a repeated piece just adds a
			// further buy.
			for (int bought = 1; !puzzle.rarePuzzleGetBonus.interactable; bought++)
			{
				bag.onClick_BuyGift();
				hall.Until(() => hall.ClientPlayer.xopWeightedGiftRecords.ContainsKey(1301) && hall.ClientPlayer.xopWeightedGiftRecords[1301].Count == bought);
			}
			// The diamond count is taken after all the bags, so the bonus's +60 can be checked
			// against it.
			int diamonds = Diamonds(hall.ServerPlayer);
			Assert.Equal(diamonds, Diamonds(hall.ClientPlayer));
			Assert.Equal(hall.ServerPlayer.getItemQuantity(1301), hall.ClientPlayer.getItemQuantity(1301));

			puzzle.onGetRarePuzzleBonusClick();
			hall.Until(() => UI_GetItemPopUp.Instance != null && UI_GetItemPopUp.Instance.m_isShow);
			Assert.Equal(diamonds + 60, Diamonds(hall.ClientPlayer));
			Assert.Equal(diamonds + 60, Diamonds(hall.ServerPlayer));
			// The server records the rare puzzle as complete once its bonus is claimed.
			Assert.True(hall.ServerPlayer.xopPuzzleBonusRecords[1301].rarePuzzleComplete);

			puzzle.onGetRarePuzzleBonusClick();
			hall.Frames(30);
			Assert.Equal("You already claimed this puzzle's bonus.", TextAlertSystem.Instance.txtMessage.text);
			// The second claim is refused and the server's diamonds stay at +60.
			Assert.Equal(diamonds + 60, Diamonds(hall.ServerPlayer));
		}
	}
}
