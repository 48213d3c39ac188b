/*
 * Carries a request for the real-time PVP season bonus. The request has no data of its own besides
 * the shared pageList. Serialize encodes it through OperationBase. CreateInstanceFromString builds
 * a blank instance through the private constructor and fills it with Deserialize. Code 148 is
 * shared with RealPVPGetSeasonBonusResponse, and levelConstraintName reports
 * SubSystemType.RealPVP.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RealPVPGetSeasonBonusRequest : RequestBase
    {
        /// <summary>
        /// The only serialized field, at tag 1, and it starts as an empty list.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Private, so the only parameterless way to get an instance is through
        /// CreateInstanceFromString.
        /// </summary>
        private RealPVPGetSeasonBonusRequest() : base()
        {

        }

        /// <summary>
        /// The int argument is never read, and unlike the private constructor this one does not
        /// name base(). Both end up in the base class's parameterless constructor, since C# calls
        /// it implicitly.
        /// </summary>
        public RealPVPGetSeasonBonusRequest(int dummy)
        {
        }

        public override byte Code
        {
            get
            {
                return 148;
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
            RealPVPGetSeasonBonusRequest seasonBonusRequest = new RealPVPGetSeasonBonusRequest();
            seasonBonusRequest.Deserialize(str);
            return seasonBonusRequest;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<RealPVPGetSeasonBonusRequest>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode result leaves pageList as it was, so a blank instance keeps its empty
            // list.
            RealPVPGetSeasonBonusRequest bonusRequest = OperationBase.Deserialize<RealPVPGetSeasonBonusRequest>(str);
            if (bonusRequest == null)
                return;
            // Adopts the decoded list object itself.
            pageList = bonusRequest.pageList;
        }
    }
}
