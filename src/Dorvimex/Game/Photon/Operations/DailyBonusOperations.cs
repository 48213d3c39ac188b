/*
 * Defines the protobuf request and response for the daily bonus operation, both identified by
 * OperationCode.GetDailyBonus. The request carries a year, month and daily count. The response
 * carries the result code, a normal item, a VIP item and a list of weighted gifts. Each side
 * serializes through OperationBase. CreateInstanceFromString rebuilds an object by decoding into a
 * temporary instance whose fields are then copied over.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetDailyBonusRequest : RequestBase
    {
        /// <summary>
        /// Tags 10, 20 and 30 identify year, month and dailyCount on the wire. Renumbering them
        /// would leave messages written with the old tags unreadable by code using the new ones.
        /// </summary>
        [ProtoMember(10)]
        public int year;
        [ProtoMember(20)]
        public int month;
        [ProtoMember(30)]
        public int dailyCount;

        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private GetDailyBonusRequest(){}

        public GetDailyBonusRequest(int year, int month, int dailyCount)
        {
            this.year = year;
            this.month = month;
            this.dailyCount = dailyCount;
        }

        public override byte Code
        {
            get { return (byte)OperationCode.GetDailyBonus; }
        }

        public override string levelConstraintName
        {
            // Returns "DailyBonusPage", unlike the chapter-bonus request, which returns
            // "CampaignNormal".
            get { return SubSystemType.DailyBonusPage.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            GetDailyBonusRequest re = new GetDailyBonusRequest();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies all three fields and the page list from the decoded instance; a null decode
        /// leaves this request unchanged.
        /// </summary>
        public override void Deserialize(string str)
        {
            GetDailyBonusRequest re = OperationBase.Deserialize<GetDailyBonusRequest>(str);

            if (re != null)
            {
                this.year = re.year;
                this.month = re.month;
                this.dailyCount = re.dailyCount;
                this.pageList = re.pageList;
            }            
        }
    }

    [ProtoContract]
    public class GetDailyBonusResponse : ResponseBase
    {
        /// <summary>
        /// Tags 20, 30, 60 and 70 are the wire identities of these four fields. They are not
        /// consecutive, and it is they, not the declaration order, that must match the peer's
        /// contract.
        /// </summary>
        [ProtoMember(20)]
        public GameOPResultCode  result;
        /// <summary>
        /// Both items start as empty entities, so a blank response holds non-null items. The public
        /// constructor and Deserialize overwrite them with whatever they are given, null included.
        /// </summary>
        [ProtoMember(30)]
        public ItemDBEntity normalItem = new  ItemDBEntity();
        [ProtoMember(60)]
        public ItemDBEntity VIPItem = new ItemDBEntity();
        [ProtoMember(70)]
        public List<WeightedGiftDBEntity> weightedGiftList = new List<WeightedGiftDBEntity>();

        private GetDailyBonusResponse() { }

        public GetDailyBonusResponse(GameOPResultCode result, ItemDBEntity normalItem, ItemDBEntity VIPItem, List<WeightedGiftDBEntity> weightedGiftList)
        {
            this.result = result;
            this.normalItem = normalItem;
            this.VIPItem = VIPItem;
            this.weightedGiftList = weightedGiftList;
        }
        public override byte Code
        {
            get { return (byte)OperationCode.GetDailyBonus; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetDailyBonusResponse re = new GetDailyBonusResponse();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            GetDailyBonusResponse re = OperationBase.Deserialize<GetDailyBonusResponse>(str);

            if (re != null)
            {
                this.result = re.result;
                this.normalItem = re.normalItem;
                this.VIPItem = re.VIPItem;
                this.weightedGiftList = re.weightedGiftList; ;
            }            
        }
    }

}
