/*
 * Request for KickMember carrying the integer key of the target player at tag 10, next to the page
 * list at tag 1. The public constructor sets the key. CreateInstanceFromString with Deserialize
 * restores the key and the page list, and levelConstraintName returns the GuildPage name.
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
    public class KickMemberRequest : RequestBase
    {
        // NECESSARY

        [ProtoMember( 1 )]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// The key of the member being targeted. It is 0 when the request is constructed empty and
        /// not yet filled.
        /// </summary>
        [ProtoMember( 10 )]
        public int targetPlayerKey;

        private KickMemberRequest()
        {
        }

        /// <summary>
        /// Sets only the key. The page list keeps its empty initial list.
        /// </summary>
        public KickMemberRequest( int targetPlayerKey )
        {
            this.targetPlayerKey = targetPlayerKey;
        }

        // NECESSARY
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.KickMember;
            }
        }

        /// <summary>
        /// Gives the same GuildPage constraint name as the other guild requests.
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
            KickMemberRequest selField = new KickMemberRequest();
            selField.Deserialize( str );
            return selField;
        }

        // NECESSARY
        public override string Serialize()
        {
            return Serialize<KickMemberRequest>( this );
        }

        // NECESSARY
        public override void Deserialize( string str )
        {
            KickMemberRequest selDeserializedData = Deserialize<KickMemberRequest>( str );
            // A null decode leaves the key and the list unchanged. Otherwise both come from the
            // decoded request.
            if ( selDeserializedData != null )
            {
                targetPlayerKey = selDeserializedData.targetPlayerKey;
                pageList        = selDeserializedData.pageList;
            }
        }
    }
}
