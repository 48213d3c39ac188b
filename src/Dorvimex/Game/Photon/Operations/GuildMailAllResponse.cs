/*
 * Reply to GuildMailAll: a result code at tag 10 and an int count named memberEffect at tag 20. It
 * is serialized by the sender and rebuilt through CreateInstanceFromString and Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GuildMailAllResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        /// <summary>
        /// A plain int at tag 20. It reads 0 on an instance built by the private constructor and
        /// never filled.
        /// </summary>
        [ProtoMember( 20 )]
        public int memberEffect;

        private GuildMailAllResponse()
        {
        }

        public GuildMailAllResponse( GameOPResultCode resultCode, int memberEffect )
        {
            this.resultCode      = resultCode;
            this.memberEffect = memberEffect;
        }

        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.GuildMailAll;
            }
        }

        public override ResponseBase CreateInstanceFromString( string str )
        {
            GuildMailAllResponse selField = new GuildMailAllResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<GuildMailAllResponse>( this );
        }

        public override void Deserialize( string str )
        {
            GuildMailAllResponse selDeserializedData = Deserialize<GuildMailAllResponse>( str );
            // A null decode leaves both fields at their current values.
            if ( selDeserializedData != null )
            {
                resultCode      = selDeserializedData.resultCode;
                memberEffect = selDeserializedData.memberEffect;
            }
        }
    }
}
