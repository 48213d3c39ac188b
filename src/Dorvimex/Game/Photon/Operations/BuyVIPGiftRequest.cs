/*
 * Packages a request to buy a VIP gift, identified by an integer id, together with the page list
 * that every request here carries. The gift id goes out under tag 10 and the page list under tag
 * 1. CreateInstanceFromString builds an empty instance through the private constructor and fills
 * it with Deserialize. Deserialize copies the decoded id and list onto the current object.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// 購買VIP贈品請求。
    /// </summary>
    [ProtoContract]
    public class BuyVIPGiftRequest : RequestBase
    {
        /// <summary>
        /// Id。
        /// </summary>
        [ProtoMember(10)]
        public int id;

        /// <summary>
        /// 靜默建構。
        /// </summary>
        private BuyVIPGiftRequest()
        {
        }

        /// <summary>
        /// 建造購買VIP贈品請求。
        /// </summary>
        /// <param name="id">贈品編號。</param>
        public BuyVIPGiftRequest(int id)
        {
            // An id of 0 cannot be told apart from an unset field after decoding, since 0 is the
            // int default.
            this.id = id;
        }

        /// <summary>
        /// 請求代碼。
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCodeType.BuyVIPGift;
            }
        }

        /// <summary>
        /// 限制等級的系統名稱。
        /// </summary>
        public override string levelConstraintName
        {
            get
            {
                // Returns "Payment", the same subsystem name that DonePaymentRequest reports.
                return SubSystemType.Payment.ToString();
            }
        }

        /// <summary>
        /// Declared below the members that use it, which C# allows. Tag 1 must not be reused by
        /// another member of this class.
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
            BuyVIPGiftRequest ret = new BuyVIPGiftRequest();
            // When decoding yields null, id stays 0 and the page list stays empty.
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
            BuyVIPGiftRequest cast = Deserialize<BuyVIPGiftRequest>(str);
            if (cast != null)
            {
                this.id = cast.id;
                // Shares the decoded list object instead of copying its entries.
                this.pageList = cast.pageList;
            }
        }
    }
}
