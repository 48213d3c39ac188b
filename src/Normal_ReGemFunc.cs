/*
 * Gives a plain hero gem its board rules. The constructor sets its kind, sequence destroy rule,
 * last-gem combo text and owning hero. setPic draws it in that hero's colour, isConnectAble lets
 * it start or extend a line, and onEnterFever turns it into that hero's fever gem.
 */
using System.Linq;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// A hero's gem. A line starts on it, and it joins a line of normal gems of the same hero, also
/// right after a rainbow gem.
/// </summary>
[ProtoContract]
public class Normal_ReGemFunc : ReGemFuncBase
{
    /// <summary>
    /// Parameterless constructor, needed by ProtoBuf to create instances before filling their
    /// fields.
    /// </summary>
    public Normal_ReGemFunc()
    {
    }
    public Normal_ReGemFunc(ReGemContainer _gemContainer, int owningChar) : base(_gemContainer)
    {
        _gemFuncType = RG_GemFuncType.Normal_ReGemFunc;
        _destroyRule = RG_GemDestroyRule.Sequence;
        _comboTextRule = RG_ComboTextRule.Last;
        this.owningChar = owningChar;
    }

    public override void setPic()
    {
        base.setPic();
        if (gemContainer != null)
        {
            gemContainer.imgMask.transform.localScale = Vector3.one;
            // The hero's colour number picks one sprite for both gem and mask, so the mask matches
            // the gem.
            int colorNo = gemContainer.parentController.getGemCharColor(owningChar);
            gemContainer.imgGem.sprite = gemContainer.parentController.SPRITE_NORMAL_GEMS[colorNo];
            gemContainer.imgMask.sprite = gemContainer.parentController.SPRITE_NORMAL_GEMS[colorNo];
            // A hero index past the skill sprite list gets no skill icon; the icon object is
            // hidden instead.
            if (owningChar < gemContainer.parentController.SPRITE_NORMAL_SKILLS.Count)
                gemContainer.imgSkill.sprite = gemContainer.parentController.SPRITE_NORMAL_SKILLS[owningChar];
            else
                gemContainer.imgSkill.gameObject.SetActive(false);
        }
    }

    public override bool isConnectAble(ReGemConnectLine gridLine)
    {
        // An empty line takes any normal gem.
        if (gridLine.list.Count == 0)
            return true;
        // Otherwise the line must start with this hero's normal gem and end in a normal or rainbow
        // gem; for example, hero 2's gem joins 2-2 or 2-rainbow, but not 3-3.
        ReGemFuncBase firstFunction = gridLine.list[0].item1.gemFunction;
        RG_GemFuncType lastFuncType = gridLine.list.Last().item1.gemFunction.gemFuncType;
        return firstFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc && firstFunction.owningChar == owningChar
            && (lastFuncType == RG_GemFuncType.Normal_ReGemFunc || lastFuncType == RG_GemFuncType.Rainbow_ReGemFunc);
    }

    public override ReGemFuncBase clone(ReGemContainer gemContainer)
    {
        return new Normal_ReGemFunc(gemContainer, owningChar);
    }

    /// <summary>
    /// Becomes the same hero's fever gem.
    /// </summary>
    public override void onEnterFever()
    {
        if (gemContainer != null)
        {
            gemContainer.gemFunction = new Fever_ReGemFunc(gemContainer, owningChar);
            gemContainer.setPic();
        }
    }
}
