/*
 * Buys a VIP gift by id. doGopSendRequest only checks BuyVIPGiftGOP against local data, sending
 * the request when the check passes and showing a 1.5-second alert otherwise. The GOP is executed
 * locally only after the server reports success. If that local execution fails,
 * handleResponseError runs, yet the base handler is still called; a server failure goes straight
 * to handleResponseError.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class VIPGiftClientRequest : ClientRequestBaseClass<BuyVIPGiftResponse>
{
	private System.Action<BuyVIPGiftResponse> callback;

	private int id;
	
	public VIPGiftClientRequest(int vipID, System.Action<BuyVIPGiftResponse> callback)
	{
		id = vipID;
		
		this.callback = callback;
	}
	
	public void doGopSendRequest()
	{
		BuyVIPGiftGOP changeNameGOP = new BuyVIPGiftGOP(id);

		// Only check is called here; execute runs in the response handler once the server has
		// succeeded.
		GameOPResultCode result = changeNameGOP.check(DataManager.Instance.GetPlayerData);
		
		if ( result.IsGeneralSuccsess() )
		{
			
			BuyVIPGiftRequest sendRequest = new BuyVIPGiftRequest(id);
			base.sendRequest(sendRequest, null, true, callback);
			
		}
		else
		{
			TextAlertSystem.Instance.Show(result, 1.5f );
		}
	}
	
	protected override void receiveServerResponseCallBack(BuyVIPGiftResponse response)
	{
		if ( response.resultCode.IsGeneralSuccsess() )
		{
			BuyVIPGiftGOP changeNameGOP = new BuyVIPGiftGOP(id);
			changeNameGOP.execute( DataManager.Instance.GetPlayerData );
			if ( !changeNameGOP.result.IsGeneralSuccsess() )
			{
				handleResponseError();
            }
			
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			handleResponseError();
		}
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
