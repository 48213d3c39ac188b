using UnityEngine;

/// <summary>
/// Optional setting for matchmaking based on a MMR value.
/// </summary>
/// <remarks>
/// With this setting a room property MatchSkill (int) is set to the average value of the MMRs of players so far.
/// </remarks>
public enum MatchmakingMode : byte
{
    /// <summary>Standard mode: Keep filling the room until empty. The second client adds it's value and could immediately close the room if full. All other clients might not know how much skill is still available.</summary>
    FillRoom = 0,

    /// <summary>First client adds its skill. If someone trusts the other player to be 'right', the rating is expected to be near.</summary>
    SerialMatching = 1,

    /// <summary>Rating-range uses eloValue of client and "opens up" within a few seconds to let clients join with a skill difference.</summary>
    RandomMatching = 2
}
