/*
 * Asks the server to refresh the guardian chests and replaces the whole local guardian chest table
 * with the one in the reply.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;

public class RefreshGuardianChest_ClientRequest : ClientRequestBaseClass<RefreshGuardianChestResponse>
{
    Action<RefreshGuardianChestResponse> callback;

    public RefreshGuardianChest_ClientRequest(Action<RefreshGuardianChestResponse> callback = null)
    {
        this.callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        RefreshGuardianChestRequest reques = new RefreshGuardianChestRequest(0);

        sendRequest(reques, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(RefreshGuardianChestResponse response)
    {
        // The table is swapped with no result check and before the base handler runs, so whatever
        // table the reply carries replaces the local one.
        DataManager.Instance.GetPlayerData.guardianChestTable = response.guardianChestTable;
        base.receiveServerResponseCallBack(response);
    }
}
