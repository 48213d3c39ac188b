/*
 * Sends a request to buy arena quota with a fixed 0 argument and the caller's callback. Once the
 * server reports success, it applies ArenaBuyQuotaGOP to the local player data so the client
 * matches the server.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;

public class ArenaBuyQuota_ClientRequest : ClientRequestBaseClass<ArenaBuyQuotaResponse>
{
	private Action<ArenaBuyQuotaResponse> callback;

	public ArenaBuyQuota_ClientRequest(Action<ArenaBuyQuotaResponse> callback)
	{
		this.callback = callback;
	}

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
	{
		ArenaBuyQuotaRequest reques = new ArenaBuyQuotaRequest(0);

        sendRequest(reques, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(ArenaBuyQuotaResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            ArenaBuyQuotaGOP arenaBuyQuota = new ArenaBuyQuotaGOP();

            arenaBuyQuota.execute(DataManager.Instance.GetPlayerData);
        }
    }
}
