using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using Dorvimex.Core.DataStructures;

/// <summary>
/// What a gem does: how it looks, what it may link to, how it is destroyed. Subclasses set
/// _gemFuncType, _destroyRule and _comboTextRule in their constructors; these are serialized so
/// a function sent over the network keeps them.
/// </summary>
[ProtoContract]
[ProtoInclude(100, typeof(Normal_ReGemFunc))]
[ProtoInclude(110, typeof(Ultimate_ReGemFunc))]
[ProtoInclude(120, typeof(Rainbow_ReGemFunc))]
[ProtoInclude(130, typeof(ClickRock_ReGemFunc))]
[ProtoInclude(140, typeof(TimeRock_ReGemFunc))]
[ProtoInclude(150, typeof(Fever_ReGemFunc))]
[ProtoInclude(160, typeof(Combine_ReGemFunc))]
[ProtoInclude(170, typeof(SpecialDestroy_ReGemFunc))]
public abstract class ReGemFuncBase
{
    [ProtoMember(10)] protected RG_GemFuncType _gemFuncType;
    [ProtoMember(20)] protected RG_GemDestroyRule _destroyRule;
    [ProtoMember(30)] protected RG_ComboTextRule _comboTextRule;
    [ProtoMember(40)] public int owningChar;

    public ReGemContainer gemContainer;

    public RG_GemFuncType gemFuncType { get { return _gemFuncType; } }
    public RG_GemDestroyRule destroyRule { get { return _destroyRule; } }
    public RG_ComboTextRule comboTextRule { get { return _comboTextRule; } }

    public ReGemFuncBase()
    {
    }

    public ReGemFuncBase(ReGemContainer _gemContainer)
    {
        gemContainer = _gemContainer;
    }

    public abstract ReGemFuncBase clone(ReGemContainer gemContainer);

    /// <summary>
    /// Resets what subclasses may have changed: the skill image shows, full and untinted.
    /// </summary>
    public virtual void setPic()
    {
        if (gemContainer != null)
        {
            gemContainer.imgSkill.gameObject.SetActive(true);
            gemContainer.imgSkill.fillAmount = 1;
            gemContainer.imgSkill.color = Color.white;
        }
    }

    public virtual bool isConnectAble(ReGemConnectLine gridLine)
    {
        return false;
    }

    /// <summary>
    /// The gems a selection of this gem adds to the line: this gem alone.
    /// </summary>
    public virtual List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> getSlotsIfSelectThisGem(ReGemConnectLine gridLine, ReGemGrid gemGrid)
    {
        var result = new List<DorvimexTuple<ReGemContainer, ReGemGridSlot>>();
        if (gemContainer != null && gemContainer.finalGemSlot != null)
        {
            result.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(gemContainer, gemContainer.finalGemSlot));
        }
        return result;
    }

    /// <summary>
    /// Runs each frame while the gem is idle.
    /// </summary>
    public virtual void syncUpdate(float deltaTime)
    {
    }

    /// <summary>
    /// Called as the gem enters or leaves a state; a destroyed gem explodes.
    /// </summary>
    public virtual void functionFromGemContainerSM(bool isEnterState, RG_GemState gemState)
    {
        if (isEnterState && gemState == RG_GemState.Destroying)
        {
            if (gemContainer != null && gemContainer.finalGemSlot != null)
            {
                gemContainer.parentController.reGemEffectController.createNormalGemExplosion(gemContainer.finalGemSlot.middlePosition);
            }
        }
    }

    public virtual void handleDestroyGem()
    {
        gemContainer.stateMachine.invokeTransition(RG_GemTransition.IdleSelected_To_Destroying);
    }

    public virtual void onEnterFever()
    {
    }

    public virtual void onExitFever()
    {
    }
}
