/// <summary>
/// Two targets with explicit values: Caster is 0 and the default, and AllAllies is 1.
/// </summary>
public enum LeechTarget
{
    Caster = 0,
    AllAllies = 1
}
