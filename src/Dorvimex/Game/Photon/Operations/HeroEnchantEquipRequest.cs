/*
 * Carries a request to enchant one piece of a hero's equipment as Code 19. The hero id, the
 * equipment position and a list of material items sit under tags 10, 20 and 30, and the page list
 * under tag 1. The level-constraint name is "EquipEnchantPage". Serialize and
 * CreateInstanceFromString go through OperationBase, and CreateInstanceFromString fills an empty
 * instance with Deserialize.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroEnchantEquipRequest : RequestBase
    {
        [ProtoMember(10)] public int heroId;

        [ProtoMember(20)] public int equipPos;

        /// <summary>
        /// Starts as an empty list so the private constructor never leaves it null; the public
        /// constructor replaces it with the caller's list.
        /// </summary>
        [ProtoMember(30)] public List<ItemDBEntity> materialList = new List<ItemDBEntity>();

        /// <summary>
        /// Has no access modifier, so the field is private and reachable only through the pageList
        /// property.
        /// </summary>
        [ProtoMember(1)] List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private HeroEnchantEquipRequest() { }

        public HeroEnchantEquipRequest(int heroId, int equipPos, List<ItemDBEntity> materialList)
        {
            this.heroId = heroId;
            this.equipPos = equipPos;
            // The material list is stored by reference, so items the caller adds or removes
            // afterwards change what Serialize writes.
            this.materialList = materialList;
        }

        public override byte Code
        {
            get { return 19; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.EquipEnchantPage.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new HeroEnchantEquipRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroEnchantEquipRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroEnchantEquipRequest>(str);

            // On a null copy all four fields keep their previous values; for a fresh instance that
            // is 0, 0 and two empty lists.
            if (tmp == null)
                return;

            heroId = tmp.heroId;
            equipPos = tmp.equipPos;
            materialList = tmp.materialList;
            // Both lists are taken from the temporary copy by reference, so nothing is cloned.
            pageList = tmp.pageList;
        }
    }
}
