/*
 * Describes one row of a table of computer-controlled players. Each public property is filled from
 * the CSV column named in its CSVData attribute, converted by the named translator, and serialized
 * by protobuf-net under its ProtoMember number. The row is keyed by memberName through the ID
 * override, so a string-keyed DataWithIDManager can look rows up by that name.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class AIPlayerExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// ID returns memberName, so any lookup by ID in the manager is a lookup by this column.
        /// </summary>
        public override string ID { get { return memberName; } }
        [CSVData("memberName")]
        [ProtoMember(10)]
        public string memberName { get; set; }
        [ProtoMember(20)]
        [CSVData("playerNickName")]
        public string playerNickName{ get; set; }
        [ProtoMember(30)]
        [CSVData("playerPicName")]
        public string playerPicName { get; set; }
        [CSVData("level", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int level { get; set; }
        [CSVData("arenaExp", Translator = "StringToInt")]
        [ProtoMember(50)]
        public int arenaExp { get; set; }
        /// <summary>
        /// Tag 55 sits between 50 and 60. Tags are the protobuf wire field numbers, so changing an
        /// existing one stops older serialized data from mapping onto this property.
        /// </summary>
        [ProtoMember(55)]
        [CSVData("arenaELO", Translator = "StringToFloat")]
        public float arenaELO { get; set; }
        [CSVData("heroLevel", Translator = "StringToInt")]
        [ProtoMember(59)]
        public int heroLevel { get; set; }
        [CSVData("heroTeam", Translator = "StringToIntList")]
        [ProtoMember(60)]
        public List<int> heroTeam { get; set; }
        [CSVData("heroStar", Translator = "StringToInt")]
        [ProtoMember(70)]
        public int heroStar { get; set; }
        [ProtoMember(80)]
        [CSVData("heroRank", Translator = "StringToInt")]
        public int heroRank { get; set; }
        [CSVData("summitHeroLevel", Translator = "StringToInt")]
        [ProtoMember(85)]
        public int summitHeroLevel { get; set; }
        [ProtoMember(90)]
        [CSVData("summitHeroTeam", Translator = "StringToIntList")]
        public List<int> summitHeroTeam { get; set; }
        [ProtoMember(100)]
        [CSVData("summitHeroStar", Translator = "StringToInt")]
        public int summitHeroStar { get; set; }
        [CSVData("summitHeroRank", Translator = "StringToInt")]
        [ProtoMember(110)]
        public int summitHeroRank { get; set; }
    }
}
