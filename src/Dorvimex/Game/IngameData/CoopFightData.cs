/*
 * Extends NormalFightData with a hero list and a host-client flag; protobuf-net writes these two
 * fields in a nested message under NormalFightData's include tag 1004.
 */
using ProtoBuf;
using System.Collections.Generic;
using UnityEngine;
namespace Dorvimex.Game.IngameData
{
    [ProtoContract]
    public class CoopFightData : NormalFightData
    {
        /// <summary>
        /// Reusing 160 and 170 from NormalFightData does not clash, because each class in the
        /// include chain keeps its own tag space.
        /// </summary>
        [ProtoMember(160)]
        public List<Dorvimex.Game.Entity.HeroDBEntity> heroList = new List<Dorvimex.Game.Entity.HeroDBEntity>();
        [ProtoMember(170)]
        public bool isHostClient = false;

        public CoopFightData()
        {

        }
        public CoopFightData(string _id, List<Dorvimex.Game.Entity.HeroDBEntity> _heroList, bool isHostClient)
        {
            id = _id;
            heroList = _heroList;
            this.isHostClient = isHostClient;
        }
    }
}
