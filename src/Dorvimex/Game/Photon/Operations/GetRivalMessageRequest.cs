/*
 * Request for GetRivalMessage that carries only the tag-1 page list and no other payload. Callers
 * build it with the int constructor and send Serialize's string. The receiving side gets an
 * instance back through CreateInstanceFromString, whose Deserialize step copies the decoded page
 * list, and levelConstraintName ties the request to the GuildPage subsystem.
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
    public class GetRivalMessageRequest : RequestBase
    {
		// NECESSARY
        [ProtoMember( 1 )]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private GetRivalMessageRequest()
        {
        }

        /// <summary>
        /// The argument is unused. This constructor is the public way to create the request,
        /// because the parameterless one is private.
        /// </summary>
        public GetRivalMessageRequest( int dummy )
        {
        }

		// NECESSARY
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.GetRivalMessage;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.GuildPage.ToString();
            }
        }

        /// <summary>
        /// The getter and setter act on the tag-1 field directly, so the list the serializer writes
        /// is exactly the one last set here.
        /// </summary>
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
            GetRivalMessageRequest selField = new GetRivalMessageRequest();
            selField.Deserialize( str );
            return selField;
        }

		// NECESSARY
        public override string Serialize()
        {
            return Serialize<GetRivalMessageRequest>( this );
        }

		// NECESSARY
        public override void Deserialize( string str )
        {
            GetRivalMessageRequest selDeserializedData = Deserialize<GetRivalMessageRequest>( str );
            // Without decoded data the page list keeps its empty initial list.
            if ( selDeserializedData != null )
            {
                pageList = selDeserializedData.pageList;
            }
        }
    }
}
