/*
 * Protobuf-serialized enchant record for one hero, keeping at most one EnchantDBEntity per
 * AttributeType.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Utilities
{
    [ProtoContract]
    public class HeroEnchantData
    {
        /// <summary>
        /// Tags 10, 20 and 30 identify the fields on the wire, so changing them stops already
        /// stored data from being read.
        /// </summary>
        [ProtoMember(10)]
        public int heroId;
        [ProtoMember(20)]
        public int enchantId;
        [ProtoMember(30)]
        public Dictionary<AttributeType, EnchantDBEntity> attributeDic = new Dictionary<AttributeType, EnchantDBEntity>();


        /// <summary>
        /// Parameterless constructor that protobuf-net uses to create instances.
        /// </summary>
        public HeroEnchantData()
        {

        }

        /// <summary>
        /// Data whose type is already present replaces the earlier entry.
        /// </summary>
        public void addParam(EnchantDBEntity data)
        {
            if (attributeDic.ContainsKey(data.type))
            {
                attributeDic[data.type] = data;
            }
            else
            {
                attributeDic.Add(data.type, data);
            }
        }



    }
}
