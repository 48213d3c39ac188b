/*
 * Defines the request message for the AcceptFriend operation, which carries a single integer
 * player key. The class is marked as a protobuf-net contract, so OperationBase.Serialize can turn
 * it into a string, and CreateInstanceFromString or Deserialize can rebuild it from one. The
 * shared pageList uses tag 1, and the operation's own field uses tag 10.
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
    public class AcceptFriendRequest : RequestBase
    {
        /// <summary>
        /// Protobuf tag 10. The tag number, not the field name, identifies this value in the
        /// serialized form, so renumbering it breaks strings written with the old number.
        /// </summary>
        [ProtoMember(10)]
        public int playerKey;

        #region pageList
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList =
            new List<DorvimexTuple<string, DateTime>>();
        #endregion

        /// <summary>
        /// The parameterless constructor is private and is used by CreateInstanceFromString. It
        /// leaves playerKey at 0 and pageList as an empty list.
        /// </summary>
        AcceptFriendRequest() { }

        public AcceptFriendRequest(int playerKey)
        {
            this.playerKey = playerKey;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.AcceptFriend;
            }
        }
        public override string levelConstraintName
        {
            get
            {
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
            AcceptFriendRequest ret = new AcceptFriendRequest();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<AcceptFriendRequest>(this);
        }
        /// <summary>
        /// If the string does not deserialize to an object, nothing is copied, so a blank instance
        /// keeps playerKey 0.
        /// </summary>
        public override void Deserialize(string str)
        {
            AcceptFriendRequest obj = OperationBase.Deserialize<AcceptFriendRequest>(str);
            if (obj != null)
            {
                this.playerKey = obj.playerKey;
                this.pageList = obj.pageList;
            }
        }
    }
}
