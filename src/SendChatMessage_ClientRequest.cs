/*
 * Sends a chat message, with the optional callback in the loading action list and no loading page;
 * on success the cost item is removed locally and the server-wide chat count is taken from the
 * server.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Photon.Operations;
using ExitGames.Client.Photon;
using Dorvimex.Core.DataStructures;

public class SendChatMessage_ClientRequest : ClientRequestBaseClass<SendChatMessageResponse>
{
    private ChatMessage m_chatMessage;
    public Action m_callback;
    public static SendChatMessageResponse response;

    public SendChatMessage_ClientRequest(ChatMessage chatMessage, Action callback = null)
    {
        m_chatMessage = chatMessage;
        m_callback = callback;
    }

    public void SendRequest()
    {
        List<Action> actionList = new List<Action>();
        // A null callback is left out of the action list.
        if (m_callback!=null)
        {
            actionList.Add(m_callback);
        }
        var request = new SendChatMessageRequest(m_chatMessage);

        sendRequest(request, actionList);
    }

    protected override void receiveServerResponseCallBack(SendChatMessageResponse response)
    {
        base.receiveServerResponseCallBack(response);
        // The response is kept in a static field shared by all instances, so it holds whichever
        // chat response arrived last.
        SendChatMessage_ClientRequest.response = response;
        // costItem算是sideEffect，先吃掉
        if (response.result.IsGeneralSuccsess())
        {
            var gop = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity);
            gop.execute(DataManager.Instance.GetPlayerData);

            DataManager.Instance.GetPlayerData.playerDBEntity.serverWideChatTimes = response.afterServerWideCount;
        }
    }
}
