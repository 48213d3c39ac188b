/*
 * Reply to KickMember: a result code and a single guild member entity, tagged 10 and 20. The
 * sender builds it with the constructor, and the receiver rebuilds it through
 * CreateInstanceFromString and Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class KickMemberResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        /// <summary>
        /// A single member entity at tag 20. It is null on an empty instance.
        /// </summary>
        [ProtoMember( 20 )]
        public GuildMemberDBEntity guildMemberData;

        private KickMemberResponse()
        {
        }

        public KickMemberResponse( GameOPResultCode resultCode, GuildMemberDBEntity guildMemberData )
        {
            this.resultCode          = resultCode;
            this.guildMemberData = guildMemberData;
        }

        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.KickMember;
            }
        }

        /// <summary>
        /// Rebuilds a reply from its string form. A string that decodes to null leaves the result
        /// code at its default and the member data null.
        /// </summary>
        public override ResponseBase CreateInstanceFromString( string str )
        {
            KickMemberResponse selField = new KickMemberResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<KickMemberResponse>( this );
        }

        public override void Deserialize( string str )
        {
            KickMemberResponse selDeserializedData = Deserialize<KickMemberResponse>( str );
            // Both fields take the decoded references only when decoding succeeds.
            if ( selDeserializedData != null )
            {
                resultCode          = selDeserializedData.resultCode;
                guildMemberData = selDeserializedData.guildMemberData;
            }
        }
    }
}
