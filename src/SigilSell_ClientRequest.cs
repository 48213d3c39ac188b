/*
 * Sells a list of sigils after the player confirms. The sell rule is checked locally first, and
 * then a yes/no popup is shown. The request is sent only from the Yes handler. Local data changes
 * by executing SigilSellGOP after the server reports success.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class SigilSell_ClientRequest : ClientRequestBaseClass<SigilSellResponse>
{
    private Action<SigilSellResponse> m_callback;


    private List<int> sigilKeyList;

    public SigilSell_ClientRequest(List<int> sigilKeyList, Action<SigilSellResponse> callback = null)
    {
        this.sigilKeyList = sigilKeyList;
        m_callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        SigilSellGOP localGOP = new SigilSellGOP(sigilKeyList);

        // A failed check shows its code, and no popup appears.
        GameOPResultCode result = localGOP.check(DataManager.Instance.GetPlayerData);
        if (result.IsGeneralSuccsess())
        {
            UI_YesOrNoPopUp.Instance.Show(
                UI_YesOrNoPopUp.ShowType.YesOrNo,
                () =>
                {
                    // Both buttons hide the popup, but only Yes goes on to send the request.
                    UI_YesOrNoPopUp.Instance.Hide(true);

                    SigilSellRequest request = new SigilSellRequest(sigilKeyList);
                    this.sendRequest(request, null, true, m_callback);
                },
                () =>
                {
                    UI_YesOrNoPopUp.Instance.Hide(true);
                },
                "SigilList_SellConfirm",
                string.Empty
            );
        }
        else
        {
            TextAlertSystem.Instance.Show(result);
        }
    }

    protected override void receiveServerResponseCallBack(SigilSellResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // The handler rebuilds the rule from the same key list that was sent, so it removes
            // the sigils the server sold.
            SigilSellGOP localGOP = new SigilSellGOP(sigilKeyList);
            localGOP.execute(DataManager.Instance.GetPlayerData);
        }

        base.receiveServerResponseCallBack(response);
        // Base handling and the alert run for every result.
        TextAlertSystem.Instance.Show(response.result);
    }
}
