/*
 * Byte-backed iOS purchase verification outcome with only succeeded or failed.
 */
namespace Dorvimex.Game.Utilities
{
	public enum IosPurchaseVerifyResultCode : byte
	{
		Succeed = 0,
		Failed = 1,
	}
}
