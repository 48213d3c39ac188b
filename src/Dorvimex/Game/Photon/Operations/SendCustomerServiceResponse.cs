/*
 * Carries the result code of a customer service submission under tag 10. Its Code matches
 * SendCustomerServiceRequest's, so both sides share one operation code. CreateInstanceFromString
 * decodes a string into a fresh instance and copies the result onto it.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 發送客服回應
    /// </summary>
    [ProtoContract]
    public class SendCustomerServiceResponse : ResponseBase
    {
        /// <summary>
        /// 操作結果所代表的代碼。
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private SendCustomerServiceResponse()
        {
        }

        /// <summary>
        /// 建造發送客服回應。
        /// </summary>
        /// <param name="result">執行結果。</param>
        public SendCustomerServiceResponse(GameOPResultCode result)
        {
            // The result code is the only payload.
            this.result = result;
        }

        /// <summary>
        /// 回應給請求的代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                // Matches SendCustomerServiceRequest.Code.
                return (byte)GameOPCodeType.SendCustomerService;
            }
        }

        /// <summary>
        /// 建造回應建構式。
        /// </summary>
        /// <returns>迴歸。</returns>
        public override ResponseBase CreateInstanceFromString(string str)
        {
            SendCustomerServiceResponse ret = new SendCustomerServiceResponse();
            // If decoding yields null, the result stays at the enum's zero value.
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
            SendCustomerServiceResponse cast = Deserialize<SendCustomerServiceResponse>(str);
            if (cast != null)
            {
                // Copies the single serialized member; a member added later must be copied here
                // too.
                this.result = cast.result;
            }
        }
    }
}
