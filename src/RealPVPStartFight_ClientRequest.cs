/*
 * Starts a real-time PVP fight against a defender key with a waiting time, passing an empty action
 * list and the callback to the base send call. The response goes to the base handler first. A
 * failure then goes to handleResponseError, and only a successful response is kept in the public
 * response field.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class RealPVPStartFight_ClientRequest : ClientRequestBaseClass<RealPVPStartFightResponse>
{
	#region members
	private System.Action<RealPVPStartFightResponse> callback;

	private int defenderKey;

	private float waitingTime;

	public RealPVPStartFightResponse response;
	#endregion

	public RealPVPStartFight_ClientRequest(int defenderKey, float waitingTime, System.Action<RealPVPStartFightResponse> callback)
	{
		this.defenderKey = defenderKey;

		this.waitingTime = waitingTime;
		this.callback = callback;

    }

	public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
	{
		

		RealPVPStartFightRequest sendRequest = new RealPVPStartFightRequest(defenderKey, waitingTime);
		List<System.Action> actions = new List<System.Action>();

		base.sendRequest(sendRequest, actions, true, callback);
	}

	protected override void receiveServerResponseCallBack(RealPVPStartFightResponse response)
	{
		base.receiveServerResponseCallBack(response);

		if (response.result.IsGeneralSuccsess())
		{
		}
		else
		{
			handleResponseError();
			return;
		}

		// Reached only on success, so a failed attempt leaves the previous response in place.
		this.response = response;
	}
}
