namespace ProtoBuf
{
    /// <summary>
    /// Indicates the encoding used for variable-range data
    /// </summary>
    public enum DataFormat
    {
        /// <summary>
        /// The most widely used format - efficient for positive values, but less
        /// so for negative values
        /// </summary>
        Default = 0,

        /// <summary>
        /// A zig-zag variant that is more efficient at encoding negative
        /// numbers than default. This is the most efficient way to encode negative
        /// numbers in Protocol Buffers
        /// </summary>
        ZigZag = 1,

        /// <summary>
        /// Two's-complement integer encoding
        /// </summary>
        TwosComplement = 2,

        /// <summary>
        /// The fixed-length format is the most efficient format for values that are
        /// frequently greater than 2^28
        /// </summary>
        FixedSize = 3,

        /// <summary>
        /// Group storage is a semi-obsolete format; while it does not support
        /// null values, it can be an efficient way of storing some sub-structures
        /// </summary>
        Group = 4,
    }
}
