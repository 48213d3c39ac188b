/*
 * Carries a request to buy skill points as a protobuf-net contract, with the payload nextCount
 * under tag 10 and the page list under tag 1. A sender builds it with the public constructor and
 * calls Serialize, which hands the whole object to OperationBase. A receiver calls
 * CreateInstanceFromString, which makes an empty instance and fills it through Deserialize. Its
 * Code is 47, the same value BuySkillPointResponse returns.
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
    public class BuySkillPointRequest : RequestBase
    {
        [ProtoMember(10)]
        public int nextCount;

        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Has no access modifier, so it is private; CreateInstanceFromString relies on it to get
        /// an instance whose fields are still at their defaults.
        /// </summary>
        BuySkillPointRequest()
        {
            
        }

        public BuySkillPointRequest(int nextCount)
        {
            this.nextCount = nextCount;
        }

        public override byte Code{
            get{
                return 47;
            }
        }

        public override string levelConstraintName {
            // The enum member's name, here "HeroSkill", is returned as text rather than its
            // numeric value.
            get { return SubSystemType.HeroSkill.ToString(); }
        }
        
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new BuySkillPointRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<BuySkillPointRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<BuySkillPointRequest>(str);

            // A null copy makes the method return early and leave every field as it was, so an
            // instance from CreateInstanceFromString keeps nextCount 0 and an empty page list.
            if (tmp == null)
                return;

            nextCount = tmp.nextCount;
            // Assigning through the setter makes this instance share the list object held by the
            // temporary copy; the entries are not copied.
            pageList = tmp.pageList;
        }
    }
}
