/*
 * Protobuf contract for the state of one arena fight. It holds the opponent and its index, which
 * side won, the total damage and the kills on both sides. The player's hero team is set through
 * the inherited playerHeroTeam.
 */
using Dorvimex.Game.Entity;
using ProtoBuf;

namespace Dorvimex.Game.IngameData
{
	[ProtoContract]
	public class ArenaFightData : FightDataBase
	{
		[ProtoMember(320)]
		public PlayerArenaData enemyData = new PlayerArenaData();

		[ProtoMember(310)]
		public bool isAttackerWin = false;

        [ProtoMember(325)]
        public int enemyIndex = 0;

		[ProtoMember(330)]
		public long totalDamage = 0;

		[ProtoMember(340)]
		public int myKillCount = 0;

		[ProtoMember(350)]
		public int enemyKillCount = 0;

		public ArenaFightData(PlayerArenaData _enemyData, int _enemyIndex, HeroTeamDBEntity _playerHeroTeam, long _totalDamage = 0)
		{
            enemyData = _enemyData;
			enemyIndex = _enemyIndex;
            playerHeroTeam = _playerHeroTeam;
			totalDamage = _totalDamage;
		}

        /// <summary>
        /// The parameterless constructor lets the serializer create instances before it fills the
        /// fields.
        /// </summary>
        public ArenaFightData():base()
        {

        }

 
	}
}
