namespace ProtoBuf
{
    /// <summary>
    /// Type codes used to pick a serializer. Two and seventeen are skipped to line up with
    /// System.TypeCode.
    /// </summary>
    internal enum ProtoTypeCode
    {
        Empty = 0,
        Unknown = 1,

        // numbers that are explicitly defined by protocol buffers
        Boolean = 3,
        /// <summary>
        /// These values match System.TypeCode, so a type's code can be cast directly.
        /// </summary>
        Char = 4,
        SByte = 5,
        Byte = 6,
        Int16 = 7,
        UInt16 = 8,
        Int32 = 9,
        UInt32 = 10,
        Int64 = 11,
        UInt64 = 12,
        Single = 13,
        Double = 14,
        Decimal = 15,
        DateTime = 16,
        String = 18,

        // handled explicitly by protobuf
        TimeSpan = 100,
        /// <summary>
        /// Types that System.TypeCode does not cover start at one hundred so they cannot collide
        /// with it.
        /// </summary>
        ByteArray = 101,
        Guid = 102,
        Uri = 103,
        Type = 104,
    }
}
