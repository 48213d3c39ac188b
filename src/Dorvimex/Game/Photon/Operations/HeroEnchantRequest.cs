/*
 * Carries a request to enchant a hero as Code 129. It holds the hero id, an enchant id and a boost
 * flag under tags 10, 20 and 30, and the page list under tag 1. The level-constraint name is
 * "NoConstraint". A sender builds it with all three values and calls Serialize. A receiver calls
 * CreateInstanceFromString, which creates an empty instance and copies the parsed fields in
 * through Deserialize.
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
    public class HeroEnchantRequest : RequestBase
    {
        [ProtoMember(10)] public int heroId;

        [ProtoMember(20)] public int enchantId;

        /// <summary>
        /// A bool whose default is false; an instance whose Deserialize returned early therefore
        /// reads as not boosted.
        /// </summary>
        [ProtoMember(30)] public bool isBoost;

        /// <summary>
        /// Has no access modifier, so the field is private and exposed only through the pageList
        /// property.
        /// </summary>
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private HeroEnchantRequest() { }

        public HeroEnchantRequest(int heroId, int enchantId, bool isBoost)
        {
            this.heroId = heroId;
            this.enchantId = enchantId;
            this.isBoost = isBoost;
        }

        public override byte Code
        {
            get { return 129; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new HeroEnchantRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroEnchantRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroEnchantRequest>(str);

            // Returning early on a null copy leaves heroId and enchantId at their current values,
            // 0 for a fresh instance.
            if (tmp == null)
                return;

            heroId = tmp.heroId;
            enchantId = tmp.enchantId;
            isBoost = tmp.isBoost;
            // The page list from the temporary copy is shared by reference with this instance.
            pageList = tmp.pageList;
        }
    }
}
