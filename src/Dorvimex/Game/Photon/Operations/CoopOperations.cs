/*
 * Defines the request and response for a coop invite broadcast, both returning Code 132. The
 * request carries a player level limit plus the page list under tag 1 and names NoConstraint as
 * its level constraint. The response carries only a result code. Both decode through a temporary
 * object whose fields are copied back only when it is non-null.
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
    public class InviteBroadcastRequest : RequestBase
    {
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList =  new List<DorvimexTuple<string, DateTime>>();
        /// <summary>
        /// Level limit sent under tag 10. No range check happens here, so any int, including zero
        /// or a negative value, passes through.
        /// </summary>
        [ProtoMember(10)] public int playerLevelLimit;

        InviteBroadcastRequest()
        {

        }
        /// <summary>
        /// Sets only the level limit; pageList stays empty.
        /// </summary>
        public InviteBroadcastRequest(int playerLevelLimit)
        {
            this.playerLevelLimit = playerLevelLimit;
        }

        public override byte Code
        {
            get { return 132; }
        }

        public override string levelConstraintName
        {
            // NoConstraint, where the chat requests use ChatPage.
            get { return SubSystemType.NoConstraint.ToString(); }
        }
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }
        
        public override RequestBase CreateInstanceFromString(string str)
        {
            var operation = new InviteBroadcastRequest();
            operation.Deserialize(str);
            return operation;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<InviteBroadcastRequest>(str);
            // When decoding gives null, an instance from CreateInstanceFromString keeps a level
            // limit of 0 and an empty page list.
            if (operation != null)
            {
                playerLevelLimit = operation.playerLevelLimit;
                pageList = operation.pageList;
            }
        }
    }

    [ProtoContract]
    public class InviteBroadcastResponse : ResponseBase
    {

        [ProtoMember(10)] public GameOPResultCode result;

        InviteBroadcastResponse()
        {

        }

        public InviteBroadcastResponse(GameOPResultCode result)
        {
            this.result = result;
        }
        public override byte Code
        {
            // Code 132, the same as InviteBroadcastRequest.
            get { return 132; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var operation = new InviteBroadcastResponse();
            operation.Deserialize(str);
            return operation;

        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<InviteBroadcastResponse>(str);
            if (operation != null)
            {
                result = operation.result;
            }

        }
    }
}
