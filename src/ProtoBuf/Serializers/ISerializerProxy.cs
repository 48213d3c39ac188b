namespace ProtoBuf.Serializers
{
    /// <summary>
    /// Exposes the serializer that should be used for this instance.
    /// </summary>
    internal interface ISerializerProxy
    {
        /// <summary>
        /// Serializer that does the actual work for the proxied instance.
        /// </summary>
        IProtoSerializer Serializer { get; }
    }
}
