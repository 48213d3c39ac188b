/*
 * Replies to XOpAquireDailyRequest with a result code and echoes back its operation id and
 * aqurieDays value, each as a protobuf-net tagged field. The sender builds it with the public
 * constructor and calls Serialize. The receiver gets it back through CreateInstanceFromString.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpAquireDailyResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public int xOperationId;

        /// <summary>
        /// Uses tag 30 here, while the request sends the same value under tag 20. Each class keeps
        /// its own numbering.
        /// </summary>
        [ProtoMember(30)]
        public int aqurieDays;

        private XOpAquireDailyResponse()
        { }

        public XOpAquireDailyResponse(GameOPResultCode resultCode, int xOperationId, int aqurieDays)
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
                return (byte)GameOPCode.XOpAquireDaily;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpAquireDailyResponse response = new XOpAquireDailyResponse();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpAquireDailyResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquireDailyResponse response = OperationBase.Deserialize<XOpAquireDailyResponse>(str);
            // A null parse leaves the three fields at their current values, which are the defaults
            // on a fresh instance.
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
