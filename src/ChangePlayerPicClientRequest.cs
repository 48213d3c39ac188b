/*
 * Changes the player's picture and frame locally first through ChangePlayerPicGOP, and sends the
 * server request only when that local operation succeeds. A local failure is shown as a 1.5-second
 * text alert and nothing is sent. A failed server response triggers a full data reload.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class ChangePlayerPicClientRequest: ClientRequestBaseClass<ChangePlayerPicResponse>
{
	private string picName;

	private string frameName;

	private System.Action<ChangePlayerPicResponse> callback;

	public ChangePlayerPicClientRequest(string playerPic, string playerFrame, System.Action<ChangePlayerPicResponse> callback)
	{
		picName = playerPic;

		frameName = playerFrame;

		this.callback = callback;
	}

	public void doGopSendRequest()
	{


		ChangePlayerPicGOP changeNameGOP = new ChangePlayerPicGOP(picName,frameName);
		changeNameGOP.execute( DataManager.Instance.GetPlayerData );
		if ( !changeNameGOP.result.IsGeneralSuccsess() )
		{
			TextAlertSystem.Instance.Show(changeNameGOP.result, 1.5f );
		}else{

			ChangePlayerPicRequest sendRequest = new ChangePlayerPicRequest(picName,frameName);
			base.sendRequest(sendRequest, new List<System.Action>(), true, callback);
		}
	}

	protected override void receiveServerResponseCallBack(ChangePlayerPicResponse response)
	{
		if ( response.result.IsGeneralSuccsess() )
		{

		}else{

			// The local change was already applied in doGopSendRequest, so a server failure
			// reloads all data through UIHandleError.
			UIHandleError.ReloadAllData(null);

		}
	
	}

	void Start ()
	{

	}
	
	void Update ()
	{

	}
}
