/*
 * These xUnit tests drive the game's PvP, far quest, raid boss and guild screens by calling their
 * click handlers directly, then wait on a Hall until the expected state appears. Each test builds
 * its own Hall in a using block and edits both player copies the same way where setup is needed.
 * It presses buttons, waits with Hall.Until or Hall.Frames, and checks both on-screen text and the
 * ClientPlayer and ServerPlayer fields. The helpers alert, diamonds, pick and team turn result
 * codes, item counts, hero picks and team lookups into values the assertions can compare. All
 * tests share the "Engine" collection, so xUnit runs them one after another rather than in
 * parallel.
 */
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Xunit;

/// <summary>
/// The arena, summit arena, rankings, raid boss, far quest and guild jobs, played from the hall's
/// handlers against the server stand-in.
/// </summary>
[Collection("Engine")]
public class PvPJobsTests
{
	/// <summary>
	/// Builds the message shown for a result code with an empty argument array, so assertions can
	/// compare it with TextAlertSystem's current message.
	/// </summary>
	static string alert(GameOPResultCode code)
	{
		return code.getDisplayString(new string[0]);
	}

	/// <summary>
	/// Reads the diamond count by the configured diamond item id; tests call it on both copies to
	/// check that purchases land on each.
	/// </summary>
	static int diamonds(PlayerData player)
	{
		return player.getItemQuantity(GameDefinitions.Instance.ITEM_DIAMOND_ID);
	}

	/// <summary>
	/// Covers the first entry into the arena, the quota purchase, a refused cooldown release, an
	/// opponent refresh and the leaderboard, all within one Hall.
	/// </summary>
	[Fact]
	public void ArenasFirstEntrySetsTheDefenceTeamShowsTheAIPlayersAsOpponentsAndBuysQuota()
	{
		// Disposing the Hall at the end of the block ends the test's session before the next test
		// in the collection starts.
		using (var hall = new Hall())
		{
			// A new player, never in the arena: its first entry starts its points and its defence team, of the
			// heroes of most exp (the last three, raised on earlier days).
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				// -1 is the arena points value for a player who has never entered; after the first
				// entry the test expects 0 on both copies.
				player.playerDBEntity.arenaExp = -1;
				// Without a stored defence team, the first entry has to create one, which the
				// later assertions inspect.
				player.heroTeamTable.Remove(HeroTeamType.ArenaDefense);
				// Every hero with an id above 6 gets the total exp of level 10, so these heroes
				// rank highest when ordered by exp.
				foreach (HeroDBEntity hero in player.heroDictionary.Values.Where(h => h.heroId > 6))
				{
					hero.exp = HeroLevelExcelManager.Instance.GetDataByID(10).totalExp;
				}
			}
			UI_MainPagePanel.Instance.PvP_OnClick();
			// The panel exists before its opponents are filled, so the wait also needs the first
			// opponent's arena data.
			hall.Until(() => UI_PvPPanel.Instance != null && UI_PvPPanel.Instance.uiOpponents[0].playerArenaData != null);
			UI_PvPPanel pvp = UI_PvPPanel.Instance;
			var ai = DataWithIDManager<AIPlayerExcelEntity, string>.Instance.GetList;
			// With no real opponents, the three cards show the first three AI players in table
			// order.
			Assert.Equal(ai.Take(3).Select(a => a.playerNickName), pvp.uiOpponents.Select(o => o.txtName.text));
			// The ids are ordered by exp, highest first, because Assert.Equal compares sequences
			// in order against the team's key order.
			var mostExp = hall.ServerPlayer.heroDictionary.Values.OrderByDescending(h => h.exp).Take(3).Select(h => h.heroId);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				HeroTeamDBEntity team;
				Assert.True(player.getHeroTeam(out team, HeroTeamType.ArenaDefense));
				Assert.Equal(mostExp, team.heroList.Keys);
				Assert.Equal(0, player.playerDBEntity.arenaExp);
			}
			// The shown team power is the sum of those heroes' fight power formatted with "0",
			// which gives a whole number with no decimals.
			Assert.Equal(mostExp.Sum(id => hall.ClientPlayer.heroDictionary[id].getFightPower(hall.ClientPlayer)).ToString("0"), pvp.txtYourTeamPower.text);

			int before = diamonds(hall.ClientPlayer);
			// A purchase adds the VIP level's arenaCount to the current quota; for example, a
			// quota of 0 with an arenaCount of 5 should become 5.
			int quota = hall.ClientPlayer.playerDBEntity.arenaQuota + hall.ClientPlayer.playerDBEntity.VIPLevelData.vipExcelData.arenaCount;
			pvp.btnOnClick_BuyQuota();
			// The remaining-times label updates only after the server answers, so the wait is on
			// that label's text.
			hall.Until(() => pvp.txtRamainTimes.text == quota.ToString());
			Assert.Equal(quota, hall.ServerPlayer.playerDBEntity.arenaQuota);
			Assert.Equal(quota, hall.ClientPlayer.playerDBEntity.arenaQuota);
			// This is the first purchase, so the price taken is the first entry of
			// ARENA_BUY_QUOTA_PRICE.
			Assert.Equal(before - GameDefinitions.Instance.ARENA_BUY_QUOTA_PRICE[0], diamonds(hall.ClientPlayer));
			Assert.Equal(diamonds(hall.ClientPlayer), diamonds(hall.ServerPlayer));

			// Not on cooldown: the release is refused with the rule's code, nothing is paid.
			pvp.btnOnClick_ReleaseCooldown();
			// The refusal arrives as an alert, so the wait is on the alert's text; equal diamond
			// counts afterwards show that nothing was charged on either copy.
			hall.Until(() => TextAlertSystem.Instance.txtMessage.text == alert(GameOPResultCode.ArenaFightIsNotOnCooldown));
			Assert.Equal(diamonds(hall.ClientPlayer), diamonds(hall.ServerPlayer));

