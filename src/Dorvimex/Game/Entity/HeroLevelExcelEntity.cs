/*
 * Describes one hero level row: the level number, which is also its ID, the total experience that
 * reaches it, and base attribute values parsed from a CSV cell into an AttributeType to float
 * dictionary. HeroLevelExcelManager reads totalExp across these rows to turn an experience total
 * into a level.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class HeroLevelExcelEntity : DataWithID<int>
	{
		public override int ID {
			get { return level; }
		}
        
		[CSVData("level", Translator = "StringToInt")]
		[ProtoMember(10)]
		public int  level { get; set; }

		[CSVData("totalExp", Translator = "StringToInt")]
		[ProtoMember(20)]
        public int totalExp { get; set; }

		[CSVData("heroLevelAttributeBase", Translator="StringToAttributeTypeFloatDict")]
		[ProtoMember(30)]
		public Dictionary<AttributeType, float> heroLevelAttributeBase = new Dictionary<AttributeType, float> ();
        
        // StringToXXX function can only accept public and return object
        public object StringToAttributeTypeFloatDict(string str) {
            var result = new Dictionary<AttributeType, float>();
            try {
                var list = (List<StringList>)this.StringToListOfStringList(str);
                if(list != null) {
                    foreach(var item in list) {
                        if(item.List.Count == 2) {
                            var key = (AttributeType)this.StringToEnumObject(item.List[0], typeof(AttributeType));
                            var value = Convert.ToSingle(item.List[1], System.Globalization.CultureInfo.InvariantCulture);
                            result.Add(key, value);
                        }
                    }
                }
            }catch(Exception) {}
            return result;
        }
		public override string ToString()
		{
			return string.Format("level:{0}, exp:{1}", level, totalExp);
		}
	}
}
