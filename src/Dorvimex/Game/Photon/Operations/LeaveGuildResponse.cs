/*
 * Reply to LeaveGuild: a result code and a guild container at tags 10 and 20. It uses the same
 * constructor, Serialize, CreateInstanceFromString and Deserialize round trip as the other
 * responses here.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class LeaveGuildResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Null on an instance made by the private constructor until Deserialize fills it.
        /// </summary>
        [ProtoMember( 20 )]
        public GuildContainer guildContainer;

        private LeaveGuildResponse()
        {
        }

        public LeaveGuildResponse( GameOPResultCode resultCode, GuildContainer guildContainer )
        {
            this.resultCode = resultCode;
            this.guildContainer = guildContainer;
        }

        /// <summary>
        /// Shares LeaveGuildRequest's operation code, which is how the reply is matched to the
        /// request.
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.LeaveGuild;
            }
        }

        public override ResponseBase CreateInstanceFromString( string str )
        {
            LeaveGuildResponse selField = new LeaveGuildResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<LeaveGuildResponse>( this );
        }

        public override void Deserialize( string str )
        {
            LeaveGuildResponse selDeserializedData = Deserialize<LeaveGuildResponse>( str );
            // Without a decoded object, neither field changes.
            if ( selDeserializedData != null )
            {
                resultCode = selDeserializedData.resultCode;
                guildContainer = selDeserializedData.guildContainer;
            }
        }
    }
}
