/*
 * Joins the chat rooms, loads their message queues from the response into DataManager's chat data
 * and runs the caller's join action.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class JoinChatRoom_ClientRequest: ClientRequestBaseClass<JoinChatRoomsResponse>
{
    private System.Action m_joinChatRoomAction;

    public JoinChatRoom_ClientRequest(System.Action _joinChatRoomAction)
    {
        m_joinChatRoomAction = _joinChatRoomAction;
    }

    public void SendRequest(bool skipSendRequestDoAction = false)
    {
        if (skipSendRequestDoAction)
        {
            // Skipping runs the join action at once, with no request and no server data.
            if (m_joinChatRoomAction != null)
                m_joinChatRoomAction.Invoke();
        }
        else
        {
            var request = new JoinChatRoomsRequest(0);

            List < System.Action > actionList = new List<System.Action>();
            // The join action goes into the loading unit's action list, ahead of the base class's
            // own cleanup action; no loading page is shown.
            actionList.Add(m_joinChatRoomAction);

            sendRequest(request, actionList, false);
        }
    }

    protected override void receiveServerResponseCallBack(JoinChatRoomsResponse response)
    {
        var chatData = DataManager.Instance.chatData;
        foreach (ChatMessageType chatMessageType in Enum.GetValues(typeof(ChatMessageType)))
        {
            // Each message type is cleared first; a type missing from the response gets a null
            // queue passed in its place.
            chatData.ClearMessageByType(chatMessageType);
            if (response.chatMessages.ContainsKey(chatMessageType))
            {
                chatData.setChatMessageQueue(response.chatMessages[chatMessageType].queue);
            }
            else
            {
                chatData.setChatMessageQueue(null);
            }
        }

        base.receiveServerResponseCallBack(response);
    }
}
