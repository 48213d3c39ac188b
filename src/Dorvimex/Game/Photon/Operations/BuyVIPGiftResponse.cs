/*
 * Carries the answer to a VIP gift purchase: a result code, the item spent, and the list of items
 * granted. The public constructor fills all three. The private constructor lets
 * CreateInstanceFromString start from defaults, an empty price item and an empty gain list, before
 * Deserialize overwrites them with decoded values. Its Code equals BuyVIPGiftRequest's, so the two
 * form one exchange.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 購買VIP贈品回應。
    /// </summary>
    [ProtoContract]
    public class BuyVIPGiftResponse : ResponseBase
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
        /// 獲得物品。
        /// </summary>
        [ProtoMember(30)]
        public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();
        
        /// <summary>
        /// 建構請求。
        /// </summary>
        private BuyVIPGiftResponse()
        {
        }

        /// <summary>
        /// 建造購買VIP贈品回應。
        /// </summary>
        /// <param name="resultCode">執行結果代碼。</param>
        /// <param name="priceItem">使用物品。</param>
        /// <param name="gainItemList">獲得物品。</param>
        public BuyVIPGiftResponse(GameOPResultCode resultCode, ItemDBEntity priceItem, List<ItemDBEntity> gainItemList)
        {
            this.resultCode = resultCode;
            // References are stored as given; a null argument replaces the non-null default.
            this.priceItem = priceItem;
            // The caller's list is kept, not copied, so later changes to it show up in this
            // response.
            this.gainItemList = gainItemList;
        }

        /// <summary>
        /// 回應給請求的代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                // Matches BuyVIPGiftRequest.Code.
                return (byte)GameOPCodeType.BuyVIPGift;
            }
        }

        /// <summary>
        /// 建造回應建構式。
        /// </summary>
        /// <returns>回應。</returns>
        public override ResponseBase CreateInstanceFromString(string str)
        {
            BuyVIPGiftResponse ret = new BuyVIPGiftResponse();
            // A null decode leaves the defaults: the zero result code, a new ItemDBEntity and an
            // empty gain list.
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
            BuyVIPGiftResponse cast = Deserialize<BuyVIPGiftResponse>(str);
            if (cast != null)
            {
                // Every serialized member must be listed here; a missing one keeps its default
                // after decoding.
                this.resultCode = cast.resultCode;
                this.priceItem = cast.priceItem;
                this.gainItemList = cast.gainItemList;
            }
        }
    }
}
