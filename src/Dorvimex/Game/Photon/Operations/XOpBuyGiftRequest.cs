/*
 * Requests the XOpBuyGift operation for a single gift id, along with the page list every request
 * here carries. It sets no level constraint. It becomes a string and back through OperationBase
 * with protobuf-net, and CreateInstanceFromString fills a blank instance through Deserialize.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpBuyGiftRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Uses tag 20, and this class has no tag 10. The gift id is the only payload besides the
        /// page list.
        /// </summary>
        [ProtoMember(20)]
        public int giftId;

        private XOpBuyGiftRequest()
        { }

        /// <summary>
        /// The giftKey argument is stored as giftId.
        /// </summary>
        public XOpBuyGiftRequest(int giftKey)
        {
            this.giftId = giftKey;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpBuyGift;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get
            {
                return this._pageList;
            }

            set
            {
                this._pageList = value;
            }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            XOpBuyGiftRequest response = new XOpBuyGiftRequest();
            response.Deserialize(str);
            return response as RequestBase;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpBuyGiftRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpBuyGiftRequest response = OperationBase.Deserialize<XOpBuyGiftRequest>(str);
            // A null parse leaves giftId at its current value, zero on a fresh instance, and keeps
            // the empty page list.
            if (response != null)
            {
                this.giftId = response.giftId;
                this.pageList = response.pageList;
            }
        }
        #endregion implement abstract function
    }
}
