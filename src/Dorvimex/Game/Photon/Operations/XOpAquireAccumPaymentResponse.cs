/*
 * Returns the outcome of the XOpAquireAccumPayment operation: a result code, the echoed operation
 * and main ids, the stored record, the items gained and two sub-index values. All seven fields are
 * protobuf-net tagged and pass through OperationBase in string form. CreateInstanceFromString
 * fills a blank instance, so unset fields keep their initializers.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpAquireAccumPaymentResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public int xOperationId;

        [ProtoMember(30)]
        public int mainId;

        [ProtoMember(40)]
        public XOperation_AccumPayment_Record dbRecord;

        /// <summary>
        /// Empty by default, so a blank instance never holds null here. The constructor keeps the
        /// caller's list object rather than a copy.
        /// </summary>
        [ProtoMember(50)]
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

        /// <summary>
        /// Both sub-index fields start at -1 on a blank instance. A response whose parse returns
        /// null therefore reports -1 for each instead of 0.
        /// </summary>
        [ProtoMember(60)]
        public int currentSubIndex = -1;

        [ProtoMember(70)]
        public int maxSubIndex = -1;

        private XOpAquireAccumPaymentResponse()
        { }

        public XOpAquireAccumPaymentResponse(GameOPResultCode resultCode, int xOperationId, int mainId, XOperation_AccumPayment_Record dbRecord, List<ItemDBEntity> gainItems, int currentSubIndex, int maxSubIndex)
        {
            this.resultCode = resultCode;
            this.xOperationId = xOperationId;
            this.mainId = mainId;
            this.dbRecord = dbRecord;
            this.gainItems = gainItems;
            this.currentSubIndex = currentSubIndex;
            this.maxSubIndex = maxSubIndex;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpAquireAccumPayment;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpAquireAccumPaymentResponse response = new XOpAquireAccumPaymentResponse();
            response.Deserialize(str);
            return response as ResponseBase;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpAquireAccumPaymentResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquireAccumPaymentResponse response = OperationBase.Deserialize<XOpAquireAccumPaymentResponse>(str);
            // On a null parse every field keeps its prior value. For an instance from
            // CreateInstanceFromString that means a null dbRecord, an empty item list and -1 for
            // both indexes.
            if (response != null)
            {
                this.resultCode = response.resultCode;
                this.xOperationId = response.xOperationId;
                this.mainId = response.mainId;
                this.dbRecord = response.dbRecord;
                this.gainItems = response.gainItems;
                this.currentSubIndex = response.currentSubIndex;
                this.maxSubIndex = response.maxSubIndex;
            }
        }
        #endregion implement abstract function
    }
}
