/*
 * Requests a legacy code for an email address. When the server reports success, the returned code
 * is stored in the player's playerDBEntity.legacyCode, and on failure the stored code is left as
 * it was. The override does not call the base handler.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class GetLegacyCodeClientRequest : ClientRequestBaseClass<GetLegacyCodeResponse>
{
	private string email = string.Empty;

	private System.Action<GetLegacyCodeResponse> callback;

	public GetLegacyCodeClientRequest (string email, System.Action<GetLegacyCodeResponse> callback)
	{
		this.email = email;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		GetLegacyCodeRequest sendRequest = new GetLegacyCodeRequest(email);
		base.sendRequest(sendRequest, null, true, callback);
	}

	protected override void receiveServerResponseCallBack(GetLegacyCodeResponse response)
	{
		if ( response.resultCode.IsGeneralSuccsess() )
		{
			DataManager.Instance.GetPlayerData.playerDBEntity.legacyCode = response.legacyCode;
		}
	}
}
