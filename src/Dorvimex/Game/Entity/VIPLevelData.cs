/*
 * Level and experience progress paired with its VIP table row.
 */
using Dorvimex.Game.Entity;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    public class VIPLevelData : LevelExpData
    {
        public VIPExcelEntity vipExcelData = new VIPExcelEntity();
    }
}
