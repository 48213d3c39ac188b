/*
 * Ranks up a sigil by key, sending the request with no local check. On success the gold cost is
 * deducted locally. If the server's result is exactly Success, the local sigil is also overwritten
 * with the server's copy and the hero wearing it is refreshed.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class SigilRankUp_ClientRequest : ClientRequestBaseClass<SigilRankUpResponse>
{
    private Action<SigilRankUpResponse> m_callback;

    
    private int sigilKey;
    private int star;

    public SigilRankUp_ClientRequest(int sigilKey, Action<SigilRankUpResponse> callback = null)
    {
        this.sigilKey = sigilKey;
        m_callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        SigilRankUpRequest request = new SigilRankUpRequest(sigilKey);
        this.sendRequest(request, null, true, m_callback);
    }

    protected override void receiveServerResponseCallBack(SigilRankUpResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            SigilDBEntity clientSigil = DataManager.Instance.GetPlayerData.sigilList.Find(s => s.sigilKey == sigilKey);
            // The cost is read from the sigil's requireList at star - 1, so a one-star sigil pays
            // requireList[0].
            DeleteItemGOP localGOP = new DeleteItemGOP(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID, clientSigil.nextRankExcel.requireList[clientSigil.star - 1], true);
            localGOP.execute(DataManager.Instance.GetPlayerData);

            // Other success codes still pay the cost but leave the local sigil unchanged.
            if (response.result == GameOPResultCode.Success)
            {
                clientSigil.CopyData(response.sigil);

                // heroKey is null when the sigil is not equipped, and then no hero is refreshed.
                if(clientSigil.heroKey != null)
                {
                    DataManager.Instance.GetPlayerData.RefreshSigilDataOnHero(clientSigil.heroKey.Value);
                }
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result);
        }

        base.receiveServerResponseCallBack(response);
    }
}
