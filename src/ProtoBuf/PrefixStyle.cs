namespace ProtoBuf
{
    /// <summary>
    /// Controls how sub-messages and string data are encoded; the default is Base128,
    /// but this can be tweaked.
    /// </summary>
    public enum PrefixStyle
    {
        /// <summary>
        /// No length prefix
        /// </summary>
        None,

        /// <summary>
        /// Base-128 variable-length encoding
        /// </summary>
        Base128,

        /// <summary>
        /// Fixed-size 32-bit (little endian)
        /// </summary>
        Fixed32,

        /// <summary>
        /// Fixed-size 32-bit (big endian)
        /// </summary>
        Fixed32BigEndian,
    }
}
