/*
 * Removes the sigil at a hero's position. The rule is only checked before sending, and it is
 * executed on the local data with the same hero id and position after the server reports success.
 */
using System;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class SigilDisassemble_ClientRequest : ClientRequestBaseClass<SigilDisassembleResponse>
{
	private Action<SigilDisassembleResponse> m_callback;


	private int heroId;
	private string position;

	public SigilDisassemble_ClientRequest(int heroId, string position, Action<SigilDisassembleResponse> callback = null)
	{
		this.heroId = heroId;
		this.position = position;
		m_callback = callback;
	}

	public void DoGOP_SendRequest()
	{
		SigilDisassembleGOP localGOP = new SigilDisassembleGOP(heroId, position);

		// A failed check shows its code and sends nothing.
		GameOPResultCode result = localGOP.check(DataManager.Instance.GetPlayerData);
		if (result.IsGeneralSuccsess())
		{
			SigilDisassembleRequest request = new SigilDisassembleRequest(heroId, position);
			this.sendRequest(request, null, true, m_callback);
		}
		else
		{
			TextAlertSystem.Instance.Show(result);
		}
	}

	protected override void receiveServerResponseCallBack(SigilDisassembleResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			SigilDisassembleGOP localGOP = new SigilDisassembleGOP(heroId, position);
			localGOP.execute(DataManager.Instance.GetPlayerData);
		}

		// Base handling and the alert run for every result, so a success code is shown as well as
		// a failure.
		base.receiveServerResponseCallBack(response);
		TextAlertSystem.Instance.Show(response.result);
	}
}
