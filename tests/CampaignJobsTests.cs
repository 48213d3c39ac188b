using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CampaignJobsTests
{
    /// <summary>
    /// From the hall to the team screen of the chapter's second stage (the first one passed, the next one not; or the
    /// block's stage named), as a player clicks: the campaign, its chapter, the stage, its fight button.
    /// </summary>
    static void OpenTeam(Hall hall, int block = 1)
    {
        UI_MainPagePanel.Instance.Campaign_OnClick();
        hall.Frames(5);
        UI_CampaignEpisodePanel.Instance.chapterGrid.GetComponentInChildren<SpecialChapterPanel_SItem>().OnClick_WholeButton();
        hall.Frames(5);
        UI_NewCampaignPanel.Instance.chapterView.allBlockGrid.GetComponentsInChildren<NewCampaignStageBlock>()[block].onClick();
        hall.Frames(5);
        UI_StageInformationPanel.Instance.onClick_Fight();
        hall.Frames(5);
    }

    /// <summary>
    /// Enters the fight (the team's go button, then, where the stage takes a helper, the other players' leaders are offered:
    /// going with the named one's or without) and, once it runs, links a gem of the board each half second until the fight
    /// ends (or, with retire, leaves it through the pause, which shows the stage's star rules, and its quit; or, without link,
    /// links nothing, a twentieth of a second a frame); then frames until the hall is back. Returns the fight's result.
    /// </summary>
    internal static BattleResultState Fight(Hall hall, bool retire, bool link = true, string helper = null)
    {
        UI_TeamArrangePanel.Instance.onClickGetLeaderListButton();
        hall.Frames(5);
        if (UI_TeamArrangePanel.Instance.shouldInviteFriend)
        {
            hall.Until(() => UI_SelectFriendPopUp.Instance != null && UI_SelectFriendPopUp.Instance.m_isShow);
            SelectFriend_SItem[] helpers = UI_SelectFriendPopUp.Instance.friendGrid.GetComponentsInChildren<SelectFriend_SItem>();
            Assert.Equal(new[] { "Bramble", "Cinder", "Dune" }, helpers.Select(f => f.playerName.text));
            if (helper != null) helpers.First(f => f.playerName.text == helper).onClick(); else UI_SelectFriendPopUp.Instance.onClickEnterWithoutFriend();
        }
        hall.Until(() => BattleContorller.Instance != null && BattleContorller.Instance.StartState == BattleContorller.StartGameState.START);
        NormalFightData fight = BattleContorller.Instance.normalFightData;
        if (retire)
        {
            BattleContorller.Instance.pauseToQuitBattle();
            Assert.Equal(new[] { "Win the fight", "Keep every hero alive", "Win with more than 60 seconds left" }, IngameUIController.Instance.starTextList.Select(t => t.text));
        }
        for (int frame = 0; BattleContorller.Instance != null && BattleContorller.Instance.EndState == BattleContorller.EndGameState.NONE; frame++)
        {
            if (link && frame % 30 == 0) BattleTests.LinkAGem();
            if (link) hall.Frames(1); else Engine.RunFrame(1f / 20f);
            Assert.True(frame < 60 * 180);
        }
        BattleTests.BackToHall(hall);
        hall.Frames(120);
        return fight.resultState;
    }

    /// <summary>
    /// The lose screen of a campaign fight, the stage not passed and only its entering energy spent, on both sides.
    /// </summary>
    static void AssertLost(Hall hall, string stageId)
    {
        Assert.True(UI_BattleResultLose.Instance.m_isShow);
        Assert.Equal("Campaign", UI_BattleResultLose.Instance.txtMode.text);
        foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
        {
            // The stored energy filled up to the level's maximum since its time, then the stage took its entering energy.
            Assert.Equal(player.playerDBEntity.levelData.playerLevelData.maximumEnergy - 6, (int)player.playerDBEntity.currentEnergy);
            Assert.False(player.campaignQuotaContainer.checkStagePassed(stageId, player));
        }
    }

    [Fact]
    public void AStageWonByLinkingGemsShowsItsRewardsAndOpensTheNextStageOnBothSides()
    {
        using (var hall = new Hall())
        {
            int gold = hall.ClientPlayer.getItemQuantity(1);
            int exp = hall.ClientPlayer.playerDBEntity.exp;
            OpenTeam(hall);
            Fight(hall, false);

            UI_NewBattleResultWin result = UI_NewBattleResultWin.Instance;
            Assert.True(result.m_isShow);
            int stars = int.Parse(result.txtStar.text);
            Assert.InRange(stars, 1, 3);
            Assert.All(result.heroGrid.GetComponentsInChildren<HeroResultObject>(), hero => Assert.EndsWith("40", hero.m_exp.text));
            // Each slot's bar fills from the hero's exp before the fight by the 40 it gained, a level being 100.
            hall.Frames(180);
            Assert.All(result.heroGrid.GetComponentsInChildren<HeroResultObject>(), hero => Assert.InRange(hero.expFill.fillAmount, 0.4f, 0.41f));
            var fd = (Dorvimex.Game.IngameData.NormalFightData)typeof(UI_NewBattleResultWin).GetField("m_fightData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(result);
            Assert.Equal(new[] { 1, 2001 }, UI_NewBattleResultWin.Instance.itemGrid.GetComponentsInChildren<ItemObject>().Select(i => i.item.itemId).OrderBy(i => i));
            NewCampaignStageBlock block = UI_NewCampaignPanel.Instance.chapterView.allBlockGrid.GetComponentsInChildren<NewCampaignStageBlock>()[1];
            Assert.Equal(stars, block.imgSlot.Count(i => i.gameObject.activeSelf));
            foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
            {
                Assert.Equal(stars, player.starContainer.getData("Normal_1_2", player).star);
                Assert.True(new CheckCampaignStageGOP("Normal_1_3", false, false, false).execute(player) >= 0);
                Assert.Equal(exp + 20, player.playerDBEntity.exp);
                Assert.Equal(gold + 100, player.getItemQuantity(1));
                Assert.Equal(40, player.heroDictionary[1].exp);
                Assert.Equal(6 + stars, player.getItemQuantity(GameDefinitions.Instance.ITEM_STAR_ID));
            }

            result.onClick_Close();
            UI_PreviousPagePanel.Instance.PreviousButton_OnClick();
            hall.Frames(5);
            Assert.True(UI_CampaignEpisodePanel.Instance.m_isShow);

            // Fought again in the session, the stage meets its waves anew: without links its time runs out.
            OpenTeam(hall);
            Assert.Equal(BattleResultState.TimeUp, Fight(hall, false, false));
            foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
            {
                Assert.Equal(stars, player.starContainer.getData("Normal_1_2", player).star);
            }

            // The next stage's 60 brings the heroes to 100, level 2: each slot's bar fills through the level, its label
            // reads the new level, and the heroes hold the exp once.
            OpenTeam(hall, 2);
            Assert.Equal(BattleResultState.Win, Fight(hall, false));
            hall.Frames(180);
            Assert.All(UI_NewBattleResultWin.Instance.heroGrid.GetComponentsInChildren<HeroResultObject>(), hero => Assert.Equal("Lv.  2", hero.level.text));
            foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
            {
                Assert.Equal(100, player.heroDictionary[1].exp);
            }
        }
    }

    [Fact]
    public void AFightLeftFromThePauseShowsTheLoseScreenAndCostsOnlyTheEnteringEnergy()
    {
        using (var hall = new Hall())
        {
            OpenTeam(hall);
            Assert.Equal(BattleResultState.Lose, Fight(hall, true));
            AssertLost(hall, "Normal_1_2");
        }
    }

    [Fact]
    public void AFightWhoseTimeRunsOutIsLost()
    {
        using (var hall = new Hall())
        {
            int gold = hall.ClientPlayer.getItemQuantity(1);
            OpenTeam(hall);
            Assert.Equal(BattleResultState.TimeUp, Fight(hall, false, false, "Cinder"));
            AssertLost(hall, "Normal_1_2");
            foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
            {
                // Another player's leader helped, not used before: its token.
                Assert.Equal(gold + 50, player.getItemQuantity(1));
                Assert.Equal(new[] { 3 }, player.playerDBEntity.usedFriendList);
            }
        }
    }

    [Fact]
    public void AFightWhoseHeroesAreDownIsLost()
    {
        using (var hall = new Hall())
        {
            // The special chapter's second stage, whose ogre strikes harder than the heroes' life.
            UI_MainPagePanel.Instance.SpecialStage_OnClick();
            hall.Frames(5);
            UI_CampaignEpisodePanel.Instance.chapterGrid.GetComponentInChildren<SpecialChapterPanel_SItem>().OnClick_WholeButton();
            hall.Frames(5);
            UI_NewCampaignPanel.Instance.chapterView.allBlockGrid.GetComponentsInChildren<NewCampaignStageBlock>().First(b => b.stage.stageId == 2).onClick();
            hall.Frames(5);
            Assert.Equal("Ogre trial", UI_StageInformationPanel.Instance.txtStageName.text);
            UI_StageInformationPanel.Instance.onClick_Fight();
            hall.Frames(5);
            // The player has no team for the chapter's stages yet: the first three heroes join it.
            UI_TeamArrangePanel team = UI_TeamArrangePanel.Instance;
            foreach (TeamArrangePanel_SItem hero in team.heroGrid.GetComponentsInChildren<TeamArrangePanel_SItem>().Take(3))
            {
                team.onClick_UpperHero(hero);
            }

            Assert.Equal(BattleResultState.Lose, Fight(hall, false, false));
            AssertLost(hall, "Special_1_2");
            foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
            {
                Assert.Equal(1, player.campaignQuotaContainer.getData("Special_1_2", player).quota);
            }
        }
    }

    [Fact]
    public void ATeamShortOfAHeroIsStoppedWithTheCodesAlert()
    {
        using (var hall = new Hall())
        {
            float clientEnergy = hall.ClientPlayer.playerDBEntity.currentEnergy;
            float serverEnergy = hall.ServerPlayer.playerDBEntity.currentEnergy;
            OpenTeam(hall);
            UI_TeamArrangePanel team = UI_TeamArrangePanel.Instance;
            team.onClick_LowerHero(team.currentTeamItemParentList[0].GetComponentInChildren<TeamArrangePanel_SItem>());
            team.onClickGetLeaderListButton();
            hall.Frames(5);

            Assert.Equal("The team does not have the right number of heroes.", TextAlertSystem.Instance.txtMessage.text);
            Assert.True(team.m_isShow);
            Assert.Equal((int)clientEnergy, (int)hall.ClientPlayer.playerDBEntity.currentEnergy);
            Assert.Equal((int)serverEnergy, (int)hall.ServerPlayer.playerDBEntity.currentEnergy);
        }
    }

    [Fact]
    public void AFullTeamLackingAListedHeroMeetsTheTutorialsNotAllHeroesInPlaceCondition()
    {
        using (var hall = new Hall())
        {
            OpenTeam(hall);
            UI_TeamArrangePanel team = UI_TeamArrangePanel.Instance;
            string[] inTeam = team.currentTeam.Where(h => h != null).Select(h => h.heroId.ToString()).ToArray();
            string absent = hall.ClientPlayer.heroDictionary.Keys.First(id => !team.checkInTeam(id)).ToString();

            var condition = new TutorialCondition { condition = TutorialConditionEnum.NotAllHeroInPattern, stringPara = inTeam.Concat(new[] { absent }).ToArray() };
            Assert.True(condition.isConditionMeets);
            condition.stringPara = inTeam;
            Assert.False(condition.isConditionMeets);
        }
    }

    [Fact]
    public void AFriendsLeaderAboveTheTeamsLevelIsOfferedAtItAndKeepsItsOwnLevel()
    {
        using (var hall = new Hall())
        {
            HeroDBEntity leader = DataManager.Instance.friendList.Values.First();
            leader.exp = HeroLevelExcelManager.Instance.GetDataByID(10).totalExp;
            OpenTeam(hall);
            UI_TeamArrangePanel.Instance.onClickGetLeaderListButton();
            hall.Until(() => UI_SelectFriendPopUp.Instance != null && UI_SelectFriendPopUp.Instance.m_isShow);

            SelectFriend_SItem friend = UI_SelectFriendPopUp.Instance.friendGrid.GetComponentsInChildren<SelectFriend_SItem>().First(f => f.playerName.text == "Bramble");
            Assert.Equal(1, friend.heroObject.hero.levelData.level);
            Assert.Equal(10, leader.levelData.level);
        }
    }
}
