/*
 * Defines an event message, derived from EventBase and not from the request or response bases. It
 * has no serialized fields, so only its Code identifies it. Its Code is DuplicatedPlayerNotice.
 * CreateInstanceFromString decodes a string into a fresh instance made by the private constructor.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// With no ProtoMember fields, a serialized instance carries no field data.
    /// </summary>
    [ProtoContract]
    public class DuplicatePlayerEvent : EventBase
    {
        /// <summary>
        /// 靜默建構。
        /// </summary>
        private DuplicatePlayerEvent()
        {
        }

        /// <summary>
        /// dummy。
        /// 建造請求。
        /// </summary>
        public DuplicatePlayerEvent(int dummy)
        {

        }

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                // The enum member is DuplicatedPlayerNotice, not a name matching the class.
                return (byte)GameOPCodeType.DuplicatedPlayerNotice;
            }
        }

        /// <summary>
        /// 建造回應建構式。
        /// </summary>
        /// <returns>迴歸。</returns>
        public override EventBase CreateInstanceFromString(string str)
        {
            DuplicatePlayerEvent ret = new DuplicatePlayerEvent();
            // Decoding has no fields to copy, so the returned object equals one built by the
            // private constructor.
            ret.Deserialize(str);
            return ret;
        }

        /// <summary>
        /// 持久迴歸至字串。
        /// </summary>
        /// <returns>迴歸序列化過的字串。</returns>
        public override string Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// 從字串重建迴歸。
        /// </summary>
        /// <param name="str">迴歸序列化過的字串。</param>
        public override void Deserialize(string str)
        {
            DuplicatePlayerEvent cast = Deserialize<DuplicatePlayerEvent>(str);
            if (cast != null)
            {

            }
        }
    }
}
