/*
 * A protobuf-net contract enum of device platforms, where None is zero and therefore the default.
 */
using ProtoBuf;
namespace Dorvimex.Core.Utilities{
    [ProtoContract(ImplicitFields = ImplicitFields.AllFields)]
    public enum DorvimexDeviceType
    {
        None = 0,
        Android = 1,
        iOS = 2,
    }
}
