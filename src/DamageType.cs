/// <summary>
/// What a hit does to its target: damage from a stat (magic, physical, over time), damage past
/// defence (true), healing, or a share of the target's life (a negative ratio hurts, a positive one
/// heals).
/// </summary>
public enum DamageType
{
	None,
	PhysicalDamage,
	MagicDamage,
	PhysicalOverTime,
	MagicOverTime,
	TrueDamage,
	Heal,
	HealOverTime,
	RatioOfCurrentLife,
	RatioOfMaxLife
}
