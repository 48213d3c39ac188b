/// <summary>
/// Analytics value of the JoyGemOpTarget dimension: the operation that spent or gave the gems.
/// </summary>
public enum GASParameter_JoyGemOpTarget
{
	HeroEquipItemOperation
}
