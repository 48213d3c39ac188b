/*
 * Reply to SendRivalMessage: a result code and the single RivalMessage produced, at tags 10 and
 * 20. It follows the same Serialize and CreateInstanceFromString-plus-Deserialize round trip as
 * the other replies.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SendRivalMessageResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        /// <summary>
        /// One message, unlike the list in GetRivalMessageResponse. It is null on an empty
        /// instance.
        /// </summary>
        [ProtoMember( 20 )]
        public RivalMessage messageData;

        private SendRivalMessageResponse()
        {
        }

        public SendRivalMessageResponse( GameOPResultCode resultCode, RivalMessage messageData )
        {
            this.resultCode     = resultCode;
            this.messageData = messageData;
        }

        /// <summary>
        /// The same code as SendRivalMessageRequest, which pairs request and reply.
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.SendRivalMessage;
            }
        }

        public override ResponseBase CreateInstanceFromString( string str )
        {
            SendRivalMessageResponse selField = new SendRivalMessageResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<SendRivalMessageResponse>( this );
        }

        public override void Deserialize( string str )
        {
            SendRivalMessageResponse selDeserializedData = Deserialize<SendRivalMessageResponse>( str );
            // Fields are replaced only when decoding returns an object.
            if ( selDeserializedData != null )
            {
                resultCode     = selDeserializedData.resultCode;
                messageData = selDeserializedData.messageData;
            }
        }
    }
}
