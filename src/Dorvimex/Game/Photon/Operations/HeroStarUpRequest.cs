/*
 * Carries a request to raise one hero's stars as Code 17, with the hero id under tag 10 and the
 * page list under tag 1. The level-constraint name is "HeroStar". A sender builds it with the hero
 * id and calls Serialize through OperationBase. A receiver calls CreateInstanceFromString, which
 * builds an empty instance with the private constructor and fills it through Deserialize.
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
    public class HeroStarUpRequest : RequestBase
    {
        [ProtoMember(10)] public int heroId;

        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Leaves heroId at 0 and the page list empty until Deserialize assigns values.
        /// </summary>
        private HeroStarUpRequest() { }

        public HeroStarUpRequest(int heroId)
        {
            this.heroId = heroId;
        }

        public override byte Code
        {
            get { return 17; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.HeroStar.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new HeroStarUpRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroStarUpRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroStarUpRequest>(str);

            // On a null copy the method returns early, so the instance keeps its previous heroId
            // and page list.
            if (tmp == null)
                return;

            heroId = tmp.heroId;
            // The page list is shared by reference with the temporary copy, not cloned.
            pageList = tmp.pageList;
        }
    }
}
