/// <summary>
/// Normal hits roll against dodge and block; the others skip the roll.
/// </summary>
public enum HitType
{
	Normal,
	MustHit,
	MustNotHit
}
