/*
 * Describes the attributes a hero gains at one star level: a row id, the hero id, the star count,
 * and a CSV cell parsed into an AttributeType to float dictionary. HeroStarExcelManager groups
 * these rows by hero and star.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class HeroStarExcelEntity : DataWithID<int>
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

		[CSVData("star", Translator = "StringToInt")]
		[ProtoMember(30)]
		public int  star { get; set; }

		[CSVData("levelAttributes", Translator="StringToAttributeTypeFloatDict")]
		[ProtoMember(40)]
		public Dictionary<AttributeType, float> levelAttribute = new Dictionary<AttributeType, float> ();
        
        // StringToXXX function can only accept public and return object
        public object StringToAttributeTypeFloatDict(string str) {
            var result = new Dictionary<AttributeType, float>();
            try {
                var list = (List<StringList>)this.StringToListOfStringList(str);
                if(list != null) {
                    foreach(var item in list) {
                        if(item.List.Count == 2) {
                            var key = (AttributeType)this.StringToEnumObject(item.List[0], typeof(AttributeType));
                            var value = (float)this.StringToFloat(item.List[1]);
                            result.Add(key, value);
                        }
                    }
                }
            }catch(Exception) {}
            return result;
        }

        public override string ToString()
        {
            return string.Format("heroId={0}, star={1}, attrs={2}", heroId, star, levelAttribute.Count);
        }
	}
}
