/*
 * Sets up the hyper arena fight-start messages. The request sends the player's hero team and a
 * PlayerSummitArenaData defender, together with the page list under the HyperArena constraint. The
 * response returns a result code and a PlayerArenaData for the enemy. Serialization and
 * deserialization pass through OperationBase with the concrete type. Deserialize copies each
 * tagged field from a temporary, which CreateInstanceFromString relies on to build an instance
 * from a string.
 */
using System;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using ProtoBuf;

using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;


using Dorvimex.Game.Utilities;

using Dorvimex.Game.Photon.Operations;

using Dorvimex.Game.Entity;


namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HyperArenaStartFightRequest : RequestBase
    {
        #region private fields

        /// <summary>
        /// Public despite the region name. It has no initializer, so it is null until the
        /// constructor or Deserialize sets it.
        /// </summary>
        [ProtoMember(20)]
        public HeroTeamDBEntity youHeroTeam ;

        /// <summary>
        /// The defender is PlayerSummitArenaData here, whereas the regular arena start request uses
        /// PlayerArenaData.
        /// </summary>
        [ProtoMember(30)]
        public PlayerSummitArenaData defenderData ;

        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>() ;

        #endregion private fields

        #region constructor
        private HyperArenaStartFightRequest()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// Stores both arguments as given. The page list keeps its empty initial value.
        /// </summary>
        public HyperArenaStartFightRequest(HeroTeamDBEntity youHeroTeam, PlayerSummitArenaData defenderData)
        {
            this.youHeroTeam = youHeroTeam ;
            this.defenderData = defenderData ;
        }

        #endregion constructor

        #region public properties 

        public override byte Code { get { return (byte)GameOperationCodes.HyperArenaStartFight; } }
        public override string levelConstraintName
        {
            get
            {
                // Returns "HyperArena", the same constraint as the other hyper arena requests.
                return SubSystemType.HyperArena.ToString();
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
                _pageList = value ;
            }
        }

        #endregion public properties

        #region public methods   
        public override RequestBase CreateInstanceFromString(string str)
        {
           HyperArenaStartFightRequest newInstance = new HyperArenaStartFightRequest();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HyperArenaStartFightRequest>(this);
        }

        public override void Deserialize(string str)
        {
            HyperArenaStartFightRequest tmp = OperationBase.Deserialize<HyperArenaStartFightRequest>(str);
            if (tmp != null)
            {
                // The hero team, defender and page list are copied together. A null temporary
                // leaves all three unchanged.
                this.youHeroTeam = tmp.youHeroTeam ;
                this.defenderData = tmp.defenderData ;
                this.pageList = tmp.pageList ;
            }
        }
        #endregion public methods
    }

    [ProtoContract]
    public class HyperArenaStartFightResponse : ResponseBase
    {
        #region constructor
        private HyperArenaStartFightResponse()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// The enemy comes back as PlayerArenaData, not the summit type sent in the request.
        /// </summary>
        public HyperArenaStartFightResponse(GameOPResultCode result, PlayerArenaData enemyArenaData)
        {
            this.result = result;
            this.enemyArenaData = enemyArenaData ;
        }
        #endregion constructor

        #region public properties 

        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Tag 20. The empty default is replaced by the constructor argument, which may itself be
        /// null.
        /// </summary>
        [ProtoMember(20)]
        public PlayerArenaData enemyArenaData = new PlayerArenaData();

        public override byte Code { get { return (byte)GameOperationCodes.HyperArenaStartFight; } }

        #endregion public properties

        #region public methods   
        public override ResponseBase CreateInstanceFromString(string str)
        {
           HyperArenaStartFightResponse newInstance = new HyperArenaStartFightResponse();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HyperArenaStartFightResponse>(this);
        }

        public override void Deserialize(string str)
        {
            HyperArenaStartFightResponse tmp = OperationBase.Deserialize<HyperArenaStartFightResponse>(str);
            if (tmp != null)
            {
                // Both fields are taken from the temporary only when it is non-null.
                this.result = tmp.result ;
                this.enemyArenaData = tmp.enemyArenaData ;
            }
        }
        #endregion public methods
    }

}
