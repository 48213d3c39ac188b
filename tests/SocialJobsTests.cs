/*
 * Drives the hall's social and reward screens through their click handlers and checks each outcome
 * on the screen and in both copies of the player. Each test opens its own hall and first reads a
 * baseline balance from the server copy. It then clicks through a screen and waits on a visible
 * signal or a fixed number of frames. Finally it asserts the same change on ServerPlayer and
 * ClientPlayer. Error cases check the alert text and that nothing changed.
 */
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The social jobs from the hall: missions, bonuses, mail, friends, chat and settings, each played through
/// its screens' handlers and checked on the screen and in both copies of the player.
/// </summary>
[Collection("Engine")]
public class SocialJobsTests
{
	/// <summary>
	/// Called on either copy so a test can compare the server's balance with the client's against
	/// one baseline.
	/// </summary>
	static int Diamonds(PlayerData player) { return player.getDiamondValue(); }

	static int Gold(PlayerData player) { return player.getGoldValue(); }

	/// <summary>
	/// Inactive children are included, so items under hidden or not yet shown objects count too; a
	/// Single() over this result fails on zero or several matches.
	/// </summary>
	static T[] Items<T>(GameObject parent) where T : Component
	{
		return parent.GetComponentsInChildren<T>(true);
	}

	[Fact]
	public void AFinishedAchievementIsClaimedForItsReward()
	{
		using (var hall = new Hall())
		{
			// The baseline is read from the server copy alone, so both copies must hold the same
			// amount before the claim for the later equalities to hold.
			int diamonds = Diamonds(hall.ServerPlayer);
			UI_MainPagePanel.Instance.OnClickAchievement();
			hall.Frames(5);
			// Single also proves the grid lists exactly one achievement of group 5, and it must
			// already show as ready to claim.
			NewAchievementSItem item = Items<NewAchievementSItem>(UI_NewAchievementPopup.Instance.achievementGrid).Single(i => i.data.groupId == 5);
			Assert.True(item.areaAbleFinish.activeSelf);

			item.Onclick();
			// The wait is on the client copy; the server copy is asserted right after, so both
			// must be finished once the client's is.
			hall.Until(() => hall.ClientPlayer.missionController.isFinished(5, 0));
			Assert.True(hall.ServerPlayer.missionController.isFinished(5, 0));
			Assert.Equal(diamonds + 30, Diamonds(hall.ServerPlayer));
			Assert.Equal(diamonds + 30, Diamonds(hall.ClientPlayer));
		}
	}

	[Fact]
	public void ADailyMissionThenTheFinalDailyBonusAreClaimed()
	{
		using (var hall = new Hall())
		{
			int diamonds = Diamonds(hall.ServerPlayer);
			UI_MainPagePanel.Instance.OnClickDailyBonus();
			hall.Frames(10);
			UI_NewDailyPopup popup = UI_NewDailyPopup.Instance;
			// Sorting the keys descending makes the check independent of the table's order: there
			// must be exactly two missions, keyed 6 and 2.
			Assert.Equal(new[] { 6, 2 }, popup.missionTable.Keys.OrderByDescending(k => k).ToArray());
			Assert.True(popup.normalFinalMission.areaNotFinish.activeSelf);

			// Claiming mission 6 is what turns the final mission claimable; the second click on
			// the final mission claims it, recorded as mission 3 finished with 20 diamonds.
			popup.onClick_MissionMain(popup.missionTable[6]);
			hall.Until(() => popup.normalFinalMission.areaAbleFinish.activeSelf);
			popup.onClick_MissionMain(popup.normalFinalMission);
			hall.Until(() => popup.normalFinalMission.areaFinish.activeSelf);
			Assert.True(hall.ServerPlayer.missionController.isFinished(3, 0));
			Assert.Equal(diamonds + 20, Diamonds(hall.ServerPlayer));
			Assert.Equal(diamonds + 20, Diamonds(hall.ClientPlayer));
		}
	}

