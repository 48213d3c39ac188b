/*
 * Defines a family of gem-destroying buffs that protobuf can serialize. The abstract base holds
 * all the apply, remove and callback logic, and each subclass only sets its buffType; the
 * RandomColor subclass also picks a color lazily. On apply, a receiver in the ENEMY camp gets the
 * buff on the local gem controller. Otherwise, in RealPVP mode only, it goes to
 * enemyGemController. In both cases a countdown effect is queued whose callback later hands the
 * buff to clearBuffTargetToDestroyGems and removes that effect. The ProtoInclude tags let a value
 * typed as the base class read back as the right subclass.
 */
using System;
using UnityEngine;
using ProtoBuf;
using Dorvimex.Game.Utilities;

/// <summary>
/// ゲーム内の玉消しのバフ
/// </summary>
[ProtoContract]
[ProtoInclude(6001, typeof(GemBuff_DestroyGem_Ultimate))]
[ProtoInclude(6002, typeof(GemBuff_DestroyGem_Normal))]
[ProtoInclude(6003, typeof(GemBuff_DestroyGem_Up))]
[ProtoInclude(6004, typeof(GemBuff_DestroyGem_Down))]
[ProtoInclude(6005, typeof(GemBuff_DestroyGem_Random))]
[ProtoInclude(6006, typeof(GemBuff_DestroyGem_All))]
[ProtoInclude(6007, typeof(GemBuff_DestroyGem_RandomColor))]
public abstract class GemBuff_DestroyGem : GemBuffEffect
{
    /// <summary>
    /// Base constructors run before subclass constructors, so this default buffType is only the
    /// final value for a class that does not overwrite it; every subclass here overwrites it.
    /// </summary>
    public GemBuff_DestroyGem()
    {
        buffType = GemBuffType.DestroyGem_Ultimate;
    }

    public GemBuff_DestroyGem(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.DestroyGem_Ultimate;
    }

    /// <summary>
    /// Only the ENEMY branch calls base.onApply. The PVP branch registers through
    /// enemyGemController.ApplyBuff instead. For a non-enemy receiver outside RealPVP, nothing
    /// happens at all.
    /// </summary>
    public override void onApply(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            // OnAnimationEvent is passed as the callback tied to this effect name. It is the
            // method that later clears the buff's targets and removes this same effect.
            ReGemController.Instance.reGemEffectController.addBuffEffect("Gem_skilleffect_countdown", OnAnimationEvent);
            // The effect is added before the gems are given the buff; the PVP branch keeps the
            // same order.
            ReGemController.Instance.applyBuffToGems(this);
        }
        else if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            ReGemController.Instance.enemyGemController.ApplyBuff(this);
            // The enemy-side callback is used here so that the clearing and effect removal act on
            // enemyGemController rather than the local grid.
            ReGemController.Instance.enemyGemController.reGemEffectController.addBuffEffect("Gem_skilleffect_countdown", OnEnemyAnimationEvent);
            ReGemController.Instance.enemyGemController.applyBuffToGems(this);
        }
    }

    /// <summary>
    /// The non-enemy branch does not check the game mode, unlike onApply. It only requires the
    /// controller instance to exist before calling RemoveBuff on the enemy controller.
    /// </summary>
    public override void onRemove(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onRemove(reciever);
        }
        else if (ReGemController.Instance != null)
        {
            ReGemController.Instance.enemyGemController.RemoveBuff(this);
        }
    }

    /// <summary>
    /// Local-grid callback: clears the gems this buff targeted, then removes the countdown effect
    /// by the same name it was added under.
    /// </summary>
    public void OnAnimationEvent()
    {
        ReGemController.Instance.clearBuffTargetToDestroyGems(this);
        ReGemController.Instance.reGemEffectController.removeBuffEffect("Gem_skilleffect_countdown");
    }

    /// <summary>
    /// Mirror of OnAnimationEvent for the opponent's grid in RealPVP, reached only when onApply
    /// took its PVP branch.
    /// </summary>
    public void OnEnemyAnimationEvent()
    {
        ReGemController.Instance.enemyGemController.clearBuffTargetToDestroyGems(this);
        ReGemController.Instance.enemyGemController.reGemEffectController.removeBuffEffect("Gem_skilleffect_countdown");
    }
}

/// <summary>
/// Ultimate uses the same buffType as the base default.
/// </summary>
[ProtoContract]
public class GemBuff_DestroyGem_Ultimate : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Ultimate()
    {
        buffType = GemBuffType.DestroyGem_Ultimate;
    }

    public GemBuff_DestroyGem_Ultimate(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.DestroyGem_Ultimate;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_Normal : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Normal()
    {
        buffType = GemBuffType.DestroyGem_Normal;
    }

    public GemBuff_DestroyGem_Normal(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.DestroyGem_Normal;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_Up : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Up()
    {
        buffType = GemBuffType.DestroyGem_Up;
    }

    public GemBuff_DestroyGem_Up(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.DestroyGem_Up;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_Down : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Down()
    {
        buffType = GemBuffType.DestroyGem_Down;
    }

    public GemBuff_DestroyGem_Down(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.DestroyGem_Down;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_Random : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_Random()
    {
        buffType = GemBuffType.DestroyGem_Random;
    }

    public GemBuff_DestroyGem_Random(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.DestroyGem_Random;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_All : GemBuff_DestroyGem
{
    public GemBuff_DestroyGem_All()
    {
        buffType = GemBuffType.DestroyGem_All;
    }

    public GemBuff_DestroyGem_All(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.DestroyGem_All;
    }
}

[ProtoContract]
public class GemBuff_DestroyGem_RandomColor : GemBuff_DestroyGem
{
    /// <summary>
    /// -1 marks "not chosen yet"; any value from 0 up is a chosen color.
    /// </summary>
    int targetColor = -1;

    public GemBuff_DestroyGem_RandomColor()
    {
        buffType = GemBuffType.DestroyGem_RandomColor;
    }

    public GemBuff_DestroyGem_RandomColor(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.DestroyGem_RandomColor;
    }

    /// <summary>
    /// The color is chosen on first call and then reused for the rest of this instance's life.
    /// Integer Random.Range excludes its upper bound, so with HEROES_PER_TEAM = 5 the result is one
    /// of 0 to 4.
    /// </summary>
    public int GetTargetColor()
    {
        if (targetColor < 0)
            targetColor = UnityEngine.Random.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM);

        return targetColor;
    }
}
