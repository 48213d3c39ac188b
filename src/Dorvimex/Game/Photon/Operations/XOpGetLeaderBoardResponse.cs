/*
 * Returns a leaderboard for XOpGetLeaderBoardRequest: a result code, the echoed xopId, an excelId,
 * the ranked records and a record named selfRecord. The fields are protobuf-net tagged and pass
 * through OperationBase as a string. CreateInstanceFromString fills a blank instance through
 * Deserialize.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpGetLeaderBoardResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public int xopId;

        /// <summary>
        /// Tag 25 sits between 20 and 30. The tag, not the field order, decides where it goes on
        /// the wire.
        /// </summary>
        [ProtoMember(25)]
        public int excelId;

        /// <summary>
        /// SortedDictionary enumerates in ascending int key order, so reading rankRecords yields
        /// records by increasing key whatever the insertion order.
        /// </summary>
        [ProtoMember(30)]
        public SortedDictionary<int, XOperation_LeaderBoard_Record> rankRecords = new SortedDictionary<int, XOperation_LeaderBoard_Record>();

        /// <summary>
        /// Starts as a new empty record, so a blank instance never holds null here.
        /// </summary>
        [ProtoMember(40)]
        public XOperation_LeaderBoard_Record selfRecord = new XOperation_LeaderBoard_Record();

        private XOpGetLeaderBoardResponse()
        { }

        public XOpGetLeaderBoardResponse(GameOPResultCode resultCode,int xopId,int excelId, SortedDictionary<int, XOperation_LeaderBoard_Record> rankRecords, XOperation_LeaderBoard_Record selfRecord)
        {
            this.resultCode = resultCode;
            this.xopId = xopId;
            this.excelId = excelId;
            this.rankRecords = rankRecords;
            this.selfRecord = selfRecord;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpGetLeaderBoard;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpGetLeaderBoardResponse response = new XOpGetLeaderBoardResponse();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpGetLeaderBoardResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpGetLeaderBoardResponse response = OperationBase.Deserialize<XOpGetLeaderBoardResponse>(str);
            // A null parse keeps the empty rankRecords and the blank selfRecord of a fresh
            // instance.
            if (response != null)
            {
                this.resultCode = response.resultCode;
                this.xopId = response.xopId;
                this.excelId = response.excelId;
                this.rankRecords = response.rankRecords;
                this.selfRecord = response.selfRecord;
            }
        }

        #endregion implement abstract function
    }
}
