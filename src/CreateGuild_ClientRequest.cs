/*
 * Sends a guild-creation request that is built once in the constructor, with the caller's callback
 * attached. When the response arrives, a success result makes the player's guild container absorb
 * the container the server returned; any other result code is shown through showGOPResultCode.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

/// <summary>
/// Creates a guild; on success the player's guild data takes the server's (the player its
/// master).
/// </summary>
public class CreateGuild_ClientRequest : ClientRequestBaseClass<CreateGuildResponse>
{
    private CreateGuildRequest m_request;
    private Action<CreateGuildResponse> m_callback;

    public CreateGuild_ClientRequest(string guildName, string guildPicFrontName, GuildJoinType guildJoinType, int minimumLevel, Action<CreateGuildResponse> callback)
    {
        // The request is built here, so every send from this object carries the same name,
        // picture, join type and minimum level.
        m_request = new CreateGuildRequest(guildName, guildPicFrontName, guildJoinType, minimumLevel);
        m_callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        sendRequest(m_request, new List<Action>(), true, m_callback);
    }

    protected override void receiveServerResponseCallBack(CreateGuildResponse response)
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
