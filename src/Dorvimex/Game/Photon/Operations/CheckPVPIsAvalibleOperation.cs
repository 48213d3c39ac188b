/*
 * Defines the messages for checking PVP availability. The request is empty apart from the tagged
 * page list and is constrained to the ArenaPage subsystem. The response returns a result code, a
 * current experience value, an opponent key list packed into one string, and a float named
 * arenaWinSTRK. Serialization goes through OperationBase with the concrete type, and
 * deserialization reads into a temporary instance whose fields are then copied onto the target.
 * CreateInstanceFromString pairs the private constructor with Deserialize to produce an instance
 * from a received string.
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
    public class CheckPVPIsAvalibleRequest : RequestBase
    {
        #region private fields

        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>() ;

        #endregion private fields

        #region constructor
        private CheckPVPIsAvalibleRequest()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// The argument is ignored; the request holds nothing but the page list.
        /// </summary>
        public CheckPVPIsAvalibleRequest(int dummy)
        {
        }

        #endregion constructor

        #region public properties 

        public override byte Code { get { return (byte)GameOperationCodes.CheckPVPIsAvalible; } }
        public override string levelConstraintName
        {
            get
            {
                // Shares the ArenaPage constraint with the other regular arena requests, unlike
                // the HyperArena and RealPVP requests.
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
           CheckPVPIsAvalibleRequest newInstance = new CheckPVPIsAvalibleRequest();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<CheckPVPIsAvalibleRequest>(this);
        }

        public override void Deserialize(string str)
        {
            CheckPVPIsAvalibleRequest tmp = OperationBase.Deserialize<CheckPVPIsAvalibleRequest>(str);
            if (tmp != null)
            {
                this.pageList = tmp.pageList ;
            }
        }
        #endregion public methods
    }

    [ProtoContract]
    public class CheckPVPIsAvalibleResponse : ResponseBase
    {
        #region constructor
        private CheckPVPIsAvalibleResponse()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// Parameter order differs from tag order: the key list string is tag 30, but the float
        /// that follows it in the field list is tag 40.
        /// </summary>
        public CheckPVPIsAvalibleResponse(GameOPResultCode result, int currentExp, string arenaOppKeyListString, float arenaWinSTRK)
        {
            this.result = result;
            this.currentExp = currentExp ;
            this.arenaOppKeyListString = arenaOppKeyListString ;
            this.arenaWinSTRK = arenaWinSTRK ;
        }
        #endregion constructor

        #region public properties 

        [ProtoMember(10)]
        public GameOPResultCode result;

        [ProtoMember(20)]
        public int currentExp;

        /// <summary>
        /// Declared before tag 30, but protobuf identifies members by number, so this placement
        /// does not affect the wire data.
        /// </summary>
        [ProtoMember(40)]
        public float arenaWinSTRK;

        /// <summary>
        /// A single string rather than a list. It starts empty on instances from the private
        /// constructor until the constructor argument or Deserialize replaces it.
        /// </summary>
        [ProtoMember(30)]
        public string arenaOppKeyListString = string.Empty;

        public override byte Code { get { return (byte)GameOperationCodes.CheckPVPIsAvalible; } }

        #endregion public properties

        #region public methods   
        public override ResponseBase CreateInstanceFromString(string str)
        {
           CheckPVPIsAvalibleResponse newInstance = new CheckPVPIsAvalibleResponse();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<CheckPVPIsAvalibleResponse>(this);
        }

        public override void Deserialize(string str)
        {
            CheckPVPIsAvalibleResponse tmp = OperationBase.Deserialize<CheckPVPIsAvalibleResponse>(str);
            if (tmp != null)
            {
                // All four tagged fields are copied. If the temporary is null, nothing changes.
                this.result = tmp.result ;
                this.currentExp = tmp.currentExp ;
                this.arenaOppKeyListString = tmp.arenaOppKeyListString ;
                this.arenaWinSTRK = tmp.arenaWinSTRK ;
            }
        }
        #endregion public methods
    }

}
