/*
 * Carries a request to rank up one hero as Code 16, with the hero id under tag 10 and the page
 * list under tag 1. The level-constraint name is "HeroRank". A sender builds it with the hero id
 * and calls Serialize, which hands it to OperationBase. A receiver calls CreateInstanceFromString,
 * which creates an empty instance with the private constructor and then copies the parsed fields
 * in through Deserialize.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroRankUpRequest : RequestBase
    {
        [ProtoMember(10)] public int heroId;

        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Leaves heroId at 0 and the page list empty; CreateInstanceFromString depends on this
        /// before deserializing.
        /// </summary>
        private HeroRankUpRequest() { }

        public HeroRankUpRequest(int heroId)
        {
            this.heroId = heroId;
        }

        public override byte Code
        {
            get { return 16; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.HeroRank.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new HeroRankUpRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroRankUpRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroRankUpRequest>(str);

            // If the parsed copy is null, the instance is returned with its fields unchanged
            // rather than signalling failure.
            if (tmp == null)
                return;

            heroId = tmp.heroId;
            // The list comes across by reference, so both objects point at the same page list.
            pageList = tmp.pageList;
        }
    }
}
