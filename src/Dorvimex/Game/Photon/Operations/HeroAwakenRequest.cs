/*
 * Carries a request to awaken one hero, identified by heroId under protobuf tag 10, with the page
 * list under tag 1. Its Code is 116, the same as HeroAwakenResponse. The level-constraint name is
 * the text "NoConstraint". Serialize passes the object to OperationBase. CreateInstanceFromString
 * builds an empty instance through the private constructor and fills it with Deserialize.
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
    public class HeroAwakenRequest : RequestBase
    {
        [ProtoMember(10)] public int heroId;

        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Used by CreateInstanceFromString; it leaves heroId at 0 and the page list empty until
        /// Deserialize copies values in.
        /// </summary>
        private HeroAwakenRequest() { }

        public HeroAwakenRequest(int heroId)
        {
            this.heroId = heroId;
        }

        public override byte Code
        {
            get { return 116; }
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
            var ret = new HeroAwakenRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroAwakenRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroAwakenRequest>(str);

            // On a null copy the early return leaves heroId and the page list unchanged.
            if (tmp == null)
                return;

            heroId = tmp.heroId;
            // The list from the temporary copy is taken over by reference, not copied entry by
            // entry.
            pageList = tmp.pageList;
        }
    }
}
