/*
 * Carries a far-quest fight result; FightDataBase selects this class through include tag 1001, so
 * tags 210 to 250 live in their own nested message beside the base's tag 1.
 */
using ProtoBuf;
namespace Dorvimex.Game.IngameData
{
    [ProtoContract]
    public class FarQuestFightData : FightDataBase
    {
        [ProtoMember(210)]
        public bool isWin;
        [ProtoMember(220)]
        public int farQuestProgress;
        [ProtoMember(230)]
        public int farQuestStartWave;
        [ProtoMember(240)]
        public int monsterLevel;
        [ProtoMember(250)]
        public Dorvimex.Game.Entity.FarQuestEnemyDBEntity enemyData = new Dorvimex.Game.Entity.FarQuestEnemyDBEntity();
    }
}
