/*
 * Carries the chapter-bonus operation as two protobuf contracts: a request naming a chapter, and a
 * response returning the result code, the bonus records granted and the items gained. Both report
 * OperationCode.ObtainChapterBonus, which is what pairs them. Serialize turns a message into a
 * string. CreateInstanceFromString turns it back by filling an empty instance from the private
 * constructor; Deserialize then copies every field across from a freshly decoded copy.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{ 
    [ProtoContract]
    public class ObtainChapterBonusInOneChapterRequest : RequestBase
    {
        [ProtoMember(10)]
        public string chapterId;

        /// <summary>
        /// Tag 1 holds the list exposed through the RequestBase pageList override. It starts as an
        /// empty list, so a request built by the public constructor holds a non-null list until the
        /// setter or Deserialize assigns something else.
        /// </summary>
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Gives CreateInstanceFromString a blank instance to fill; other code has to go through
        /// the constructor that takes a chapter id.
        /// </summary>
        private ObtainChapterBonusInOneChapterRequest(){}

        public ObtainChapterBonusInOneChapterRequest(string chapterId)
        {
            this.chapterId = chapterId;
        }

        public override byte Code
        {
            get { return (byte)OperationCode.ObtainChapterBonus; }
        }

        /// <summary>
        /// Returns the enum name as text, "CampaignNormal", the same value the stage-entry, quota
        /// and sweep requests return.
        /// </summary>
        public override string levelConstraintName
        {
            get { return SubSystemType.CampaignNormal.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            ObtainChapterBonusInOneChapterRequest re = new ObtainChapterBonusInOneChapterRequest();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Decodes into a temporary instance and copies its fields onto this one. If decoding
        /// yields null, this object keeps whatever values it had. The page list is taken by
        /// reference, not copied.
        /// </summary>
        public override void Deserialize(string str)
        {
            ObtainChapterBonusInOneChapterRequest re = OperationBase.Deserialize<ObtainChapterBonusInOneChapterRequest>(str);

            if (re != null)
            {
                this.chapterId = re.chapterId;
                this.pageList = re.pageList;
            }
        }
    }

    [ProtoContract]
    public class ObtainChapterBonusInOneChapterResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoMember(20)]
        public string chapterId;
        [ProtoMember(30)]
        public List<ChapterBonusAqurieDBEntity> allBonusRecordInThisTime = new List<ChapterBonusAqurieDBEntity>();
        [ProtoMember(40)]
        public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

        private ObtainChapterBonusInOneChapterResponse() { }

        /// <summary>
        /// Both lists are stored by reference as passed, so a null argument replaces the empty
        /// default list with null.
        /// </summary>
        public ObtainChapterBonusInOneChapterResponse( 
            GameOPResultCode resultCode,
            string chapterId,
            List<ChapterBonusAqurieDBEntity> allBonusRecordInThisTime,
            List<ItemDBEntity> itemList
        )
        {
            this.resultCode = resultCode;
            this.chapterId = chapterId;
            this.allBonusRecordInThisTime = allBonusRecordInThisTime;
            this.itemList = itemList;
        }
        public override byte Code
        {
            get { return (byte) OperationCode.ObtainChapterBonus; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            ObtainChapterBonusInOneChapterResponse re = new ObtainChapterBonusInOneChapterResponse();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            ObtainChapterBonusInOneChapterResponse re = OperationBase.Deserialize<ObtainChapterBonusInOneChapterResponse>(str);

            if (re != null)
            {
                this.resultCode = re.resultCode;
                this.chapterId = re.chapterId;
                this.allBonusRecordInThisTime = re.allBonusRecordInThisTime;
                this.itemList = re.itemList;
            }
        }
    }
}
