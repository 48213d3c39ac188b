/*
 * Reply to RequestForJoinGuild: a result code and a guild container at tags 10 and 20. It is built
 * by the sender with the public constructor and rebuilt on receipt through
 * CreateInstanceFromString and Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RequestForJoinGuildResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Null until set by the constructor or by Deserialize.
        /// </summary>
        [ProtoMember( 20 )]
        public GuildContainer guildContainer;

        private RequestForJoinGuildResponse()
        {
        }

        public RequestForJoinGuildResponse( GameOPResultCode resultCode, GuildContainer guildContainer )
        {
            this.resultCode          = resultCode;
            this.guildContainer = guildContainer;
        }

        /// <summary>
        /// Matches RequestForJoinGuildRequest's code, which pairs the two messages.
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.RequestForJoinGuild;
            }
        }

        public override ResponseBase CreateInstanceFromString( string str )
        {
            RequestForJoinGuildResponse selField = new RequestForJoinGuildResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<RequestForJoinGuildResponse>( this );
        }

        public override void Deserialize( string str )
        {
            RequestForJoinGuildResponse selDeserializedData = Deserialize<RequestForJoinGuildResponse>( str );
            // Both fields are copied by reference, and only when decoding yields an object.
            if ( selDeserializedData != null )
            {
                resultCode          = selDeserializedData.resultCode;
                guildContainer = selDeserializedData.guildContainer;
            }
        }
    }
}
