using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Sends the inviter's code. On success the inviter key and the gift are added on the local data,
/// the gift is shown and the invite pop-up renewed; otherwise the result is shown.
/// </summary>
public class AcceptInviterCode_ClientRequest : ClientRequestBaseClass<AcceptInviterCodeResponse>
{
	public void DoSendRequest(string inviteCode)
	{
		sendRequest(new AcceptInviterCodeRequest(inviteCode), null, true);
	}

	protected override void receiveServerResponseCallBack(AcceptInviterCodeResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			playerData.playerDBEntity.inviterKey = response.inviterKey;
			new GainItemGOP(response.giftItem).execute(playerData);
			UI_GetItemPopUp.Instance.Show(new System.Collections.Generic.List<ItemDBEntity> { response.giftItem }, string.Empty);
			UI_InvitePResentPopUp.Instance.RenewData();
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result, 1.5f);
		}
		base.receiveServerResponseCallBack(response);
	}
}
