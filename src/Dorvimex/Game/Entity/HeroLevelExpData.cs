/*
 * Level and experience progress paired with its hero level table row.
 */
namespace Dorvimex.Game.Entity
{
    public class HeroLevelExpData : LevelExpData
    {
        public HeroLevelExcelEntity heroLevelData = new HeroLevelExcelEntity();
    }
}
