using Dorvimex.Game.Entity;
using ProtoBuf;

/// <summary>
/// What one cast of a skill is given: how it was triggered, how many gems fed it, the chain and
/// combo behind it, and the side the caster faces.
/// </summary>
[ProtoContract]
public class OSkillInput
{
	[ProtoMember(10)]
	public OSkillTriggerType triggerType;
	[ProtoMember(20)]
	public int triggerGems = 1;
	[ProtoMember(30)]
	public HeroSkillDBEntity skillEntity;
	[ProtoMember(40)]
	public bool isCastingRight = true;
	[ProtoMember(50)]
	public bool isFeverCast;
	[ProtoMember(60)]
	public int chain = 1;
	[ProtoMember(70)]
	public int combo;
	[ProtoMember(80)]
	public string skillName = string.Empty;
}
