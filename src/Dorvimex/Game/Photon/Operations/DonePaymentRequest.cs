/*
 * Packages a completed in-app purchase for the server. It holds the billing type, the product id,
 * the receipt and the transaction id under tags 10 to 40, plus the page list under tag 1. The
 * public constructor sets all four purchase fields. CreateInstanceFromString builds an empty
 * instance through the private constructor and fills it with Deserialize, which copies the decoded
 * purchase fields and page list. Its level constraint name is "Payment".
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 完成購買收據請求。
    /// </summary>
    [ProtoContract]
    public class DonePaymentRequest : RequestBase
    {
        /// <summary>
        /// 所使用的付款項目。
        /// </summary>
        [ProtoMember(10)]
        public InAppBillingType billingType;

        /// <summary>
        /// 購買的商品代碼。
        /// </summary>
        [ProtoMember(20)]
        public string productId = string.Empty;

        /// <summary>
        /// 購買成功後回傳的收據。
        /// </summary>
        [ProtoMember(30)]
        public string receipt = string.Empty;

        /// <summary>
        /// 購買成功後回傳的交易編號
        /// </summary>
        [ProtoMember(40)]
        public string transactionID = string.Empty;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private DonePaymentRequest()
        {
        }

        /// <summary>
        /// 建造完成購買請求。
        /// </summary>
        /// <param name="billingType">付款類型。</param>
        /// <param name="productId">商品 Id 。</param>
        /// <param name="receipt">購買成功所收到的收據資料。</param>
        /// <param name="transactionID">購買成功所收到的交易編號。</param>
        public DonePaymentRequest(InAppBillingType billingType, string productId, string receipt, string transactionID)
        {
            // An enum is stored directly; after decoding, an unset billing type reads as the
            // enum's zero value.
            this.billingType = billingType;
            // Any of the string arguments may be null, which replaces the empty-string defaults.
            this.productId = productId;
            this.receipt = receipt;
            this.transactionID = transactionID;
        }

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCodeType.DonePayment;
            }
        }

        /// <summary>
        /// 限制等級的系統名稱。
        /// </summary>
        public override string levelConstraintName
        {
            get
            {
                // Returns "Payment", shared with BuyVIPGiftRequest.
                return SubSystemType.Payment.ToString();
            }
        }

        /// <summary>
        /// Tag 1 is taken by the page list, so the purchase fields start at 10.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// 請求傳送進伺服器的頁面集合。
        /// </summary>
        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        /// <summary>
        /// 建造請求建構式。
        /// </summary>
        /// <returns>請求。</returns>
        public override RequestBase CreateInstanceFromString(string str)
        {
            DonePaymentRequest ret = new DonePaymentRequest();
            // On a null decode the strings stay empty, the billing type stays at zero and the page
            // list stays empty.
            ret.Deserialize(str);
            return ret;
        }

        /// <summary>
        /// 持久請求至字串。
        /// </summary>
        /// <returns>請求是字串。</returns>
        public override string Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// 從字串重建請求。
        /// </summary>
        /// <param name="str">請求字串。</param>
        public override void Deserialize(string str)
        {
            DonePaymentRequest cast = Deserialize<DonePaymentRequest>(str);
            if (cast != null)
            {
                // Every serialized member, all five, is copied here; a member left out would keep
                // its default after decoding.
                this.billingType = cast.billingType;
                this.productId = cast.productId;
                this.receipt = cast.receipt;
                this.transactionID = cast.transactionID;
                // The page list is shared with the decoded instance, not copied.
                this.pageList = cast.pageList;
            }
        }
    }

}
