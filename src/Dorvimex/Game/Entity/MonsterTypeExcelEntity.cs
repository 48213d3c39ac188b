/*
 * Holds a monster type: an id, a name, and a dictionary of base values per attribute type that the
 * StringToAttributeTypeFloatDict translator parses from one CSV column.
 */
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]

    /// <summary>
    /// 怪物类型表
    /// </summary>
    public class MonsterTypeExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [CSVData("typeName")]
        [ProtoMember(20)]
        public string typeName { get; set; }

        [ProtoMember(30)]
        [CSVData("monsterTypeAttributeBase", Translator = "StringToAttributeTypeFloatDict")]
        public Dictionary<AttributeType, float> monsterTypeAttributeBase = new Dictionary<AttributeType, float>();// 字典

        /// <summary>
        /// Splits the text with the inherited StringToListOfStringList and keeps only pairs of
        /// exactly two items. The first item becomes an AttributeType, and the second is parsed as
        /// a float in the invariant culture, so "1.5" works and "1,5" does not.
        /// </summary>
        public object StringToAttributeTypeFloatDict(string str)
        {
            Dictionary<AttributeType, float> float_dict = new Dictionary<AttributeType, float>();
            // Any exception, including a second pair for an attribute already added, ends parsing
            // silently and returns the pairs added before it.
            try
            {
                List<StringList> attrList = (List<StringList>)StringToListOfStringList(str);
                if (attrList != null)
                {
                    foreach (StringList attrName in attrList)
                    {

                        if (attrName.List.Count == 2)
                        {

                            AttributeType key = (AttributeType)(int)StringToEnumObject(attrName.List[0], typeof(AttributeType));
                            float value = Convert.ToSingle(attrName.List[1], System.Globalization.CultureInfo.InvariantCulture);
                            float_dict.Add(key, value);
                        }
                    }
                }

            }
            catch (Exception e)
            {
            }

            return float_dict;
        }
    }
}
