/*
 * Request for SetGuildDungeonCheckPoint carrying a checkpoint number, a start wave, a stage id, a
 * hero team and a finish type, alongside the tag-1 page list. The constructor maps its short
 * parameters cp and sw onto checkPoint and startWave and stores the rest unchanged. The receiver
 * rebuilds every field through CreateInstanceFromString and Deserialize, and levelConstraintName
 * names the GuildPage subsystem.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;
using System;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SetGuildDungeonCheckPointRequest : RequestBase
    {
        // NECESSARY
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// checkPoint at tag 10 and startWave at tag 15 are both 0 on an unfilled instance. Tag 15
        /// sits between 10 and 20, so the tags need not be evenly spaced.
        /// </summary>
        [ProtoMember( 10 )]
        public int checkPoint;
        [ProtoMember( 15 )]
        public int startWave;
        /// <summary>
        /// stageId and finishType start as empty strings rather than null.
        /// </summary>
        [ProtoMember( 20 )]
        public string stageId = string.Empty;
        /// <summary>
        /// Starts as a new HeroTeamDBEntity, so an unfilled request still holds a team object. The
        /// constructor replaces it with the caller's instance, null included.
        /// </summary>
        [ProtoMember( 30 )]
        public HeroTeamDBEntity heroTeam = new HeroTeamDBEntity();

        [ProtoMember( 40 )]
        public string finishType = string.Empty;

        private SetGuildDungeonCheckPointRequest()
        {
        }

        /// <summary>
        /// Parameter order is cp, sw, stageId, heroTeam, finishType. Since cp and sw are both int,
        /// swapping them compiles without any error.
        /// </summary>
        public SetGuildDungeonCheckPointRequest( int cp, int sw, string stageId, HeroTeamDBEntity heroTeam, string finishType )
        {
            checkPoint = cp;
            startWave = sw;
            this.stageId = stageId;
            this.heroTeam = heroTeam;
            this.finishType = finishType;
        }

        // NECESSARY
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.SetGuildDungeonCheckPoint;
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
            // An instance created here keeps its initial values (zeros, empty strings, a new team
            // and an empty page list) when Deserialize copies nothing.
            SetGuildDungeonCheckPointRequest selField = new SetGuildDungeonCheckPointRequest();
            selField.Deserialize( str );
            return selField;
        }

        // NECESSARY
        public override string Serialize()
        {
            return Serialize<SetGuildDungeonCheckPointRequest>( this );
        }

        // NECESSARY
        public override void Deserialize( string str )
        {
            SetGuildDungeonCheckPointRequest selDeserializedData = Deserialize<SetGuildDungeonCheckPointRequest>( str );
            // All five payload fields and the page list are copied together by reference, or none
            // of them is copied when decoding yields null.
            if ( selDeserializedData != null )
            {
                checkPoint   = selDeserializedData.checkPoint;
                startWave    = selDeserializedData.startWave;
                stageId      = selDeserializedData.stageId;
                heroTeam     = selDeserializedData.heroTeam;
                finishType   = selDeserializedData.finishType;
                pageList     = selDeserializedData.pageList;
            }
        }
    }
}
