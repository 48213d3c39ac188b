/*
 * Carries a hero enchant-unlock request as Code 128, with the page list under tag 1. It declares
 * heroId and enchantId under tags 10 and 20, and the public constructor takes only the hero id.
 * The level-constraint name is "NoConstraint". Serialize hands the object to OperationBase.
 * CreateInstanceFromString builds an empty instance with the private constructor and fills it
 * through Deserialize.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroEnchantUnlockRequest : RequestBase
    {
        [ProtoMember(10)] public int heroId;

        [ProtoMember(20)] public int enchantId;

        /// <summary>
        /// Has no access modifier, so the field is private and reached through the pageList
        /// property.
        /// </summary>
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Used only by CreateInstanceFromString here; it leaves the ints at 0 and the page list
        /// empty.
        /// </summary>
        private HeroEnchantUnlockRequest()
        {
            
        }

        public HeroEnchantUnlockRequest(int heroId)
        {
            this.heroId = heroId;
        }

        public override byte Code {
            get {
                return 128;    
            }
        }

        public override string levelConstraintName {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new HeroEnchantUnlockRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroEnchantUnlockRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroEnchantUnlockRequest>(str);

            // A null copy stops the method before any field is assigned.
            if (tmp == null)
                return;
            heroId = tmp.heroId;
            // The page list is taken over by reference from the temporary copy.
            pageList = tmp.pageList;
        }
    }
}
