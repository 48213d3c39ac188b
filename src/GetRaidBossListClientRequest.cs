/*
 * Fetches the raid boss list and, on a successful response, stores it in the static raidBossList
 * before calling the base handler. Because the field is static, all instances share the most
 * recent list, and a failed response leaves the previous list in place.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

public class GetRaidBossListClientRequest : ClientRequestBaseClass<GetRaidBossListResponse>
{
	public static List<RaidBossDBEntity> raidBossList;

	#region members
	private System.Action<GetRaidBossListResponse> resCallback;
	#endregion

	/// <summary>
	/// The callback is optional and defaults to null.
	/// </summary>
	public GetRaidBossListClientRequest(System.Action<GetRaidBossListResponse> resCallback = null)
	{
		this.resCallback = resCallback;
	}

	public void doSendRequest()
	{
		GetRaidBossListRequest cr = new GetRaidBossListRequest(0);
		sendRequest(cr, null, true, resCallback);
	}

	protected override void receiveServerResponseCallBack(GetRaidBossListResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess())
		{
			raidBossList = response.raidBossList;

			base.receiveServerResponseCallBack(response);
		}
		else
		{
			return ;
		}
	}
}
