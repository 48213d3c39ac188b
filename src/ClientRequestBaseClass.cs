/*
 * Wraps one request/response round trip to the game server for a given response type. sendRequest
 * registers recieveServerResponse with DorvimexPhotonClientWrapper, sends the request and opens a
 * loading unit whose action list ends with actionForWithDataCallback. When the response arrives,
 * the subclass hook receiveServerResponseCallBack runs first, then the response is stored and the
 * loading unit is closed. actionForWithDataCallback, when run from that list, unregisters the
 * handler and hands the stored response to the caller's callback. The callback, response and
 * loading unit code live in instance fields, so each instance tracks one request at a time.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

using System;
using System.Collections.Generic;
public class ClientRequestBaseClass<ResponseClass>
    where ResponseClass : ResponseBase
{
    /// <summary>
    /// Reports the runtime type's full name, so each subclass gets its own name.
    /// </summary>
    public string Name { get { return GetType().FullName; } }
    private Action<ResponseClass> withDataCallback;
    private ResponseClass response;
    private int unitCode;

    #region Error Handle

    protected virtual void errorAction(GetAllDataResponse response) { }
    protected virtual void showGOP_result(GameOPBase GOP)
    {
        if (GOP == null)
        {
            return;
        }

        showGOPResultCode(GOP.result);
    }
    protected virtual void showGOPResultCode(GameOPResultCode resultCode)
    {
        TextAlertSystem.Instance.Show(resultCode, 1.5f);
    }
    #endregion

    #region sendRequest & receiveRequest

    protected virtual void sendRequest(RequestBase Request, List<Action> ResponseActionList = null, bool showLoadingPage = false, Action<ResponseClass> withDataCallback = null)
    {
        if (Request == null)
        {
            return;
        }

        bool existed = DorvimexPhotonClientWrapper.Instance.checkCallExist<ResponseClass>();
        DorvimexPhotonClientWrapper.Instance.registerCallback<ResponseClass>(recieveServerResponse);

        if (ResponseActionList == null)
        {
            ResponseActionList = new List<Action>();
        }
        // Appended after any actions the caller passed, so those come before the handler cleanup
        // and data callback in the list.
        ResponseActionList.Add(actionForWithDataCallback);

        DorvimexPhotonClientWrapper.Instance.SendRequest(Request);

        this.withDataCallback = withDataCallback;
        unitCode = ClientLoadingSystem.Instance.startUnitLoading_Request(showLoadingPage, Request, ResponseActionList);
    }

    protected void recieveServerResponse(ResponseClass response)
    {
        receiveServerResponseCallBack(response);

        // Stored before the loading unit ends, so actionForWithDataCallback hands this response,
        // not an older one, to the caller.
        this.response = response;
        ClientLoadingSystem.Instance.endUnitLoading(unitCode);
    }

    protected virtual void receiveServerResponseCallBack(ResponseClass response)
    {
    }
    protected virtual void handleResponseError()
    {
        UIHandleError.ReloadAllData(errorAction);
    }
    #endregion

    public void actionForWithDataCallback()
    {
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<ResponseClass>(recieveServerResponse);

        if (withDataCallback != null)
        {
            withDataCallback.Invoke(response);
        }
    }
}
