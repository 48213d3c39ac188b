/*
 * Describes the exchange that fetches arena opponents. The request sends an isRefresh flag plus
 * the page list under the ArenaPage constraint. The response returns a result code, a player
 * entity, a list of ListOfPlayerArenaData values and a list of arena records. Each class
 * serializes itself through OperationBase with its own type and restores itself by deserializing a
 * temporary and adopting that temporary's fields. The private constructors let an empty instance
 * be made for protobuf and for CreateInstanceFromString before the data arrives.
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
    public class GetArenaOpponentRequest : RequestBase
    {
        #region private fields

        /// <summary>
        /// Tag 10. It is the only value the public constructor takes, and it defaults to false on
        /// an instance built by the private constructor.
        /// </summary>
        [ProtoMember(10)]
        public bool isRefresh ;

        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>() ;

        #endregion private fields

        #region constructor
        private GetArenaOpponentRequest()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// Sets only the flag; the page list stays empty unless assigned through pageList.
        /// </summary>
        public GetArenaOpponentRequest(bool isRefresh)
        {
            this.isRefresh = isRefresh ;
        }

        #endregion constructor

        #region public properties 

        public override byte Code { get { return (byte)GameOperationCodes.GetArenaOpponent; } }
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
           GetArenaOpponentRequest newInstance = new GetArenaOpponentRequest();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetArenaOpponentRequest>(this);
        }

        public override void Deserialize(string str)
        {
            GetArenaOpponentRequest tmp = OperationBase.Deserialize<GetArenaOpponentRequest>(str);
            if (tmp != null)
            {
                // The flag and the page list are both taken from the temporary. If the temporary
                // is null, isRefresh keeps its current value.
                this.isRefresh = tmp.isRefresh ;
                this.pageList = tmp.pageList ;
            }
        }
        #endregion public methods
    }

    [ProtoContract]
    public class GetArenaOpponentResponse : ResponseBase
    {
        #region constructor
        private GetArenaOpponentResponse()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// The lists are stored by reference, so later changes the caller makes to opponentList or
        /// record show up in this response when it is serialized.
        /// </summary>
        public GetArenaOpponentResponse(GameOPResultCode result, PlayerDBEntity playerDBEntity, List<ListOfPlayerArenaData> opponentList, List<ArenaRecordDBEntity> record)
        {
            this.result = result;
            this.playerDBEntity = playerDBEntity ;
            this.opponentList = opponentList ;
            this.record = record ;
        }
        #endregion constructor

        #region public properties 

        [ProtoMember(10)]
        public GameOPResultCode result;

        [ProtoMember(20)]
        public PlayerDBEntity playerDBEntity = new PlayerDBEntity();

        /// <summary>
        /// Elements are ListOfPlayerArenaData values. The hyper arena opponent response instead
        /// uses PlayerArenaData directly.
        /// </summary>
        [ProtoMember(30)]
        public List<ListOfPlayerArenaData> opponentList = new List<ListOfPlayerArenaData>();

        /// <summary>
        /// Tag 40. It starts empty, so a response built by the private constructor has a usable
        /// list.
        /// </summary>
        [ProtoMember(40)]
        public List<ArenaRecordDBEntity> record = new List<ArenaRecordDBEntity>();

        public override byte Code { get { return (byte)GameOperationCodes.GetArenaOpponent; } }

        #endregion public properties

        #region public methods   
        public override ResponseBase CreateInstanceFromString(string str)
        {
           GetArenaOpponentResponse newInstance = new GetArenaOpponentResponse();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetArenaOpponentResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetArenaOpponentResponse tmp = OperationBase.Deserialize<GetArenaOpponentResponse>(str);
            if (tmp != null)
            {
                // The temporary's lists replace these fields outright; existing entries are not
                // merged.
                this.result = tmp.result ;
                this.playerDBEntity = tmp.playerDBEntity ;
                this.opponentList = tmp.opponentList ;
                this.record = tmp.record ;
            }
        }
        #endregion public methods
    }

}
