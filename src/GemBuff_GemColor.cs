/*
 * Confusion buffs change the color gems show, through a getGemColor override. The abstract base
 * decides which grid the buff lands on and calls refreshGemColor after each apply or remove so the
 * grid picks the change up. A receiver in the ENEMY camp affects the local grid through the base
 * class. Any other receiver affects enemyGemController, and only in RealPVP mode.
 * Confusion_Colored shifts every color one step around the team's colors, while
 * Confusion_NoColored maps all colors to one color picked at random when the buff is constructed.
 */
using System;
using UnityEngine;
using ProtoBuf;
using Dorvimex.Game.Utilities;

[ProtoContract]
[ProtoInclude(5001, typeof(GemBuff_Confusion_Colored))]
[ProtoInclude(5002, typeof(GemBuff_Confusion_NoColored))]
public abstract class GemBuff_GemColor : GemBuffEffect
{
    /// <summary>
    /// The default buffType is overwritten by each subclass constructor, which runs after this one.
    /// </summary>
    public GemBuff_GemColor()
    {
        this.buffType = GemBuffType.Confusion_NoColored;
    }

    public GemBuff_GemColor(BuffBase parentBuff)
        : base(parentBuff)
    {
        this.buffType = GemBuffType.Confusion_NoColored;
    }

    /// <summary>
    /// For a non-enemy receiver outside RealPVP, apply does nothing.
    /// </summary>
    public override void onApply(BattleUnitController reciever)
    {
        if(reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            // Only the refresh is guarded by the null check; base.onApply runs even when no gem
            // controller exists.
            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.refreshGemColor();
            }
        }
        else
        {
            if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
            {
                if (ReGemController.Instance != null)
                {
                    ReGemController.Instance.enemyGemController.ApplyBuff(this);
                    ReGemController.Instance.enemyGemController.refreshGemColor();
                }
            }
        }
    }

    public override void onRemove(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            // The buff is unregistered before the refresh, so the colors are recomputed without
            // it.
            base.onRemove(reciever);
            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.refreshGemColor();
            }
        }
        else
        {
            if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
            {
                if (ReGemController.Instance != null)
                {
                    // The enemy grid gets RemoveBuff and then a refresh, in the same order as the
                    // local branch.
                    ReGemController.Instance.enemyGemController.RemoveBuff(this);
                    ReGemController.Instance.enemyGemController.refreshGemColor();
                }
            }
        }
    }
}

[ProtoContract]
public class GemBuff_Confusion_Colored : GemBuff_GemColor
{
    public GemBuff_Confusion_Colored()
    {
        this.buffType = GemBuffType.Confusion_Colored;
    }

    public GemBuff_Confusion_Colored(BuffBase parentBuff) : base(parentBuff)
    {
        this.buffType = GemBuffType.Confusion_Colored;
    }

    /// <summary>
    /// The shift wraps with modulo. Example: with HEROES_PER_TEAM = 5, color 2 becomes 3 and color
    /// 4 becomes 0.
    /// </summary>
    public override int getGemColor(int originColor)
    {
        return (originColor + 1) % GameDefinitions.Instance.HEROES_PER_TEAM;
    }
}

[ProtoContract]
public class GemBuff_Confusion_NoColored : GemBuff_GemColor
{
    /// <summary>
    /// Holds the single color every gem is shown as, fixed when the instance is constructed.
    /// </summary>
    int targetColor;

    public GemBuff_Confusion_NoColored()
    {
        this.buffType = GemBuffType.Confusion_NoColored;
        // Integer Random.Range excludes the upper bound, so the color lies in 0 to HEROES_PER_TEAM
        // - 1.
        this.targetColor = UnityEngine.Random.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM);
    }

    public GemBuff_Confusion_NoColored(BuffBase parentBuff) : base(parentBuff)
    {
        this.buffType = GemBuffType.Confusion_NoColored;
        this.targetColor = UnityEngine.Random.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM);
    }

    /// <summary>
    /// originColor is ignored; every gem reports the same color.
    /// </summary>
    public override int getGemColor(int originColor)
    {
        return targetColor;
    }
}
