using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Claims the reached rewards of an accumulated payment operation. On success the items gained
/// are added and the server's record replaces the local one before the caller's callback runs.
/// </summary>
public class XOpAquireAccumPayment_ClientRequest : ClientRequestBaseClass<XOpAquireAccumPaymentResponse>
{
	private int xOperationId;
	private int mainId;
	private Action<XOpAquireAccumPaymentResponse> callback;

	public XOpAquireAccumPayment_ClientRequest(int xOperationId, int mainId, Action<XOpAquireAccumPaymentResponse> callback)
	{
		this.xOperationId = xOperationId;
		this.mainId = mainId;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XOpAquireAccumPaymentRequest request = new XOpAquireAccumPaymentRequest(xOperationId, mainId);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(XOpAquireAccumPaymentResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			foreach (ItemDBEntity item in response.gainItems)
			{
				GainItemGOP gainItemGOP = new GainItemGOP(item);
				gainItemGOP.execute(playerData);
			}
			if (response.dbRecord != null)
			{
				if (!playerData.accumPaymentTable.ContainsKey(response.xOperationId))
				{
					playerData.accumPaymentTable.Add(response.xOperationId, new Dictionary<int, XOperation_AccumPayment_Record>());
				}
				playerData.accumPaymentTable[response.xOperationId][response.mainId] = response.dbRecord;
			}
		}
	}
}
