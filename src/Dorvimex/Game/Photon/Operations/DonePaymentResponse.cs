/*
 * Carries the outcome of a completed purchase. It holds a result code, the items granted and a
 * first-purchase flag. It also holds a running diamond total, a period bonus table keyed by
 * string, and a list of gift entries. The constructor sets five of these, and Deserialize copies
 * all six from a decoded instance. CreateInstanceFromString ties them together by decoding a
 * string into an empty instance made by the private constructor. Its Code equals
 * DonePaymentRequest's.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 完成購買收據回應
    /// </summary>
    [ProtoContract]
    public class DonePaymentResponse : ResponseBase
    {
        /// <summary>
        /// 操作結果所代表的代碼。
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode result;
        
        /// <summary>
        /// 購物成功所獲得的項目
        /// </summary>
        [ProtoMember(20)]
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

        /// <summary>
        /// 保存玩家是否為首次購物旗標。
        /// </summary>
        [ProtoMember(40)]
        public bool newHasFirstPaid;

        /// <summary>
        /// 累積購物鑽石數量。
        /// </summary>
        [ProtoMember(50)]
        public int totalPurchaseDiamond;

        /// <summary>
        /// 週期限定贈品表。
        /// </summary>
        [ProtoMember(60)]
        public Dictionary<string, PeriodBonusDBEntity> periodTable = new Dictionary<string, PeriodBonusDBEntity>();

        /// <summary>
        /// OpenMonthCard 裡含的贈品列表資料。
        /// </summary>
        [ProtoMember(70)]
        public List<GiftExcelEntity> openMonthCard = new List<GiftExcelEntity>();

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private DonePaymentResponse()
        {
        }

        /// <summary>
        /// 建造完成購買回應。
        /// </summary>
        /// <param name="result">執行結果。</param>
        /// <param name="gainItems">所獲得的購買項目物件。</param>
        /// <param name="newHasFirstPaid">是否為首次消費。</param>
        /// <param name="totalPurchaseDiamond">累積購物鑽石數量。</param>
        /// <param name="periodTable">週期限定贈品表。</param>
        public DonePaymentResponse(
            GameOPResultCode result, 
            List<ItemDBEntity> gainItems, 
            bool newHasFirstPaid, 
            int totalPurchaseDiamond,
            Dictionary<string,PeriodBonusDBEntity> periodTable)
        {
            // References to the list and dictionary are kept as given, so later changes by the
            // caller show in this response.
            this.result = result;
            this.gainItems = gainItems;
            this.newHasFirstPaid = newHasFirstPaid;
            // An int total; a value of 0 decodes the same as an unset field.
            this.totalPurchaseDiamond = totalPurchaseDiamond;
            // A null table replaces the empty dictionary default.
            this.periodTable = periodTable;
        }

        /// <summary>
        /// 回應給請求的代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                // Matches DonePaymentRequest.Code.
                return (byte)GameOPCodeType.DonePayment;
            }
        }

        /// <summary>
        /// 建造回應建構式。
        /// </summary>
        /// <returns>迴歸。</returns>
        public override ResponseBase CreateInstanceFromString(string str)
        {
            DonePaymentResponse ret = new DonePaymentResponse();
            // A null decode leaves all defaults: the zero result, empty collections, false and 0.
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
            DonePaymentResponse cast = Deserialize<DonePaymentResponse>(str);
            if (cast != null)
            {
                // Tags run 10, 20, 40, 50, 60 and 70; a new member needs a number not already
                // taken, and both ends must match.
                this.result = cast.result;
                this.gainItems = cast.gainItems;
                this.newHasFirstPaid = cast.newHasFirstPaid;
                this.totalPurchaseDiamond = cast.totalPurchaseDiamond;
                this.periodTable = cast.periodTable;
                // The constructor has no parameter for openMonthCard, so a value arrives only
                // through this copy or by direct assignment to the public field.
                this.openMonthCard = cast.openMonthCard;
            }
        }
    }
}
