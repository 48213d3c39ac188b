/*
 * Answers an exchange request with a result code and echoes back the operation id, exchange key
 * and count, all as protobuf-net tagged fields. It shares GameOPCode.Exchange with
 * XExchangeRequest. It is rebuilt from a string by CreateInstanceFromString, which fills a blank
 * instance through Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XExchangeResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public int xOperationId;

        /// <summary>
        /// Tag 30 carries the exchange key. Tags 10 to 40 must stay as they are for both ends to
        /// read each other's data.
        /// </summary>
        [ProtoMember(30)]
        public int exchangeKey;

        [ProtoMember(40)]
        public int exchangeCount;

        /// <summary>
        /// Private. CreateInstanceFromString uses it to get a blank instance to parse into.
        /// </summary>
        private XExchangeResponse()
        { }

        public XExchangeResponse(GameOPResultCode resultCode, int xOperationId, int exchangeKey, int exchangeCount)
        {
            this.resultCode = resultCode;
            this.xOperationId = xOperationId;
            this.exchangeKey = exchangeKey;
            this.exchangeCount = exchangeCount;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.Exchange;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XExchangeResponse response = new XExchangeResponse();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XExchangeResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XExchangeResponse response = OperationBase.Deserialize<XExchangeResponse>(str);
            // If parsing returns null, the four fields keep their previous values rather than
            // being cleared.
            if (null != response)
            {
                this.resultCode = response.resultCode;
                this.xOperationId = response.xOperationId;
                this.exchangeKey = response.exchangeKey;
                this.exchangeCount = response.exchangeCount;
            }
        }
        #endregion implement abstract function
    }
}
