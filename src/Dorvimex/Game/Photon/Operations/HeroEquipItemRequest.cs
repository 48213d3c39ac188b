/*
 * Carries a request to equip items on one hero as Code 14. It holds the hero id under tag 10 and a
 * list of int equipment positions under tag 20, with the page list under tag 1. The
 * level-constraint name is "HeroEquip". A sender uses the public constructor and Serialize. A
 * receiver uses CreateInstanceFromString, which fills an empty instance through Deserialize.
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
    public class HeroEquipItemRequest : RequestBase
    {
        [ProtoMember(10)] public int heroId;

        /// <summary>
        /// Starts as an empty list; an empty list still serializes, so a request can name no
        /// positions at all.
        /// </summary>
        [ProtoMember(20)] public List<int> equipPos = new List<int>();

        [ProtoMember(1)] List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private HeroEquipItemRequest() { }

        public HeroEquipItemRequest(int heroId, List<int> equipPos)
        {
            this.heroId = heroId;
            // The caller's list is kept by reference rather than copied.
            this.equipPos = equipPos;
        }

        public override byte Code
        {
            get { return 14; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.HeroEquip.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new HeroEquipItemRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroEquipItemRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroEquipItemRequest>(str);

            // A null copy leaves heroId, equipPos and the page list as they were.
            if (tmp == null)
                return;

            heroId = tmp.heroId;
            equipPos = tmp.equipPos;
            pageList = tmp.pageList;
        }
    }
}
