using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks the server to sell one stack of items.
/// </summary>
public class SellItems_ClientRequest : ClientRequestBaseClass<SellItemsResponse>
{
	public void DoSendRequest(ItemDBEntity item)
	{
		sendRequest(new SellItemsRequest(new List<ItemDBEntity> { item }), null, true);
	}
}
