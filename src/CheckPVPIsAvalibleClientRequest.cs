/*
 * Queries whether PvP is available and copies the arena experience, opponent key list string and
 * win streak from the reply into the player's database entity. Sending uses a fixed 0 argument.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;

public class CheckPVPIsAvalibleClientRequest : ClientRequestBaseClass<CheckPVPIsAvalibleResponse>
{
    private Action<CheckPVPIsAvalibleResponse> m_callback;

    public CheckPVPIsAvalibleClientRequest(Action<CheckPVPIsAvalibleResponse> callback)
    {
        m_callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        CheckPVPIsAvalibleRequest battleRequest = new CheckPVPIsAvalibleRequest(0);

        sendRequest(battleRequest, null, true, m_callback);
    }

    protected override void receiveServerResponseCallBack(CheckPVPIsAvalibleResponse response)
    {
        // These copies happen with no result check and before the base handler runs, so the base
        // handler already sees the updated values.
        DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp = response.currentExp;
        DataManager.Instance.GetPlayerData.playerDBEntity.arenaOppKeyListString = response.arenaOppKeyListString;
        DataManager.Instance.GetPlayerData.playerDBEntity.arenaWinSTRK = response.arenaWinSTRK;

        base.receiveServerResponseCallBack(response);
    }
}
