/*
 * Broadcasts an invite limited by player level, with a loading page and an optional callback.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;

public class InviteBroadcast_ClientRequest : ClientRequestBaseClass<InviteBroadcastResponse>
{
    private System.Action<InviteBroadcastResponse> callback;
    private int playerLevelLimit;

    public InviteBroadcast_ClientRequest(int playerLevelLimit, System.Action<InviteBroadcastResponse> callback=null)
    {
        this.playerLevelLimit = playerLevelLimit;
        this.callback = callback;

    }

    public void doSendRequest()
    {
        var request = new InviteBroadcastRequest(playerLevelLimit);

        sendRequest(request, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(InviteBroadcastResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            // A failed result is ignored here: no alert or reload, though the caller's callback
            // still gets the response from the base class.
            return;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
