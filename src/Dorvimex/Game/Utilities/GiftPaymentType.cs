/*
 * Three payment kinds numbered zero to two, CashPaid being the default.
 */
namespace Dorvimex.Game.Utilities
{
	public enum GiftPaymentType
	{
	    CashPaid = 0,
	    ItemPaid = 1,
	    CashPaidCount = 2,
	}
}