	[Fact]
	public void TheSignInSheetSignsTodayIn()
	{
		using (var hall = new Hall())
		{
			int gold = Gold(hall.ServerPlayer);
			UI_MainPagePanel.Instance.onClickSignIn();
			// Opening the sheet is enough to sign today in: no item is clicked, and the bonus
			// count reaching "1" is the signal that the sign-in came back.
			hall.Until(() => UI_SignInSheetPopUpPanel.Instance.getBonusCount.text == "1");
			Assert.Equal(28, Items<SignInItem>(UI_SignInSheetPopUpPanel.Instance.itemArea.gameObject).Length);
			Assert.True(hall.ServerPlayer.playerDBEntity.isNormalDailyBonusGot);
			Assert.Equal(gold + 100, Gold(hall.ServerPlayer));
			Assert.Equal(gold + 100, Gold(hall.ClientPlayer));
			Assert.True(hall.ClientPlayer.playerDBEntity.isNormalDailyBonusGot);
		}
	}

	[Fact]
	public void TheFirstDayOfTheSevenDayLoginIsClaimed()
	{
		using (var hall = new Hall())
		{
			int gold = Gold(hall.ServerPlayer);
			UI_MainPagePanel.Instance.OnLoginSevenDaysButtonClick();
			hall.Frames(5);
			UI_LoginSevenDaysEventPopUp popup = UI_LoginSevenDaysEventPopUp.Instance;
			Assert.Equal(7, popup.loginSevenDaysItemList.Count);
			// The item at index 1 is the one that must be claimable and is clicked; afterwards
			// both copies record only day 1 and 200 gold more.
			Assert.True(popup.loginSevenDaysItemList[1].CanGet.activeSelf);

			popup.loginSevenDaysItemList[1].OnClick();
			hall.Until(() => popup.loginSevenDaysItemList[1].AlreadyGot.activeSelf);
			Assert.Equal(new[] { 1 }, hall.ServerPlayer.playerDBEntity.loginSevenDays);
			Assert.Equal(new[] { 1 }, hall.ClientPlayer.playerDBEntity.loginSevenDays);
			Assert.Equal(gold + 200, Gold(hall.ServerPlayer));
			Assert.Equal(gold + 200, Gold(hall.ClientPlayer));
		}
	}

	[Fact]
	public void AMailsGiftsAreTakenAndTheMailIsGone()
	{
		using (var hall = new Hall())
		{
			int diamonds = Diamonds(hall.ServerPlayer);
			UI_MainPagePanel.Instance.onClickMail();
			hall.Frames(5);
			UI_MailPopUp popup = UI_MailPopUp.Instance;
			// Single requires exactly one mail in the grid; its title must read as shown once it
			// is opened.
			MailListItem mail = Items<MailListItem>(popup.mailGrid).Single();
			mail.onClick();
			Assert.Equal("Welcome", popup.txtTitle.text);

			popup.onClick_Take();
			hall.Until(() => hall.ClientPlayer.mailDictionary.Count == 0);
			// After the client's mail is gone, five more frames let the grid rebuild before it is
			// checked empty.
			hall.Frames(5);
			Assert.Empty(hall.ServerPlayer.mailDictionary);
			Assert.Empty(Items<MailListItem>(popup.mailGrid));
			Assert.Equal(diamonds + 50, Diamonds(hall.ServerPlayer));
			Assert.Equal(diamonds + 50, Diamonds(hall.ClientPlayer));
		}
	}

	[Fact]
	public void AFriendsRequestIsAcceptedAFriendRemovedAndAnotherPlayerFoundAndAsked()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickFriend();
			hall.Frames(5);
			UI_FriendListPopUp popup = UI_FriendListPopUp.Instance;
			popup.onClickTab("AcceptList");
			// The accept tab's counter shows one pending request out of 20 before acceptance and
			// drops to 0 after it.
			hall.Until(() => popup.currentFriend.text == "1/20");
			FriendListSItem asker = Items<FriendListSItem>(popup.friendListArea).Single();
			Assert.Equal("Cinder", asker.playerName.text);

