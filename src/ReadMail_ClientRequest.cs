using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Reads one mail. On success the items it held are added on the local data, the mail is removed
/// and its items shown, and the mail pop-up renewed; otherwise the result is shown.
/// </summary>
public class ReadMail_ClientRequest : ClientRequestBaseClass<ReadMailDataResponse>
{
	private MailDBEntity m_mail;

	public void DoSendRequest(MailDBEntity mail)
	{
		m_mail = mail;
		sendRequest(new ReadMailDataRequest(new List<int> { mail.mailKey }), null, true);
	}

	protected override void receiveServerResponseCallBack(ReadMailDataResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			foreach (ItemDBEntity item in response.gainItems)
			{
				new GainItemGOP(item).execute(playerData);
			}
			m_mail.isRead = true;
			playerData.mailDictionary.Remove(m_mail.mailKey);
			UI_GetItemPopUp.Instance.Show(response.gainItems, string.Empty);
			UI_MailPopUp.Instance.RenewData();
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result, 1.5f);
		}
		base.receiveServerResponseCallBack(response);
	}
}
