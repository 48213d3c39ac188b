using System.Reflection.Emit;

namespace ProtoBuf.Meta
{
    /// <summary>
    /// Called during schema generation for any type.
    /// </summary>
    public delegate void TypeFormatEventHandler(object sender, TypeFormatEventArgs args);
}
