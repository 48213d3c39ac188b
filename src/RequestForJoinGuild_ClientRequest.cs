using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

/// <summary>
/// Asks to join a guild by its key; on success the player's guild data takes the server's (a
/// member, or awaiting the guild's agreement).
/// </summary>
public class RequestForJoinGuild_ClientRequest : ClientRequestBaseClass<RequestForJoinGuildResponse>
{
    private int m_guildKey;
    private Action<RequestForJoinGuildResponse> m_callback;

    public RequestForJoinGuild_ClientRequest(int guildKey, Action<RequestForJoinGuildResponse> callback)
    {
        m_guildKey = guildKey;
        m_callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        sendRequest(new RequestForJoinGuildRequest(m_guildKey), new List<Action>(), true, m_callback);
    }

    protected override void receiveServerResponseCallBack(RequestForJoinGuildResponse response)
    {
        base.receiveServerResponseCallBack(response);
        if (response.resultCode.IsGeneralSuccsess())
        {
            DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
        }
        else
        {
            showGOPResultCode(response.resultCode);
        }
    }
}
