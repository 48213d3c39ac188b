/*
 * Two requests for hero decorations. ChangeDecoration_ClientRequest checks every type-to-id change
 * locally before applying any of them, then sends the whole table; UnlockDecoration_ClientRequest
 * applies one unlock locally and sends it as a one-entry list. In both, any failed entry in the
 * server's result table triggers a full data reload.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

using System;
using System.Collections.Generic;
public class ChangeDecoration_ClientRequest: ClientRequestBaseClass<ChangeDecorationResponse>
{
    private Action<ChangeDecorationResponse> m_callback;

    public Dictionary<DecorationType, int> changeTable = new Dictionary<DecorationType, int>();
    public ChangeDecoration_ClientRequest(Dictionary<DecorationType, int> changeTable, Action<ChangeDecorationResponse> callback = null)
    {
        this.changeTable = changeTable;
        this.m_callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        // GameOP
        bool isReject = false;
        // Check pass: it stops at the first change that fails and alerts with its code, so nothing
        // is applied when any one change is rejected.
        foreach(var item in changeTable)
        {
            var gop = new ChangeDecorationGOP(item.Key, item.Value);

            var resultCode = gop.check(DataManager.Instance.GetPlayerData);
            if (!resultCode.IsGeneralSuccsess())
            {
                isReject = true;
                TextAlertSystem.Instance.Show(resultCode, 1.5f);
                break;
            }
        }

        if (!isReject)
        {
            // Apply pass, reached only when every check passed; its results are not examined. An
            // empty table passes both loops and is still sent.
            foreach (var item in changeTable)
            {
                var gop = new ChangeDecorationGOP(item.Key, item.Value);
                var resultCode = gop.execute(DataManager.Instance.GetPlayerData);
            }

            var request = new ChangeDecorationRequest(changeTable);
            sendRequest(request, null, true, m_callback);
        }
        else
        {
            // A local rejection reloads all data instead of sending the request.
            handleResponseError();
        }
    }

    protected override void receiveServerResponseCallBack(ChangeDecorationResponse response)
    {
        base.receiveServerResponseCallBack(response);

        bool isReject = false;
        foreach (var item in response.resultTable)
        {
            // One failed entry is enough: the reload is requested once and the rest of the table
            // is not read.
            if (!item.Value.IsGeneralSuccsess())
            {
                isReject = true;
                handleResponseError();
                return;
            }
        }
    }
}


public class UnlockDecoration_ClientRequest : ClientRequestBaseClass<UnlockDecorationResponse>
{
    private Action<UnlockDecorationResponse> m_callback;
    DecorationType dType;
    int dId;
    DecorationUnlockType unlockType;
    public UnlockDecoration_ClientRequest(DecorationType dType, int dId, DecorationUnlockType unlockType, Action<UnlockDecorationResponse> callback = null)
    {
        this.dType = dType;
        this.dId = dId;
        this.unlockType = unlockType;
        this.m_callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        // GameOP
        bool isError = false;
        var gop = new UnlockDecorationGOP(dType, dId, unlockType);

        var resultCode = gop.execute(DataManager.Instance.GetPlayerData);
        // Unlike the change request, a local failure here only shows an alert and sends nothing.
        if (!resultCode.IsGeneralSuccsess())
        {
            isError = true;
            TextAlertSystem.Instance.Show(resultCode, 1.5f);
        }

        if (!isError)
        {
            List<DorvimexTuple<DecorationType, int,DecorationUnlockType>> unlockPair = new List<DorvimexTuple<DecorationType, int, DecorationUnlockType>>();
            // The single unlock is wrapped as a (type, id, unlock type) tuple in a list, the shape
            // the request takes.
            unlockPair.Add(new DorvimexTuple<DecorationType, int, DecorationUnlockType>(dType, dId, unlockType));
            var request = new UnlockDecorationRequest(unlockPair);
            sendRequest(request, null, true, m_callback);
        }

    }

    protected override void receiveServerResponseCallBack(UnlockDecorationResponse response)
    {
        base.receiveServerResponseCallBack(response);

        bool isError = false;
        foreach (var item in response.resultTable)
        {
            // item3 holds each entry's result code.
            if (!item.item3.IsGeneralSuccsess())
            {
                isError = true;
                handleResponseError();
                return;
            }
        }
    }
}
