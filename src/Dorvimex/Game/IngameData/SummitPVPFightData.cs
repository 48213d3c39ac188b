/*
 * Stores a PvP fight result: an attacker-win flag, a list of bools, the enemy's arena data and
 * both sides' heroes grouped into teams. ListOfHeroDBEntity wraps one team because protobuf-net
 * cannot serialize a list of lists directly, and the static converter builds those wrappers from a
 * flat hero list.
 */
using ProtoBuf;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.IngameData
{
	[ProtoContract]
	public class ListOfHeroDBEntity
	{
		[ProtoMember(10)]
		public List<Dorvimex.Game.Entity.HeroDBEntity> heroes = new List<Dorvimex.Game.Entity.HeroDBEntity>();
    }

    [ProtoContract]
	public class SummitPVPFightData : FightDataBase
	{
		[ProtoMember(410)]
		public bool isAttackerWin = false;
        [ProtoMember(420)]
        public List<bool> isAttackerSingleFightWin = new List<bool>();

        [ProtoMember(430)]
        public Dorvimex.Game.Entity.PlayerSummitArenaData enemyData = new Dorvimex.Game.Entity.PlayerSummitArenaData();
        [ProtoMember(440)]
        public List<ListOfHeroDBEntity> playerHeroes = new List<ListOfHeroDBEntity>();
        [ProtoMember(450)]
        public List<ListOfHeroDBEntity> enemyHeroes = new List<ListOfHeroDBEntity>();

        [ProtoMember(460)]
        public long totalDamage = 0;

        /// <summary>
        /// Replaces playerHeroTeam with a fresh empty team and keeps the passed lists by reference;
        /// the two win fields stay at their defaults.
        /// </summary>
        public SummitPVPFightData(List<ListOfHeroDBEntity> playerHeroes, List<ListOfHeroDBEntity> enemyHeroes, Dorvimex.Game.Entity.PlayerSummitArenaData enemyData, long totalDamage)
        {
            playerHeroTeam = new Dorvimex.Game.Entity.HeroTeamDBEntity();

            this.playerHeroes = playerHeroes;
            this.enemyHeroes = enemyHeroes;
            this.enemyData = enemyData;
            this.totalDamage = totalDamage;
        }
        public SummitPVPFightData()
        {

        }

        /// <summary>
        /// Splits the flat list into consecutive teams of HEROES_PER_TEAM; with a size of 5 and 12
        /// heroes, indices 0, 5 and 10 open groups, giving teams of 5, 5 and 2. An empty list
        /// returns an empty result, and a team size of 0 throws DivideByZeroException.
        /// </summary>
        public static List<ListOfHeroDBEntity> convertListOfHeroDBEntity_to_ListOfListOfHeroDBEntity(List<Dorvimex.Game.Entity.HeroDBEntity> heroes)
        {
            List<ListOfHeroDBEntity> result = new List<ListOfHeroDBEntity>();

            ListOfHeroDBEntity heroList_tmp = null;

            for (int i = 0; i < heroes.Count; ++i)
            {
                if (i % GameDefinitions.Instance.HEROES_PER_TEAM == 0)
                {
                    if (heroList_tmp != null)
                    {
                        result.Add(heroList_tmp);
                    }
                    heroList_tmp = new ListOfHeroDBEntity();
                }

                heroList_tmp.heroes.Add(heroes[i]);
            }

            // Flushes the last group, which may be partial; heroList_tmp is null here only when
            // the input was empty.
            if (heroList_tmp != null)
            {
                result.Add(heroList_tmp);
            }

            return result;
        }

    }
}
