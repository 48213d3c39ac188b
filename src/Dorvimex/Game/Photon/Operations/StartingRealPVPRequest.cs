/*
 * Carries a request that opens real-time PVP. The request has no data of its own besides the
 * shared pageList. It is encoded through OperationBase.Serialize and rebuilt through
 * CreateInstanceFromString, which fills a blank instance with Deserialize. Code 139 is shared with
 * StartingRealPVPResponse, and levelConstraintName reports SubSystemType.RealPVP.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class StartingRealPVPRequest : RequestBase
    {
        /// <summary>
        /// The only serialized field, at tag 1, and it starts as an empty list.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Private, so a blank instance comes only from CreateInstanceFromString.
        /// </summary>
        private StartingRealPVPRequest() : base()
        {

        }

        /// <summary>
        /// The int argument is never read. This constructor is the public way to build the
        /// otherwise empty request.
        /// </summary>
        public StartingRealPVPRequest(int dummy)
        {
        }

        public override byte Code
        {
            get
            {
                return 139;
            }
        }

        public override string levelConstraintName
        {
            get
            {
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
                _pageList = value;
            }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            StartingRealPVPRequest startingRealPVPRequest = new StartingRealPVPRequest();
            startingRealPVPRequest.Deserialize(str);
            return startingRealPVPRequest;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<StartingRealPVPRequest>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode result returns early, so pageList keeps its current list.
            StartingRealPVPRequest pvpRequest = OperationBase.Deserialize<StartingRealPVPRequest>(str);
            if (pvpRequest == null)
                return;
            // Takes over the decoded list object rather than copying its entries.
            pageList = pvpRequest.pageList;
        }
    }
}
