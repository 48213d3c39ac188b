/*
 * Defines the DeclineFriend request. Unlike AcceptFriendRequest and AddFriendRequest, it carries a
 * list of player keys, which lets one request name several players. The list travels under
 * protobuf tag 10, pageList under tag 1, and no level constraint applies.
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
    public class DeclineFriendRequest : RequestBase
    {
        /// <summary>
        /// This field has no initializer, so the private constructor leaves it null. The public
        /// constructor stores the caller's list by reference rather than copying it.
        /// </summary>
        [ProtoMember(10)]
        public List<int> playerKey;

        #region pageList
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList =
            new List<DorvimexTuple<string, DateTime>>();
        #endregion

        DeclineFriendRequest() { }

        /// <summary>
        /// Later changes the caller makes to the passed list are visible through playerKey, because
        /// only the reference is stored.
        /// </summary>
        public DeclineFriendRequest(List<int> playerKey)
        {
            this.playerKey = playerKey;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.DeclineFriend;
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
            DeclineFriendRequest ret = new DeclineFriendRequest();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<DeclineFriendRequest>(this);
        }
        /// <summary>
        /// On a null deserialization result, playerKey stays as it was, which is null for an
        /// instance made by CreateInstanceFromString.
        /// </summary>
        public override void Deserialize(string str)
        {
            DeclineFriendRequest obj = OperationBase.Deserialize<DeclineFriendRequest>(str);
            if (obj != null)
            {
                this.playerKey = obj.playerKey;
                this.pageList = obj.pageList;
            }
        }
    }
}
