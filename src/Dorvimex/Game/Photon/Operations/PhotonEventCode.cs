namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Event codes are bytes pushed by the server; members after SendChatMessageEvent are numbered
    /// implicitly, so inserting one shifts every code after it.
    /// </summary>
    public enum PhotonEventCode : byte
    {
        //sample event
        SampleEvent = 0,
        SendChatMessageEvent = 1,
        DuplicatePlayerOperation,
        //real pvp season update event
        RealPVPSeasonUpdateOperation,
    }
}
