/*
 * Declares the generic ID-keyed store for campaign rows and adds nothing to it.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
	public class XOperation_CampaignManager : DataWithIDManager<XOperation_Campaign, int>
	{
	}
}
