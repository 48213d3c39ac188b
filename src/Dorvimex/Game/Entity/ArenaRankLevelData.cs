/*
 * Level and experience progress paired with its arena rank table row.
 */
namespace Dorvimex.Game.Entity
{
    public class ArenaRankLevelData : LevelExpData
    {
        public ArenaRankExcelEntity excelEntity = new ArenaRankExcelEntity();
    }
}
