namespace ProtoBuf
{
    /// <summary>
    /// Indicates how fields should be automatically implemented by the protocol buffer
    /// engine. By default, the serializer requires all serializable members to be marked
    /// (to avoid accidental inclusion) - however, if this is switched to "all fields",
    /// then data members and public fields become eligible for serialization. Either mode
    /// still requires [ProtoIgnore] to specifically exclude members.
    /// </summary>
    public enum ImplicitFields
    {
        /// <summary>
        /// Only mark members explicitly
        /// </summary>
        None = 0,
        /// <summary>
        /// Automatically use all public fields and properties for serialization; the order
        /// can optionally be specified via ProtoContract(ImplicitFirstTag=...) and ProtoMember(Order=...),
        /// with the "tag" used as a tie-breaker.
        /// </summary>
        AllPublic,
        /// <summary>
        /// Automatically use all fields (public and private) for serialization; the order
        /// can optionally be specified via ProtoContract(ImplicitFirstTag=...) and ProtoMember(Order=...),
        /// with the "tag" used as a tie-breaker.
        /// </summary>
        AllFields,
    }
}
