/*
 * A serializer for one ExpectedType. It writes values to a ProtoWriter, reads them from a
 * ProtoReader given a prior value, and has flags for old-value and return handling.
 */
using System;

namespace ProtoBuf.Serializers
{
    internal interface IProtoSerializer
    {
        Type ExpectedType { get; }
        void Write(object value, ProtoWriter dest);
        object Read(object value, ProtoReader source);
        bool RequiresOldValue { get; }
        bool ReturnsValue { get; }
    }
}
