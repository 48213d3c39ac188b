/*
 * Describes the prices for one star count: the summon price and the price of adding a star, with
 * the star count serving as the row ID.
 */
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;


namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class HeroStarPriceExcelEntity : DataWithID<int>
	{
		public override int ID {
			get { return star; }
		}
        
		[CSVData("star", Translator = "StringToInt")]
		[ProtoMember(10)]
		public int  star { get; set; }
        
		[CSVData("summonPrice", Translator = "StringToInt")]
		[ProtoMember(20)]
		public int  summonPrice { get; set; }

		[CSVData("addStarPrice", Translator = "StringToInt")]
		[ProtoMember(30)]
		public int  addStarPrice { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}", star, summonPrice, addStarPrice);
        }
	}
}
