namespace ProtoBuf
{
    /// <summary>
    /// Indicates that the implementing type has extension data.
    /// </summary>
    public interface IExtensible
    {
        /// <summary>
        /// Retrieves the extension object, optionally creating it if it does not exist
        /// </summary>
        IExtension GetExtensionObject(bool createIfMissing);
    }
}
