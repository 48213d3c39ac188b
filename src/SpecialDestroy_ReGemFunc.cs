/*
 * Gem behaviour that starts destroying itself on its first update and spawns a special explosion
 * when it enters the Destroying state. It can never be joined into a line and does nothing when
 * fever starts or ends.
 */
using UnityEngine;
using ProtoBuf;
using Dorvimex.Core.DataStructures;

[ProtoContract]
public class SpecialDestroy_ReGemFunc : ReGemFuncBase
{
    public SpecialDestroy_ReGemFunc()
    {
    }
    public SpecialDestroy_ReGemFunc(ReGemContainer _gemContainer) : base(_gemContainer)
    {
        //Init private variables
        _gemFuncType = RG_GemFuncType.SpecialDestroy_ReGemFunc;
        _destroyRule = RG_GemDestroyRule.InstantAll; 
        _comboTextRule = RG_ComboTextRule.None;
    }
    /* @Override */
    public override void syncUpdate(float deltaTime)
    {
        // isSpecialDestroy stops the transition from firing again, because syncUpdate keeps being
        // called on later frames.
        if (!gemContainer.isSpecialDestroy)
        {
            gemContainer.isSpecialDestroy = true;
            gemContainer.stateMachine.invokeTransition(RG_GemTransition.IdleSelected_To_Destroying);
        }
    }

    /* @Override */
    public override void functionFromGemContainerSM(bool isEnterState, RG_GemState gemState)
    {
        if (isEnterState && gemState == RG_GemState.Destroying)
        {
            // Without a container or a final slot there is no position for the explosion, so none
            // is created.
            if (gemContainer != null && gemContainer.finalGemSlot != null)
            {
                gemContainer.parentController.reGemEffectController.createSpecialGemExplosion(
                    gemContainer.finalGemSlot.middlePosition);
            }
        }
    }

    public override bool isConnectAble(ReGemConnectLine gridLine)
    {
        return false;
    }

    /* @Override */
    public override ReGemFuncBase clone(ReGemContainer gemContainer)
    {
        return new SpecialDestroy_ReGemFunc(gemContainer);
    }

    /* @Override */
    public override void onEnterFever()
    {
    }

    /* @Override */
    public override void onExitFever()
    {
    }
}
