/*
 * Base for buffs that override the board's gravity direction: getNewGravityDirection reports
 * whatever a subclass stores in newDirection, and applying or removing the buff makes the affected
 * gem controller refresh its gravity direction. An ENEMY receiver uses the local ReGemController;
 * in RealPVP any other receiver forwards the buff to the enemy gem controller. Every board call is
 * skipped when ReGemController.Instance is null. The ProtoInclude tag 4001 is how protobuf-net
 * recognises the Bottom subtype in stored data, so it must stay fixed.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
[ProtoInclude(4001, typeof(GemBuff_ChangeDirection_Bottom))]
public abstract class GemBuff_ChangeDirection : GemBuffEffect
{
    /// <summary>
    /// Stays NoData unless a subclass constructor assigns it.
    /// </summary>
    protected RG_GravityDirection newDirection = RG_GravityDirection.NoData;
    public GemBuff_ChangeDirection()
    {
    }
    public GemBuff_ChangeDirection(BuffBase parentBuff) : base(parentBuff)
    {
    }
    public override RG_GravityDirection getNewGravityDirection()
    {
        return newDirection;
    }
    /// <summary>
    /// An ENEMY receiver runs the base apply; in RealPVP another receiver applies the buff to the
    /// opponent board.
    /// </summary>
    public override void onApply(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            if (ReGemController.Instance != null)
            {
                // The refresh comes after the base call, so it runs with the buff already applied.
                ReGemController.Instance.refreshGravityDirection();
            }
        }
        else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.enemyGemController.ApplyBuff(this);
                ReGemController.Instance.enemyGemController.refreshGravityDirection();
            }
        }
    }
    public override void onRemove(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onRemove(reciever);
            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.refreshGravityDirection();
            }
        }
        else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.enemyGemController.RemoveBuff(this);
                // The enemy controller refreshes only after RemoveBuff returns.
                ReGemController.Instance.enemyGemController.refreshGravityDirection();
            }
        }
    }
}
