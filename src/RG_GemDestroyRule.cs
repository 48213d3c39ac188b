/// <summary>
/// Two destroy rules: Sequence, which is 0 and the default, or InstantAll, which is 1.
/// </summary>
public enum RG_GemDestroyRule
{
	Sequence,
	InstantAll
}
