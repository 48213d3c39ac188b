/*
 * Tests that drive the campaign screens through their panels' click handlers on a Hall fixture,
 * which holds a client copy and a server copy of the player. Each test steps frames, or waits with
 * Until for a condition, and then asserts on both copies. openFirstChapter and openStage must
 * follow the main page's Campaign_OnClick or SpecialStage_OnClick in that order, because each one
 * looks up the panel that the previous click opened. both runs one check against each copy, so a
 * passing test shows that client and server agree. The Engine collection keeps these tests from
 * running in parallel with the others in that collection.
 */
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Xunit;

/// <summary>
/// The stages' jobs from the hall: sweep, quota refresh, chapter bonus, special and extra stages, the tutorial.
/// The player starts with the first normal stage and the special stage passed with three stars.
/// </summary>
[Collection("Engine")]
public class StagesJobsTests
{
    /// <summary>
    /// Item ids as getItemQuantity takes them. The player starts with three sweep tickets, as the
    /// asserts of three kept and two after one sweep show.
    /// </summary>
    const int SWEEP_TICKET = 6, HERO_EXP_POTION = 5, GOLD = 1, DIAMOND = 2;

    // The chapter list of the episode panel the hall opened, its first chapter clicked: the stage list.
    static void openFirstChapter(Hall hall)
    {
        // The frames before the click let the episode panel fill its chapter grid. First throws if
        // the grid holds no chapter item.
        hall.Frames(5);
        UI_CampaignEpisodePanel.Instance.chapterGrid.GetComponentsInChildren<SpecialChapterPanel_SItem>().First().OnClick_WholeButton();
        hall.Frames(5);
    }

    static void openStage(Hall hall, int stageId)
    {
        // First throws if no block carries this stageId. The frames after the click let the stage
        // information panel open.
        UI_NewCampaignPanel.Instance.chapterView.allBlockGrid.GetComponentsInChildren<NewCampaignStageBlock>().First(b => b.stage.stageId == stageId).onClick();
        hall.Frames(5);
    }

    static void both(Hall hall, System.Action<PlayerData> check)
    {
        // The client copy is checked first, so a failing assert on it stops the test before the
        // server copy is checked.
        check(hall.ClientPlayer);
        check(hall.ServerPlayer);
    }

    [Fact]
    public void SweepingAPassedStageGivesItsExpAndItemsOnBothSides()
    {
        using (var hall = new Hall())
        {
            // Baselines are taken before the sweep, so the asserts below compare gains rather than
            // fixed totals.
            int potions = hall.ClientPlayer.getItemQuantity(HERO_EXP_POTION), exp = hall.ClientPlayer.playerDBEntity.exp;
            UI_MainPagePanel.Instance.Campaign_OnClick();
            openFirstChapter(hall);
            openStage(hall, 1);
            // The argument asks for one sweep.
            UI_StageInformationPanel.Instance.onClick_Sweep(1);
            // Both conditions are needed: the server's ticket count drops from three to two once
            // it has done the sweep, and the grid row appears only once the client has applied the
            // reply.
            hall.Until(() => hall.ServerPlayer.getItemQuantity(SWEEP_TICKET) == 2 && UI_StageInformationPanel.Instance.sweepResultGrid.transform.childCount == 1);

            SweepResultGridSItem row = UI_StageInformationPanel.Instance.sweepResultGrid.GetComponentInChildren<SweepResultGridSItem>();
            Assert.Equal("1", row.WaveCountLabel.text);
            // The 54 potions shown in the row's first item are the same 54 added on both sides
            // below.
            Assert.Equal(54, row.LowerGrid.GetComponentInChildren<ItemObject>().item.quantity);
            both(hall, p =>
            {
                Assert.Equal(2, p.getItemQuantity(SWEEP_TICKET));
                Assert.Equal(potions + 54, p.getItemQuantity(HERO_EXP_POTION));
                // One sweep gives 10 player exp.
                Assert.Equal(exp + 10, p.playerDBEntity.exp);
            });
            // Energy is compared across the two sides rather than against a number, so the test
            // does not fix the stage's energy cost.
            Assert.Equal(hall.ServerPlayer.playerDBEntity.currentEnergy, hall.ClientPlayer.playerDBEntity.currentEnergy);
        }
    }

