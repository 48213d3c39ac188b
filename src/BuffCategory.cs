/// <summary>
/// Whether a buff helps (Buff) or harms (Debuff) the unit it sits on; cleaning skills pick buffs by
/// category.
/// </summary>
public enum BuffCategory
{
	Buff,
	Debuff
}
