/*
 * Defines the message pair for operation code 88: the request names a target player key, and the
 * response returns a result code together with a GuildContainer. Both classes are rebuilt from
 * strings by constructing an empty instance through the private constructor and copying the
 * decoded fields in Deserialize when decoding yields a non-null object.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using System;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract()]
    public class TransferGuildMasterRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();

        /// <summary>
        /// Tag 10 here is a player key, not a hero id as in the mercenary requests.
        /// </summary>
        [ProtoMember(10)]
        public int targetPlayerKey;

        private TransferGuildMasterRequest()
        {
        }

        public TransferGuildMasterRequest(int targetPlayerKey)
        {
        	this.targetPlayerKey = targetPlayerKey;
        }

        public override byte Code
        {
            get { return 88; }
        }

        public override string levelConstraintName
        {
            // Uses the GuildPage name as the constraint key.
            get { return SubSystemType.GuildPage.ToString();}
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var result = new TransferGuildMasterRequest();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<TransferGuildMasterRequest>(str);
            if (result != null)
            {
                targetPlayerKey = result.targetPlayerKey;
                pageList = result.pageList;
            }
        }
    }
    
    [ProtoContract()]
    public class TransferGuildMasterResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// Encoded under tag 20, so renaming the field in code leaves the wire format unchanged,
        /// while code that refers to guildCotainer by name would need the same rename.
        /// </summary>
        [ProtoMember(20)]
        public GuildContainer guildCotainer;

        private TransferGuildMasterResponse()
        {
        }

        public TransferGuildMasterResponse(GameOPResultCode resultCode, GuildContainer guildCotainer)
        {
            this.resultCode = resultCode;
            // Stores the caller's container reference.
            this.guildCotainer = guildCotainer;
        }

        public override byte Code
        {
            get { return 88; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var result = new TransferGuildMasterResponse();
            result.Deserialize(str);
            return result;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var result = Deserialize<TransferGuildMasterResponse>(str);
            if (result != null)
            {
                resultCode = result.resultCode;
                // Assigns the decoded container object itself, and when decoding yields null the
                // field keeps its previous value.
                guildCotainer = result.guildCotainer;
            }
        }
    }
}
