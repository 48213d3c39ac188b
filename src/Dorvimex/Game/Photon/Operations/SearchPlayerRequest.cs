/*
 * Defines the SearchPlayer request, which sends a player name string under protobuf tag 10
 * alongside the shared pageList under tag 1. No level constraint applies. The string round trip
 * goes through OperationBase, and CreateInstanceFromString returns a blank instance filled by
 * Deserialize.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SearchPlayerRequest : RequestBase
    {
        [ProtoMember(10)]
        public string playerName;

        #region pageList
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList =
            new List<DorvimexTuple<string, DateTime>>();
        #endregion

        /// <summary>
        /// Leaves playerName null, so a string that fails to deserialize yields an instance with no
        /// name.
        /// </summary>
        SearchPlayerRequest() { }

        public SearchPlayerRequest(string playerName)
        {
            this.playerName = playerName;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.SearchPlayer;
            }
        }
        public override string levelConstraintName
        {
            get
            {
                // The enum member name is returned as the constraint, giving "NoConstraint", which
                // is the same value the friend requests use.
                return Game.Utilities.SubSystemType.NoConstraint.ToString();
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
            SearchPlayerRequest ret = new SearchPlayerRequest();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<SearchPlayerRequest>(this);
        }
        /// <summary>
        /// Copies playerName and pageList from the decoded object only when one is returned.
        /// pageList then shares that object's list.
        /// </summary>
        public override void Deserialize(string str)
        {
            SearchPlayerRequest obj = OperationBase.Deserialize<SearchPlayerRequest>(str);
            if (obj != null)
            {
                this.playerName = obj.playerName;
                this.pageList = obj.pageList;
            }
        }
    }
}
