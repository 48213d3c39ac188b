using System;

/// <summary>Used to define the type of room or actor properties to consider in a matchmaking request.</summary>
[Flags]
public enum PropertyTypeFlag : byte
{
    /// <summary>Pseudo-flag to stand for "nothing/none".</summary>
    None = 0x0,

    /// <summary>
    /// Single bits that combine with OR; GameAndActor is 0x3. Test flags with a bitwise AND,
    /// because HasFlag(None) is true for every value.
    /// </summary>
    Game = 0x1,

    Actor = 0x2,

    /// <summary>Combination of Game and Actor properties.</summary>
    GameAndActor = Game | Actor,
}
