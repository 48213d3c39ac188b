using UnityEngine;

/// <summary>
/// Carried as a byte. Others is 0 and thus the default, which leaves out the sender.
/// </summary>
public enum ReceiverGroup : byte
{
    /// <summary>
    /// Sends to all players in the same room except the sender.
    /// </summary>
    Others = 0,

    /// <summary>
    /// Sends to all players in the same room, including the sender.
    /// </summary>
    All = 1,

    /// <summary>
    /// Sends to the Master client of the room only.
    /// </summary>
    MasterClient = 2
}
