/*
 * Sets a named player flag. doGopSendRequest skips null or empty ids and flags the player already
 * has, runs the tutorial check GOP locally, and then sends the flag with no actions or callback. A
 * failed response goes to handleResponseError. howToUse builds a request for one fixed key and
 * sends it.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class SetPlayerFlagClientRequest : ClientRequestBaseClass<SetPlayerFlagResponse>
{
	private string flagId = string.Empty;

	public SetPlayerFlagClientRequest(string flagId)
	{
		this.flagId = flagId;
	}

	public void doGopSendRequest()
	{
		if (flagId == null || flagId == string.Empty) {
			return;
		}

		// A flag the local player data already holds is never sent again, and neither the tutorial
		// GOP nor the request runs for it.
		if (DataManager.Instance.GetPlayerData.hasFlag (flagId))
		{
			return;
		}
			
		CheckTutorialWhenSetPlayerFlag_GOP gop = new CheckTutorialWhenSetPlayerFlag_GOP (flagId);
		gop.execute (DataManager.Instance.GetPlayerData);

		SetPlayerFlagRequest sendRequest = new SetPlayerFlagRequest(flagId);
		base.sendRequest(sendRequest, null, false, null);
	}

	protected override void receiveServerResponseCallBack(SetPlayerFlagResponse response)
	{
		if ( !response.resultCode.IsGeneralSuccsess() )
		{
			handleResponseError();
        }
	}

	private void howToUse(){
		string key = "EquipTutorial_1";
		bool contain = DataManager.Instance.GetPlayerData.hasFlag (key);
		SetPlayerFlagClientRequest gop = new SetPlayerFlagClientRequest (key);
		gop.doGopSendRequest ();
	}

	void Start ()
	{

	}
	
	void Update ()
	{

	}
}
