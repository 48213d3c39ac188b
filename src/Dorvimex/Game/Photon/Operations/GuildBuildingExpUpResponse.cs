/*
 * Reply to GuildBuildingExpUp: a result code and the guild container, tagged 10 and 20 for
 * protobuf. It is built with the public constructor for sending and rebuilt from its string by
 * CreateInstanceFromString and Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GuildBuildingExpUpResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Left null by the private constructor, so a reply whose decoding yields null carries no
        /// container.
        /// </summary>
        [ProtoMember( 20 )]
        public GuildContainer guildContainer;

        private GuildBuildingExpUpResponse()
        {
        }

        public GuildBuildingExpUpResponse( GameOPResultCode resultCode, GuildContainer guildContainer )
        {
            this.resultCode = resultCode;
            this.guildContainer = guildContainer;
        }

        /// <summary>
        /// Returns the same code as GuildBuildingExpUpRequest, which pairs this reply with its
        /// request.
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.GuildBuildingExpUp;
            }
        }

        public override ResponseBase CreateInstanceFromString( string str )
        {
            GuildBuildingExpUpResponse selField = new GuildBuildingExpUpResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<GuildBuildingExpUpResponse>( this );
        }

        public override void Deserialize( string str )
        {
            GuildBuildingExpUpResponse selDeserializedData = Deserialize<GuildBuildingExpUpResponse>( str );
            // Fields are copied, by reference, only when the decode is not null.
            if ( selDeserializedData != null )
            {
                resultCode = selDeserializedData.resultCode;
                guildContainer = selDeserializedData.guildContainer;
            }
        }
    }
}
