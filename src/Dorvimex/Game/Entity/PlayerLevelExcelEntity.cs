/*
 * Holds one row of the player level table, keyed by level, with the cumulative experience needed
 * for that level and the limits that come with it.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PlayerLevelExcelEntity : DataWithID<int>
    {
        public override int ID { get { return level; } }

        [CSVData("level", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int level { get; set; }

        /// <summary>
        /// totalExp is cumulative. PlayerLevelExcelManager binary-searches these values, so rows
        /// must rise in totalExp in list order.
        /// </summary>
        [CSVData("totalExp", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int totalExp { get; set; }

        [CSVData("maximumEnergy", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int maximumEnergy { get; set; }

        /// <summary>
        // 选手最高等级被 英雄最高等级 所限制
        // 在对应的 HeroLevelExcelId 中定义
        // 但现在调整后，选手等级不再于英雄等级同步
        // 取而代之的是选手等级上限随着选手等级而提升
        /// </summary>
        [ProtoMember(40)]
        [CSVData("maximumHeroLevel", Translator = "StringToInt")]
        public int maximumHeroLevel { get; set; }

        /// <summary>
        /// 点金之手 id
        /// 参看 VIPExcel 中的内容以获得可挑战的次数
        /// </summary>
        [ProtoMember(50)]
        [CSVData("midasHandValue", Translator = "StringToInt")]
        public int midasHandValue { get; set; }

        [ProtoMember(60)]
        [CSVData("energyWhenLvUp", Translator = "StringToInt")]
        public int energyWhenLvUp { get; set; }

        [CSVData("maxFriendAmount", Translator = "StringToInt")]
        [ProtoMember(70)]
        public int maxFriendAmount { get; set; }

        /// <summary>
        /// Example output for level 5 with 1200 exp and 60 maximum energy: level:5, exp:1200,
        /// energy:60.
        /// </summary>
        public override string ToString()
        {
            return string.Format("level:{0}, exp:{1}, energy:{2}", level, totalExp, maximumEnergy);
        }
    }
}
