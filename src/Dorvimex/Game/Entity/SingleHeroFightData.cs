/*
 * Protobuf message that holds one hero's state in a fight: life and mana percentages, damage and
 * healing totals, and a friend flag.
 */
using Dorvimex.Core.DataStructures;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class SingleHeroFightData
    {
        [ProtoMember(10)]
        public int heroId;
        [ProtoMember(20)]
        public float lifePercentage;
        [ProtoMember(30)]
        public float manaPercentage;

        [ProtoMember(40)]
        public long damageAmount;
        [ProtoMember(50)]
        public long healAmount;


        [ProtoMember(60)]
        public bool isFriendCharater;

        /// <summary>
        /// Life defaults to 100 and mana to 0 unless other values are passed.
        /// </summary>
        public SingleHeroFightData(int id, float life = 100, float mana = 0)
        {
            this.heroId = id;
            this.lifePercentage = life;
            this.manaPercentage = mana;
        }

        /// <summary>
        /// Leaves every field zero, life included.
        /// </summary>
        public SingleHeroFightData()
        {

        }

    }
}
