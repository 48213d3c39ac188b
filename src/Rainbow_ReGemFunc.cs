/*
 * Rainbow gem behaviour: it joins a line after a Normal gem or another Rainbow gem, shows the
 * rainbow sprite on all three of its images, and turns its container into a Fever gem when fever
 * starts. setPic runs the base drawing first and then overrides the sprites and skill size.
 * onEnterFever swaps the container's function and calls setPic again, so the gem is redrawn with
 * the new function's images.
 */
using UnityEngine;
using System.Linq;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;


[ProtoContract]
public class Rainbow_ReGemFunc : ReGemFuncBase
{
    public Rainbow_ReGemFunc()
    {

    }
    public Rainbow_ReGemFunc(ReGemContainer _gemContainer) : base(_gemContainer)
    {
        //Init private variables
        _gemFuncType = RG_GemFuncType.Rainbow_ReGemFunc;
        _destroyRule = RG_GemDestroyRule.Sequence;
        _comboTextRule = RG_ComboTextRule.Last;
    }

    /* @Override */
    public override void setPic()
    {
        base.setPic();
        if (gemContainer != null)
        {
            gemContainer.imgMask.transform.localScale = Vector3.one;
            gemContainer.imgSkill.GetComponent<RectTransform>().sizeDelta = (Vector2.one * 65f);

            gemContainer.imgGem.sprite = gemContainer.parentController.SPRITE_RAINBOW_GEM;
            gemContainer.imgMask.sprite = gemContainer.parentController.SPRITE_RAINBOW_GEM;
            gemContainer.imgSkill.sprite = gemContainer.parentController.SPRITE_RAINBOW_GEM;
        }
    }


    /* @Override */
    public override bool isConnectAble(ReGemConnectLine gridLine)
    {
        // An empty line has no previous gem to match, so a Rainbow gem can never start a line.
        if (gridLine.list.Count == 0)
            return false;
        // item1 is the container of the most recently added gem, and only that gem's function type
        // decides whether this gem can link.
        ReGemFuncBase lastGemFunction = gridLine.list.Last().item1.gemFunction;

        RG_GemFuncType lastFuncType = lastGemFunction.gemFuncType;
        if (lastFuncType == RG_GemFuncType.Rainbow_ReGemFunc || lastFuncType == RG_GemFuncType.Normal_ReGemFunc)
            return true;
        return false;
    }
    public override ReGemFuncBase clone(ReGemContainer gemContainer)
    {
        return new Rainbow_ReGemFunc(gemContainer);
    }

    /* @Override */
    public override void onEnterFever()
    {
        if (gemContainer != null)
        {
            // Random.Range with int arguments excludes the upper bound, so with 3 heroes per team
            // the index is 0, 1 or 2.
            int randomFever = Random.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM);
            // After this assignment the container no longer uses this object, and the setPic call
            // that follows redraws the gem with the Fever function's images.
            gemContainer.gemFunction = new Fever_ReGemFunc(gemContainer, randomFever);
            gemContainer.setPic();
        }
    }

    /* @Override */
    public override void onExitFever()
    {

    }
}
