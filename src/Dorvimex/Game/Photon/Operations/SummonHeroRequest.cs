/*
 * Carries a request to summon one hero as Code 18, with the hero id under tag 10 and the page list
 * under tag 1. The level-constraint name is "HeroPage". A sender builds it with the hero id and
 * calls Serialize, which hands it to OperationBase. A receiver calls CreateInstanceFromString,
 * which makes an empty instance and then fills it through Deserialize.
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
    public class SummonHeroRequest : RequestBase
    {
        [ProtoMember(10)] public int heroId;

        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Leaves heroId at 0 and the page list empty; CreateInstanceFromString relies on it.
        /// </summary>
        private SummonHeroRequest() { }

        public SummonHeroRequest(int heroId)
        {
            this.heroId = heroId;
        }

        public override byte Code
        {
            get { return 18; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.HeroPage.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new SummonHeroRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SummonHeroRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<SummonHeroRequest>(str);

            // If the parsed copy is null, the early return keeps heroId and the page list
            // unchanged.
            if (tmp == null)
                return;

            heroId = tmp.heroId;
            // Takes over the temporary copy's list by reference rather than copying its entries.
            pageList = tmp.pageList;
        }
    }
}
