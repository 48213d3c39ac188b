/*
 * Defines the arena-start messages: a response for OperationCode.StartArena, and a request and
 * response for OperationCode.StartHyperArena. The arena response carries the result code, the
 * player record and the arena defending team. The hyper arena response carries the same three
 * fields under the same tags, plus a gained talent item at tag 40. The hyper arena request holds
 * only its page list. Every class serializes through OperationBase, and CreateInstanceFromString
 * rebuilds it by decoding a temporary copy and letting Deserialize copy its fields over.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Photon.Operations
{
    
    [ProtoContract]    
    public class StartingArenaResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;
        /// <summary>
        /// Both entity fields start as fresh empty objects, so a blank response holds no null
        /// entities until the constructor or Deserialize replaces them.
        /// </summary>
        [ProtoMember(20)]
        public PlayerDBEntity playerDBEntity = new PlayerDBEntity();
        [ProtoMember(30)]
        public HeroTeamDBEntity arenaDefendTeam = new HeroTeamDBEntity();

        private StartingArenaResponse() { }

        public StartingArenaResponse(GameOPResultCode result, PlayerDBEntity playerDBEntity, HeroTeamDBEntity arenaDefendTeam)
        {
            this.result = result;
            this.playerDBEntity = playerDBEntity;
            this.arenaDefendTeam = arenaDefendTeam;
        }
        public override byte Code
        {
            get { return (byte)OperationCode.StartArena; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            StartingArenaResponse re = new StartingArenaResponse();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Assigns result, player and defending team from the decoded copy; if decoding yields
        /// null, the empty defaults stay in place.
        /// </summary>
        public override void Deserialize(string str)
        {
           StartingArenaResponse re = OperationBase.Deserialize<StartingArenaResponse>(str);

           if (re != null)
           {
               result = re.result;
               playerDBEntity = re.playerDBEntity;
               arenaDefendTeam = re.arenaDefendTeam;
           }
        }
    }

    #region StartingHyperArenaRequest
    [ProtoContract]
    public class StartingHyperArenaRequest : RequestBase
    {
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private StartingHyperArenaRequest() { }
        /// <summary>
        /// The request carries only the page list, so the int argument is not stored; any value
        /// builds the same request.
        /// </summary>
        public StartingHyperArenaRequest(int dummy)
        {
        }

        public override byte Code
        {
            get { return (byte)OperationCode.StartHyperArena; }
        }

        public override string levelConstraintName
        {
            // Returns "HyperArena".
            get { return SubSystemType.HyperArena.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            StartingHyperArenaRequest re = new StartingHyperArenaRequest();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            StartingHyperArenaRequest re = OperationBase.Deserialize<StartingHyperArenaRequest>(str);

            if (re != null)
            {
                this.pageList = re.pageList;
            }
        }
    }
    #endregion

    #region StartingHyperArenaResponse
    [ProtoContract]
    public class StartingHyperArenaResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result; 
        [ProtoMember(20)]
        public PlayerDBEntity playerDBEntity = new PlayerDBEntity();
        [ProtoMember(30)]
        public HeroTeamDBEntity arenaDefendTeam = new HeroTeamDBEntity();

        /// <summary>
        /// Tag 40 is the only member this response has beyond the three it shares, tag for tag,
        /// with StartingArenaResponse.
        /// </summary>
        [ProtoMember(40)]
        public ItemDBEntity gainTalent = new ItemDBEntity();

        private StartingHyperArenaResponse() { }

        /// <summary>
        /// Entities passed here replace the defaults as given, so a null argument leaves that field
        /// null.
        /// </summary>
        public StartingHyperArenaResponse(GameOPResultCode result, PlayerDBEntity playerDBEntity, HeroTeamDBEntity arenaDefendTeam, ItemDBEntity gainTalent)
        {
            this.result = result;
            this.playerDBEntity = playerDBEntity;
            this.arenaDefendTeam = arenaDefendTeam;
            this.gainTalent = gainTalent;
        }
        public override byte Code
        {
            get { return (byte)OperationCode.StartHyperArena; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
           StartingHyperArenaResponse re = new  StartingHyperArenaResponse();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies all four fields; a null decode leaves the default empty entities, gainTalent
        /// included.
        /// </summary>
        public override void Deserialize(string str)
        {
          StartingHyperArenaResponse re = OperationBase.Deserialize<StartingHyperArenaResponse>(str);

            if (re != null)
            {
                this.result = re.result;
                this.playerDBEntity = re.playerDBEntity;
                this.arenaDefendTeam = re.arenaDefendTeam;
                this.gainTalent = re.gainTalent;
            }
        }
    }
    #endregion
}
