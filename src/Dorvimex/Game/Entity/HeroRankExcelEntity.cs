/*
 * Describes one hero-and-rank row with its own numeric id, the hero id, the rank, an equipment id
 * list, and the picture, icon and prefab style names for that rank. HeroRankExcelManager groups
 * these rows by heroId and rank, while the id column alone serves as the row ID.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class HeroRankExcelEntity : DataWithID<int>
	{
		public override int ID {
			get { return id; }
		}
        
		[CSVData("id", Translator = "StringToInt")]
		[ProtoMember(10)]
		public int  id { get; set; }
        
		[CSVData("heroId", Translator = "StringToInt")]
		[ProtoMember(20)]
		public int  heroId { get; set; }

		[CSVData("rank", Translator = "StringToInt")]
		[ProtoMember(30)]
		public int  rank { get; set; }

		[CSVData("equipList", Translator = "StringToIntList")]
		[ProtoMember(40)]
		public List<int> equipList = new List<int> ();

        [CSVData("heroPic")]
        [ProtoMember(50)]
        public string heroPic = string.Empty;

        [CSVData("heroIcon")]
        [ProtoMember(60)]
        public string heroIcon = string.Empty;

        [CSVData("heroPrefabStyle")]
        [ProtoMember(70)]
        public string heroPrefabStyle = string.Empty;

        public override string ToString()
        {
            return string.Format("{0}, {1}", heroId, rank);
        }
	}
}
