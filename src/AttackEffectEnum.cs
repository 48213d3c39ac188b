/// <summary>
/// The attack effects that the test modes load all at once, by prefab name.
/// </summary>
public enum AttackEffectEnum
{
}
