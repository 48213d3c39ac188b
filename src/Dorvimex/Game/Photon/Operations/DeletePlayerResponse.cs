/*
 * Carries the result code of a delete-player operation under tag 10. Its Code matches
 * DeletePlayerRequest's. CreateInstanceFromString decodes a string into a fresh instance and
 * copies the result code onto it.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class DeletePlayerResponse : ResponseBase
    {
        /// <summary>
        /// Named resultCode, as in the energy and VIP gift responses, not result.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private DeletePlayerResponse()
        {
        }

        /// <summary>
        /// 建構刪除回應。
        /// </summary>
        /// <param name="resultCode">執行結果代碼。</param>
        public DeletePlayerResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        /// <summary>
        /// 回應給請求的代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                // Matches DeletePlayerRequest.Code.
                return (byte)GameOPCodeType.DeletePlayer;
            }
        }

        /// <summary>
        /// 建造回應建構式。
        /// </summary>
        /// <returns>迴歸。</returns>
        public override ResponseBase CreateInstanceFromString(string str)
        {
            DeletePlayerResponse ret = new DeletePlayerResponse();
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
            DeletePlayerResponse cast = Deserialize<DeletePlayerResponse>(str);
            if (cast != null)
            {
                // Copies the only serialized member.
                this.resultCode = cast.resultCode;
            }
        }
    }
}
