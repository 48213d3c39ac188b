/// <summary>
/// Two material names: the GreyScale variant is 0 and the Normal variant is 1.
/// </summary>
public enum MaterialName
{
	GreyScaleMat_GreyScale,
	GreyScaleMat_Normal
}
