/// <summary>
/// The "o" player property of a rating room, which orders the two sides: the player who made the room
/// sets Init and comes first, the player who joined sets Add and comes second.
/// </summary>
public enum TeammateOperationType
{
    Init,
    Add,
}
