/*
 * Requests the XOpCheckGift operation for one operation id and a gift key, plus the shared page
 * list. It reports no level constraint. It is serialized through OperationBase with protobuf-net
 * and rebuilt from a string by CreateInstanceFromString, which runs Deserialize on a blank
 * instance.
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
    public class XOpCheckGiftRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        [ProtoMember(10)]
        public int xOperationId;

        /// <summary>
        /// Sent under tag 20. XOpCheckGiftResponse echoes it back under tag 30.
        /// </summary>
        [ProtoMember(20)]
        public int giftKey;

        private XOpCheckGiftRequest()
        { }

        public XOpCheckGiftRequest(int xOperationId, int giftKey)
        {
            this.xOperationId = xOperationId;
            this.giftKey = giftKey;
        }

        #region implement abstract function
        /// <summary>
        /// XOpCheckGiftRequest and XOpCheckGiftResponse both return this code.
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpCheckGift;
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
            XOpCheckGiftRequest response = new XOpCheckGiftRequest();
            response.Deserialize(str);
            // The as cast is an upcast of a newly made object and cannot return null.
            return response as RequestBase;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpCheckGiftRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpCheckGiftRequest response = OperationBase.Deserialize<XOpCheckGiftRequest>(str);
            // A null parse leaves both ids at zero and the page list empty on a fresh instance.
            // Otherwise all three are replaced.
            if (response != null)
            {
                this.xOperationId = response.xOperationId;
                this.giftKey = response.giftKey;
                this.pageList = response.pageList;
            }
        }
        #endregion implement abstract function
    }
}
