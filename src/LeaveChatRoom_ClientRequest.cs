/*
 * Leaves the chat rooms, first detaching DataManager's chat event handler so incoming chat
 * messages stop reaching it before the server answers.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class LeaveChatRoom_ClientRequest: ClientRequestBaseClass<LeaveChatRoomsResponse>
{
    public LeaveChatRoom_ClientRequest()
    {
    }

    public void SendRequest()
    {
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<SendChatMessageEvent>(DataManager.recieveEventFromServerToUI);


        var request = new LeaveChatRoomsRequest(0);

        sendRequest(request);
    }

    protected override void receiveServerResponseCallBack(LeaveChatRoomsResponse response)
    {
        base.receiveServerResponseCallBack(response);
        // nothing
    }
}
