using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The gem board of the fight in the scene the program loads, joined to the fight through its bridge.
/// </summary>
[Collection("Engine")]
public class PuzzleTests
{
    static bool Idle(ReGemGridSlot slot)
    {
        return slot.finalGem != null && slot.finalGem.currentState == RG_GemState.Idle;
    }

    [Fact]
    public void ALinkOfThreeOfAHerosGemsCountsForThatHeroAndTheGemBesideItFallsAlongTheGravity()
    {
        using (var hall = new Hall())
        {
            BattleTests.StartFight(hall);
            ReGemController board = ReGemController.Instance;
            ReGemGridSlot[,] slots = board.gemGrid.realGridSlots;
            // The fight starts with gems in the last two columns: three of the first hero's, one of the second's.
            int x = board.GEM_GRID_WIDTH - 2;
            ReGemGridSlot[] line = { slots[x, 0], slots[x + 1, 0], slots[x + 1, 1] };
            // The board takes links once the wave's banner is over.
            hall.Until(() => line.All(slot => slot.ableToSelect));
            foreach (ReGemGridSlot slot in line)
                slot.forceSetSlotGem(new Normal_ReGemFunc(null, 0));
            slots[x, 1].forceSetSlotGem(new Normal_ReGemFunc(null, 1));
            ReGemContainer beside = slots[x, 1].finalGem;

            // The second hero's gem does not join the line.
            board.ReGemGridSlot_OnPointerDown(line[0]);
            foreach (ReGemGridSlot slot in new[] { slots[x, 1], line[1], line[2] })
                board.ReGemGridSlot_OnPointerEnter(slot);
            board.ReGemGridSlot_OnPointerUp(line[2]);

            Assert.Equal(1, GemComboController.Instance.GetNowCombo(0));
            Assert.Equal(0, GemComboController.Instance.GetNowCombo(1));
            Assert.Equal(3, BattleStarManager.Instance.getRecord(StarRecordType.SingleChainClearGems));
            hall.Until(() => Idle(slots[x + 1, 1]) && slots[x + 1, 1].finalGem == beside);
            BattleContorller.Instance.pauseToQuitBattle();
            BattleTests.BackToHall(hall);
        }
    }
}
