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
    /// From the hall to the first stage's team screen, as a player clicks: the campaign, its chapter, the
    /// stage, its fight button.
    /// </summary>
    static void OpenTeam(Hall hall, int stage = 0)
    {
        UI_MainPagePanel.Instance.Campaign_OnClick();
        hall.Frames(5);
        UI_CampaignEpisodePanel.Instance.chapterGrid.GetComponentInChildren<SpecialChapterPanel_SItem>().OnClick_WholeButton();
        hall.Frames(5);
        UI_NewCampaignPanel.Instance.chapterView.allBlockGrid.GetComponentsInChildren<NewCampaignStageBlock>()[stage].onClick();
        hall.Frames(5);
        UI_StageInformationPanel.Instance.onClick_Fight();
        hall.Frames(5);
    }

    /// <summary>
    /// Enters the fight and plays it until the hall is back: linking each gem the board holds when
    /// linkGems, else leaving the heroes to the monsters until the time is up.
    /// </summary>
    static BattleContorller Fight(Hall hall, bool linkGems)
    {
        UI_TeamArrangePanel.Instance.onClick_GO_or_GO();
        hall.Until(() => BattleContorller.Instance != null && BattleContorller.Instance.StartState == BattleContorller.StartGameState.START);
        BattleContorller battle = BattleContorller.Instance;
        for (int frame = 0; linkGems && frame < 60 * 180 && battle.EndState == BattleContorller.EndGameState.NONE; frame++)
        {
            ReGemGridSlot slot = ReGemController.Instance.gemGrid.realGridSlots.Cast<ReGemGridSlot>()
                .FirstOrDefault(s => s.finalGem != null && s.finalGem.currentState == RG_GemState.Idle);
            if (frame % 30 == 0 && slot != null)
            {
                ReGemController.Instance.ReGemGridSlot_OnPointerDown(slot);
                ReGemController.Instance.ReGemGridSlot_OnPointerUp(slot);
            }
            hall.Frames(1);
        }
        hall.Until(() => UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done, 60 * 400);
        hall.Frames(10);
        return battle;
    }

    [Fact]
    public void AWonStageShowsItsRewardsAndOpensTheNextStageOnBothSides()
    {
        var log = new System.IO.StreamWriter("/tmp/camp.log") { AutoFlush = true };
        System.Console.SetOut(log); System.Console.SetError(log);
        using (var hall = new Hall())
        {
            int gold = hall.ClientPlayer.getItemQuantity(1);
            int exp = hall.ClientPlayer.playerDBEntity.exp;
            OpenTeam(hall);
            Fight(hall, true);

            Assert.True(UI_NewBattleResultWin.Instance.m_isShow);
            Assert.True(UI_NewCampaignPanel.Instance.m_isShow);
            foreach (PlayerData player in new[] { hall.ClientPlayer, hall.ServerPlayer })
            {
                Assert.True(player.campaignQuotaContainer.checkStagePassed("Normal_1_1", player));
                Assert.True(new CheckCampaignStageGOP("Normal_1_2", false, false, false).execute(player).IsGeneralSuccsess());
                Assert.Equal(exp + 10, player.playerDBEntity.exp);
                Assert.Equal(gold + 100, player.getItemQuantity(1));
            }
        }
    }
}
