/// <summary>
/// Bounds of the battle rolls, in percent: hit, block, penetrate and critical chances are kept
/// between their Min and Max (Middle is the chance between equal stats); damage is at least
/// MinBaseDagamge, grows by up to MaxDamageAdditive percent with attack and shrinks by up to
/// MaxDamageReduce percent with defence; a critical hit adds CriticalMultiplyBaseValue percent.
/// </summary>
public static class IngameDefaultValue
{
	public const float MinHitRate = 50f;
	public const float MiddleHitRate = 90f;
	public const float MaxHitRate = 100f;

	public const float MinBlockedRate = 0f;
	public const float MaxBlockedRate = 50f;

	public const float MinPenetrateRate = 0f;
	public const float MaxPenetrateRate = 50f;

	public const float MinCriticalRate = 0f;
	public const float MiddleCriticalRate = 10f;
	public const float MaxCriticalRate = 50f;

	public const float MinBaseDagamge = 1f;
	public const float MaxDamageAdditive = 50f;
	public const float MaxDamageReduce = 75f;

	public const float CriticalMultiplyBaseValue = 50f;
}