			pvp.btnOnClick_RefreshOpponent();
			// After the three cards that were shown, a refresh brings in the next AI player in the
			// table, ai[3].
			hall.Until(() => pvp.uiOpponents[0].txtName.text == ai[3].playerNickName);

			pvp.btnOnClick_LeaderBoard();
			// The ranking lists one row per AI player plus one row for the player.
			hall.Until(() => UI_RankingPanel.Instance != null && UI_RankingPanel.Instance.rankArea.transform.childCount == ai.Count + 1);
		}
	}

	/// <summary>
	/// Wins one arena fight from ten points below the second rank, then checks the quota, points,
	/// streak, rank, bonus, fight record and paid cooldown release.
	/// </summary>
	[Fact]
	public void AnArenaFightWithThreeHeroesIsWonWithItsPointsAndRankAndIsRecorded()
	{
		using (var hall = new Hall())
		{
			// The player is ten points short of the arena's second rank.
			ArenaRankExcelEntity second = ArenaRankExcelManager.Instance.getDataFromLevel(2);
			// Both copies are set to the same value so they agree before the fight; if second.exp
			// were 100, both would start at 90.
			hall.ClientPlayer.playerDBEntity.arenaExp = hall.ServerPlayer.playerDBEntity.arenaExp = second.exp - 10;
			UI_MainPagePanel.Instance.PvP_OnClick();
			hall.Until(() => UI_PvPPanel.Instance != null && UI_PvPPanel.Instance.uiOpponents[0].playerArenaData != null);
			// A power text other than "0" shows that the player already has a defence team to
			// fight with.
			Assert.NotEqual("0", UI_PvPPanel.Instance.txtYourTeamPower.text);
			int quota = hall.ClientPlayer.playerDBEntity.arenaQuota;
			// The expected points are the current points plus getNextArenaGainPoint(0, true), the
			// gain the win is expected to add.
			int exp = hall.ClientPlayer.playerDBEntity.arenaExp + hall.ClientPlayer.playerDBEntity.getNextArenaGainPoint(0, true);
			// Single requires the rank's entering bonus to hold exactly one diamond entry; its
			// quantity is added to the current diamonds.
			int gems = diamonds(hall.ClientPlayer) + second.enteringBonus.Single(i => i.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID).quantity;
			UI_PvPPanel.Instance.uiOpponents[0].btnOnClick_Challenge();
			// At least three hero items must exist, because the next loop moves the first three
			// into the team.
			hall.Until(() => UI_TeamArrangePanel.Instance != null && UI_TeamArrangePanel.Instance.heroGrid.transform.childCount >= 3);
			foreach (TeamArrangePanel_SItem hero in UI_TeamArrangePanel.Instance.heroGrid.GetComponentsInChildren<TeamArrangePanel_SItem>().Take(3))
			{
				UI_TeamArrangePanel.Instance.onClick_UpperHero(hero);
			}
			UI_TeamArrangePanel.Instance.onClick_GO_or_GO();
			// The first wait is for the battle to start; the next one, with a larger bound, waits
			// for it to end and for the hall UI to finish loading.
			hall.Until(() => BattleContorller.Instance != null);
			// The arena's fight plays itself, each side's skills cast by the fight, to its result.
			hall.Until(() => BattleContorller.Instance == null && UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done, 60 * 400);
			// The extra frames let the result pop-up and the synced player data settle before the
			// assertions.
			hall.Frames(10);
			// The player's three heroes beat the AI player's two: the win costs the quota, gains the
			// opponent's points, lengthens the streak, reaches the next rank with its entering bonus,
			// and is recorded.
			Assert.True(UI_PVPResultWinPopup.Instance.m_isShow);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				// Each of these checks runs on both copies, so the server's result and the
				// client's copy must match field by field.
				Assert.Equal(quota - 1, player.playerDBEntity.arenaQuota);
				Assert.Equal(exp, player.playerDBEntity.arenaExp);
				Assert.Equal(1, player.playerDBEntity.arenaWinSTRK);
				Assert.Equal(2, player.playerDBEntity.arenaLevelData.level);
				Assert.Equal(gems, diamonds(player));
			}
			// Back in the arena, the opponents must be loaded again before the record button is
			// pressed.
			hall.Until(() => UI_PvPPanel.Instance.uiOpponents[0].playerArenaData != null);
			UI_PvPPanel.Instance.btnOnClick_FightRecord();
			hall.Until(() => UI_NormalPVPRecordPopup.Instance.itemGrid.transform.childCount == 1);
			// The record shows the points gained: exp - second.exp + 10. For example, a gain of 15
			// gives exp = second.exp + 5, which shows as "+15".
			Assert.Equal("+" + (exp - second.exp + 10), UI_NormalPVPRecordPopup.Instance.itemGrid.GetComponentInChildren<NormalPVPRecord_SItem>().txtTalent.text);

			// The fight left the arena on cooldown: its release is paid for on both sides.
			int before = diamonds(hall.ClientPlayer);
			UI_PvPPanel.Instance.btnOnClick_ReleaseCooldown();
			// The test expects the release to cost ARENA_OPPONENT_REFRESH_PRICE.quantity diamonds,
			// and waits until the client's count drops by exactly that.
			hall.Until(() => diamonds(hall.ClientPlayer) == before - GameDefinitions.Instance.ARENA_OPPONENT_REFRESH_PRICE.quantity);
			Assert.Equal(diamonds(hall.ClientPlayer), diamonds(hall.ServerPlayer));
			// Matching cooldowns show that the release reached the server's copy as well.
			Assert.Equal(hall.ServerPlayer.playerDBEntity.arenaCooldown, hall.ClientPlayer.playerDBEntity.arenaCooldown);
		}
	}

	/// <summary>
	/// The team screen's heroes picked in turn (a hero of the team leaves it, another joins).
	/// </summary>
	static void pick(params int[] heroIds)
	{
		foreach (int heroId in heroIds)
		{
			// Single throws if no grid item, or more than one, carries the id, so a pick of a hero
			// not on screen fails the test at once.
			UI_TeamArrangePanel.Instance.onClick_UpperHero(UI_TeamArrangePanel.Instance.heroGrid.GetComponentsInChildren<TeamArrangePanel_SItem>().Single(h => h.heroId == heroId));
		}
	}

	/// <summary>
	/// Returns the hero ids of the given team in list order, as read from the given player copy.
	/// </summary>
	static int[] team(PlayerData player, HeroTeamType type)
	{
		HeroTeamDBEntity heroTeam;
		player.getHeroTeam(out heroTeam, type);
		return heroTeam.heroList.Keys.ToArray();
	}

	/// <summary>
	/// Saves the arena defence team through the team screen: a two-hero team is refused, and a
	/// three-hero team is saved without starting a fight.
	/// </summary>
	[Fact]
	public void TheArenasDefenceTeamIsSavedWithThreeHeroesAndNoFightStarts()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.PvP_OnClick();
			hall.Until(() => UI_PvPPanel.Instance != null && UI_PvPPanel.Instance.uiOpponents[0].playerArenaData != null);
			int quota = hall.ClientPlayer.playerDBEntity.arenaQuota;
			int exp = hall.ClientPlayer.playerDBEntity.arenaExp;
			// The attack team is recorded first to show later that saving the defence team leaves
			// it unchanged.
			int[] attack = team(hall.ServerPlayer, HeroTeamType.ArenaAttack);
			UI_PvPPanel.Instance.btnOnClick_AdjustDefendTeam();
			hall.Until(() => UI_TeamArrangePanel.Instance != null && UI_TeamArrangePanel.Instance.m_isShow);
			UI_TeamArrangePanel arrange = UI_TeamArrangePanel.Instance;
			// The screen opens on the stored defence team, heroes 1, 2 and 3.
			Assert.Equal(new[] { 1, 2, 3 }, arrange.currentTeam.Select(h => h.heroId));
			// In defence mode the screen shows OK in place of GO.
			Assert.True(arrange.OKButton.activeSelf);
			Assert.False(arrange.GoButton.activeSelf);

			// Two heroes: refused, nothing saved.
			pick(1, 2, 3, 4, 5);
			arrange.onClick_GO_or_GO();
			// The refusal is checked without waiting because its alert is already showing when the
			// click returns.
			Assert.Equal(alert(GameOPResultCode.HeroPerTeamNotMatched), TextAlertSystem.Instance.txtMessage.text);
			// The frames give any request time to reach the server before the test checks that
			// neither copy changed.
			hall.Frames(10);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				Assert.Equal(new[] { 1, 2, 3 }, team(player, HeroTeamType.ArenaDefense));
			}

			// Three heroes: the defence team is saved and the arena shows again, no fight started.
			pick(9);
			arrange.onClick_GO_or_GO();
			// The wait needs the server's team to have three heroes with 4 first; only then has
			// the save come back.
			hall.Until(() => UI_PvPPanel.Instance.m_isShow && team(hall.ServerPlayer, HeroTeamType.ArenaDefense).Length == 3 && team(hall.ServerPlayer, HeroTeamType.ArenaDefense)[0] == 4);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				// The saved order is 4, 5, 9, and attack team, quota and points all stay as they
				// were.
				Assert.Equal(new[] { 4, 5, 9 }, team(player, HeroTeamType.ArenaDefense));
				Assert.Equal(attack, team(player, HeroTeamType.ArenaAttack));
				Assert.Equal(quota, player.playerDBEntity.arenaQuota);
				Assert.Equal(exp, player.playerDBEntity.arenaExp);
			}
			Assert.Null(BattleContorller.Instance);
		}
	}

	/// <summary>
	/// The same refusal and save as the arena defence test, on the realtime PvP team, which also
	/// shows each hero's realtime level.
	/// </summary>
	[Fact]
	public void TheRealtimePvpTeamIsShownInItsRealtimeFormAndSavedWithThreeHeroes()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.OnClickRealPVP();
			hall.Until(() => UI_RealPvPPanel.Instance != null && UI_RealPvPPanel.Instance.m_isShow);
			int quota = hall.ClientPlayer.playerDBEntity.arenaQuota;
			UI_RealPvPPanel.Instance.btnOnClick_AdjustDefendTeam();
			hall.Until(() => UI_TeamArrangePanel.Instance != null && UI_TeamArrangePanel.Instance.m_isShow);
			UI_TeamArrangePanel arrange = UI_TeamArrangePanel.Instance;
			Assert.Equal(new[] { 1, 2, 3 }, arrange.currentTeam.Select(h => h.heroId));
			Assert.True(arrange.OKButton.activeSelf);
			Assert.False(arrange.GoButton.activeSelf);
			// Each hero at its realtime PvP level, in the realtime PvP items.
			TeamArrangePanel_SItem[] items = arrange.heroGrid.GetComponentsInChildren<TeamArrangePanel_SItem>();
			// The grid shows one item for every hero the player owns.
			Assert.Equal(hall.ClientPlayer.heroDictionary.Count, items.Length);
			foreach (TeamArrangePanel_SItem item in items)
			{
				// Each item is the 1v1 subclass, which is the realtime form of the team screen.
				Assert.IsType<TeamArrangePanel1v1_SItem>(item);
				// Each label must read "Lv. " followed by the level from the hero's realtime PvP
				// data; that level must not be 1.
				int level = hall.ClientPlayer.heroDictionary[item.heroId].GetRealPVPHeroData().levelData.level;
				Assert.NotEqual(1, level);
				Assert.Equal("Lv. " + level, item.Level.text);
			}

			// Two heroes: refused, nothing saved.
			pick(3);
			arrange.onClick_GO_or_GO();
			Assert.Equal(alert(GameOPResultCode.HeroPerTeamNotMatched), TextAlertSystem.Instance.txtMessage.text);
			hall.Frames(10);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				Assert.Equal(new[] { 1, 2, 3 }, team(player, HeroTeamType.RealPVP));
			}

			// Three heroes: the realtime PvP team is saved and its screen shows again, no fight started.
			pick(4);
			arrange.onClick_GO_or_GO();
			hall.Until(() => UI_RealPvPPanel.Instance.m_isShow && team(hall.ServerPlayer, HeroTeamType.RealPVP).Contains(4));
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				Assert.Equal(new[] { 1, 2, 4 }, team(player, HeroTeamType.RealPVP));
				Assert.Equal(quota, player.playerDBEntity.arenaQuota);
			}
			Assert.Null(BattleContorller.Instance);
		}
	}

	[Fact]
	public void RankingsPlaceThePlayerAmongTheAIPlayers()
	{
		using (var hall = new Hall())
		{
			// Waits until the ranking panel shows its first rows, the arena points board.
			UI_MainPagePanel.Instance.onClickRanking();
			hall.Until(() => UI_RankingPanel.Instance != null && UI_RankingPanel.Instance.rankArea.transform.childCount > 0);
			RankMember first = UI_RankingPanel.Instance.rankArea.transform.GetChild(0).GetComponent<RankMember>();
			// The first row is the AI player with the most arena points.
			AIPlayerExcelEntity top = DataWithIDManager<AIPlayerExcelEntity, string>.Instance.GetList.OrderByDescending(a => a.arenaExp).First();
			Assert.Equal(top.playerNickName, first.txtName.text);
			Assert.Equal(top.arenaExp.ToString(), first.txtValue.text);
			Assert.Equal("Arena points", first.txtValueName.text);
			Assert.Equal(hall.ClientPlayer.playerDBEntity.nickname, UI_RankingPanel.Instance.selfData.txtName.text);

			// The total power board: the player's heroes against each AI player's team.
			UI_RankingPanel.Instance.onClickBoard((int)LeaderBoardType.TotalFightPower);
			// The label name changes only when the new board's data arrives, so the wait is on it.
			hall.Until(() => UI_RankingPanel.Instance.selfData.txtValueName.text == "Total power");
			first = UI_RankingPanel.Instance.rankArea.transform.GetChild(0).GetComponent<RankMember>();
			Assert.Equal(hall.ServerPlayer.playerDBEntity.totalHeroFightPower.ToString(), UI_RankingPanel.Instance.selfData.txtValue.text);
			// The first row's value is parsed as an int and must be at least the player's own
			// total power.
			Assert.True(int.Parse(first.txtValue.text) >= hall.ServerPlayer.playerDBEntity.totalHeroFightPower);

			// The realtime PvP board holds only players at its top rank: none yet, the player off it.
			UI_RankingPanel.Instance.onClickBoard((int)LeaderBoardType.RealPVPRanking);
			// An empty list and "-" as the player's rank mean that no one holds a place on this
			// board.
			hall.Until(() => UI_RankingPanel.Instance.rankArea.transform.childCount == 0);
			Assert.Equal("-", UI_RankingPanel.Instance.selfData.txtRank.text);
		}
	}

	/// <summary>
	/// Runs the summit arena from its first entry to a three-round match won after a lost round,
	/// then checks the reward, the result rows, the damage breakdown and the stored record.
	/// </summary>
	[Fact]
	public void SummitArenaStartsWithTheNineHeroesOfMostExpAndAMatchWonAfterALostRoundGivesItsReward()
	{
		using (var hall = new Hall())
		{
			// The heroes but the second three were raised on earlier days.
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				// Heroes 4 to 6 are left unraised, so the nine heroes of most exp are the other
				// nine.
				foreach (HeroDBEntity hero in player.heroDictionary.Values.Where(h => h.heroId < 4 || h.heroId > 6))
				{
					hero.exp = HeroLevelExcelManager.Instance.GetDataByID(10).totalExp;
				}
			}
			UI_MainPagePanel.Instance.onClickSummitPVP();
			hall.Until(() => UI_SummitPVPPanel.Instance != null && UI_SummitPVPPanel.Instance.uiOpponents[0].data != null);
			UI_SummitPVPPanel summit = UI_SummitPVPPanel.Instance;
			var ai = DataWithIDManager<AIPlayerExcelEntity, string>.Instance.GetList;
			Assert.Equal(ai.Take(3).Select(a => a.playerNickName), summit.uiOpponents.Select(o => o.txtName.text));
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				HeroTeamDBEntity team;
				Assert.True(player.getHeroTeam(out team, HeroTeamType.HyperArenaDefense));
				// The summit defence team is created on the first entry with nine heroes, and the
				// isHyperArena flag is set on both copies.
				Assert.Equal(9, team.heroCount());
				Assert.True(player.playerDBEntity.isHyperArena);
			}
			int talent = hall.ServerPlayer.getItemQuantity(GameDefinitions.Instance.ITEM_TALENT_ID);
			// The starting talent is the player's level times 10; a level-3 player starts with 30.
			Assert.Equal(hall.ServerPlayer.playerDBEntity.levelData.level * 10, talent);
			Assert.Equal(talent, hall.ClientPlayer.getItemQuantity(GameDefinitions.Instance.ITEM_TALENT_ID));
			Assert.Equal(talent.ToString(), summit.talentQuantity.text);
			// A win over the opponent gains the talent its card shows.
			int reward = int.Parse(summit.uiOpponents[0].txtTalent.text);
			Assert.True(reward > 0);

			// An attack with nine heroes, the first three the first round's team, runs the summit fight's rule on both sides.
			summit.uiOpponents[0].btnOnClick_Challenge();
			// The attack screen shows nine heroes to choose from.
			hall.Until(() => UI_SummitTeamArrangePanel.Instance != null && UI_SummitTeamArrangePanel.Instance.heroGrid.transform.childCount == 9);
			// The heroes are clicked in ascending id order, so the three lowest ids form the first
			// round's team.
			foreach (RealHeroObject hero in UI_SummitTeamArrangePanel.Instance.heroGrid.GetComponentsInChildren<RealHeroObject>().OrderBy(h => h.hero.heroId))
			{
				hero.onClick();
			}
			UI_SummitTeamArrangePanel.Instance.onClick_Confirm();
			// The attack is counted once on each copy; the attack times may differ by up to five
			// seconds.
			hall.Until(() => hall.ClientPlayer.playerDBEntity.hyperArenaAttackCount == 1);
			Assert.Equal(1, hall.ServerPlayer.playerDBEntity.hyperArenaAttackCount);
			Assert.Equal(hall.ServerPlayer.playerDBEntity.hyperArenaAttackTime, hall.ClientPlayer.playerDBEntity.hyperArenaAttackTime, System.TimeSpan.FromSeconds(5));

			// The fight of the three rounds plays itself to its result: the raised first team, fighting at its
			// own level as the later rounds' teams do, wins its round, the second team's is lost, the match goes
			// on and the third team wins it. The reward its card showed reaches both copies, and the summit's
			// records keep the match.
			hall.Until(() => BattleContorller.Instance != null && BattleContorller.Instance.CharaList.Count == 3);
			// Each fighting unit's level must equal its hero's level on the client.
			Assert.All(BattleContorller.Instance.CharaList, c => Assert.Equal(hall.ClientPlayer.heroDictionary[c.Unit.Data.m_id].levelData.level, c.Unit.Data.unitLevel));
			hall.Until(() => BattleContorller.Instance == null && UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done, 60 * 400);
			// The win pop-up fills its talent text only after the match is settled, so the wait is
			// on "+reward".
			hall.Until(() => UI_SummitPVPResultWinPopup.Instance.talentQuantityText.text == "+" + reward);
			// Rounds one and three are won and round two is lost.
			Assert.Equal(new[] { true, false, true }, UI_SummitPVPResultWinPopup.Instance.m_fightData.isAttackerSingleFightWin);
			// A row for each round shows its result and its team.
			var rounds = UI_SummitPVPResultWinPopup.Instance.teamItems;
			// The rows are built over several frames, so the wait is for the third row's "Win".
			hall.Until(() => rounds.Count == 3 && rounds[2].victoryText.text == "Win");
			Assert.Equal(new[] { "Win", "Lose", "Win" }, rounds.Select(r => r.victoryText.text));
			// The heroes of all rows, taken in order, must equal the attack team's hero list.
			Assert.Equal(UI_SummitPVPResultWinPopup.Instance.m_fightData.playerHeroTeam.getHeroList(hall.ClientPlayer, true, false).Select(h => h.heroId), rounds.SelectMany(r => r.heroObject).Select(h => h.hero.heroId));
			// The won first round's detail shows the damage of its three heroes and of the opponent's, each bar growing
			// to its share of the background.
			var fight = UI_SummitPVPResultWinPopup.Instance.m_fightData;
			// The first three heroes of each side are the first round's teams, so their damage is
			// what the first round's detail shows.
			var allyDamage = fight.playerHeroTeam.getHeroAndDataList(hall.ClientPlayer).Take(3).Select(h => h.item2.damageAmount.ToString());
			var enemyDamage = fight.enemyData.heroTeam.Take(3).Select(h => fight.enemyData.teamData[h.heroId].damageAmount.ToString());
			rounds[0].onClickDetail();
			UI_AnalysisPopUp analysis = UI_AnalysisPopUp.Instance;
			Assert.Equal(allyDamage, analysis.damageAlly.Select(t => t.text));
			Assert.Equal(enemyDamage, analysis.damageEnemy.Select(t => t.text));
			// The bars grow over time, so the test lets 600 frames pass before measuring them.
			hall.Frames(600);
			float background = analysis.progressBackground.GetComponent<RectTransform>().sizeDelta.x;
			Assert.True(background > 0);
			// The bar widths of each side add up to between the background's width and 5 more than
			// that.
			Assert.All(new[] { analysis.progressAlly, analysis.progressEnemy }, bars => Assert.InRange(bars.Sum(b => b.GetComponent<RectTransform>().sizeDelta.x), background, background + 5));
			analysis.BlackBackground_OnClick();
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				Assert.Equal(talent + reward, player.getItemQuantity(GameDefinitions.Instance.ITEM_TALENT_ID));
			}
			// The refresh button works only after the summit cooldown runs out; this wait has its
			// own bound.
			hall.Until(() => DataManager.Instance.summitPvPcd <= 0, 60 * 20);
			UI_SummitPVPPanel.Instance.onClickRefreshButton();
			// After the refresh, one record, for the won match, is listed.
			hall.Until(() => UI_SummitPVPPanel.Instance.recordArea.transform.childCount == 1);
			PVPRecord_SItem record = UI_SummitPVPPanel.Instance.recordArea.GetComponentInChildren<PVPRecord_SItem>();
			Assert.Equal(ai[0].playerNickName, record.txtPlayerName.text);
			Assert.Equal("Win", record.txtWinLoseText.text);
			Assert.Equal(reward.ToString(), record.txtTalent.text);
			// The record's first round shows the same, its row only the summit's sides.
			record.onClick_Detail();
			PVPRecordDetail_SItem row = UI_PVPRecordDetailPopup.Instance.itemGrid.GetComponentInChildren<PVPRecordDetail_SItem>();
			// The record's row shows the normal attacker side and the fight index, while both
			// ranked sides stay hidden.
			Assert.True(row.normal_attackSide.gameObject.activeInHierarchy && row.txtFightIndex.gameObject.activeInHierarchy);
			Assert.False(row.rank_attackSide.gameObject.activeInHierarchy || row.rank_defenderSide.gameObject.activeInHierarchy);
			row.onClick_Detail();
			Assert.Equal(allyDamage, UI_AnalysisPopUp.Instance.damageAlly.Select(t => t.text));
			Assert.Equal(enemyDamage, UI_AnalysisPopUp.Instance.damageEnemy.Select(t => t.text));
		}
	}

	[Fact]
	public void ASummitOpponentWhoDefendedAnHourAgoIsProtectedFromAChallenge()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickSummitPVP();
			hall.Until(() => UI_SummitPVPPanel.Instance != null && UI_SummitPVPPanel.Instance.uiOpponents[0].data != null);
			UI_SummitPVPPanel summit = UI_SummitPVPPanel.Instance;
			// The opponents come with one who defended an hour ago.
			var defender = new PlayerArenaData { nickName = "Warden", playerKey = 5, hyperArenaDefendTime = hall.ClientPlayer.synchronizedNowTime.AddHours(-1) };
			// The panel's callback is called directly with a response holding only this opponent,
			// so its card takes the first slot.
			summit.onGetOpponentCallback(new Dorvimex.Game.Photon.Operations.GetHyperArenaOpponentResponse(GameOPResultCode.Success, hall.ClientPlayer.playerDBEntity,
				new System.Collections.Generic.List<PlayerArenaData> { defender }, new System.Collections.Generic.List<SummitArenaRecordDBEntity>(), hall.ClientPlayer.getItemQuantity(GameDefinitions.Instance.ITEM_TALENT_ID)));
			summit.uiOpponents[0].btnOnClick_Challenge();
			// After a few frames the protection alert is showing and the summit team screen has
			// not opened.
			hall.Frames(5);
			Assert.Equal(alert(GameOPResultCode.HyperArenaOpponentUnderProtect), TextAlertSystem.Instance.txtMessage.text);
			Assert.False(UI_SummitTeamArrangePanel.Instance != null && UI_SummitTeamArrangePanel.Instance.m_isShow);
		}
	}

	[Fact]
	public void FarQuestStartsARankAgainAndRefusesASweepOfAnUnfinishedRank()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.FarQuest_OnClick();
			hall.Until(() => UI_NewFarQuestPanel.Instance != null);
			UI_NewFarQuestPanel farQuest = UI_NewFarQuestPanel.Instance;

			// The reset panel's first rank opens its pop-up: a sweep of a rank not finished is refused.
			farQuest.onClick_ResetFarQuest();
			hall.Frames(2);
			farQuest.RankBtn[0].GetComponent<FarQuestRankBtn>().OnClick();
			UI_FarQuestRankPopup.Instance.OnSweepClick();
			// The sweep refusal for an unfinished rank is shown at once, with no wait.
			Assert.Equal(alert(GameOPResultCode.FarQuestSweepNotAllow), TextAlertSystem.Instance.txtMessage.text);

			// A start of the rank costs one refresh quota, which the later checks subtract.
			int quota = hall.ClientPlayer.playerDBEntity.farQuestRefreshQuota;
			farQuest.RankBtn[0].GetComponent<FarQuestRankBtn>().OnClick();
			UI_FarQuestRankPopup.Instance.OnResetClick();
			hall.Until(() => hall.ClientPlayer.farQuestEnemyTable.Count > 0);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				Assert.True(player.playerDBEntity.isFarQuestEnable);
				// A new start puts progress and chest progress at 1 and creates one chest per far
				// quest level row.
				Assert.Equal(1, player.playerDBEntity.farQuestProgress);
				Assert.Equal(1, player.playerDBEntity.farQuestChestProgress);
				Assert.Equal(quota - 1, player.playerDBEntity.farQuestRefreshQuota);
				Assert.Equal(FarQuestLevelExcelManager.Instance.GetList.Count, player.farQuestChestTable.Count);
			}
			Assert.Equal((quota - 1).ToString(), farQuest.txtResetCount.text);
			// The reset count label shows the remaining quota, and the progress hint is visible.
			Assert.True(farQuest.progressHint.activeSelf);
		}
	}

	[Fact]
	public void AFarQuestRankIsFoughtStepByStepWithItsChestsToItsEnd()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.FarQuest_OnClick();
			hall.Until(() => UI_NewFarQuestPanel.Instance != null);
			UI_NewFarQuestPanel farQuest = UI_NewFarQuestPanel.Instance;
			farQuest.onClick_ResetFarQuest();
			hall.Frames(2);
			farQuest.RankBtn[0].GetComponent<FarQuestRankBtn>().OnClick();
			UI_FarQuestRankPopup.Instance.OnResetClick();
			hall.Until(() => hall.ClientPlayer.farQuestEnemyTable.Count > 0);
			// The rank has as many steps as the far quest level table has rows.
			int steps = FarQuestLevelExcelManager.Instance.GetList.Count;
			for (int step = 0; step < steps; step++)
			{
				// The step's enemy, its fight with the team of three, won by linking gems.
				farQuest.enemyParent.GetChild(step).GetComponent<FarQuestEnemyItem>().OnPointerClick(null);
				UI_FarQuestEnemyTeamInformationPopup.Instance.onClick_Fight();
				hall.Until(() => UI_TeamArrangePanel.Instance != null && UI_TeamArrangePanel.Instance.m_isShow);
				// Only the first step puts three heroes into the team; later steps go with the
				// team as the screen shows it.
				if (step == 0)
				{
					foreach (TeamArrangePanel_SItem hero in UI_TeamArrangePanel.Instance.heroGrid.GetComponentsInChildren<TeamArrangePanel_SItem>().Take(3))
					{
						UI_TeamArrangePanel.Instance.onClick_UpperHero(hero);
					}
				}
				// This button starts the fight, which the next wait picks up once the battle
				// reaches its START state.
				UI_TeamArrangePanel.Instance.onClickGetLeaderListButton();
				hall.Until(() => BattleContorller.Instance != null && BattleContorller.Instance.StartState == BattleContorller.StartGameState.START);
				// The loop links a gem every 30 frames until the battle ends or its controller is
				// gone.
				for (int frame = 0; BattleContorller.Instance != null && BattleContorller.Instance.EndState == BattleContorller.EndGameState.NONE; frame++)
				{
					if (frame % 30 == 0) BattleTests.LinkAGem();
					hall.Frames(1);
				}
				BattleTests.BackToHall(hall);
				hall.Frames(10);
				// The result shows the step number counted from one.
				Assert.Equal((step + 1).ToString(), UI_FarquestResult.Instance.txtProgress.text);
				UI_FarquestResult.Instance.onClick_Close();

				// The next step waits for this step's chest, which opened gives its items.
				farQuest = UI_NewFarQuestPanel.Instance;
				if (step == 0)
				{
					// After the first step, a click on the second enemy before the first chest is
					// opened is refused.
					farQuest.enemyParent.GetChild(1).GetComponent<FarQuestEnemyItem>().OnPointerClick(null);
					Assert.Equal(alert(GameOPResultCode.FarQuestIsNotReach), TextAlertSystem.Instance.txtMessage.text);
				}
				// The count of item 1 is kept so the test can check that the chest raised it.
				int gold = hall.ClientPlayer.getItemQuantity(1);
				farQuest.boxParent.GetChild(step).GetComponent<FarQuestBoxItem>().OnPointerClick(null);
				// Opening the chest moves chest progress to step + 2; after the first step it
				// becomes 2.
				hall.Until(() => hall.ClientPlayer.playerDBEntity.farQuestChestProgress == step + 2);
				Assert.True(hall.ClientPlayer.getItemQuantity(1) > gold);
				foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
				{
					// Progress also stands at step + 2 on both copies, and both hold the server's
					// count of item 1.
					Assert.Equal(step + 2, player.playerDBEntity.farQuestProgress);
					Assert.Equal(hall.ServerPlayer.getItemQuantity(1), player.getItemQuantity(1));
				}
			}
			// Finishing every step records rank "1" as finished on both copies.
			Assert.Equal("1", hall.ClientPlayer.playerDBEntity.farQuestFinishRankId);
			Assert.Equal("1", hall.ServerPlayer.playerDBEntity.farQuestFinishRankId);

			// The finished rank may be swept, but the day's one start of the quest is spent.
			farQuest.onClick_ResetFarQuest();
			hall.Frames(2);
			farQuest.RankBtn[0].GetComponent<FarQuestRankBtn>().OnClick();
			UI_FarQuestRankPopup.Instance.OnSweepClick();
			// A sweep of the finished rank is refused here because the refresh quota was used by
			// this test's start.
			hall.Until(() => TextAlertSystem.Instance.txtMessage.text == alert(GameOPResultCode.NoFarQuestRefreshQuota));
		}
	}

	[Fact]
	public void AFinishedFarQuestRankIsSweptForAllItsChests()
	{
		using (var hall = new Hall())
		{
			// The first rank was finished on an earlier day.
			hall.ClientPlayer.playerDBEntity.farQuestFinishRankId = hall.ServerPlayer.playerDBEntity.farQuestFinishRankId = "1";
			int tickets = hall.ClientPlayer.getItemQuantity(GameDefinitions.Instance.FARQUEST_SWEEP_ITEM.itemId);
			int gold = hall.ClientPlayer.getItemQuantity(1);
			UI_MainPagePanel.Instance.FarQuest_OnClick();
			hall.Until(() => UI_NewFarQuestPanel.Instance != null);
			UI_NewFarQuestPanel.Instance.onClick_ResetFarQuest();
			hall.Frames(2);
			UI_NewFarQuestPanel.Instance.RankBtn[0].GetComponent<FarQuestRankBtn>().OnClick();
			UI_FarQuestRankPopup.Instance.OnSweepClick();
			// The sweep is complete once the client has chests and its chest progress is above 1.
			hall.Until(() => hall.ClientPlayer.farQuestChestTable.Count > 0 && hall.ClientPlayer.playerDBEntity.farQuestChestProgress > 1);
			// Adds up item 1 across all of the server's chests; the player should gain exactly
			// this amount.
			int chestGold = hall.ServerPlayer.farQuestChestTable.Values.Sum(c => c.chestItemList.Where(i => i.itemId == 1).Sum(i => i.quantity));
			Assert.True(chestGold > 0);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				// The sweep moves both progress values one past the enemy count; with 10 enemies,
				// both become 11.
				Assert.Equal(hall.ServerPlayer.farQuestEnemyTable.Count + 1, player.playerDBEntity.farQuestProgress);
				Assert.Equal(hall.ServerPlayer.farQuestEnemyTable.Count + 1, player.playerDBEntity.farQuestChestProgress);
				Assert.Equal(gold + chestGold, player.getItemQuantity(1));
				// The sweep uses FARQUEST_SWEEP_ITEM's quantity of its ticket item.
				Assert.Equal(tickets - GameDefinitions.Instance.FARQUEST_SWEEP_ITEM.quantity, player.getItemQuantity(GameDefinitions.Instance.FARQUEST_SWEEP_ITEM.itemId));
			}
		}
	}

	[Fact]
	public void TheRaidBossIsFoughtToItsDeathAndItsRewardsAreGivenOnBothSides()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickRaidBoss();
			// The boss list is filled asynchronously, so the test waits for its first item.
			hall.Until(() => UI_RaidBossListPopUp.Instance.bossGrid.transform.childCount > 0);
			RaidBoss_SItem item = UI_RaidBossListPopUp.Instance.bossGrid.GetComponentInChildren<RaidBoss_SItem>();
			item.OnShowDetailButtonClick();
			hall.Frames(2);
			Assert.True(UI_RaidBossDetailPopUp.Instance.m_isShow);
			Assert.Equal("Challenge", UI_RaidBossDetailPopUp.Instance.goButtonText.text);

			// The boss's stage is fought with the team; the fight's damage is kept as the player's record.
			UI_RaidBossDetailPopUp.Instance.GoToButton_OnClick();
			hall.Until(() => UI_TeamArrangePanel.Instance != null && UI_TeamArrangePanel.Instance.m_isShow);
			UI_TeamArrangePanel.Instance.onClickGetLeaderListButton();
			hall.Until(() => BattleContorller.Instance != null && BattleContorller.Instance.StartState == BattleContorller.StartGameState.START);
			// The same gem-linking loop as in the far quest test plays the boss fight to its end.
			for (int frame = 0; BattleContorller.Instance != null && BattleContorller.Instance.EndState == BattleContorller.EndGameState.NONE; frame++)
			{
				if (frame % 30 == 0) BattleTests.LinkAGem();
				hall.Frames(1);
			}
			BattleTests.BackToHall(hall);
			hall.Frames(10);
			Assert.True(UI_RaidBossResult.Instance.m_isShow);
			// The result shows 800 as the fight's damage.
			Assert.Equal("800", UI_RaidBossResult.Instance.txtDamage.text);

			// Dead, the boss gives its reward and, to its owner, the owner's reward.
			UI_RaidBossResult.Instance.onClick_Close();
			UI_MainPagePanel.Instance.onClickRaidBoss();
			// The assignment inside the lambda fetches the item again on every check, since the
			// list is rebuilt; the wait ends when its button reads "Reward".
			hall.Until(() => (item = UI_RaidBossListPopUp.Instance.bossGrid.GetComponentInChildren<RaidBoss_SItem>()) != null && item.goButtonText.text == "Reward");
			// The boss's HP shows 0 of 800, with one attacker and one attack counted.
			Assert.Equal("0 / 800", item.bossHpText.text);
			Assert.Equal("1 attackers / 1 attacks", item.attackCountText.text);
			int gold = hall.ClientPlayer.getItemQuantity(1);
			item.GoToButton_OnClick();
			hall.Until(() => UI_GetItemPopUp.Instance.m_isShow);
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				// Both copies gain the same two amounts of item 1, 500 and 1000, which confirms
				// that both rewards arrived.
				Assert.Equal(gold + 500 + 1000, player.getItemQuantity(1));
			}
			Assert.Equal(diamonds(hall.ClientPlayer), diamonds(hall.ServerPlayer));
		}
	}

	[Fact]
	public void GuildIsCreatedAfterAJoinOfAGuildThatIsNotThere()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickGuild();
			hall.Until(() => UI_GuildCreateOrJoinPanel.Instance != null && UI_GuildCreateOrJoinPanel.Instance.m_isShow);
			UI_GuildCreateOrJoinPanel panel = UI_GuildCreateOrJoinPanel.Instance;

			// Key 7 is not found, so the join ends in the GuildNotFound alert.
			panel.inputGuildKey.text = "7";
			panel.onClickJoin();
			hall.Until(() => TextAlertSystem.Instance.txtMessage.text == alert(GameOPResultCode.GuildNotFound));

			panel.inputGuildName.text = "Knights";
			panel.onClickCreate();
			// Creating the guild switches the UI to the Guild_New panel, with the player as its
			// one member and as Master on both copies.
			hall.Until(() => UI_MainUIManager.Instance.CurrentPanel == PanelName.Guild_New);
			Assert.Equal("Knights", UI_Guild_NewPanel.Instance.txtGuildName.text);
			Assert.Equal(1, UI_Guild_NewPanel.Instance.memberArea.transform.childCount);
			Assert.Equal(GuildPositionType.Master, hall.ClientPlayer.guildContainer.selfData.guildPosition);
			Assert.Equal(GuildPositionType.Master, hall.ServerPlayer.guildContainer.selfData.guildPosition);
			Assert.Equal("Knights", hall.ServerPlayer.guildContainer.getGuildName());
		}
	}

	[Fact]
	public void AnotherPlayersGuildIsJoinedByItsKeyAndShowsItsMembers()
	{
		using (var hall = new Hall())
		{
			UI_MainPagePanel.Instance.onClickGuild();
			hall.Until(() => UI_GuildCreateOrJoinPanel.Instance != null && UI_GuildCreateOrJoinPanel.Instance.m_isShow);
			// The guild with key 1 already exists, so the join goes straight to its panel.
			UI_GuildCreateOrJoinPanel.Instance.inputGuildKey.text = "1";
			UI_GuildCreateOrJoinPanel.Instance.onClickJoin();
			hall.Until(() => UI_MainUIManager.Instance.CurrentPanel == PanelName.Guild_New);
			UI_Guild_NewPanel panel = UI_Guild_NewPanel.Instance;
			Assert.Equal("Thornwood", panel.txtGuildName.text);
			Assert.Equal("2", panel.txtMemberCount.text);
			// The members are listed in order, the existing member first and the player last.
			Assert.Equal(new[] { "Bramble", hall.ClientPlayer.playerDBEntity.nickname }, panel.memberArea.GetComponentsInChildren<GuildMember>().Select(m => m.name.text));
			foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
			{
				Assert.Equal(GuildPositionType.Member, player.guildContainer.selfData.guildPosition);
				Assert.Equal(1, player.guildContainer.getGuildKey());
			}
		}
	}
}