    [Fact]
    public void SweepingWithDiamondsSpendsDiamondsAndKeepsTheTickets()
    {
        using (var hall = new Hall())
        {
            // VIP 1 allows a diamond sweep, at one diamond a sweep.
            both(hall, p => p.playerDBEntity.totalPurchaseDiamond = 100);
            // The diamond baseline is read after both sides have the purchase total set.
            int diamonds = hall.ServerPlayer.getItemQuantity(DIAMOND);
            UI_MainPagePanel.Instance.Campaign_OnClick();
            openFirstChapter(hall);
            openStage(hall, 1);
            UI_StageInformationPanel.Instance.onClick_SweepWithDiamond(1);
            // Only the client's row is awaited. It appears once the reply has been applied.
            hall.Until(() => UI_StageInformationPanel.Instance.sweepResultGrid.transform.childCount == 1);

            both(hall, p =>
            {
                // The tickets stay at three, so a diamond sweep draws on diamonds alone: 1 sweep
                // at 1 diamond takes one away.
                Assert.Equal(3, p.getItemQuantity(SWEEP_TICKET));
                Assert.Equal(diamonds - 1, p.getItemQuantity(DIAMOND));
            });
        }
    }

    [Fact]
    public void SweepingAStageNotPassedWithThreeStarsShowsTheRulesAlert()
    {
        using (var hall = new Hall())
        {
            UI_MainPagePanel.Instance.Campaign_OnClick();
            openFirstChapter(hall);
            // Only the first normal stage starts with three stars, so stage 2 is refused.
            openStage(hall, 2);
            UI_StageInformationPanel.Instance.onClick_Sweep(1);
            hall.Frames(5);

            Assert.Equal("Three stars are needed to sweep this stage", TextAlertSystem.Instance.txtMessage.text);
            // The ticket count is still three on the server, so no sweep was done there either.
            both(hall, p => Assert.Equal(3, p.getItemQuantity(SWEEP_TICKET)));
        }
    }

    [Fact]
    public void ASweepTheServerRefusesShowsWhyAndTakesTheServersCopyBack()
    {
        using (var hall = new Hall())
        {
            // The tickets were spent on another device: the server's copy holds none.
            hall.ServerPlayer.itemDictionary[SWEEP_TICKET].quantity = 0;
            UI_MainPagePanel.Instance.Campaign_OnClick();
            openFirstChapter(hall);
            openStage(hall, 1);
            UI_StageInformationPanel.Instance.onClick_Sweep(1);
            // The client's count falling from three to zero shows that the server's copy came back
            // with the refusal.
            hall.Until(() => hall.ClientPlayer.getItemQuantity(SWEEP_TICKET) == 0);

            Assert.Equal("Not enough sweep tickets.", TextAlertSystem.Instance.txtMessage.text);
            // Equal exp shows the client applied no sweep gain of its own.
            Assert.Equal(hall.ServerPlayer.playerDBEntity.exp, hall.ClientPlayer.playerDBEntity.exp);
        }
    }

    [Fact]
    public void TheSpecialEpisodesChapterShowsItsQuotaAndItsStageSweepsOnce()
    {
        using (var hall = new Hall())
        {
            // The special button opens the same episode panel with the special chapters, so
            // openFirstChapter works on it too.
            UI_MainPagePanel.Instance.SpecialStage_OnClick();
            hall.Frames(5);
            Assert.Equal("Trial of gems", UI_CampaignEpisodePanel.Instance.chapterGrid.GetComponentInChildren<SpecialChapterPanel_SItem>().txtTitle.text);
            openFirstChapter(hall);
            // The quota reads as remaining over maximum: one sweep left of one.
            Assert.Equal("1/1", UI_NewCampaignPanel.Instance.chapterView.qutaQuantity.text);
            openStage(hall, 1);
            Assert.Equal("Gem trial", UI_StageInformationPanel.Instance.txtStageName.text);
            UI_StageInformationPanel.Instance.onClick_Sweep(1);
            // The single sweep spends the only quota, turning 1/1 into 0/1.
            hall.Until(() => hall.ServerPlayer.getItemQuantity(SWEEP_TICKET) == 2 && UI_StageInformationPanel.Instance.txtQuota.text == "0/1");
            // The quota is looked up by the stage key together with the player.
            both(hall, p => Assert.Equal(0, p.campaignQuotaContainer.getData("Special_1_1", p).quota));
        }
    }

