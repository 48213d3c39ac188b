using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A buff on the gem board. While applied it sits in the board's gemBuffEffectList, where the board
/// asks it about fog, gravity, gem colours and extra gems; each answer defaults to "no change".
/// </summary>
[ProtoContract]
[ProtoInclude(1001, typeof(GemBuff_Fog_Base))]
[ProtoInclude(1002, typeof(GemBuff_PeriodGems))]
[ProtoInclude(1003, typeof(GemBuff_ChangeDirection))]
[ProtoInclude(1004, typeof(GemBuff_GemColor))]
[ProtoInclude(1005, typeof(GemBuff_DestroyGem))]
public abstract class GemBuffEffect
{
	[ProtoMember(10)]
	public GemBuffType buffType;
	[ProtoMember(20)]
	public List<string> buffParam = new List<string>();

	public BuffBase parentBuff;

	public GemBuffEffect()
	{
	}

	public GemBuffEffect(BuffBase parentBuff)
	{
		this.parentBuff = parentBuff;
	}

	public virtual void onApply(BattleUnitController reciever)
	{
		ReGemController.Instance.ApplyBuff(this);
	}

	public virtual void onRemove(BattleUnitController reciever)
	{
		ReGemController.Instance.RemoveBuff(this);
	}

	public virtual bool getSlotFogging(ReGemGridSlot slot)
	{
		return false;
	}

	public virtual RG_GravityDirection getNewGravityDirection()
	{
		return RG_GravityDirection.NoData;
	}

	/// <summary>
	/// -1 leaves the colour as it is.
	/// </summary>
	public virtual int getGemColor(int originColor)
	{
		return -1;
	}

	public virtual ReGemFuncBase getNextGemFunc()
	{
		return null;
	}
}
