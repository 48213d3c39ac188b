/*
 * Level progress for an equipment rank, holding that rank's table row.
 */
using System.Linq;

namespace Dorvimex.Game.Entity
{
    public class EquipLevelExpData : LevelExpData
    {
        public EquipRankExcelEntity rankData = new EquipRankExcelEntity();

        public int getMaxEnchantValue
        {
            get
            {
                // Returns the value under the key that comes last in the table's key enumeration,
                // or 0 when the table is empty.
                if (rankData.enchantTable.Count > 0)
                {
                    return rankData.enchantTable[rankData.enchantTable.Keys.Last()];
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
