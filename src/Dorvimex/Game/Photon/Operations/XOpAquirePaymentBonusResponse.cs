/*
 * Replies to XOpAquirePaymentBonusRequest with a result code and echoes back its operation id and
 * aqurieDays value as protobuf-net tagged fields. XOpAquireDailyResponse uses the same tag layout,
 * and this class differs from it only in name and Code value.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpAquirePaymentBonusResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public int xOperationId;

        /// <summary>
        /// Tag 30 carries the value the request sent under tag 20.
        /// </summary>
        [ProtoMember(30)]
        public int aqurieDays;

        private XOpAquirePaymentBonusResponse()
        { }

        public XOpAquirePaymentBonusResponse(GameOPResultCode resultCode, int xOperationId, int aqurieDays)
        {
            this.resultCode = resultCode;
            this.xOperationId = xOperationId;
            this.aqurieDays = aqurieDays;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpAquirePaymentBonus;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpAquirePaymentBonusResponse response = new XOpAquirePaymentBonusResponse();
            response.Deserialize(str);
            // The as cast only widens the type and never produces null here.
            return response as ResponseBase;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpAquirePaymentBonusResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquirePaymentBonusResponse response = OperationBase.Deserialize<XOpAquirePaymentBonusResponse>(str);
            // When parsing returns null, the instance keeps its current fields instead of being
            // reset.
            if (response != null)
            {
                this.resultCode = response.resultCode;
                this.xOperationId = response.xOperationId;
                this.aqurieDays = response.aqurieDays;
            }
        }
        #endregion implement abstract function
    }
}
