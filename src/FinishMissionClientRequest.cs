/*
 * Finishes one or more missions, each identified by a pair of ints. doGopSendRequest first checks
 * every pair against the local player data; if any check fails, it shows that code as an alert and
 * sends nothing. Otherwise all pairs go out in one request together with the isAllMission flag. On
 * a successful response each pair echoed back by the server is executed locally, so local state
 * changes only after confirmation; a failed response goes to handleResponseError.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;

public class FinishMissionClientRequest : ClientRequestBaseClass<FinishMissionResponse>
{
	public GameOPResultCode resultCode;

	private System.Action<FinishMissionResponse> callback;

	private bool isAllMission;

	private List<DorvimexTuple<int,int> > missionId = new List<DorvimexTuple<int, int>>();

	public FinishMissionClientRequest(List<DorvimexTuple<int,int> > missionId, System.Action<FinishMissionResponse> callback, bool isAllMission = false)
	{
		this.missionId = missionId;
		
		this.callback = callback;

		this.isAllMission = isAllMission;

	}

	private List<ItemDBEntity> items = new List<ItemDBEntity>();
	public void doGopSendRequest()
	{
		GameOPResultCode result = GameOPResultCode.Success;

		items.Clear();

		// Every pair is checked even after one fails, and result keeps the last failing code: with
		// three pairs where the first and third fail, the third's code is shown.
		foreach(DorvimexTuple<int,int> entry in missionId)
		{
			FinishMissionGOP finishMissionAction = new FinishMissionGOP (entry.item1, entry.item2);
			resultCode = finishMissionAction.check( DataManager.Instance.GetPlayerData );
			if ( !resultCode.IsGeneralSuccsess() )
			{
				result = resultCode;
			}
		}

		if (!result.IsGeneralSuccsess())
		{ 
			TextAlertSystem.Instance.Show(result, 1.5f );
			   return;   
		}

		FinishMissionRequest sendRequest = new FinishMissionRequest(missionId,isAllMission);
        List<System.Action> actions = new List<System.Action>();
		base.sendRequest(sendRequest,actions,false,callback);
    }


	protected override void receiveServerResponseCallBack(FinishMissionResponse response)
	{
		if(response.result.IsGeneralSuccsess())
		{
			// Iterates the pairs in the response, not the list that was sent; each execute result
			// overwrites resultCode, leaving the last one there.
			foreach(DorvimexTuple<int,int> entry in response.missionId)
			{
				FinishMissionGOP finishMissionAction = new FinishMissionGOP (entry.item1, entry.item2);
				resultCode = finishMissionAction.execute( DataManager.Instance.GetPlayerData );
			}
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			handleResponseError();
			return;
		}
	}
}
