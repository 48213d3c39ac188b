/*
 * Request for GuildBuildingExpUp carrying an exp amount and a building id under tags 10 and 20,
 * beside the page list at tag 1. The public constructor sets the two ints and leaves the page list
 * empty. Deserialize later copies all three fields from the decoded object into the instance built
 * by CreateInstanceFromString.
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
    public class GuildBuildingExpUpRequest : RequestBase
    {
        // NECESSARY

        [ProtoMember( 1 )]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Tags 10 and 20 must match what the reading side expects. An int field absent from the
        /// data stays 0.
        /// </summary>
        [ProtoMember( 10 )]
        public int exp;
        [ProtoMember( 20 )]
        public int buildingId;

        private GuildBuildingExpUpRequest()
        {
        }

        public GuildBuildingExpUpRequest( int exp, int buildingId )
        {
            this.exp      = exp;
            this.buildingId = buildingId;
        }

        // NECESSARY
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.GuildBuildingExpUp;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.GuildPage.ToString();
            }
        }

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
            // An empty instance here holds 0 for both ints and an empty page list until
            // Deserialize overwrites them.
            GuildBuildingExpUpRequest selField = new GuildBuildingExpUpRequest();
            selField.Deserialize( str );
            return selField;
        }

        // NECESSARY
        public override string Serialize()
        {
            return Serialize<GuildBuildingExpUpRequest>( this );
        }

        // NECESSARY
        public override void Deserialize( string str )
        {
            GuildBuildingExpUpRequest selDeserializedData = Deserialize<GuildBuildingExpUpRequest>( str );
            // On null nothing is copied. Otherwise the two ints are copied first, then the page
            // list goes through its property setter.
            if ( selDeserializedData != null )
            {
                exp           = selDeserializedData.exp;
                buildingId = selDeserializedData.buildingId;
                pageList      = selDeserializedData.pageList;
            }
        }
    }
}
