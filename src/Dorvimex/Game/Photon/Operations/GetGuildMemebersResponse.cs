/*
 * Holds the reply to the GetGuildMemebers operation: a result code, a guild container and merchant
 * entities keyed by string, all tagged for protobuf. The sender fills it through the public
 * constructor and turns it into a string with Serialize. The receiver rebuilds it with
 * CreateInstanceFromString, which makes an empty instance through the private constructor and lets
 * Deserialize copy the decoded fields into it.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetGuildMemebersResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        [ProtoMember( 20 )]
        public GuildContainer guildContainer;

        /// <summary>
        /// Starts empty so that a freshly built instance has a usable map. The public constructor
        /// replaces it with whatever it is handed, null included.
        /// </summary>
        [ProtoMember( 30 )]
        public Dictionary<string, GuildMerchantDBEntity> guildMerchantList = new Dictionary<string, GuildMerchantDBEntity>();

        private GetGuildMemebersResponse()
        {
        }

        public GetGuildMemebersResponse( GameOPResultCode resultCode, GuildContainer guildContainer, Dictionary<string, GuildMerchantDBEntity> guildMerchantList )
        {
            this.resultCode       = resultCode;
            this.guildContainer   = guildContainer;
            this.guildMerchantList = guildMerchantList;
        }

        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.GetGuildMemebers;
            }
        }

        public override ResponseBase CreateInstanceFromString( string str )
        {
            GetGuildMemebersResponse selField = new GetGuildMemebersResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<GetGuildMemebersResponse>( this );
        }

        public override void Deserialize( string str )
        {
            GetGuildMemebersResponse selDeserializedData = Deserialize<GetGuildMemebersResponse>( str );
            // When decoding yields null, every field keeps its current value. Otherwise each field
            // takes the decoded object's reference rather than a copy.
            if ( selDeserializedData != null )
            {
                resultCode        = selDeserializedData.resultCode;
                guildContainer    = selDeserializedData.guildContainer;
                guildMerchantList = selDeserializedData.guildMerchantList;
            }
        }
    }
}
