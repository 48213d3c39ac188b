/*
 * Refund handling progress: None, WaitForManual, then Done, numbered zero to two.
 */
namespace Dorvimex.Game.Utilities
{
	public enum RefundHandleState
	{
		None = 0,
		//需要人工審核
		WaitForManual = 1,
		//已經確認(非人工辨識)
		Done = 2,
	}
}
