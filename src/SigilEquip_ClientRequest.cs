/*
 * Equips a sigil, given by key, onto a hero. SigilEquipGOP is checked against local data before
 * the request is sent. It is executed with the same hero id and key only once the server reports
 * success, so local data changes only after the server agrees.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class SigilEquip_ClientRequest : ClientRequestBaseClass<SigilEquipResponse>
{
    private Action<SigilEquipResponse> m_callback;


    private int heroId;
    private int sigilKey;

    public SigilEquip_ClientRequest(int heroId, int sigilKey, Action<SigilEquipResponse> callback = null)
    {
        this.heroId = heroId;
        this.sigilKey = sigilKey;
        m_callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        SigilEquipGOP localGOP = new SigilEquipGOP(heroId, sigilKey);

        GameOPResultCode result = localGOP.check(DataManager.Instance.GetPlayerData);
        // A failed check shows its code and sends nothing.
        if(result.IsGeneralSuccsess())
        {
            SigilEquipRequest request = new SigilEquipRequest(heroId, sigilKey);
            this.sendRequest(request, null, true, m_callback);
        }
        else
        {
            TextAlertSystem.Instance.Show(result);
        }
    }

    protected override void receiveServerResponseCallBack(SigilEquipResponse response)
    {
        if(response.result.IsGeneralSuccsess())
        {
            SigilEquipGOP localGOP = new SigilEquipGOP(heroId, sigilKey);
            localGOP.execute(DataManager.Instance.GetPlayerData);
        }

        // Base handling and the alert run on every result, success included.
        base.receiveServerResponseCallBack(response);
        TextAlertSystem.Instance.Show(response.result);
    }
}