			asker.onClickAccept();
			hall.Until(() => popup.currentFriend.text == "0/20");
			popup.onClickTab("FriendList");
			hall.Until(() => popup.currentFriend.text == "2/20");
			// After acceptance the friend list holds two names, sorted here so their order on
			// screen does not matter, and the server holds keys 2 and 3.
			Assert.Equal(new[] { "Bramble", "Cinder" }, Items<FriendListSItem>(popup.friendListArea).Select(i => i.playerName.text).OrderBy(n => n));
			Assert.Equal(new[] { 2, 3 }, hall.Server.Operations.Social.friends);
			// Removing the friend whose key is 2 leaves only key 3 on the server and the counter
			// at 1/20.
			Items<FriendListSItem>(popup.friendListArea).Single(i => i.playerName.text == "Bramble").onClickDeclineAccept();
			hall.Until(() => popup.currentFriend.text == "1/20");
			Assert.Equal(new[] { 3 }, hall.Server.Operations.Social.friends);

			popup.searchName.text = "Dune";
			popup.onClickSearchButton();
			hall.Until(() => UI_FriendDetailPopUp.Instance.m_isShow);
			Assert.Equal("Dune", UI_FriendDetailPopUp.Instance.txtName.text);
			Assert.True(UI_FriendDetailPopUp.Instance.imgLeaderHero.gameObject.activeSelf);
			UI_FriendDetailPopUp.Instance.onClick_AddFriend();
			// Sending the request shows no signal to wait on, so a fixed ten frames pass before
			// the server's asked list must hold key 4 alone.
			hall.Frames(10);
			Assert.Equal(new[] { 4 }, hall.Server.Operations.Social.asked);
		}
	}

	[Fact]
	public void AServerWideMessageComesBackIntoTheChatAndTheHallsPreview()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.ChatSystem_OnClick();
			hall.Frames(10);
			UI_ChatSystemPopUp chat = UI_ChatSystemPopUp.Instance;
			chat.TabButton_OnClick("World");
			chat.serverInputField.text = "Hello";
			chat.SendButton_OnClick();
			// The message must come back through the server into the chat grid, the quick window
			// and the hall's single-message preview, and raise the daily server-wide count to 1 in
			// both copies.
			hall.Until(() => Items<ChatSystem_QuckWindow_SItem>(UI_MainPagePanel.Instance.chatQuickWindow).Length == 1);
			Assert.Equal("Hello", Items<ChatSystem_PopUpPanel_SItem>(chat.Grid).Single().chatMessage.messageContent);
			Assert.Equal("Hello", Items<ChatSystem_QuckWindow_SItem>(UI_MainPagePanel.Instance.chatQuickWindow).Single().content.text);
			hall.Until(() => UI_MainPagePanel.Instance.singleChatMessage.Length == 1 && UI_MainPagePanel.Instance.singleChatMessage[0].content.text == "Hello");
			Assert.Equal(1, hall.ServerPlayer.playerDBEntity.serverWideChatTimes);
			Assert.Equal(1, hall.ClientPlayer.playerDBEntity.serverWideChatTimes);
		}
	}

	[Fact]
	public void AChatMessageTooLongOrANicknameLeftEmptyEndsInTheirAlerts()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.ChatSystem_OnClick();
			hall.Frames(10);
			UI_ChatSystemPopUp.Instance.TabButton_OnClick("World");
			// A 35-character message is refused at once: the alert is asserted without waiting,
			// and the server-wide count stays 0.
			UI_ChatSystemPopUp.Instance.serverInputField.text = new string('a', 35);
			UI_ChatSystemPopUp.Instance.SendButton_OnClick();
			Assert.Equal(GameOPResultCode.SendMessageTooLong.getDisplayString(), TextAlertSystem.Instance.txtMessage.text);
			Assert.Equal(0, hall.ClientPlayer.playerDBEntity.serverWideChatTimes);

			UI_MainPagePanel.Instance.onClickSystemSetting();
			hall.Frames(5);
			UI_PlayerSettingPanel.Instance.OnClick_ChangeNickName();
			// A name of one space counts as empty, and the nickname stays unchanged in both
			// copies.
			UI_ChangeNamePopUp.Instance.inputName.text = " ";
			UI_ChangeNamePopUp.Instance.onClick_Confirm();
			hall.Until(() => TextAlertSystem.Instance.txtMessage.text == GameOPResultCode.NewNicknameIsEmpty.getDisplayString());
			Assert.Equal("Aster", hall.ClientPlayer.playerDBEntity.nickname);
			Assert.Equal("Aster", hall.ServerPlayer.playerDBEntity.nickname);
		}
	}

	[Fact]
	public void TheChannelOptionsTurnTheServerWideChannelOff()
	{
		using (var hall = new Hall())
		{
			// The channel is set as shown first so one click must turn it off. It is set back at
			// the end so later tests start from the same value.
			PlayerPrefs.SetInt("ChatChannelShown_ServerWide", 1);
			UI_MainPagePanel.Instance.onClickSetting();
			hall.Frames(5);
			UI_ChannelOptionPopUp.Instance.serverWideSwitch.OnClick();
			Assert.False(UI_ChannelOptionPopUp.Instance.serverWideSwitch.status);
			// Only the server-wide switch flips; the guild switch keeps its on state.
			Assert.True(UI_ChannelOptionPopUp.Instance.guildSwitch.status);
			Assert.Equal(0, PlayerPrefs.GetInt("ChatChannelShown_ServerWide", 1));
			PlayerPrefs.SetInt("ChatChannelShown_ServerWide", 1);
		}
	}

	[Fact]
	public void ThePlayerSettingsChangeTheNicknameAndThePicture()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickSystemSetting();
			hall.Frames(5);
			UI_PlayerSettingPanel settings = UI_PlayerSettingPanel.Instance;
			Assert.True(settings.m_isShow);
			Assert.Equal("Aster", settings.txtPlayerName.text);

			settings.OnClick_ChangeNickName();
			UI_ChangeNamePopUp.Instance.inputName.text = "Rowan";
			UI_ChangeNamePopUp.Instance.onClick_Confirm();
			// The new nickname must reach the settings panel, both copies and the rough info
			// panel.
			hall.Until(() => settings.txtPlayerName.text == "Rowan");
			Assert.Equal("Rowan", hall.ServerPlayer.playerDBEntity.nickname);
			Assert.Equal("Rowan", hall.ClientPlayer.playerDBEntity.nickname);
			Assert.Equal("Rowan", UI_PlayerRoughInfoPanel.Instance.PlayerName.text);

			settings.OnClick_ChangePlayerPic();
			// Picking an icon both saves its picture name and closes the selection pop-up, which
			// is the wait signal.
			Items<IconPrefab>(UI_SelectIconPopUp.Instance.grid.gameObject).Single(i => i.iconStruct.frontPicName == "shero2").onClick();
			hall.Until(() => !UI_SelectIconPopUp.Instance.m_isShow);
			Assert.Equal("shero2", hall.ServerPlayer.playerDBEntity.picName);
			Assert.Equal("shero2", hall.ClientPlayer.playerDBEntity.picName);
		}
	}

	[Fact]
	public void TheSystemSettingsRedeemAGiftCodeAndGiveTheLegacyCode()
	{
		using (var hall = new Hall())
		{
			int diamonds = Diamonds(hall.ServerPlayer);
			UI_MainPagePanel.Instance.onClickSystemSetting();
			hall.Frames(5);
			UI_PlayerSettingPanel.Instance.OnClick_SystemSetting();
			UI_SystemSettingPanel system = UI_SystemSettingPanel.Instance;
			Assert.Equal("English", system.txtLanguage.text);
			// The language label and the language grid's only button both read English.
			Assert.Equal("English", Items<LanguageObject>(system.languageGrid).Single().txtButtonText.text);

			system.inputGiftCode.text = "WELCOME";
			system.onClick_GiftCode();
			// A valid gift code gives 30 diamonds, waited for on the client copy and then checked
			// on the server copy.
			hall.Until(() => Diamonds(hall.ClientPlayer) == diamonds + 30);
			Assert.Equal(diamonds + 30, Diamonds(hall.ServerPlayer));

			system.inputEmail.text = "aster@example.com";
			system.onClick_LegacyCode();
			// Once an email is given, the legacy code shown must equal the server's stored code,
			// and the client copy must hold the same one.
			hall.Until(() => system.txtLegacyCode.text == hall.ServerPlayer.playerDBEntity.legacyCode);
			Assert.Equal(hall.ServerPlayer.playerDBEntity.legacyCode, hall.ClientPlayer.playerDBEntity.legacyCode);
		}
	}
	[Fact]
	public void TheEventsExchangeGoldForDiamondsAndGiveTheFirstDaysGift()
	{
		using (var hall = new Hall())
		{
			int gold = Gold(hall.ServerPlayer), diamonds = Diamonds(hall.ServerPlayer);
			UI_MainPagePanel.Instance.onClickActivity();
			hall.Until(() => UI_XOP_Popup.Instance.m_isShow);
			UI_XOP_Popup popup = UI_XOP_Popup.Instance;
			// Only the first three event buttons are compared, in order, and the first one is the
			// event opened by default.
			Assert.Equal(new[] { "Gold for diamonds", "Daily gifts", "Diamond bonus" }, Items<UI_XOperation_SItem>(popup.gridXOPButtons.gameObject).Select(i => i.data.strName).Take(3));
			Assert.Equal("Gold for diamonds", popup.txtXOPTitle.text);

			Items<XOperationExchange_SItem>(popup.subPanelScript.gameObject).Single().onClick_Exchange();
			// The exchange only goes ahead after the yes-or-no pop-up is confirmed; it turns 1000
			// gold into 10 diamonds.
			UI_YesOrNoPopUp.Instance.Confirm_OnClick();
			hall.Until(() => Diamonds(hall.ClientPlayer) == diamonds + 10);
			Assert.Equal(gold - 1000, Gold(hall.ClientPlayer));
			Assert.Equal(gold - 1000, Gold(hall.ServerPlayer));
			Assert.Equal(diamonds + 10, Diamonds(hall.ServerPlayer));

			Items<UI_XOperation_SItem>(popup.gridXOPButtons.gameObject).Single(i => i.data.key == 102).OnClickSItem();
			SignInItem firstDay = Items<SignInItem>(popup.subPanelScript.gameObject).Single(i => i.id == 1);
			// The day-1 gift of event 102 gives 100 gold: after the exchange took 1000, the
			// balance ends at gold - 900 (-1000 + 100).
			firstDay.onClick_Item(firstDay.itemObj);
			hall.Until(() => hall.ClientPlayer.dailyRecordTable.ContainsKey(102) && hall.ClientPlayer.dailyRecordTable[102].currentDays == 1);
			Assert.Equal(1, hall.ServerPlayer.dailyRecordTable[102].currentDays);
			Assert.Equal(gold - 900, Gold(hall.ServerPlayer));
			Assert.Equal(gold - 900, Gold(hall.ClientPlayer));
		}
	}
	[Fact]
	public void TheInvitesListTheInvitedGiveTheirGiftAndTakeAnInvitersCode()
	{
		using (var hall = new Hall())
		{
			int diamonds = Diamonds(hall.ServerPlayer);
			UI_MainPagePanel.Instance.onClickFriend();
			hall.Frames(5);
			UI_FriendListPopUp.Instance.onClickTab("InviteList");
			GameObject invited = UI_FriendListPopUp.Instance.inviteArea.GetComponent<InviteArea>().invitedListArea;
			hall.Until(() => Items<FriendListSItem>(invited).Length == 1);
			FriendListSItem dune = Items<FriendListSItem>(invited).Single();
			Assert.Equal("Dune", dune.playerName.text);
			Assert.True(dune.getConditionGiftButton.activeSelf);
			dune.onClickGetCondtion();
			hall.Until(() => hall.ClientPlayer.playerDBEntity.ConditionGiftGotMemberList.Contains(4));
			hall.Until(() => !Items<FriendListSItem>(invited).Single().getConditionGiftButton.activeSelf);
			Assert.Equal(new[] { 4 }, hall.ServerPlayer.playerDBEntity.ConditionGiftGotMemberList);

			UI_FriendListPopUp.Instance.onClickInviteButton();
			UI_InvitePResentPopUp invite = UI_InvitePResentPopUp.Instance;
			// The player's own invite code is the one generated for key 1. Entering key 2's code
			// sets that player as inviter and hides the inviter area.
			Assert.Equal(GiftCodeGenerator.Instace.getInviteCode(1), invite.txtInviteCode.text);
			invite.inputInviterCode.text = GiftCodeGenerator.Instace.getInviteCode(2);
			invite.onClick_AcceptInviterCode();
			hall.Until(() => hall.ClientPlayer.playerDBEntity.inviterKey == 2);
			Assert.Equal(2, hall.ServerPlayer.playerDBEntity.inviterKey);
			Assert.False(invite.inviterArea.activeSelf);
			// No balance is read between the invited player's gift and the inviter code, so the
			// 150 diamonds are the sum of both steps.
			Assert.Equal(diamonds + 150, Diamonds(hall.ServerPlayer));
			Assert.Equal(diamonds + 150, Diamonds(hall.ClientPlayer));
		}
	}
	[Fact]
	public void TheNewsOfThePlayersServerShowWhenTheHallOpens()
	{
		// The stored date is cleared so the news pops up on opening. Afterwards it holds the
		// client's synchronized date as yyyy-MM-dd, so the news would not pop up again that day.
		PlayerPrefs.SetString("NewsShownDate", string.Empty);
		using (var hall = new Hall())
		{
			hall.Until(() => UI_NewsPopUp.Instance.m_isShow);
			Assert.Equal("1/1", UI_NewsPopUp.Instance.txtPage.text);
			Assert.Equal(hall.ClientPlayer.synchronizedNowTime.ToString("yyyy-MM-dd"), PlayerPrefs.GetString("NewsShownDate", string.Empty));
		}
	}
	[Fact]
	public void TheMonthlyCardStaysUnpaidAndAGoldCardBoughtForDiamondsGivesItsDay()
	{
		using (var hall = new Hall())
		{
			int gold = Gold(hall.ServerPlayer), diamonds = Diamonds(hall.ServerPlayer);
			UI_MainPagePanel.Instance.onClickGift();
			hall.Until(() => UI_XOP_Popup.Instance.m_isShow);
			UI_XOP_Popup popup = UI_XOP_Popup.Instance;
			Items<UI_XOperation_SItem>(popup.gridXOPButtons.gameObject).Single(i => i.data.key == 1501).OnClickSItem();
			GameObject grid = ((UI_XOperationSubPanel_BuyAbleMonth)popup.subPanelScript).monthGrid.gameObject;
			UI_XOperation_BuyAbleMonth_SItem[] cards = Items<UI_XOperation_BuyAbleMonth_SItem>(grid);
			Assert.Equal(new[] { "Monthly card", "Gold card" }, cards.Select(c => c.txtName.text));

			// The monthly card is paid with money: its buy button only opens the payment pop-up,
			// and the card stays buyable with no period entry.
			cards[0].onClick_Buy();
			Assert.True(UI_PaymentPopUp.Instance.m_isShow);
			Assert.True(cards[0].areaBuyable.activeSelf);
			Assert.False(hall.ServerPlayer.periodBonusTable.ContainsKey("month_card"));

			cards[1].onClick_Buy();
			// The gold card costs 100 diamonds after confirmation; the wait is for its period
			// entry in the client copy, then five frames let the grid refresh.
			UI_YesOrNoPopUp.Instance.Confirm_OnClick();
			hall.Until(() => hall.ClientPlayer.periodBonusTable.ContainsKey("gold_card"));
			hall.Frames(5);
			UI_XOperation_BuyAbleMonth_SItem card = Items<UI_XOperation_BuyAbleMonth_SItem>(grid).Single(c => c.giftExcel.id == 1502);
			Assert.True(card.areaAlreadyBuy.activeSelf);
			Assert.Equal("30 days left", card.txtAlreadyRemainTimes.text);
			// Claiming the first day gives 2000 gold and counts one day. The remaining days shown
			// go from 30 to 29.
			card.onClick_Aquire();
			hall.Until(() => card.btnAlreadyObtain.gameObject.activeSelf);
			Assert.Equal("29 days left", card.txtAlreadyRemainTimes.text);
			Assert.Equal(1, hall.ServerPlayer.periodBonusTable["gold_card"].currentDays);
			Assert.Equal(1, hall.ClientPlayer.periodBonusTable["gold_card"].currentDays);
			Assert.Equal(gold + 2000, Gold(hall.ServerPlayer));
			Assert.Equal(gold + 2000, Gold(hall.ClientPlayer));
			Assert.Equal(diamonds - 100, Diamonds(hall.ServerPlayer));
			Assert.Equal(diamonds - 100, Diamonds(hall.ClientPlayer));

			// Bought again while it runs (from a screen not yet renewed), the gold card is refused by its period's rule.
			card.onClick_Buy();
			UI_YesOrNoPopUp.Instance.Confirm_OnClick();
			// The refusal leaves every balance and the day count as they were after the first
			// day's claim.
			hall.Until(() => TextAlertSystem.Instance.txtMessage.text == "This pass cannot be bought now.");
			Assert.Equal(diamonds - 100, Diamonds(hall.ServerPlayer));
			Assert.Equal(gold + 2000, Gold(hall.ServerPlayer));
			Assert.Equal(1, hall.ServerPlayer.periodBonusTable["gold_card"].currentDays);
		}
	}

	[Fact]
	public void TheDiamondBonusShowsTodaysSpendAndRefusesTheChestUnpaid()
	{
		using (var hall = new Hall())
		{
			int gold = Gold(hall.ServerPlayer);
			UI_MainPagePanel.Instance.onClickActivity();
			hall.Until(() => UI_XOP_Popup.Instance.m_isShow);
			UI_XOP_Popup popup = UI_XOP_Popup.Instance;
			Items<UI_XOperation_SItem>(popup.gridXOPButtons.gameObject).Single(i => i.data.key == 103).OnClickSItem();
			UI_XOperationSubPanel_Payment payment = (UI_XOperationSubPanel_Payment)popup.subPanelScript;
			// Nothing has been bought today, so the spend reads 0 of the 100 needed, and the chest
			// shown is day 1.
			Assert.Equal("Diamonds bought today: 0/100", payment.txtCurrentBonus.text);
			Assert.Equal("Day 1", payment.txtCurrentChest.text);

			payment.onClick_AquireBonus();
			// A refused chest gives no signal, so thirty fixed frames pass before checking that
			// the spend text and both gold balances are unchanged.
			hall.Frames(30);
			Assert.Equal("Diamonds bought today: 0/100", payment.txtCurrentBonus.text);
			Assert.Equal(gold, Gold(hall.ServerPlayer));
			Assert.Equal(gold, Gold(hall.ClientPlayer));
		}
	}

	[Fact]
	public void AnUnknownNameYourOwnInviteCodeOrAnUnknownGiftCodeEndInTheirAlerts()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickFriend();
			hall.Frames(5);
			UI_FriendListPopUp.Instance.searchName.text = "Nobody";
			UI_FriendListPopUp.Instance.onClickSearchButton();
			hall.Until(() => TextAlertSystem.Instance.txtMessage.text == GameOPResultCode.PlayerNotFound.getDisplayString());

			UI_FriendListPopUp.Instance.onClickInviteButton();
			// The player's own code, copied from the pop-up, is entered as the inviter code; it is
			// refused and no inviter is stored.
			UI_InvitePResentPopUp.Instance.inputInviterCode.text = UI_InvitePResentPopUp.Instance.txtInviteCode.text;
			UI_InvitePResentPopUp.Instance.onClick_AcceptInviterCode();
			hall.Until(() => TextAlertSystem.Instance.txtMessage.text == GameOPResultCode.YouCannotInviteYourself.getDisplayString());
			Assert.Null(hall.ServerPlayer.playerDBEntity.inviterKey);

			// The baseline is read only here, after the invite step, so the gift code check
			// compares against the balance just before it.
			int diamonds = Diamonds(hall.ServerPlayer);
			UI_MainPagePanel.Instance.onClickSystemSetting();
			hall.Frames(5);
			UI_PlayerSettingPanel.Instance.OnClick_SystemSetting();
			UI_SystemSettingPanel.Instance.inputGiftCode.text = "NOPE";
			UI_SystemSettingPanel.Instance.onClick_GiftCode();
			hall.Until(() => TextAlertSystem.Instance.txtMessage.text == GameOPResultCode.ThisGiftCodeIsNotExist.getDisplayString());
			Assert.Equal(diamonds, Diamonds(hall.ServerPlayer));
			Assert.Equal(diamonds, Diamonds(hall.ClientPlayer));
		}
	}
}
