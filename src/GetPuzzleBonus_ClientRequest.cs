using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

/// <summary>
/// Claims the bonus of a finished puzzle. Once the server accepts, the same rule runs on the local
/// data and the items gained are shown; a refusal is shown as an alert.
/// </summary>
public class GetPuzzleBonus_ClientRequest : ClientRequestBaseClass<GetPuzzleBonusResponse>
{
	private XOperationBase operationBase;
	private GetPuzzleBonusType puzzleType;
	private Action<GetPuzzleBonusResponse> callback;

	public GetPuzzleBonus_ClientRequest(XOperationBase operationBase, GetPuzzleBonusType puzzleType, Action<GetPuzzleBonusResponse> callback)
	{
		this.operationBase = operationBase;
		this.puzzleType = puzzleType;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		GetPuzzleBonusRequest request = new GetPuzzleBonusRequest(operationBase, puzzleType);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(GetPuzzleBonusResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			GetPuzzleBonusGOP localGOP = new GetPuzzleBonusGOP(operationBase, puzzleType);
			localGOP.execute(DataManager.Instance.GetPlayerData);
			UI_GetItemPopUp.Instance.Show(response.gainItemList);
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result);
		}
	}
}
