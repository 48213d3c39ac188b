/*
 * Real PVP rank progress with its rank table row and star counts.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    public class RealPVPRankLevelData : LevelExpData
    {
        public RealPVPRankExcelEntity excelEntity = new RealPVPRankExcelEntity();
        
        private int m_totalStar;

        public int totalStar
        {
            get
            {
                return this.m_totalStar;
            }
            set
            {
                // Values above 80 are stored as 80; there is no lower bound.
                this.m_totalStar = Math.Min(value, 80);
            }
        }

        public int star
        {
            // Stars within the rank: currentExp 23 with a row exp of 20 gives 3.
            get { return currentExp - excelEntity.exp; }
        }
    }
}
