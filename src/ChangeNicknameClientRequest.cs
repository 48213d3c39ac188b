/*
 * Sends a nickname change together with an attempt count. The count is computed once at
 * construction as the player's stored changeNickNameCount plus one. The response override checks
 * the result but changes no local state, and Start and Update are empty.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

public class ChangeNicknameClientRequest : ClientRequestBaseClass<ChangeNickNameResponse>
{
	private string nickName;

	private int count;

	public System.Action<ChangeNickNameResponse> callback;

	public ChangeNicknameClientRequest(string nickName,System.Action<ChangeNickNameResponse> callback)
	{
		this.nickName = nickName;

		// Example: a stored count of 2 sends 3; since this runs at construction, later changes to
		// the stored count are not seen.
		count = DataManager.Instance.GetPlayerData.playerDBEntity.changeNickNameCount + 1;

		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		ChangeNickNameRequest sendRequest = new ChangeNickNameRequest(nickName,count);
		base.sendRequest(sendRequest, new List<System.Action>(), true, callback);
	}


	protected override void receiveServerResponseCallBack(ChangeNickNameResponse response)
	{
		if ( response.result.IsGeneralSuccsess() )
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
