/*
 * Draws the owning hero's ultimate-gem sprite, lets a line continue only from a fever gem of the
 * same hero, and when fever ends swaps its container over to a new normal gem of that hero.
 */
using System.Linq;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// A hero's gem during fever: links like a normal gem, goes all at once, and turns back into the
/// hero's normal gem when fever ends.
/// </summary>
[ProtoContract]
public class Fever_ReGemFunc : ReGemFuncBase
{
    /// <summary>
    /// Sets none of the rule fields or the owner that the other constructor sets.
    /// </summary>
    public Fever_ReGemFunc()
    {
    }
    public Fever_ReGemFunc(ReGemContainer _gemContainer, int owningChar) : base(_gemContainer)
    {
        _gemFuncType = RG_GemFuncType.Fever_ReGemFunc;
        _destroyRule = RG_GemDestroyRule.InstantAll;
        _comboTextRule = RG_ComboTextRule.Last;
        this.owningChar = owningChar;
    }

    public override void setPic()
    {
        base.setPic();
        if (gemContainer != null)
        {
            gemContainer.imgMask.transform.localScale = Vector3.one;
            // The owner's colour index picks the sprite from SPRITE_ULTIMATE_GEMS; gem and mask
            // get the same one.
            int colorNo = gemContainer.parentController.getGemCharColor(owningChar);
            gemContainer.imgGem.sprite = gemContainer.parentController.SPRITE_ULTIMATE_GEMS[colorNo];
            gemContainer.imgMask.sprite = gemContainer.parentController.SPRITE_ULTIMATE_GEMS[colorNo];
            gemContainer.imgSkill.gameObject.SetActive(false);
        }
    }

    public override bool isConnectAble(ReGemConnectLine gridLine)
    {
        // An empty line takes any fever gem as its first.
        if (gridLine.list.Count == 0)
            return true;
        // Only the line's last gem is checked, so a normal gem of the same hero cannot be followed
        // by this one.
        ReGemFuncBase lastFunction = gridLine.list.Last().item1.gemFunction;
        return lastFunction.gemFuncType == RG_GemFuncType.Fever_ReGemFunc && lastFunction.owningChar == owningChar;
    }

    public override ReGemFuncBase clone(ReGemContainer gemContainer)
    {
        return new Fever_ReGemFunc(gemContainer, owningChar);
    }

    public override void onExitFever()
    {
        if (gemContainer != null)
        {
            // The container now holds a new normal function, and setPic redraws it with that
            // function's look.
            gemContainer.gemFunction = new Normal_ReGemFunc(gemContainer, owningChar);
            gemContainer.setPic();
        }
    }
}
