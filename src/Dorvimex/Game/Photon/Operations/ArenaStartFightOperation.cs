/*
 * Carries the arena fight-start exchange. The request sends the player's hero team and the chosen
 * defender's arena data; the response returns a result code and the enemy's arena data. Both types
 * are protobuf contracts turned into strings through OperationBase. The request also tags the page
 * list and names ArenaPage as its level constraint. Deserialize fills an existing object by
 * reading into a temporary and copying its fields over, which is how CreateInstanceFromString
 * turns an incoming string into a new instance.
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
    public class ArenaStartFightRequest : RequestBase
    {
        #region private fields

        /// <summary>
        /// Public, tag 20, and without an initializer, so it stays null until the public
        /// constructor or Deserialize assigns it.
        /// </summary>
        [ProtoMember(20)]
        public HeroTeamDBEntity youHeroTeam ;

        /// <summary>
        /// Tag 30. Like the hero team, it starts null on an instance made by the private
        /// constructor.
        /// </summary>
        [ProtoMember(30)]
        public PlayerArenaData defenderData ;

        /// <summary>
        /// Every request type in these operations uses tag 1 for the page list, which leaves the
        /// higher numbers for operation-specific fields.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>() ;

        #endregion private fields

        #region constructor
        private ArenaStartFightRequest()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// Stores both arguments as given, without null checks. The page list keeps its empty
        /// initial value.
        /// </summary>
        public ArenaStartFightRequest(HeroTeamDBEntity youHeroTeam, PlayerArenaData defenderData)
        {
            this.youHeroTeam = youHeroTeam ;
            this.defenderData = defenderData ;
        }

        #endregion constructor

        #region public properties 

        public override byte Code { get { return (byte)GameOperationCodes.ArenaStartFight; } }
        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.ArenaPage.ToString();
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
           ArenaStartFightRequest newInstance = new ArenaStartFightRequest();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<ArenaStartFightRequest>(this);
        }

        public override void Deserialize(string str)
        {
            ArenaStartFightRequest tmp = OperationBase.Deserialize<ArenaStartFightRequest>(str);
            if (tmp != null)
            {
                // All three tagged members are copied from the temporary in turn. A null temporary
                // leaves the instance as it was.
                this.youHeroTeam = tmp.youHeroTeam ;
                this.defenderData = tmp.defenderData ;
                this.pageList = tmp.pageList ;
            }
        }
        #endregion public methods
    }

    [ProtoContract]
    public class ArenaStartFightResponse : ResponseBase
    {
        #region constructor
        private ArenaStartFightResponse()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// Assigns the arguments directly, so a null enemyArenaData passed here replaces the
        /// default empty object.
        /// </summary>
        public ArenaStartFightResponse(GameOPResultCode result, PlayerArenaData enemyArenaData)
        {
            this.result = result;
            this.enemyArenaData = enemyArenaData ;
        }
        #endregion constructor

        #region public properties 

        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Tag 20. The empty default only survives on instances built by the private constructor
        /// before Deserialize runs.
        /// </summary>
        [ProtoMember(20)]
        public PlayerArenaData enemyArenaData = new PlayerArenaData();

        public override byte Code { get { return (byte)GameOperationCodes.ArenaStartFight; } }

        #endregion public properties

        #region public methods   
        public override ResponseBase CreateInstanceFromString(string str)
        {
           ArenaStartFightResponse newInstance = new ArenaStartFightResponse();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<ArenaStartFightResponse>(this);
        }

        public override void Deserialize(string str)
        {
            ArenaStartFightResponse tmp = OperationBase.Deserialize<ArenaStartFightResponse>(str);
            if (tmp != null)
            {
                // Result and enemy data come from the temporary together; neither is updated if it
                // is null.
                this.result = tmp.result ;
                this.enemyArenaData = tmp.enemyArenaData ;
            }
        }
        #endregion public methods
    }

}
