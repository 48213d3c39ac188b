/*
 * Carries the result code of a CheckRegisterPurchase operation. The code goes under tag 20, unlike
 * the tag 10 used by the other responses here. Its Code equals CheckRegisterPurchaseRequest's. It
 * is rebuilt from a string by CreateInstanceFromString, which decodes into a fresh instance.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 偵測玩家第一次付款回應。
    /// </summary>
    [ProtoContract]
    public class CheckRegisterPurchaseResponse : ResponseBase
    {
        /// <summary>
        /// 操作結果代表。
        /// </summary>
        [ProtoMember(20)]
        public GameOPResultCode result;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private CheckRegisterPurchaseResponse()
        {
        }

        /// <summary>
        /// 建造偵測推廣玩家行為回應。
        /// </summary>
        /// <param name="result">操作結果代表。</param>
        public CheckRegisterPurchaseResponse(GameOPResultCode result)
        {
            // The sole payload; both ends must agree on tag 20 for it to survive decoding.
            this.result = result;
        }

        /// <summary>
        /// 回應給請求的代碼。
        /// </summary>
        public override byte Code
        {
            get { return (byte)GameOPCodeType.CheckRegisterPurchase; }
        }

        /// <summary>
        /// 建造回應建構式。
        /// </summary>
        /// <returns>回應。</returns>
        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new CheckRegisterPurchaseResponse();
            // A null decode leaves the result at the enum's zero value.
            ret.Deserialize(str);
            return ret;
        }

        /// <summary>
        /// 持久回應至字串。
        /// </summary>
        /// <returns>回應序列化過的字串。</returns>
        public override string Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// 從字串重建回應。
        /// </summary>
        /// <param name="str">回應序列化過的字串。</param>
        public override void Deserialize(string str)
        {
            var cast = Deserialize<CheckRegisterPurchaseResponse>(str);
            if (cast != null)
            {
                // Copies the only serialized member.
                this.result = cast.result;
            }
        }
    }
}
