using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks the server to combine one stack of scraps.
/// </summary>
public class CombineItems_ClientRequest : ClientRequestBaseClass<CombineItemsResponse>
{
	public void DoSendRequest(ItemDBEntity item)
	{
		sendRequest(new CombineItemsRequest(new List<ItemDBEntity> { item }), null, true);
	}
}
