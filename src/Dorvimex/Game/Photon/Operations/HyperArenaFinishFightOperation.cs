/*
 * Carries the end-of-fight report for the hyper arena. The request sends a SummitPVPFightData
 * object alongside the page list under the HyperArena constraint. The response returns a result
 * code, a final talent item, a gained item and a list of dropped items. Each class converts to and
 * from strings through OperationBase, restoring itself by deserializing a temporary and taking
 * over its fields. CreateInstanceFromString does this on an empty instance made by the private
 * constructor.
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

using Dorvimex.Game.IngameData;


namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HyperArenaFinishFightRequest : RequestBase
    {
        #region private fields

        /// <summary>
        /// Tag 1, starting empty like the page list of every other request here.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>() ;

        #endregion private fields

        #region constructor
        private HyperArenaFinishFightRequest()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// Stores only the fight data; the page list keeps its empty initial value.
        /// </summary>
        public HyperArenaFinishFightRequest(SummitPVPFightData detailFightData)
        {
            this.detailFightData = detailFightData ;
        }

        #endregion constructor

        #region public properties 

        /// <summary>
        /// A public field with tag 30. Unlike the start-fight request fields, it has an
        /// initializer, so an instance from the private constructor holds an empty fight data
        /// object instead of null.
        /// </summary>
        [ProtoMember(30)]
        public SummitPVPFightData detailFightData = new SummitPVPFightData();

        public override byte Code { get { return (byte)GameOperationCodes.HyperArenaFinishFight; } }
        public override string levelConstraintName
        {
            get
            {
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
           HyperArenaFinishFightRequest newInstance = new HyperArenaFinishFightRequest();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HyperArenaFinishFightRequest>(this);
        }

        public override void Deserialize(string str)
        {
            HyperArenaFinishFightRequest tmp = OperationBase.Deserialize<HyperArenaFinishFightRequest>(str);
            if (tmp != null)
            {
                // The fight data and page list are copied. A null temporary leaves the existing
                // fight data in place.
                this.detailFightData = tmp.detailFightData ;
                this.pageList = tmp.pageList ;
            }
        }
        #endregion public methods
    }

    [ProtoContract]
    public class HyperArenaFinishFightResponse : ResponseBase
    {
        #region constructor
        private HyperArenaFinishFightResponse()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// The items and the drop list are stored as passed, without null checks or copying.
        /// </summary>
        public HyperArenaFinishFightResponse(GameOPResultCode result, ItemDBEntity finalTalentItem, ItemDBEntity gainItem, List<ItemDBEntity> dropItems)
        {
            this.result = result;
            this.finalTalentItem = finalTalentItem ;
            this.gainItem = gainItem ;
            this.dropItems = dropItems ;
        }
        #endregion constructor

        #region public properties 

        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Tag 20. It starts as an empty item on instances from the private constructor.
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity finalTalentItem = new ItemDBEntity();

        [ProtoMember(30)]
        public ItemDBEntity gainItem = new ItemDBEntity();

        /// <summary>
        /// Starts as an empty list, so an instance from the private constructor can be iterated
        /// before Deserialize runs.
        /// </summary>
        [ProtoMember(40)]
        public List<ItemDBEntity> dropItems = new List<ItemDBEntity>();

        public override byte Code { get { return (byte)GameOperationCodes.HyperArenaFinishFight; } }

        #endregion public properties

        #region public methods   
        public override ResponseBase CreateInstanceFromString(string str)
        {
           HyperArenaFinishFightResponse newInstance = new HyperArenaFinishFightResponse();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HyperArenaFinishFightResponse>(this);
        }

        public override void Deserialize(string str)
        {
            HyperArenaFinishFightResponse tmp = OperationBase.Deserialize<HyperArenaFinishFightResponse>(str);
            if (tmp != null)
            {
                // All four fields come from the temporary; the drop list is replaced rather than
                // appended to.
                this.result = tmp.result ;
                this.finalTalentItem = tmp.finalTalentItem ;
                this.gainItem = tmp.gainItem ;
                this.dropItems = tmp.dropItems ;
            }
        }
        #endregion public methods
    }

}
