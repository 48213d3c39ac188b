using System;

namespace ProtoBuf
{
    /// <summary>
    /// Additional (optional) behaviours that apply to members.
    /// </summary>
    [Flags]
    public enum MemberSerializationOptions
    {
        /// <summary>
        /// Default; no additional options.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates that repeated elements should use packed (length-prefixed)
        /// encoding - which can be more efficient (but only for primitive data-types,
        /// such as integers and floats).
        /// </summary>
        Packed = 1,
        /// <summary>
        /// Indicates that the given item is required.
        /// </summary>
        Required = 2,
        /// <summary>
        /// Enables full object-tracking/full-graph support.
        /// </summary>
        AsReference = 4,
        /// <summary>
        /// Stores the sub-type *without* additional wrapper, so that it is
        /// directly compatible with anything that knows about the sub-type;
        /// contrast with DynamicType/"any".
        /// </summary>
        DynamicType = 8,
        /// <summary>
        /// When expecting an array, encountering multiple items of the correct
        /// type does not throw an exception in the deserializer - and instead
        /// replaces the previous value
        /// </summary>
        OverwriteList = 16,

        /// <summary>
        /// Indicates that the AsReference setting has been explicitly specified.
        /// </summary>
        AsReferenceHasValue = 32,
    }
}
