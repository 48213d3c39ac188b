/*
 * Requests the leaderboard of one operation, identified by xopId, together with the page list
 * every request here carries. Unlike the other requests here, its level constraint names
 * SubSystemType.BuyEnergy rather than NoConstraint. It is serialized through OperationBase with
 * protobuf-net and rebuilt by CreateInstanceFromString, which runs Deserialize on a blank
 * instance.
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
    public class XOpGetLeaderBoardRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// The only payload field, under tag 10. The response echoes it back under tag 20.
        /// </summary>
        [ProtoMember(10)]
        public int xopId;

        private XOpGetLeaderBoardRequest()
        { }

        public XOpGetLeaderBoardRequest(int xopId)
        {
            this.xopId = xopId;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpGetLeaderBoard;
            }
        }

        /// <summary>
        /// Returns the enum member's name as a string through ToString, here "BuyEnergy".
        /// </summary>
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
                return this._pageList;
            }

            set
            {
                this._pageList = value;
            }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            XOpGetLeaderBoardRequest response = new XOpGetLeaderBoardRequest();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpGetLeaderBoardRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpGetLeaderBoardRequest response = OperationBase.Deserialize<XOpGetLeaderBoardRequest>(str);
            // On a null parse, xopId stays at its current value and the page list is not replaced.
            if (response != null)
            {
                this.xopId = response.xopId;
                this.pageList = response.pageList;
            }
        }
        #endregion implement abstract function
    }
}
