/*
 * Defines the request and response for reading RealPVP records. The request carries a limitCount
 * and the page list under the RealPVP level constraint. The response returns a result code with a
 * list of RealPVPRecordDBEntity entries. Both types go to and from strings through OperationBase,
 * and each Deserialize fills the current object from a temporary instance.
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
    public class GetRealPVPRecordRequest : RequestBase
    {
        #region private fields

        /// <summary>
        /// Tag 10. Neither constructor sets it, so it is 0 unless assigned before Serialize.
        /// </summary>
        [ProtoMember(10)]
        public int limitCount ;

        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>() ;

        #endregion private fields

        #region constructor
        private GetRealPVPRecordRequest()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// The argument is not stored; in particular, it does not become limitCount.
        /// </summary>
        public GetRealPVPRecordRequest(int dummy)
        {
        }

        #endregion constructor

        #region public properties 

        public override byte Code { get { return (byte)GameOperationCodes.GetRealPVPRecord; } }
        public override string levelConstraintName
        {
            get
            {
                // Returns "RealPVP". This is the only request among these operations with that
                // constraint.
                return SubSystemType.RealPVP.ToString();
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
           // The private constructor leaves limitCount at 0 and the page list empty until
           // Deserialize overwrites them.
           GetRealPVPRecordRequest newInstance = new GetRealPVPRecordRequest();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetRealPVPRecordRequest>(this);
        }

        public override void Deserialize(string str)
        {
            GetRealPVPRecordRequest tmp = OperationBase.Deserialize<GetRealPVPRecordRequest>(str);
            if (tmp != null)
            {
                // limitCount and the page list are copied from the temporary. A null temporary
                // keeps both unchanged.
                this.limitCount = tmp.limitCount ;
                this.pageList = tmp.pageList ;
            }
        }
        #endregion public methods
    }

    [ProtoContract]
    public class GetRealPVPRecordResponse : ResponseBase
    {
        #region constructor
        private GetRealPVPRecordResponse()
        {
            // use to proto buff parcing
        }

        public GetRealPVPRecordResponse(GameOPResultCode result, List<RealPVPRecordDBEntity> record)
        {
            this.result = result;
            this.record = record ;
        }
        #endregion constructor

        #region public properties 

        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Starts empty; the public constructor replaces it with the caller's list object.
        /// </summary>
        [ProtoMember(20)]
        public List<RealPVPRecordDBEntity> record = new List<RealPVPRecordDBEntity>();

        public override byte Code { get { return (byte)GameOperationCodes.GetRealPVPRecord; } }

        #endregion public properties

        #region public methods   
        public override ResponseBase CreateInstanceFromString(string str)
        {
           GetRealPVPRecordResponse newInstance = new GetRealPVPRecordResponse();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetRealPVPRecordResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetRealPVPRecordResponse tmp = OperationBase.Deserialize<GetRealPVPRecordResponse>(str);
            if (tmp != null)
            {
                // Result and record list are replaced together only when the temporary is
                // non-null.
                this.result = tmp.result ;
                this.record = tmp.record ;
            }
        }
        #endregion public methods
    }

}
