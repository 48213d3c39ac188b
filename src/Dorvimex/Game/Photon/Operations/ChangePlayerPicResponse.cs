/*
 * Carries only a result code for a portrait change. Its Code matches ChangePlayerPicRequest's, so
 * both sides use one operation code. CreateInstanceFromString builds an empty instance and lets
 * Deserialize copy the decoded result onto it.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 更换玩家头像回应
    /// </summary>
    [ProtoContract]
    public class ChangePlayerPicResponse : ResponseBase
    {
        /// <summary>
        /// 操作結果所代表的代碼。
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private ChangePlayerPicResponse()
        {
        }

        /// <summary>
        /// 建造更換玩家頭像回應。
        /// </summary>
        /// <param name="result">執行結果。</param>
        public ChangePlayerPicResponse(GameOPResultCode result)
        {
            // The result code is the only payload, sent under tag 10.
            this.result = result;
        }

        /// <summary>
        /// 回應給請求的代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                // Matches ChangePlayerPicRequest.Code.
                return (byte)GameOPCodeType.ChangePlayerPic;
            }
        }

        /// <summary>
        /// 建造回應建構式。
        /// </summary>
        /// <returns>迴歸。</returns>
        public override ResponseBase CreateInstanceFromString(string str)
        {
            ChangePlayerPicResponse ret = new ChangePlayerPicResponse();
            // A null decode leaves the result at the enum's zero value.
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
            ChangePlayerPicResponse cast = Deserialize<ChangePlayerPicResponse>(str);
            if (cast != null)
            {
                // Copies the single serialized member.
                this.result = cast.result;
            }
        }
    }
}
