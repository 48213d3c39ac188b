/*
 * Converts all excess soul gems. The conversion runs locally first. On success the request is sent
 * with the caller's action list, and the local result is shown at once without waiting for the
 * server. If the server then fails, all player data is reloaded from the server through
 * UIHandleError.ReloadAllData.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TransformAllSoulGemClientRequest : ClientRequestBaseClass<TranformAllExceedSoulGemResponse>
{
    private List<Action> actionList;

    public TransformAllSoulGemClientRequest(List<Action> ac)
    {
        this.actionList = ac;
    }

    public void doGopSendRequest()
    {
        TranformAllExceedSoulGemGOP localGOP = new TranformAllExceedSoulGemGOP();
        localGOP.execute(DataManager.Instance.GetPlayerData);

        if (localGOP.result.IsGeneralSuccsess())
        {
            TranformAllExceedSoulGemRequest request = new TranformAllExceedSoulGemRequest(0);
            sendRequest(request, this.actionList, true);
            // The alert shows the local result right after sending, before any reply arrives.
            TextAlertSystem.Instance.Show(localGOP.result);
        }
        else
        {
            TextAlertSystem.Instance.Show(localGOP.result);
        }
    }

    protected override void receiveServerResponseCallBack(TranformAllExceedSoulGemResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            // Local data already holds the conversion at this point, so a failure reloads
            // everything, and base handling is skipped.
            UIHandleError.ReloadAllData(null);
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
