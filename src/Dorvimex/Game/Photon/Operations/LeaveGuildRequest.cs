/*
 * Request for LeaveGuild whose only serialized content is the tag-1 page list. It is created with
 * the int constructor, whose argument is ignored. The receiving side restores the request with
 * CreateInstanceFromString, whose Deserialize step copies the page list, and levelConstraintName
 * ties it to the GuildPage subsystem.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;
using System;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class LeaveGuildRequest : RequestBase
    {
        // NECESSARY
		[ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private LeaveGuildRequest()
        {
        }

        /// <summary>
        /// The int is ignored. This gives outside callers access to creation, since the
        /// parameterless constructor is private.
        /// </summary>
        public LeaveGuildRequest( int dummy )
        {
        }

        // NECESSARY
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.LeaveGuild;
            }
        }

        /// <summary>
        /// Enum ToString gives the member name GuildPage as the constraint text.
        /// </summary>
        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.GuildPage.ToString();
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

        // NECESSARY
        public override RequestBase CreateInstanceFromString( string str )
        {
            LeaveGuildRequest selField = new LeaveGuildRequest();
            selField.Deserialize( str );
            return selField;
        }

        // NECESSARY
        public override string Serialize()
        {
            return Serialize<LeaveGuildRequest>( this );
        }

        // NECESSARY
        public override void Deserialize( string str )
        {
            LeaveGuildRequest selDeserializedData = Deserialize<LeaveGuildRequest>( str );
            // If decoding returns null, the page list stays as the empty list it started with.
            if ( selDeserializedData != null )
            {
                pageList  = selDeserializedData.pageList;
            }
        }
    }
}
