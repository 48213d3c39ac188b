/*
 * Byte-backed Google Play verification outcome: succeeded, failed, or consume needed.
 */
namespace Dorvimex.Game.Utilities
{
	public enum GooglePlayPurchaseVerifyResultCode : byte
	{
	    Succeed = 0,
	    Failed = 1,
	    ConsumeNeeded = 2,
	}
}
