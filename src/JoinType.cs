/*
 * An internal enum of four room-join request kinds, valued 0 to 3.
 */
using UnityEngine;

#pragma warning disable 1591
enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom,
}
#pragma warning restore 1591
