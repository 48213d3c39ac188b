/*
 * Request for GuildMailAll carrying a title and a content string at tags 10 and 20, plus the tag-1
 * page list. The public constructor sets the two strings. CreateInstanceFromString restores all
 * three fields through Deserialize, and levelConstraintName names the GuildPage subsystem.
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
    public class GuildMailAllRequest : RequestBase
    {
        // NECESSARY

        [ProtoMember( 1 )]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Both strings start empty rather than null. The public constructor overrides them with
        /// its arguments unchanged, whether or not those are null.
        /// </summary>
        [ProtoMember( 10 )]
        public string title = string.Empty;
        [ProtoMember( 20 )]
        public string content = string.Empty;

        private GuildMailAllRequest()
        {
        }

        public GuildMailAllRequest( string title, string content )
        {
            this.title     = title;
            this.content = content;
        }

        // NECESSARY
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.GuildMailAll;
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
            // With no decoded data, the request keeps its empty title and content and its empty
            // page list.
            GuildMailAllRequest selField = new GuildMailAllRequest();
            selField.Deserialize( str );
            return selField;
        }

        // NECESSARY
        public override string Serialize()
        {
            return Serialize<GuildMailAllRequest>( this );
        }

        // NECESSARY
        public override void Deserialize( string str )
        {
            GuildMailAllRequest selDeserializedData = Deserialize<GuildMailAllRequest>( str );
            // Title, content and page list are replaced together, or none of them is replaced when
            // decoding yields null.
            if ( selDeserializedData != null )
            {
                title      = selDeserializedData.title;
                content  = selDeserializedData.content;
                pageList = selDeserializedData.pageList;
            }
        }
    }
}
