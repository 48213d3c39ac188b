/*
 * Carries a leaderboard query (the board type, a from/to pair and an excelId) as a protobuf-net
 * contract that can be written to a string and rebuilt from one. Serialize passes the whole object
 * to OperationBase.Serialize. CreateInstanceFromString makes a blank instance through the private
 * constructor and fills it with Deserialize, which decodes a separate copy and moves each field
 * across. Its Code of 60 is the same value GetLeaderBoardResponse returns, which pairs the two
 * classes.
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
    public class GetLeaderBoardRequest : RequestBase
    {
        /// <summary>
        /// Each tag number, not the field name or its place in the class, identifies the field on
        /// the wire, so renumbering or reusing a tag breaks decoding against peers that still use
        /// the old numbers.
        /// </summary>
        [ProtoMember(10)]
        public LeaderBoardType leaderBoardType;
        [ProtoMember(20)]
        public int from;
        [ProtoMember(30)]
        public int to;
        [ProtoMember(40)]
        public int excelId;
        /// <summary>
        /// Sits at tag 1, apart from the query fields that use steps of 10, and is reached only
        /// through the pageList override. It starts as an empty list, so a freshly built request
        /// has a non-null pageList until a setter or Deserialize assigns another list.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Private and parameterless, so outside this class the only way to get an empty instance
        /// is CreateInstanceFromString, which fills it immediately.
        /// </summary>
        private GetLeaderBoardRequest()
            : base()
        {
        }

        /// <summary>
        /// from and to are stored exactly as given; nothing here checks that from is not greater
        /// than to or that either value is non-negative.
        /// </summary>
        public GetLeaderBoardRequest(
            LeaderBoardType leaderBoardType,
            int from,
            int to,
            int excelId)
            : base()
        {
            this.leaderBoardType = leaderBoardType;
            this.from = from;
            this.to = to;
            this.excelId = excelId;
        }

        public override byte Code
        {
            get
            {
                return 60;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.BuyEnergy.ToString();
            }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get
            {
                return _pageList;
            }
            set
            {
                _pageList = value;
            }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            GetLeaderBoardRequest leaderBoardRequest = new GetLeaderBoardRequest();
            leaderBoardRequest.Deserialize(str);
            return leaderBoardRequest;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetLeaderBoardRequest>(this);
        }

        public override void Deserialize(string str)
        {
            // An object cannot replace itself, so the string is decoded into a separate instance
            // and its fields are copied over. If decoding yields null, the method returns early
            // and every field keeps its current value. For a blank instance from
            // CreateInstanceFromString, that means leaderBoardType default, from = 0, to = 0,
            // excelId = 0 and an empty pageList.
            GetLeaderBoardRequest leaderBoardRequest = OperationBase.Deserialize<GetLeaderBoardRequest>(str);
            if (leaderBoardRequest == null)
                return;
            leaderBoardType = leaderBoardRequest.leaderBoardType;
            from = leaderBoardRequest.from;
            to = leaderBoardRequest.to;
            excelId = leaderBoardRequest.excelId;
            // Takes over the decoded instance's list object itself rather than copying its
            // entries.
            pageList = leaderBoardRequest.pageList;
        }
    }
}
