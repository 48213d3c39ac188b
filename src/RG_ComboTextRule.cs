/// <summary>
/// Three rules valued 0 to 2; None is first and so is the default.
/// </summary>
public enum RG_ComboTextRule
{
	None,
	First,
	Last
}
