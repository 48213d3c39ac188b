/*
 * Holds the server's answer to the leaderboard query: a result code, the board type, a list of
 * int-and-player entries, one further entry in urData, the excelId and int-keyed guild tuples. It
 * uses the same string round trip as the request, and Code 60 matches GetLeaderBoardRequest. Both
 * the public constructor and Deserialize store the collections they are given by reference.
 * Neither one copies them.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetLeaderBoardResponse : ResponseBase
    {
        [ProtoMember(10)]
        public LeaderBoardType leaderBoardType;
        /// <summary>
        /// resultCode has tag 5, lower than every other tag here. Tags only label fields, so the
        /// order of declarations in the class has no effect on the encoding.
        /// </summary>
        [ProtoMember(5)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// Starts empty, but the public constructor overwrites it with whatever list the caller
        /// passes, null included.
        /// </summary>
        [ProtoMember(20)]
        public List<DorvimexTuple<int, PlayerDBEntity>> targetData = new List<DorvimexTuple<int, PlayerDBEntity>>();
        /// <summary>
        /// Has the same tuple shape as each targetData entry, but it is a separate field at tag 30.
        /// It has no initializer, so it stays null unless the constructor or Deserialize sets it.
        /// </summary>
        [ProtoMember(30)]
        public DorvimexTuple<int, PlayerDBEntity> urData;
        [ProtoMember(40)]
        public int excelId;
        /// <summary>
        /// Starts as an empty dictionary, which the public constructor replaces with the caller's
        /// dictionary. Keys are plain ints, so a key can appear only once and each key maps to one
        /// tuple.
        /// </summary>
        [ProtoMember(50)]
        public Dictionary<int, DorvimexTuple<int, string>> targetGuildData = new Dictionary<int, DorvimexTuple<int, string>>();

        /// <summary>
        /// Used only by CreateInstanceFromString to get a blank instance before Deserialize fills
        /// it.
        /// </summary>
        private GetLeaderBoardResponse()
        {
        }

        public GetLeaderBoardResponse(
            GameOPResultCode resultCode,
            LeaderBoardType leaderBoardType,
            List<DorvimexTuple<int, PlayerDBEntity>> targetData,
            DorvimexTuple<int, PlayerDBEntity> urData,
            int excelId,
            Dictionary<int, DorvimexTuple<int, string>> targetGuildData)
        {
            this.resultCode = resultCode;
            this.leaderBoardType = leaderBoardType;
            this.targetData = targetData;
            this.urData = urData;
            this.excelId = excelId;
            this.targetGuildData = targetGuildData;
        }

        public override byte Code
        {
            get
            {
                return 60;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetLeaderBoardResponse leaderBoardResponse = new GetLeaderBoardResponse();
            leaderBoardResponse.Deserialize(str);
            return leaderBoardResponse;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetLeaderBoardResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null result leaves every field as it was. On a blank instance, that means a
            // default resultCode, empty targetData and targetGuildData, a null urData and excelId
            // = 0.
            GetLeaderBoardResponse leaderBoardResponse = OperationBase.Deserialize<GetLeaderBoardResponse>(str);
            if (leaderBoardResponse == null)
                return;
            resultCode = leaderBoardResponse.resultCode;
            leaderBoardType = leaderBoardResponse.leaderBoardType;
            targetData = leaderBoardResponse.targetData;
            urData = leaderBoardResponse.urData;
            excelId = leaderBoardResponse.excelId;
            // All six fields are copied, so a field added to the contract must also be added to
            // this list, or it is decoded but then dropped.
            targetGuildData = leaderBoardResponse.targetGuildData;
        }
    }
}
