/// <summary>
/// Five picture names, one to four lines and then Arrow, valued 0 to 4.
/// </summary>
public enum LinkLinePicName
{
	OneLine,
	TwoLine,
	ThreeLine,
	FourLine,
	Arrow
}
