/*
 * Asks for an exchange within an operation, identified by xOperationId, an exchange key and a
 * count, along with the shared page list. XExchangeResponse reports the same GameOPCode.Exchange
 * value, and this request sets no level constraint. A sender uses the public constructor and
 * Serialize. A receiver rebuilds the request with CreateInstanceFromString, which runs Deserialize
 * on a blank instance.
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
    public class XExchangeRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        [ProtoMember(10)]
        public int xOperationId;

        [ProtoMember(20)]
        public int exchangeKey;

        [ProtoMember(30)]
        public int exchangeCount;

        private XExchangeRequest()
        { }

        /// <summary>
        /// The exchangeId argument is stored in exchangeKey, the field that goes on the wire under
        /// tag 20.
        /// </summary>
        public XExchangeRequest(int xOperationId, int exchangeId, int exchangeCount)
        {
            this.xOperationId = xOperationId;
            this.exchangeKey = exchangeId;
            this.exchangeCount = exchangeCount;
        }

        #region implement abstract function

        /// <summary>
        /// Returns the same code as XExchangeResponse.
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.Exchange;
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
            XExchangeRequest response = new XExchangeRequest();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XExchangeRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XExchangeRequest response = OperationBase.Deserialize<XExchangeRequest>(str);
            // A null parse leaves every field unchanged. A rebuilt instance then has zero ids and
            // count and an empty page list.
            if (response != null)
            {
                this.xOperationId = response.xOperationId;
                this.exchangeKey = response.exchangeKey;
                this.exchangeCount = response.exchangeCount;
                this.pageList = response.pageList;
            }
        }

        #endregion implement abstract function
    }
}
