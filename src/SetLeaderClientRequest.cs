/*
 * Sets the hero with the given id as leader by sending that id with an empty action list and the
 * callback. The response override checks resultCode but changes no local state, and Start and
 * Update are empty.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

public class SetLeaderClientRequest : ClientRequestBaseClass<SetLeaderResponse>
{

	private int heroId;

	public System.Action<SetLeaderResponse> callback;

	public SetLeaderClientRequest(int heroId,System.Action<SetLeaderResponse> callback)
	{
		this.heroId = heroId;

		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		SetLeaderRequest sendRequest = new SetLeaderRequest(heroId);
		base.sendRequest(sendRequest, new List<System.Action>(), true, callback);
	}


	protected override void receiveServerResponseCallBack(SetLeaderResponse response)
	{
		if ( response.resultCode.IsGeneralSuccsess() )
		{
		}
	}

	void Start ()
	{

	}
	
	void Update ()
	{

	}
}
