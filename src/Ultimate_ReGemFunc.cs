/*
 * Ultimate gem tied to one character index (owningChar). It can only start a line, and when it is
 * selected it also gathers every other Normal or Ultimate gem of the same character on the grid.
 * setPic picks the gem sprite from that character's color and the skill icon from the character
 * index itself. getSlotsIfSelectThisGem extends the base result by scanning the whole grid, so the
 * selection is not limited to neighbouring gems.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game;

[ProtoContract]
public class Ultimate_ReGemFunc : ReGemFuncBase
{
    public Ultimate_ReGemFunc()
    {
    }
    public Ultimate_ReGemFunc(ReGemContainer _gemContainer, int owningChar) : base(_gemContainer)
    {
        //Init private variables
        _gemFuncType = RG_GemFuncType.Ultimate_ReGemFunc;
        _destroyRule = RG_GemDestroyRule.InstantAll;
        _comboTextRule = RG_ComboTextRule.First; 

        //Inits
        this.owningChar = owningChar;
    }

    /* @Override */
    public override void setPic()
    {
        base.setPic();
        if (gemContainer != null)
        {
            // The mask is shrunk to 70 percent, unlike the Rainbow and TimeRock gems, which keep
            // it at full scale.
            gemContainer.imgMask.transform.localScale = Vector3.one * 0.7f;
            gemContainer.imgSkill.color = Color.white;
            gemContainer.imgSkill.GetComponent<RectTransform>().sizeDelta = (Vector2.one * 90f); //fix size
            int colorNo = gemContainer.parentController.getGemCharColor(owningChar);

            gemContainer.imgGem.sprite = gemContainer.parentController.SPRITE_ULTIMATE_GEMS[colorNo];
            gemContainer.imgMask.sprite = gemContainer.parentController.SPRITE_ULTIMATE_GEMS[colorNo];

            // The skill icon is shown only when owningChar indexes a skill sprite; with 3 skill
            // sprites, owningChar 3 hides it.
            if (owningChar < gemContainer.parentController.SPRITE_ULTIMATE_SKILLS.Count)
            {
                gemContainer.imgSkill.sprite = gemContainer.parentController.SPRITE_ULTIMATE_SKILLS[owningChar];
                gemContainer.imgSkill.gameObject.SetActive(true);
            }
            else
                gemContainer.imgSkill.gameObject.SetActive(false);
        }
    }

    /* @Override */
    public override bool isConnectAble(ReGemConnectLine gridLine)
    {
        // Returns true only for an empty line, so an Ultimate gem can be the first gem of a line
        // but can never be added after another gem.
        if (gridLine.list.Count == 0)
            return true;

        return false;
    }

    /* @Override */
    public override List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> getSlotsIfSelectThisGem(ReGemConnectLine gridLine, ReGemGrid gemGrid)
    {
        var finalRs = base.getSlotsIfSelectThisGem(gridLine, gemGrid);

        /* @Code Ultimate-gem specific implement */
        ReGemGridSlot slot;
        ReGemGridSlot[,] gemSlots = gemGrid.realGridSlots;
        // Visits every slot in both dimensions of realGridSlots.
        for (int i = 0; i < gemSlots.GetLength(0); i++)
        {
            for (int j = 0; j < gemSlots.GetLength(1); j++)
            {
                slot = gemSlots[i, j];
                if (slot.finalGem != null)
                {
                    // A gem qualifies only if it is Idle or Falling, has a function other than
                    // this one, is a Normal or Ultimate gem, and belongs to the same owningChar.
                    // For example, owningChar 1 picks up every idle or falling Normal gem of
                    // character 1 and any other Ultimate gem of character 1.
                    if (slot.finalGem.currentState == RG_GemState.Idle || slot.finalGem.currentState == RG_GemState.Falling)
                        if(slot.finalGem.gemFunction != null && slot.finalGem.gemFunction != this)
                            if ((slot.finalGem.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc || slot.finalGem.gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc)
                                && slot.finalGem.gemFunction.owningChar == owningChar)
                                finalRs.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(slot.finalGem, slot));
                }
            }
        }

        return finalRs;
    }
    
    public override ReGemFuncBase clone(ReGemContainer gemContainer)
    {
        return new Ultimate_ReGemFunc(gemContainer, owningChar);
    }

}
