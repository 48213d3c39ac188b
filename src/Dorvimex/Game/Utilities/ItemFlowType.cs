namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// Direction of an item movement, logged as the InFlowOutFlow dimension of analytics events.
	/// </summary>
	public enum ItemFlowType
	{
		InFlow = 0,
		OutFlow = 1,
	}
}
