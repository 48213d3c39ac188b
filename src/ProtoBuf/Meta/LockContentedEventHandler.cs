using System.Reflection.Emit;

namespace ProtoBuf.Meta
{
    /// <summary>
    /// Event-type for handling contention.
    /// </summary>
    public delegate void LockContentedEventHandler(object sender, LockContentedEventArgs args);
}
