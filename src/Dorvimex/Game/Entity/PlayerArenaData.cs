/*
 * Holds an arena snapshot of a player, built on the player's partial data, and serializes it with
 * protobuf. The snapshot has the defend team, a fight state for each hero keyed by hero entity,
 * and a rank. `ListOfPlayerArenaData` wraps many snapshots so they serialize as one message. Two
 * snapshots count as the same team when their sorted hero ids match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class PlayerArenaData: PlayerPartialData
	{
		[ProtoMember(210)]
		public HeroTeamDBEntity defendTeamData;//runtime生成的


		[ProtoMember(220)]
		public Dictionary<HeroDBEntity,SingleHeroFightData> arenaDefendTeam = new Dictionary<HeroDBEntity, SingleHeroFightData>();

		[ProtoMember(230)]
		public int rankPosition;//1位开始，-1表示排不进排名（表示对手不是玩家）


		public PlayerArenaData()
		{
			this.exp = 0;
		}
		public PlayerArenaData(PlayerDBEntity fullData, HeroTeamDBEntity defendTeamData,List<HeroDBEntity> arenaDefendTeam)
            : base(fullData)
        {
			this.defendTeamData = defendTeamData;
			// Heroes already present as keys are added only once. Each new hero starts with
			// `SingleHeroFightData(heroId, 100f, 0f)`.
			this.arenaDefendTeam = new Dictionary<HeroDBEntity, SingleHeroFightData>();
			foreach (HeroDBEntity hero in arenaDefendTeam)
			{
				if(!this.arenaDefendTeam.ContainsKey(hero))
					this.arenaDefendTeam.Add(hero, new SingleHeroFightData(hero.heroId, 100f, 0f));
			}
        }

		public bool checkingTeamIsSame(PlayerArenaData another)
		{
			try
			{
				// Sorting both id lists makes the order of heroes irrelevant. For example, {3,1}
				// matches {1,3}, but {1,1} does not match {1} because the counts differ.
				List<int> selfHeroList = this.arenaDefendTeam.Select(a => a.Key.heroId).OrderBy(a=>a).ToList<int>();
				List<int> anotherHeroList = another.arenaDefendTeam.Select(a => a.Key.heroId).OrderBy(a => a).ToList<int>();

				if (selfHeroList.Count != anotherHeroList.Count)
					return false;
				for(int i=0;i<selfHeroList.Count;i++)
				{
					if (selfHeroList[i] != anotherHeroList[i])
						return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				// Any exception gives false, including a null `another`.
				return false;
			}

		}

	}

	[ProtoContract]
	public class ListOfPlayerArenaData
    {
        [ProtoMember(10)]
        public List<PlayerArenaData> list = new List<PlayerArenaData>();
    }
}
