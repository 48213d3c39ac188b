using System;

namespace Dorvimex.Core.Utilities
{
    /// <summary>
    /// Unity AssetBundle 的版本與 CRC 資訊
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class UnityAssetBundleInformation
    {
        /// <summary>
        /// The field numbers form the wire contract for this bundle metadata.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public int Version;
 
         [ProtoBuf.ProtoMember(20)]
        public uint CRC;
    }
}
