/*
 * Level and experience progress paired with its player level table row.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    public class PlayerLevelExpData : LevelExpData
    {
        public PlayerLevelExcelEntity playerLevelData = new PlayerLevelExcelEntity();
    }
}
