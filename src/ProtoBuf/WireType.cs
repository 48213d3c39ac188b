namespace ProtoBuf
{
    /// <summary>
    /// Indicates the underlying representation used for a serialized element
    /// </summary>
    public enum WireType
    {
        /// <summary>
        /// Used for error detection; should never be encountered, but can indicate invalid data
        /// </summary>
        None = -1,
        /// <summary>
        /// Base-128 variable-length encoding (integers)
        /// </summary>
        Variant = 0,
        /// <summary>
        /// 64-bit fixed length data (double, fixed64, etc)
        /// </summary>
        Fixed64 = 1,
        /// <summary>
        /// Length-variant string encoding (including sub-messages)
        /// </summary>
        String = 2,
        /// <summary>
        /// Indicates the start of a group
        /// </summary>
        StartGroup = 3,
        /// <summary>
        /// Indicates the end of a group
        /// </summary>
        EndGroup = 4,
        /// <summary>
        /// 32-bit fixed length data (float / fixed32 / etc)
        /// </summary>
        Fixed32 = 5,
        /// <summary>
        /// Pseudo that means "Base-128 encoding with zigzag sign encoding"
        /// </summary>
        SignedVariant = 8
    }
}
