using UnityEngine;

/// <summary>
/// Options for optional "Lobby Features" in PUN Cloud. Improved in Realtime API.
/// </summary>
/// \ingroup publicApi
public enum LobbyType : byte
{
    /// <summary>This default lobby requires no matchmaking calls and is great in small games and for sets of 1:1 games.</summary>
    Default = 0,

    /// <summary>This lobby is strictly for matchmaking (the clients don't see each other's rooms). It keeps hashtables in SQL format and allows clients to filter joins for rooms.</summary>
    SqlLobby = 2,

    /// <summary>Lobby type to make matchmaking scale better with many rooms. The catch is that the clients will only get random room matches (good for skirmish and average latency) and OpGetGameList won't be able to give results.</summary>
    AsyncRandomLobby = 3
}
