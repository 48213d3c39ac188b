/*
 * Confirms a hero enchant. ConfirmEnchantGOP is applied to local player data and, if it succeeds,
 * the same hero, enchant and keep choice are sent to the server with a loading page. A failed
 * server result triggers a full data reload.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;

public class HeroConfirmEnchant_ClientRequest : ClientRequestBaseClass<ConfirmEnchantResponse>
{
    private int m_heroId;
    private int m_enchantId;
    private bool m_isKeep;
    private Action<ConfirmEnchantResponse> callback;

    public HeroConfirmEnchant_ClientRequest(int heroId, int enchantId, bool isKeep, Action<ConfirmEnchantResponse> callback=null)
    {
        m_heroId = heroId;
        m_enchantId = enchantId;
        m_isKeep = isKeep;
        this.callback = callback;
    }

    public void DoGOp_SendRequest()
    {
        // GameOP
        var gop = new ConfirmEnchantGOP(m_heroId, m_enchantId, m_isKeep);
        var resultCode = gop.execute(DataManager.Instance.GetPlayerData);
        if (resultCode.IsGeneralSuccsess())
        {
            // Request
            var request = new ConfirmEnchantRequest(m_heroId, m_enchantId, m_isKeep);
            sendRequest(request, null, true, callback);
        }
        else
        {
            TextAlertSystem.Instance.Show(resultCode, 1.5f);
        }

    }

    protected override void receiveServerResponseCallBack(ConfirmEnchantResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            // The caller's callback still receives the response, since the base class invokes it
            // whatever the result.
            handleResponseError();
            return;
        }
    }
}
