/*
 * Defines the request and response messages for the ArenaRelaseCooldown operation as protobuf
 * contracts that travel as strings. The request carries only the tagged page list and reports the
 * ArenaPage subsystem as its level constraint. The response carries a result code and an item.
 * Each side rebuilds itself from a string by deserializing a temporary instance through
 * OperationBase and then taking over that temporary's fields. As a result, an instance made by
 * CreateInstanceFromString keeps its defaults when deserialization yields null.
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
    public class ArenaRelaseCooldownRequest : RequestBase
    {
        #region private fields

        /// <summary>
        /// Tag 1 on the wire. The list starts empty, so pageList does not return null on a new
        /// instance.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>() ;

        #endregion private fields

        #region constructor
        /// <summary>
        /// Kept private and parameterless so that protobuf and CreateInstanceFromString can build
        /// an empty instance, which Deserialize then fills.
        /// </summary>
        private ArenaRelaseCooldownRequest()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// The int argument is not read. The constructor only gives callers a public way to create
        /// a request with an empty page list.
        /// </summary>
        public ArenaRelaseCooldownRequest(int dummy)
        {
        }

        #endregion constructor

        #region public properties 

        public override byte Code { get { return (byte)GameOperationCodes.ArenaRelaseCooldown; } }
        public override string levelConstraintName
        {
            get
            {
                // Enum ToString yields the member name, so this returns "ArenaPage" as a string.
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
           ArenaRelaseCooldownRequest newInstance = new ArenaRelaseCooldownRequest();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<ArenaRelaseCooldownRequest>(this);
        }

        public override void Deserialize(string str)
        {
            ArenaRelaseCooldownRequest tmp = OperationBase.Deserialize<ArenaRelaseCooldownRequest>(str);
            if (tmp != null)
            {
                // Only the page list is copied because it is the request's only tagged member. The
                // list object is shared with the temporary, not cloned.
                this.pageList = tmp.pageList ;
            }
        }
        #endregion public methods
    }

    [ProtoContract]
    public class ArenaRelaseCooldownResponse : ResponseBase
    {
        #region constructor
        private ArenaRelaseCooldownResponse()
        {
            // use to proto buff parcing
        }

        public ArenaRelaseCooldownResponse(GameOPResultCode result, ItemDBEntity priceItem)
        {
            this.result = result;
            this.priceItem = priceItem ;
        }
        #endregion constructor

        #region public properties 

        /// <summary>
        /// Tags 10 and 20 identify these fields on the wire. Renumbering them would stop strings
        /// serialized under the old numbers from mapping back to the same fields.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Starts as an empty item, so an instance from the private constructor has a non-null
        /// value until Deserialize replaces it.
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity priceItem = new ItemDBEntity();

        public override byte Code { get { return (byte)GameOperationCodes.ArenaRelaseCooldown; } }

        #endregion public properties

        #region public methods   
        public override ResponseBase CreateInstanceFromString(string str)
        {
           ArenaRelaseCooldownResponse newInstance = new ArenaRelaseCooldownResponse();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<ArenaRelaseCooldownResponse>(this);
        }

        public override void Deserialize(string str)
        {
            ArenaRelaseCooldownResponse tmp = OperationBase.Deserialize<ArenaRelaseCooldownResponse>(str);
            if (tmp != null)
            {
                // Both fields are taken from the temporary. If it is null, the current values,
                // including the empty item, stay untouched.
                this.result = tmp.result ;
                this.priceItem = tmp.priceItem ;
            }
        }
        #endregion public methods
    }

}
