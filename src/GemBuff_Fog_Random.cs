/*
 * Fog buff that hides half the board, rounded down, in a pattern fixed when the buff is built.
 * Each constructor reads ReGemController.Instance, so a controller with its grid must exist at
 * construction. It copies every slot of the local grid into a list and calls Shuffle on it.
 * getSlotFogging then treats the first fogCount entries of that list as fogged.
 */
using Dorvimex.Core.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

[ProtoContract]
public class GemBuff_Fog_Random : GemBuff_Fog_Base
{
    /// <summary>
    /// Half the slot count by integer division: a 6 by 7 grid gives 21, a 5 by 5 grid 12. Neither
    /// this nor slots carries ProtoMember, so protobuf-net does not write them.
    /// </summary>
    private int fogCount;
    private List<ReGemGridSlot> slots = new List<ReGemGridSlot>();
    public GemBuff_Fog_Random()
    {
        buffType = GemBuffType.Fog_Random;

        fogCount = ReGemController.Instance.GEM_GRID_WIDTH * ReGemController.Instance.GEM_GRID_HEIGHT;
        fogCount /= 2;

        slots = new List<ReGemGridSlot>();
        ReGemGridSlot targetSlot;
        ReGemGridSlot[,] tempGrid = ReGemController.Instance.gemGrid.realGridSlots;
        for (int i = 0, length1 = tempGrid.GetLength(0); i < length1; i++)
        {
            for (int j = 0, length2 = tempGrid.GetLength(1); j < length2; j++)
            {
                targetSlot = tempGrid[i, j];
                slots.Add(targetSlot);
            }
        }
        // The fogged set is whatever order the list holds after this call, and it is not
        // reshuffled later.
        slots.Shuffle();
    }
    public GemBuff_Fog_Random(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_Random;

        fogCount = ReGemController.Instance.GEM_GRID_WIDTH * ReGemController.Instance.GEM_GRID_HEIGHT;
        fogCount /= 2;

        slots = new List<ReGemGridSlot>();
        ReGemGridSlot targetSlot;
        ReGemGridSlot[,] tempGrid = ReGemController.Instance.gemGrid.realGridSlots;
        for (int i = 0, length1 = tempGrid.GetLength(0); i < length1; i++)
        {
            for (int j = 0, length2 = tempGrid.GetLength(1); j < length2; j++)
            {
                targetSlot = tempGrid[i, j];
                slots.Add(targetSlot);
            }
        }
        slots.Shuffle();
    }
    /// <summary>
    /// A slot is fogged if the local slot at its place lies in the first fogCount entries of the
    /// shuffled list, so the opponent board's slots are matched by place too.
    /// </summary>
    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        // IndexOf scans the whole list and returns -1 for a slot not in it, which reads as not
        // fogged; with fogCount 21, positions 0 to 20 are fogged.
        int index = slots.IndexOf(ReGemController.Instance.gemGrid.getGridSlotFromIndex(slot.realIndex_x, slot.realIndex_y));
        if (index >= 0 && index < fogCount)
        {
            return true;
        }
        return false;
    }
}
