/*
 * Sends a purchase registration check for the given target id. All handling of the reply is left
 * to the base class and the caller's callback, and the success branch adds no local state change.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;

public class CheckRegisterPurchaseClientRequest : ClientRequestBaseClass<CheckRegisterPurchaseResponse>
{
    /// <summary>
    /// Starts empty and is replaced by the constructor argument before any send.
    /// </summary>
    private string targetId = string.Empty;
    private Action<CheckRegisterPurchaseResponse> callback;

    public CheckRegisterPurchaseClientRequest(string targetId , Action<CheckRegisterPurchaseResponse> callback)
	{
        this.targetId = targetId;
        this.callback = callback;
	}

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
	{
        CheckRegisterPurchaseRequest reques = new CheckRegisterPurchaseRequest(targetId);

        sendRequest(reques, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(CheckRegisterPurchaseResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
        }
    }
}
