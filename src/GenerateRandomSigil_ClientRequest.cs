/*
 * Spends sigil slot-machine tickets to generate random sigils. DoGOP_SendRequest only checks
 * UseSigilSlotMachineTicketGOP against local data before sending, so nothing is spent until the
 * server succeeds. The response handler then executes the same rule with the same count and ticket
 * ids and appends the server's sigils.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GenerateRandomSigil_ClientRequest : ClientRequestBaseClass<GenerateRandomSigilResponse>
{
    private int count;
    private int usingCatTicketItemId;
    private int usingPosTicketItemId;

    private Action<GenerateRandomSigilResponse> m_callback;

    /// <summary>
    /// A ticket item id of 0 is the default when the caller passes none.
    /// </summary>
    public GenerateRandomSigil_ClientRequest(int count, int usingCatTicketItemId = 0, int usingPosTicketItemId = 0, Action<GenerateRandomSigilResponse> callback = null)
    {
        this.count = count;
        this.usingCatTicketItemId = usingCatTicketItemId;
        this.usingPosTicketItemId = usingPosTicketItemId;
        m_callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        UseSigilSlotMachineTicketGOP useTicketLocalGOP = new UseSigilSlotMachineTicketGOP(count, usingCatTicketItemId, usingPosTicketItemId);

        GameOPResultCode result = useTicketLocalGOP.check(DataManager.Instance.GetPlayerData);
        if (result.IsGeneralSuccsess())
        {
            GenerateRandomSigilRequest request = new GenerateRandomSigilRequest(count, usingCatTicketItemId, usingPosTicketItemId);
            this.sendRequest(request, null, true, m_callback);
        }
        else
        {
            TextAlertSystem.Instance.Show(result);
        }
    }

    protected override void receiveServerResponseCallBack(GenerateRandomSigilResponse response)
    {
        // Base handling runs first, before the tickets are deducted and the sigils are added
        // locally.
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            // A fresh GOP built from the stored arguments repeats the rule that was only checked
            // before sending, and this time applies it.
            UseSigilSlotMachineTicketGOP useTicketLocalGOP = new UseSigilSlotMachineTicketGOP(count, usingCatTicketItemId, usingPosTicketItemId);
            useTicketLocalGOP.execute(DataManager.Instance.GetPlayerData);

            DataManager.Instance.GetPlayerData.sigilList.AddRange(response.sigilList);
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result);
        }
    }
}
