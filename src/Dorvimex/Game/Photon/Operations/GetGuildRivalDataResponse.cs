/*
 * Reply to GetGuildRivalData: a result code plus per-round rival data held in a SortedDictionary
 * keyed by int, serialized with protobuf under tags 10 and 20. It shares its operation code with
 * the matching request, and it uses the same round trip of Serialize, CreateInstanceFromString and
 * Deserialize.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetGuildRivalDataResponse : ResponseBase
    {
        [ProtoMember( 10 )]
        public GameOPResultCode resultCode;

        /// <summary>
        /// SortedDictionary keeps its keys ascending, so rounds inserted as 3, 1, 2 enumerate as 1,
        /// 2, 3. It starts empty until a constructor or Deserialize replaces it.
        /// </summary>
        [ProtoMember( 20 )]
        public SortedDictionary<int, RivalSingleRoundData> seasonData = new SortedDictionary<int, RivalSingleRoundData>();

        private GetGuildRivalDataResponse()
        {
        }

        public GetGuildRivalDataResponse( GameOPResultCode resultCode, SortedDictionary<int, RivalSingleRoundData> seasonData )
        {
            this.resultCode          = resultCode;
            this.seasonData = seasonData;
        }

        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.GetGuildRivalData;
            }
        }

        public override ResponseBase CreateInstanceFromString( string str )
        {
            GetGuildRivalDataResponse selField = new GetGuildRivalDataResponse();
            selField.Deserialize( str );
            return selField;
        }

        public override string Serialize()
        {
            return Serialize<GetGuildRivalDataResponse>( this );
        }

        public override void Deserialize( string str )
        {
            GetGuildRivalDataResponse selDeserializedData = Deserialize<GetGuildRivalDataResponse>( str );
            // A null decode keeps both fields unchanged, so an instance from
            // CreateInstanceFromString then has the default result code and an empty dictionary.
            if ( selDeserializedData != null )
            {
                resultCode          = selDeserializedData.resultCode;
                seasonData = selDeserializedData.seasonData;
            }
        }
    }
}
