/*
 * Asks the server to release the arena cooldown and, on success, runs ArenaRelaseCooldownGOP on
 * the local player data. The request is built with a fixed 0 argument, and the callback is handed
 * to the base class with it.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;

public class ArenaReleaseCooldown_ClientRequest : ClientRequestBaseClass<ArenaRelaseCooldownResponse>
{
    private Action<ArenaRelaseCooldownResponse> callback;

    public ArenaReleaseCooldown_ClientRequest(Action<ArenaRelaseCooldownResponse> callback)
    {
        this.callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        ArenaRelaseCooldownRequest reques = new ArenaRelaseCooldownRequest(0);

        sendRequest(reques, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(ArenaRelaseCooldownResponse response)
    {
        // The base handler runs before the local update, for failed replies as well as successful
        // ones.
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            ArenaRelaseCooldownGOP arenaRelaseCoolCownGOP = new ArenaRelaseCooldownGOP();

            arenaRelaseCoolCownGOP.execute(DataManager.Instance.GetPlayerData);
        }
    }
}
