/*
 * Claims a guardian chest entry, picked by a group id and a sub id, and mirrors the server's
 * answer into the local player data. Sending only wraps the two ids in a request. The response
 * handler stores any returned record and, on success, grants each returned item through
 * GainItemGOP.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;

public class AquireGuardianChest_ClientRequest : ClientRequestBaseClass<AquireGuardianChestResponse>
{
    public int groupId;
    public int subId;
    Action<AquireGuardianChestResponse> callback;

    public AquireGuardianChest_ClientRequest(int groupId, int subId, Action<AquireGuardianChestResponse> callback = null)
    {
        this.groupId = groupId;
        this.subId = subId;
        this.callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        AquireGuardianChestRequest reques = new AquireGuardianChestRequest(groupId, subId);

        sendRequest(reques, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(AquireGuardianChestResponse response)
    {
        if (response.dbRecord != null)
        {
            // This runs before the result check, so a returned record is stored even on failure;
            // the key is the response's group id, not the groupId field.
            DataManager.Instance.GetPlayerData.guardianChestTable[response.groupId] = response.dbRecord;
        }
        if (response.resultCode.IsGeneralSuccsess())
        {
            if (response.itemList != null)
            {
                foreach (ItemDBEntity item in response.itemList)
                {
                    GainItemGOP gainItemGOP = new GainItemGOP(item);
                    gainItemGOP.execute(DataManager.Instance.GetPlayerData);
                }
            }
        }
        else {
            TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        }
    }
}