    [Fact]
    public void ASpentStageQuotaIsBoughtBackWithDiamonds()
    {
        using (var hall = new Hall())
        {
            int diamonds = hall.ClientPlayer.getItemQuantity(DIAMOND);
            UI_MainPagePanel.Instance.SpecialStage_OnClick();
            openFirstChapter(hall);
            openStage(hall, 1);
            UI_StageInformationPanel.Instance.onClick_Sweep(1);
            // The quota is spent first, so the refresh below restores it from 0/1.
            hall.Until(() => UI_StageInformationPanel.Instance.txtQuota.text == "0/1");

            UI_StageInformationPanel.Instance.onClick_RefreshQuota();
            hall.Frames(5);
            UI_RefreshStageYesOrNo_PopUp popUp = UI_RefreshStageYesOrNo_PopUp.Instance;
            // The pop-up shows a price of 10 diamonds and the quota as it stands.
            Assert.Equal("10", popUp.itemQuantity.text);
            Assert.Equal("0/1", popUp.currentQuota.text);
            popUp.OnClick_Confirm();
            // The server's diamond drop marks the end of the purchase.
            hall.Until(() => hall.ServerPlayer.getItemQuantity(DIAMOND) == diamonds - 10);
            Assert.Equal("1/1", UI_StageInformationPanel.Instance.txtQuota.text);
            both(hall, p =>
            {
                Assert.Equal(diamonds - 10, p.getItemQuantity(DIAMOND));
                Assert.Equal(1, p.campaignQuotaContainer.getData("Special_1_1", p).quota);
                // The count of bought refreshes goes from zero to one after this first purchase.
                Assert.Equal(1, p.campaignQuotaContainer.getData("Special_1_1", p).refreshCount);
            });
        }
    }

    [Fact]
    public void TheChaptersStarBonusIsClaimedOnce()
    {
        using (var hall = new Hall())
        {
            int gold = hall.ClientPlayer.getItemQuantity(GOLD);
            UI_MainPagePanel.Instance.Campaign_OnClick();
            openFirstChapter(hall);
            NewCampaignChapterBonus bonus = UI_NewCampaignPanel.Instance.chapterView.bonusArea;
            // The three stars are those of the passed first stage, out of the chapter's nine.
            Assert.Equal("3/9", bonus.txtStar.text);
            bonus.onClick_ObtainBonus();
            // The claim is complete once the confirm pop-up is showing.
            hall.Until(() => UI_ConfirmOnlyPopUp.Instance != null && UI_ConfirmOnlyPopUp.Instance.m_isShow);
            both(hall, p =>
            {
                Assert.Equal(gold + 100, p.getItemQuantity(GOLD));
                Assert.True(p.chapterBonusTable[0][1].isAqurie);
            });

            // A second claim brings only the alert, and gold on both sides stays at the first
            // claim's 100 gain.
            bonus.onClick_ObtainBonus();
            hall.Frames(10);
            Assert.Equal("You claimed every bonus of this chapter.", TextAlertSystem.Instance.txtMessage.text);
            both(hall, p => Assert.Equal(gold + 100, p.getItemQuantity(GOLD)));

            // The chapter's information: the stages that give a bonus on their clear.
            UI_NewCampaignPanel.Instance.chapterView.onClickIformation();
            hall.Frames(5);
            // The first bonus item's range label reads Normal.
            Assert.Equal("Normal", UI_CampaignStageBonusPanel.Instance.bonusGrid.GetComponentInChildren<CampaignBonusItem>().powerRange.text);
        }
    }

