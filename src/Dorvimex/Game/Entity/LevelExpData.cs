/*
 * Shared level progress fields; subclasses add the matching table row.
 */
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Entity
{
    public class LevelExpData
    {
        public int totalExp;
        public int level;
        public bool hasNextLevel;
        public int currentExp;
        public int nextLevelExp;

        public override string ToString()
        {
            // Formats level 3 with 40 of 100 experience as "Lv.3 40/100".
            return string.Format("Lv.{0} {1}/{2}", level, currentExp, nextLevelExp);
        }
    }
}
