using UnityEngine;


/// <summary>Defines room-joining behavior which OpJoinRoom or OpCreateRoom can request.</summary>
public enum JoinMode : byte
{
    /// <summary>
    /// Regular join; the room must already exist. The numbers are what join requests carry, so
    /// JoinOrRejoin is 2 and RejoinOnly is 3 despite the order.
    /// </summary>
    Default,

    /// <summary>Creates the room if it doesn't exist. Enters the room and assigns a new Id with OpJoin.</summary>
    CreateIfNotExists,

    /// <summary>Rejoins the room but doesn't assign Id. Other players don't get events on this Rejoin (silent).</summary>
    /// <remarks>When using this JoinMode, the possible parameters for OpJoinRoom can be reduced to roomName and PlayerTTL/EmptyRoomTTL.</remarks>
    RejoinOnly = 3,

    /// <summary>Creates the room if it doesn't exist. Enters the room and assigns a new Id with OpJoin.
    /// Forwards "Rejoin" request on fail.</summary>
    JoinOrRejoin = 2
}