    [Fact]
    public void AnExtraStageOpensFromItsListWithItsTutorialStepOnceAndItsWinGivesItsRewardsAndStars()
    {
        // The day's first hall shows its news over the hall (which holds the tutorial back); the player closes it first.
        PlayerPrefs.SetString("NewsShownDate", string.Empty);
        using (var hall = new Hall())
        {
            // The news pop-up shows because the stored date was cleared above.
            hall.Until(() => UI_NewsPopUp.Instance.m_isShow);
            // Clicking the dark backdrop closes the pop-up, which lets the tutorial run.
            UI_BlackBackgroundController.Instance.BlackBackground_OnClick();
            hall.Frames(5);
            UI_MainPagePanel.Instance.onClickExtraStage();
            hall.Frames(5);
            // The hall's tutorial step for the screen shows its text while the player is on it, once.
            Assert.True(TutorialUIManager.Instance.IsTutorial);
            Assert.Equal("Extra stages open for a time: pick one to see what it gives", TutorialSmallTextController.Instance.contentText.text);
            StageItem item = UI_ExtraStagePanel.Instance.stageGrid.GetComponentInChildren<StageItem>();
            // The tutorial step leaves the stage item clickable.
            Assert.True(item.IsClickable);
            item.OnPointerClick(null);
            // Waiting on the server's flag shows that the tutorial step was recorded there, not
            // only on screen.
            hall.Until(() => hall.ServerPlayer.hasFlag("TUTORIAL_EXTRA_STAGE"));
            Assert.Equal("Extra stage", UI_StageInformationPanel.Instance.txtStageName.text);
            // Opening the stage ends the tutorial step.
            Assert.False(TutorialUIManager.Instance.IsTutorial);
            both(hall, p => Assert.True(p.hasFlag("TUTORIAL_EXTRA_STAGE")));
            // Newest means the extra stage is the one to play next, on both sides.
            both(hall, p => Assert.Equal(StageProgressState.Newest, p.checkStageProgress(CampaignStageExcelManager.Instance.GetDataByID("ServerExtraStage_1_1"))));
            Assert.Equal("Slimes and imps, for a time only.", UI_StageInformationPanel.Instance.txtDescription.text);

            int exp = hall.ClientPlayer.playerDBEntity.exp;
            // Every item's quantity is recorded, so the drop can be checked whatever item it turns
            // out to be.
            var items = hall.ClientPlayer.itemDictionary.ToDictionary(i => i.Key, i => i.Value.quantity);
            UI_StageInformationPanel.Instance.onClick_Fight();
            hall.Frames(5);
            Assert.Equal(BattleResultState.Win, CampaignJobsTests.Fight(hall, false));
            // The star count is read from the win screen rather than fixed, because the fight may
            // not give three.
            int stars = int.Parse(UI_NewBattleResultWin.Instance.txtStar.text);
            ItemDBEntity drop = UI_NewBattleResultWin.Instance.itemGrid.GetComponentInChildren<ItemObject>().item;
            both(hall, p =>
            {
                Assert.Equal(stars, p.starContainer.getData("ServerExtraStage_1_1", p).star);
                // The player began with 6 stars, three each from the two passed stages, so a win
                // with 2 stars gives 8.
                Assert.Equal(6 + stars, p.getItemQuantity(GameDefinitions.Instance.ITEM_STAR_ID));
                Assert.Equal(exp + 10, p.playerDBEntity.exp);
                // The drop's quantity is added to that item's recorded count.
                Assert.Equal(items[drop.itemId] + drop.quantity, p.getItemQuantity(drop.itemId));
            });
            UI_NewBattleResultWin.Instance.onClick_Close();
            // Two steps back leave the stage information and the extra stage list, reaching the
            // hall.
            for (int back = 0; back < 2; back++)
            {
                UI_PreviousPagePanel.Instance.PreviousButton_OnClick();
                hall.Frames(5);
            }
            Assert.True(UI_PlayerRoughInfoPanel.Instance.m_isShow);
            // The hall's star label shows the same total as the item count.
            Assert.Equal((6 + stars).ToString(), UI_PlayerRoughInfoPanel.Instance.txtStar.text);
        }
    }

