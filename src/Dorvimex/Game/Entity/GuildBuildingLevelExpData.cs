/*
 * Level and experience progress paired with its guild building level row.
 */
namespace Dorvimex.Game.Entity
{
    public class GuildBuildingLevelExpData : LevelExpData
    {
        public GuildBuildingLevelExcelEntity buildingLevelData = new GuildBuildingLevelExcelEntity();
    }
}
