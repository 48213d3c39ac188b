/*
 * Carries the answer to an energy purchase: a result code, the item spent as the price, and the
 * energy gained. The sender builds it with the public constructor and turns it into a string with
 * Serialize. The receiver rebuilds it with CreateInstanceFromString, which creates an empty
 * instance and copies the decoded fields into it. Its Code equals BuyEnergyRequest's, which pairs
 * the two messages.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 購買體力回應。
    /// </summary>
    [ProtoContract]
    public class BuyEnergyResponse : ResponseBase
    {
        /// <summary>
        /// 執行結果代碼。
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        
        /// <summary>
        /// 使用物品。
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity priceItem = new ItemDBEntity();

        /// <summary>
        /// 購買後所得到的體力值。
        /// </summary>
        [ProtoMember(30)]
        public int gainEnergyValue;

        /// <summary>
        /// 建構請求。
        /// </summary>
        private BuyEnergyResponse()
        {
        }

        /// <summary>
        /// 建造購買體力回應。
        /// </summary>
        /// <param name="resultCode">執行結果代碼。</param>
        /// <param name="priceItem">使用物品。</param>
        /// <param name="gainEnergyValue">購買後所得到的體力值。</param>
        public BuyEnergyResponse(GameOPResultCode resultCode, ItemDBEntity priceItem, int gainEnergyValue)
        {
            this.resultCode = resultCode;
            // Keeps the caller's reference; passing null replaces the empty default item with
            // null.
            this.priceItem = priceItem;
            this.gainEnergyValue = gainEnergyValue;
        }

        /// <summary>
        /// 回應給請求的代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                // Same value as BuyEnergyRequest.Code, so a request and its response share one
                // operation code.
                return (byte)GameOPCodeType.BuyEnergy;
            }
        }

        /// <summary>
        /// 建造回應建構式。
        /// </summary>
        /// <returns>回應。</returns>
        public override ResponseBase CreateInstanceFromString(string str)
        {
            BuyEnergyResponse ret = new BuyEnergyResponse();
            // On a null decode the caller still gets an object: the enum's zero result, a fresh
            // empty ItemDBEntity and 0 energy.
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
            BuyEnergyResponse cast = Deserialize<BuyEnergyResponse>(str);
            if (cast != null)
            {
                // Fields are copied one by one, so a member added to the class must also be copied
                // here or its value is lost after decoding.
                this.resultCode = cast.resultCode;
                this.priceItem = cast.priceItem;
                this.gainEnergyValue = cast.gainEnergyValue;
            }
        }
    }
}
