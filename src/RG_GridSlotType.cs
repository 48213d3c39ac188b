/// <summary>
/// Implicit values 0 to 2; Gem is the default of an unset field.
/// </summary>
public enum RG_GridSlotType
{
	Gem,
	Spawner,
	Blocking
}
