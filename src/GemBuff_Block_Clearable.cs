/*
 * Gem-board buff that makes every fourth generated gem come with a ClickRock_ReGemFunc built from
 * null and 1. On apply and remove, an ENEMY receiver runs the base behaviour and raises or lowers
 * the named overlay count on the local effect controller. In RealPVP mode, any other receiver
 * instead adds or removes the buff, and the overlay count, on the enemy gem controller. Outside
 * RealPVP a non-ENEMY receiver is left untouched.
 */
using ProtoBuf;
using UnityEngine;
[ProtoContract]
public class GemBuff_Block_Clearable : GemBuff_PeriodGems
{
    public GemBuff_Block_Clearable()
    {
        buffType = GemBuffType.Block_Clearable;
        // With a period of 4, the inherited getNextGemFunc returns null on three calls and
        // additonalGemFunc on every fourth.
        appearOnCount = 4;
        additonalGemFunc = new ClickRock_ReGemFunc(null, 1);
    }
    public GemBuff_Block_Clearable(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Block_Clearable;
        appearOnCount = 4;
        additonalGemFunc = new ClickRock_ReGemFunc(null, 1);
    }
    public override void onApply(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            // The count is raised after the base apply; a second apply of the same effect name
            // needs a matching remove before the overlay ends.
            ReGemController.Instance.reGemEffectController.addBuffEffect("Gem_Skilleffect_01");
        }
        else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            ReGemController.Instance.enemyGemController.ApplyBuff(this);
            ReGemController.Instance.enemyGemController.reGemEffectController.addBuffEffect("Gem_Skilleffect_01");
        }
    }
    public override void onRemove(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onRemove(reciever);
            // removeBuffEffect only lowers the count; the overlay ends on a later Update of the
            // effect controller once the count is zero or below.
            ReGemController.Instance.reGemEffectController.removeBuffEffect("Gem_Skilleffect_01");
        }
        else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.RealPVP)
        {
            ReGemController.Instance.enemyGemController.RemoveBuff(this);
            ReGemController.Instance.enemyGemController.reGemEffectController.removeBuffEffect("Gem_Skilleffect_01");
        }
    }
}