    // The start screen's clicks up to the start of the game, and the server's address, as the start program gives them.
    static void logIn(Hall hall, string sceneAfter, int limit = 3000)
    {
        // limit is passed on to Until as its bound.
        hall.Until(() =>
        {
            SUI_Manager_New manager = SUI_Manager_New.Instance;
            DorvimexAssetBundlePatcher_New patcher = DorvimexAssetBundlePatcher_New.Instance;
            // While the patcher is loading asset bundles, each server entry is pointed at the
            // fixture's local port on every check, so login reaches the test server.
            if (patcher != null && patcher.patcherState == AssetBundlePatcherState_New.AssetBundleStartLoading)
            {
                ServerDataExcelEntity.Instance.GetList.ForEach(server => server.serverIP = "127.0.0.1:" + hall.Server.Port);
            }
            // An open confirm pop-up is answered before the start button is pressed, so one of the
            // two clicks happens at most each time the condition is checked.
            if (manager != null && UI_RealConfirmOnlyPopUp.Instance != null && UI_RealConfirmOnlyPopUp.Instance.m_isShow)
            {
                UI_RealConfirmOnlyPopUp.Instance.Confirm_OnClick();
            }
            else if (manager != null && manager.state == SUI_Manager_State.LoginPanel)
            {
                SUI_MainLoginPanel.Instance.onClick_StartGame();
            }
            // Waiting ends once the active scene is the one asked for.
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == sceneAfter;
        }, limit);
    }

    [Fact]
    public void ANewPlayerWinsTheTutorialFightByLinksThenComesToTheHall()
    {
        using (var hall = new Hall())
        {
            // A zeroed flag makes the server treat the player as new, so login leads to the
            // tutorial fight instead of the hall.
            hall.ServerPlayer.playerDBEntity.tutorialDisplayFlag = 0;
            ChangeSceneHelper.gotoStartingScene();
            // Login lands in the normal fight scene, coming from the tutorial starting scene.
            logIn(hall, SceneName.Real_NormalFight.ToString(), 600);
            hall.Frames(5);

            Assert.Equal(SceneName.TutorialStartingScene.ToString(), BattleContorller.Instance.comeFromScene);
            Assert.Equal("Tutorial_1_1", BattleContorller.Instance.normalFightData.id);
            // The server updates the flag during login.
            Assert.Equal(14, hall.ServerPlayer.playerDBEntity.tutorialDisplayFlag);
            hall.Until(() => NewBattleTutorialController.Instance != null && NewBattleTutorialController.Instance.tutorialPanel.activeSelf, 1500);
            Assert.Equal("Link gems of one colour to make your heroes attack", NewBattleTutorialController.Instance.txtTutorial.text);

            // The fight is won as its text asks, by links.
            for (int frame = 0; BattleContorller.Instance.EndState != BattleContorller.EndGameState.END; frame++)
            {
                if (frame % 30 == 0) BattleTests.LinkAGem();
                hall.Frames(1);
                // The loop fails after 10800 frames instead of running forever.
                Assert.True(frame < 60 * 180);
            }
            Assert.True(IngameUIController.Instance.m_victory.gameObject.activeSelf);
            // After the win, the start screen is passed once more to reach the hall.
            logIn(hall, SceneName.GameHall.ToString());
            hall.Until(() => UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done);
            // The first tutorial's flag is cleared on both sides, so it is not shown again.
            both(hall, p => Assert.False(p.playerDBEntity.getTutorialDisplayFlagSingle((int)TutorialDisplayFlags.FIRST_TUTORIAL)));
        }
    }

    [Fact]
    public void TheTutorialMissionsRewardIsTakenOnBothSides()
    {
        using (var hall = new Hall())
        {
            int diamonds = hall.ClientPlayer.getItemQuantity(DIAMOND);
            // The tutorial mission button shows in the starting hall.
            Assert.True(UI_MainPagePanel.Instance.tutorialMissionButton.activeSelf);
            UI_MainPagePanel.Instance.onClick_TutorailMission();
            hall.Until(() => UI_TutorialMissionPopup.Instance != null && UI_TutorialMissionPopup.Instance.m_isShow);
            XOperation_Mission_SItem mission = UI_TutorialMissionPopup.Instance.missionPanel.missionGrid.GetComponentInChildren<XOperation_Mission_SItem>();
            // The first mission in the grid is the one with id 7.
            Assert.Equal(7, mission.missionExcel.id);

            mission.onClick_X_GetRewardButton();
            // The reward of 30 diamonds is awaited on the client, then checked on both sides.
            hall.Until(() => hall.ClientPlayer.getItemQuantity(DIAMOND) == diamonds + 30);
            both(hall, p => Assert.Equal(diamonds + 30, p.getItemQuantity(DIAMOND)));
        }
    }
}
