/*
 * Gravity buff that sets newDirection to Down and, for an ENEMY receiver, also counts the named
 * overlay up on apply and down on remove after the parent's handling.
 */
using ProtoBuf;

[ProtoContract]
public class GemBuff_ChangeDirection_Bottom : GemBuff_ChangeDirection
{
    public GemBuff_ChangeDirection_Bottom()
    {
        buffType = GemBuffType.ChangeDirection_Bottom;
        newDirection = RG_GravityDirection.Down;
    }
    public GemBuff_ChangeDirection_Bottom(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.ChangeDirection_Bottom;
        newDirection = RG_GravityDirection.Down;
    }
    public override void onApply(BattleUnitController reciever)
    {
        // Only ENEMY receivers are handled; for any other receiver this override does nothing, so
        // the parent's RealPVP branch is never reached from this type.
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onApply(reciever);
            ReGemController.Instance.reGemEffectController.addBuffEffect("Gem_Skilleffect_02");
        }
    }
    public override void onRemove(BattleUnitController reciever)
    {
        if (reciever.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            base.onRemove(reciever);
            ReGemController.Instance.reGemEffectController.removeBuffEffect("Gem_Skilleffect_02");
        }
    }
}
