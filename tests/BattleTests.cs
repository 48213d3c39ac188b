using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Xunit;

/// <summary>
/// The fight in the scene the program loads from the hall.
/// </summary>
[Collection("Engine")]
public class BattleTests
{
    /// <summary>
    /// The chapter's last stage (a wave, then a boss) as the team screen hands it to the fight with the
    /// player's campaign team; frames until the fight runs.
    /// </summary>
    internal static BattleContorller StartFight(Hall hall)
    {
        var fight = new NormalFightData("Normal_1_3") { playerHeroTeam = new HeroTeamDBEntity() };
        foreach (int id in hall.ClientPlayer.heroTeamTable[HeroTeamType.CampaignNormal][0].heroList.Keys)
            fight.playerHeroTeam.heroList.Add(id, new SingleHeroFightData(id));
        UI_MainUIManager.Instance.SwitchToInGameScene(fight);
        hall.Until(() => BattleContorller.Instance != null && BattleContorller.Instance.StartState == BattleContorller.StartGameState.START);
        return BattleContorller.Instance;
    }

    /// <summary>
    /// The player presses and lets go of a gem of the board that is at rest, a link of one.
    /// </summary>
    internal static void LinkAGem()
    {
        ReGemGridSlot slot = ReGemController.Instance.gemGrid.realGridSlots.Cast<ReGemGridSlot>()
            .FirstOrDefault(s => s.finalGem != null && s.finalGem.currentState == RG_GemState.Idle);
        if (slot != null)
        {
            ReGemController.Instance.ReGemGridSlot_OnPointerDown(slot);
            ReGemController.Instance.ReGemGridSlot_OnPointerUp(slot);
        }
    }

    /// <summary>
    /// Frames until the fight is over and the hall is back (which takes what the fight handed it).
    /// </summary>
    internal static void BackToHall(Hall hall)
    {
        hall.Until(() => UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done, 60 * 60);
    }

    [Fact]
    public void TheBossStageIsWonByLinkingGems()
    {
        using (var hall = new Hall())
        {
            var battle = StartFight(hall);
            // Each enemy fights at its wave entry's level.
            var levels = CampaignStageExcelManager.Instance.GetDataByID("Normal_1_3").stageWaveList.SelectMany(w => w.stageWaveData).ToDictionary(e => e.id, e => e.realLevel);
            for (int frame = 0; battle.EndState != BattleContorller.EndGameState.END; frame++)
            {
                Assert.All(battle.BattleEnemyList, e => Assert.Equal(levels[e.Unit.Data.m_id], e.Unit.Data.unitLevel));
                if (frame % 10 == 0) LinkAGem();
                Engine.RunFrame(1f / 20f);
                Assert.True(frame < 20 * 200);
            }
            // The result screens of the hall read the fight handed back with its result.
            NormalFightData handedBack;
            Assert.True(DataPass.GetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, out handedBack, false));
            Assert.Equal(BattleResultState.Win, handedBack.resultState);
            Assert.Equal(battle.MaxWaveIncludeBigBoss, battle.CurrentWave);
            Assert.NotEmpty(battle.BattleHeroList);
            BackToHall(hall);
        }
    }
}
