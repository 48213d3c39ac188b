using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks the server to enchant a hero's equipment with the given materials.
/// </summary>
public class HeroEnchantEquip_ClientRequest : ClientRequestBaseClass<HeroEnchantEquipResponse>
{
	public void DoSendRequest(int heroId, int equipPos, List<ItemDBEntity> materialList)
	{
		sendRequest(new HeroEnchantEquipRequest(heroId, equipPos, materialList), null, true);
	}
}
