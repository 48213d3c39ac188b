/*
 * Replies to XOpCheckGiftRequest with a result code, the echoed operation id and gift key, the
 * personal and server gift records, and a string-keyed period table. Its tags 60 to 80 and their
 * field types match those in XOpBuyGiftResponse, but it has no item fields. Serialization goes
 * through OperationBase with protobuf-net, and CreateInstanceFromString fills a blank instance
 * through Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpCheckGiftResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public int xOperationId;

        [ProtoMember(30)]
        public int giftKey;

        /// <summary>
        /// Null on a blank instance, unlike periodTable, which starts as an empty dictionary.
        /// </summary>
        [ProtoMember(60)]
        public XOperation_Gift_PersonalRecord personalRecord;

        [ProtoMember(70)]
        public XOperation_Gift_ServerRecord serverRecord;

        [ProtoMember(80)]
        public Dictionary<string, PeriodBonusDBEntity> periodTable = new Dictionary<string, PeriodBonusDBEntity>();

        private XOpCheckGiftResponse()
        { }

        /// <summary>
        /// Keeps the passed records and dictionary by reference, so changes the caller makes before
        /// Serialize show up in the output.
        /// </summary>
        public XOpCheckGiftResponse(GameOPResultCode resultCode, int xOperationId, int giftKey, XOperation_Gift_PersonalRecord personalRecord, XOperation_Gift_ServerRecord serverRecord, Dictionary<string, PeriodBonusDBEntity> periodTable)
        {
            this.resultCode = resultCode;
            this.xOperationId = xOperationId;
            this.giftKey = giftKey;
            this.personalRecord = personalRecord;
            this.serverRecord = serverRecord;
            this.periodTable = periodTable;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpCheckGift;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpCheckGiftResponse response = new XOpCheckGiftResponse();
            response.Deserialize(str);
            return response as ResponseBase;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpCheckGiftResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpCheckGiftResponse response = OperationBase.Deserialize<XOpCheckGiftResponse>(str);
            // A null parse leaves every field as it is. Otherwise all six are replaced by the
            // parsed values.
            if (response != null)
            {
                this.resultCode = response.resultCode;
                this.xOperationId = response.xOperationId;
                this.giftKey = response.giftKey;
                this.personalRecord = response.personalRecord;
                this.serverRecord = response.serverRecord;
                this.periodTable = response.periodTable;
            }
        }
        #endregion implement abstract function
    }
}
