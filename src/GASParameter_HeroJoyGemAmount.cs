/// <summary>
/// Analytics value of the HeroJoyGemAmount dimension: whether an operation added or removed gems.
/// </summary>
public enum GASParameter_HeroJoyGemAmount
{
	Add,
	Delete
}
