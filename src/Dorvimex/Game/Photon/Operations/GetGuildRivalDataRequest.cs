/*
 * Request for the GetGuildRivalData operation whose only payload is the page list, stored at tag 1
 * and exposed through the pageList override. Serialize on one side and CreateInstanceFromString
 * plus Deserialize on the other form the round trip. levelConstraintName reports the GuildPage
 * subsystem, as every guild request here does.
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
    public class GetGuildRivalDataRequest : RequestBase
    {
        // NECESSARY
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private GetGuildRivalDataRequest()
        {
        }

        /// <summary>
        /// The int is ignored. This public constructor lets outside code build a request, since the
        /// parameterless one is private.
        /// </summary>
        public GetGuildRivalDataRequest( int dummy )
        {
        }

        // NECESSARY
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.GetGuildRivalData;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                // Enum ToString yields the member name, so the value returned is the text
                // GuildPage.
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
            GetGuildRivalDataRequest selField = new GetGuildRivalDataRequest();
            selField.Deserialize( str );
            return selField;
        }

        // NECESSARY
        public override string Serialize()
        {
            return Serialize<GetGuildRivalDataRequest>( this );
        }

        // NECESSARY
        public override void Deserialize( string str )
        {
            GetGuildRivalDataRequest selDeserializedData = Deserialize<GetGuildRivalDataRequest>( str );
            // A null result leaves the page list as it was. Otherwise the decoded list replaces it
            // through the property setter.
            if ( selDeserializedData != null )
            {
                pageList = selDeserializedData.pageList;
            }
        }
    }
}
