/*
 * Holds the messages for fetching hyper arena opponents. The request carries only the page list
 * and reports HyperArena as its level constraint. The response returns a result code, a player
 * entity, a flat list of PlayerArenaData opponents, summit arena records and a talent quantity.
 * Both sides serialize through OperationBase and restore themselves by deserializing a temporary
 * and copying its fields. CreateInstanceFromString builds an empty instance first and then
 * deserializes into it.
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
    public class GetHyperArenaOpponentRequest : RequestBase
    {
        #region private fields

        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>() ;

        #endregion private fields

        #region constructor
        private GetHyperArenaOpponentRequest()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// The argument is unused; the page list stays empty unless assigned through pageList.
        /// </summary>
        public GetHyperArenaOpponentRequest(int dummy)
        {
        }

        #endregion constructor

        #region public properties 

        public override byte Code { get { return (byte)GameOperationCodes.GetHyperArenaOpponent; } }
        public override string levelConstraintName
        {
            get
            {
                // Returns "HyperArena", so this request falls under a different constraint from
                // the ArenaPage requests.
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
           GetHyperArenaOpponentRequest newInstance = new GetHyperArenaOpponentRequest();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetHyperArenaOpponentRequest>(this);
        }

        public override void Deserialize(string str)
        {
            GetHyperArenaOpponentRequest tmp = OperationBase.Deserialize<GetHyperArenaOpponentRequest>(str);
            if (tmp != null)
            {
                this.pageList = tmp.pageList ;
            }
        }
        #endregion public methods
    }

    [ProtoContract]
    public class GetHyperArenaOpponentResponse : ResponseBase
    {
        #region constructor
        private GetHyperArenaOpponentResponse()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// The five arguments map to tags 10, 20, 30, 40 and 50 in order, even though
        /// talentQuantity is declared second among the fields.
        /// </summary>
        public GetHyperArenaOpponentResponse(GameOPResultCode result, PlayerDBEntity playerDBEntity, List<PlayerArenaData> opponentList, List<SummitArenaRecordDBEntity> record, int talentQuantity)
        {
            this.result = result;
            this.playerDBEntity = playerDBEntity ;
            this.opponentList = opponentList ;
            this.record = record ;
            this.talentQuantity = talentQuantity ;
        }
        #endregion constructor

        #region public properties 

        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Tag 50 despite appearing second. protobuf matches members by number, so this placement
        /// does not change the wire data.
        /// </summary>
        [ProtoMember(50)]
        public int talentQuantity;

        [ProtoMember(20)]
        public PlayerDBEntity playerDBEntity = new PlayerDBEntity();

        /// <summary>
        /// Opponents are PlayerArenaData directly, not the ListOfPlayerArenaData wrapper used by
        /// the regular arena opponent response.
        /// </summary>
        [ProtoMember(30)]
        public List<PlayerArenaData> opponentList = new List<PlayerArenaData>();

        /// <summary>
        /// Records use SummitArenaRecordDBEntity, a different type from the regular arena's
        /// ArenaRecordDBEntity.
        /// </summary>
        [ProtoMember(40)]
        public List<SummitArenaRecordDBEntity> record = new List<SummitArenaRecordDBEntity>();

        public override byte Code { get { return (byte)GameOperationCodes.GetHyperArenaOpponent; } }

        #endregion public properties

        #region public methods   
        public override ResponseBase CreateInstanceFromString(string str)
        {
           GetHyperArenaOpponentResponse newInstance = new GetHyperArenaOpponentResponse();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetHyperArenaOpponentResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetHyperArenaOpponentResponse tmp = OperationBase.Deserialize<GetHyperArenaOpponentResponse>(str);
            if (tmp != null)
            {
                // Copies every tagged member, including talentQuantity. A null temporary leaves
                // all five as they were.
                this.result = tmp.result ;
                this.playerDBEntity = tmp.playerDBEntity ;
                this.opponentList = tmp.opponentList ;
                this.record = tmp.record ;
                this.talentQuantity = tmp.talentQuantity ;
            }
        }
        #endregion public methods
    }

}
