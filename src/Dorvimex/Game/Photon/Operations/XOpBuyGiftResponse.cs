/*
 * Returns the outcome of XOpBuyGift: a result code, the gift id, the item removed, the items
 * gained, the personal and server gift records, and a period table keyed by string. All are
 * protobuf-net tagged fields passed through OperationBase as a string. CreateInstanceFromString
 * starts from a blank instance whose initializers give a new removeItem and empty collections.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpBuyGiftResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Tags start at 10 and skip 20. Keeping the numbers as they are lets both ends keep
        /// reading the same fields.
        /// </summary>
        [ProtoMember(30)]
        public int giftId;

        [ProtoMember(40)]
        public ItemDBEntity removeItem = new ItemDBEntity();

        [ProtoMember(50)]
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

        [ProtoMember(60)]
        public XOperation_Gift_PersonalRecord personalRecord;

        [ProtoMember(70)]
        public XOperation_Gift_ServerRecord serverRecord;

        /// <summary>
        /// Keyed by string with no ordering, unlike the sorted table in XOpGetLeaderBoardResponse.
        /// </summary>
        [ProtoMember(80)]
        public Dictionary<string, PeriodBonusDBEntity> periodTable = new Dictionary<string, PeriodBonusDBEntity>();

        private XOpBuyGiftResponse()
        { }

        /// <summary>
        /// Stores every argument by reference, so the caller's list, dictionary and records are the
        /// ones later serialized.
        /// </summary>
        public XOpBuyGiftResponse(GameOPResultCode resultCode, int giftId, ItemDBEntity removeItem, List<ItemDBEntity> gainItems, XOperation_Gift_PersonalRecord personalRecord, XOperation_Gift_ServerRecord serverRecord, Dictionary<string, PeriodBonusDBEntity> periodTable)
        {
            this.resultCode = resultCode;
            this.giftId = giftId;
            this.removeItem = removeItem;
            this.gainItems = gainItems;
            this.personalRecord = personalRecord;
            this.serverRecord = serverRecord;
            this.periodTable = periodTable;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpBuyGift;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpBuyGiftResponse response = new XOpBuyGiftResponse();
            response.Deserialize(str);
            return response as ResponseBase;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpBuyGiftResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpBuyGiftResponse response = OperationBase.Deserialize<XOpBuyGiftResponse>(str);
            // On a null parse, removeItem keeps its blank ItemDBEntity and the two collections
            // stay empty, while the records stay null.
            if (response != null)
            {
                this.resultCode = response.resultCode;
                this.giftId = response.giftId;
                this.removeItem = response.removeItem;
                this.gainItems = response.gainItems;
                this.personalRecord = response.personalRecord;
                this.serverRecord = response.serverRecord;
                this.periodTable = response.periodTable;
            }
        }
        #endregion implement abstract function
    }
}
