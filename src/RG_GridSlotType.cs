/// <summary>
/// Implicit values 0 to 2; Normal is the default of an unset field.
/// </summary>
public enum RG_GridSlotType
{
	Normal,
	Spawner,
	Blocking
}
