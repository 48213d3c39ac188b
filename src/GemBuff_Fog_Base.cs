/*
 * Base for fog buffs: each subclass overrides getSlotFogging to say whether a given grid slot is
 * fogged, and applying or removing the buff makes the affected gem controller refresh its fogs. An
 * ENEMY receiver runs the base behaviour and refreshes the local controller. In RealPVP any other
 * receiver adds or removes the buff on the enemy gem controller and refreshes that one. Each board
 * call is skipped when ReGemController.Instance is null.
 */
using Facebook.Unity;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// Tags 2001 to 2007 tell protobuf-net which of the seven subclasses a stored buff is; changing
/// them breaks reading existing serialized data.
/// </summary>
[ProtoContract]
[ProtoInclude(2001, typeof(GemBuff_Fog_Alter))]
[ProtoInclude(2002, typeof(GemBuff_Fog_All))]
[ProtoInclude(2003, typeof(GemBuff_Fog_Down))]
[ProtoInclude(2004, typeof(GemBuff_Fog_Left))]
[ProtoInclude(2005, typeof(GemBuff_Fog_Random))]
[ProtoInclude(2006, typeof(GemBuff_Fog_Right))]
[ProtoInclude(2007, typeof(GemBuff_Fog_Up))]
public abstract class GemBuff_Fog_Base : GemBuffEffect
{
    public GemBuff_Fog_Base()
    {
    }
    public GemBuff_Fog_Base(BuffBase parentBuff) : base(parentBuff)
    {
    }
    public override void onApply(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.refreshFogs();
            }
        }
        else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.enemyGemController.ApplyBuff(this);
                ReGemController.Instance.enemyGemController.refreshFogs();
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
                ReGemController.Instance.refreshFogs();
            }
        }
        else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            if (ReGemController.Instance != null)
            {
                ReGemController.Instance.enemyGemController.RemoveBuff(this);
                ReGemController.Instance.enemyGemController.refreshFogs();
            }
        }
    }
}
