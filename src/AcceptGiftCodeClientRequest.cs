/*
 * Redeems a gift code with the server. doGopSendRequest sends the stored code, and when the
 * response arrives the override applies each item of the returned category to the local player
 * data before handing the response to the base handler. The constructor's callback is passed to
 * the base send call along with a null action list.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class AcceptGiftCodeClientRequest : ClientRequestBaseClass<AcceptGiftCodeResponse>
{
	public System.Action<AcceptGiftCodeResponse> callback;

	public string code = string.Empty;

	public AcceptGiftCodeClientRequest(string code,System.Action<AcceptGiftCodeResponse> callback)
	{
		this.code = code;

		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		AcceptGiftCodeRequest sendRequest = new AcceptGiftCodeRequest(code);
		base.sendRequest(sendRequest, null, true, callback);
	}


	protected override void receiveServerResponseCallBack(AcceptGiftCodeResponse response)
	{
		// On success the category's items are gained; the base handler then runs on either result.
		if ( response.result.IsGeneralSuccsess() )
		{
			for ( int i = 0; i < response.category.itemList.Count; ++i )
			{
				// Each item gets its own GainItemGOP, executed against the shared player data; an
				// empty item list gains nothing.
				GainItemGOP gainItemAction = new GainItemGOP(response.category.itemList[i]);
				gainItemAction.execute( DataManager.Instance.GetPlayerData);
			}
		}
		base.receiveServerResponseCallBack(response);
	}

	public void afterResponse(DonePaymentResponse response)
	{
		UIHandleError.ReloadAllData(null);
	}
}
