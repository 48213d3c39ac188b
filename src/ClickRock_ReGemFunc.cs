using UnityEngine;
using ProtoBuf;

/// <summary>
/// A rock that takes clickCount taps to clear. It is tapped on its own: it only starts a line and
/// nothing links to it.
/// </summary>
[ProtoContract]
public class ClickRock_ReGemFunc : ReGemFuncBase
{
    [ProtoMember(80)] int clickCount;

    public ClickRock_ReGemFunc()
    {
    }
    public ClickRock_ReGemFunc(ReGemContainer _gemContainer, int clickCount) : base(_gemContainer)
    {
        this.clickCount = clickCount;
        _gemFuncType = RG_GemFuncType.ClickRock_ReGemFunc;
        _destroyRule = RG_GemDestroyRule.InstantAll;
        _comboTextRule = RG_ComboTextRule.None;
    }

    public override void setPic()
    {
        base.setPic();
        if (gemContainer != null)
        {
            gemContainer.imgMask.transform.localScale = Vector3.one;
            gemContainer.imgGem.sprite = gemContainer.parentController.SPRITE_CLICK_ROCK;
            gemContainer.imgMask.sprite = gemContainer.parentController.SPRITE_CLICK_ROCK;
            gemContainer.imgSkill.gameObject.SetActive(false);
        }
    }

    public override bool isConnectAble(ReGemConnectLine gridLine)
    {
        return gridLine.list.Count == 0;
    }

    /// <summary>
    /// Each tap takes one off; the rock stays until the last one.
    /// </summary>
    public override void handleDestroyGem()
    {
        clickCount--;
        if (clickCount > 0)
        {
            gemContainer.stateMachine.invokeTransition(RG_GemTransition.Selected_To_Idle);
        }
        else
        {
            base.handleDestroyGem();
        }
    }

    public override ReGemFuncBase clone(ReGemContainer gemContainer)
    {
        return new ClickRock_ReGemFunc(gemContainer, clickCount);
    }
}
