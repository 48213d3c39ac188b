/*
 * Request for RequestForJoinGuild carrying the integer key of the target guild at tag 10, next to
 * the tag-1 page list. The public constructor sets the key. CreateInstanceFromString with
 * Deserialize restores both fields, and levelConstraintName returns the GuildPage name.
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
    public class RequestForJoinGuildRequest : RequestBase
    {
        // NECESSARY

        [ProtoMember( 1 )]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// The key of the guild the request is aimed at. It is 0 on an unfilled instance.
        /// </summary>
        [ProtoMember( 10 )]
        public int targetGuildKey;

        private RequestForJoinGuildRequest()
        {
        }

        /// <summary>
        /// Sets only the guild key. The page list stays the empty list from its initializer.
        /// </summary>
        public RequestForJoinGuildRequest( int targetGuildKey )
        {
            this.targetGuildKey = targetGuildKey;
        }

        // NECESSARY
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.RequestForJoinGuild;
            }
        }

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
            // A request created here has key 0 and an empty page list if Deserialize copies
            // nothing.
            RequestForJoinGuildRequest selField = new RequestForJoinGuildRequest();
            selField.Deserialize( str );
            return selField;
        }

        // NECESSARY
        public override string Serialize()
        {
            return Serialize<RequestForJoinGuildRequest>( this );
        }

        // NECESSARY
        public override void Deserialize( string str )
        {
            RequestForJoinGuildRequest selDeserializedData = Deserialize<RequestForJoinGuildRequest>( str );
            // A null decode keeps both fields unchanged. Otherwise the key and the page list are
            // copied from the decoded request.
            if ( selDeserializedData != null )
            {
                targetGuildKey = selDeserializedData.targetGuildKey;
                pageList       = selDeserializedData.pageList;
            }
        }
    }
}
