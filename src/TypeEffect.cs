using Dorvimex.Game.Utilities;

/// <summary>
/// A unit's damage against one class of unit, in percent (150 hits that class half again as hard).
/// </summary>
[System.Serializable]
public class TypeEffect
{
	public AttributeType type;
	public float value = 100f;
}
