/*
 * Reply to GetRivalMessage: a result code at tag 10 and a list of RivalMessage entries at tag 20.
 * The constructor stores both values for sending, and CreateInstanceFromString with Deserialize
 * restores them from the string form on the receiving side.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetRivalMessageResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Starts empty. The public constructor swaps in the caller's list, and the list keeps the
        /// element order it is given.
        /// </summary>
        [ProtoMember( 20 )]
        public List<RivalMessage> messageDataList = new List<RivalMessage>();

        private GetRivalMessageResponse()
        {
        }

        public GetRivalMessageResponse( GameOPResultCode resultCode, List<RivalMessage> messageDataList )
        {
            this.resultCode          = resultCode;
            this.messageDataList = messageDataList;
        }

        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.GetRivalMessage;
            }
        }

        public override ResponseBase CreateInstanceFromString( string str )
        {
            // An instance created here keeps its empty list and default result code when
            // Deserialize finds nothing to copy.
            GetRivalMessageResponse selField = new GetRivalMessageResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<GetRivalMessageResponse>( this );
        }

        public override void Deserialize( string str )
        {
            GetRivalMessageResponse selDeserializedData = Deserialize<GetRivalMessageResponse>( str );
            if ( selDeserializedData != null )
            {
                resultCode          = selDeserializedData.resultCode;
                messageDataList = selDeserializedData.messageDataList;
            }
        }
    }
}
