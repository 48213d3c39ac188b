using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Combines and equips the items of the given slots of a hero. The rule runs on the local data at
/// once; when the server answers, its result for each slot is compared with the local one, and a
/// difference reads all data again; a slot that failed on both shows its code.
/// </summary>
public class HeroCombineAndEquip_ClientRequest : ClientRequestBaseClass<HeroEquipItemResponse>
{
	public HeroDBEntity hero;
	public HeroEquipItemResponse response;
	/// <summary>
	/// Whether the server reached the same result as the local rule for every slot.
	/// </summary>
	public bool isIdentical;

	private List<int> equipPos;
	private Dictionary<int, GameOPResultCode> localResult = new Dictionary<int, GameOPResultCode>();
	private Action<HeroCombineAndEquip_ClientRequest> callback;

	public HeroCombineAndEquip_ClientRequest(HeroDBEntity hero, List<int> equipPos, Action<HeroCombineAndEquip_ClientRequest> callback)
	{
		this.hero = hero;
		this.equipPos = equipPos;
		this.callback = callback;
	}

	public void DoGop_AndSenRequest()
	{
		foreach (int pos in equipPos)
		{
			HeroCombineAndEquipGOP localGOP = new HeroCombineAndEquipGOP(hero.heroId, pos);
			localGOP.execute(DataManager.Instance.GetPlayerData);
			localResult[pos] = localGOP.result;
		}
		HeroEquipItemRequest request = new HeroEquipItemRequest(hero.heroId, equipPos);
		base.sendRequest(request, new List<Action>(), true);
	}

	protected override void receiveServerResponseCallBack(HeroEquipItemResponse response)
	{
		this.response = response;
		isIdentical = response.result.IsGeneralSuccsess() && response.equipItemResult.Count == localResult.Count;
		foreach (KeyValuePair<int, GameOPResultCode> pair in response.equipItemResult)
		{
			GameOPResultCode local;
			if (!localResult.TryGetValue(pair.Key, out local) || local.IsGeneralSuccsess() != pair.Value.IsGeneralSuccsess())
			{
				isIdentical = false;
			}
			else if (!pair.Value.IsGeneralSuccsess())
			{
				showGOPResultCode(pair.Value);
			}
		}
		if (!isIdentical)
		{
			this.handleResponseError();
		}
		if (callback != null)
		{
			callback(this);
		}
	}
}
