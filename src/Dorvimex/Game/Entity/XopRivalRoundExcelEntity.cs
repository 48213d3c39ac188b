/*
 * Defines rival round rows with a localized name, buff multipliers per property, and item rewards
 * for winning and losing. Two CSV translators turn cell text into a property-to-multiplier map and
 * into item lists. The buff lookups treat any property with no entry as a neutral factor of 1.0
 * and multiply the factors across a list of properties.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class XopRivalRoundExcelEntity : DataWithID<string>
    {
        private static string s_RivalRoundNameCategory = "RivalRoundNameCategory";

        
        public override string ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }

        /// <summary>
        /// The string id is used directly as the localization key.
        /// </summary>
        public string getName
        {
            get
            {
                return Localizer.GetLocalization(s_RivalRoundNameCategory, id, true);
            }
        }

        [CSVData("buffParams", Translator = "StringToBuffParamsDic")]
        [ProtoMember(30)]
        public Dictionary<string, float> buffParams { get; set; }

        [CSVData("winReward", Translator = "StringToItemList")]
        [ProtoMember(40)]
        public List<ItemDBEntity> winReward { get; set; }

        [CSVData("loseReward", Translator = "StringToItemList")]
        [ProtoMember(50)]
        public List<ItemDBEntity> loseReward { get; set; }


        /// <summary>
        /// Removes line breaks and keeps each two-entry group as itemId then quantity. Groups of
        /// another size, or values that are not integers, are skipped. Null or empty input gives an
        /// empty list.
        /// </summary>
        public object StringToItemList(string str)
        {
            if (str == null)
            {
                return new List<ItemDBEntity>();
            }

            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }

            DataBase helper = new DataBase();

            List<ItemDBEntity> resultItemList = new List<ItemDBEntity>();
            List<StringList> itemList = (List<StringList>)helper.StringToListOfStringList(str);
         
            foreach (StringList itemKeyValue in itemList)
            {
                if (itemKeyValue.List.Count == 2)
                {
                    try
                    {
                        ItemDBEntity item = new ItemDBEntity();
                        item.itemId = (Convert.ToInt32(itemKeyValue.List[0]));
                        item.quantity = (Convert.ToInt32(itemKeyValue.List[1]));
                        resultItemList.Add(item);
                    }
                    catch (Exception)
                    { 
                    }
                }
            }
            return resultItemList;
        }

        /// <summary>
        /// Null, empty or the literal "None" gives an empty map. Each two-entry group becomes
        /// property to multiplier. If a property repeats, the first value is kept. Floats are
        /// parsed with the invariant culture, so "1.5" reads the same under any locale. Groups that
        /// fail to parse are skipped.
        /// </summary>
        public object StringToBuffParamsDic(string str)
        {

            if (str == null)
            {
                return new Dictionary<string, float>();
            }

            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            
            if (str == string.Empty || str == "None")
            {
                return new Dictionary<string, float>();
            }

            DataBase helper = new DataBase();

            Dictionary<string, float> resultDic = new Dictionary<string, float>();
            List<StringList> propertyBuffPairs = (List<StringList>)helper.StringToListOfStringList(str);

            foreach (StringList propertyBuffPair in propertyBuffPairs)
            {
                if (propertyBuffPair.List.Count == 2)
                {
                    try
                    {
                        if (!resultDic.ContainsKey(propertyBuffPair.List[0]))
                        {
                            resultDic.Add(propertyBuffPair.List[0], Convert.ToSingle(propertyBuffPair.List[1], System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return resultDic;
        }

        /// <summary>
        /// Returns 1.0 when the map is null or has no entry for the property, so a missing buff
        /// leaves a value unchanged when multiplied.
        /// </summary>
        public float getBuffParamByProperty(string propertyId)
        {
            if (buffParams != null && buffParams.ContainsKey(propertyId))
            {
                return buffParams[propertyId];               
            }
            return 1.0f;

        }

        /// <summary>
        /// Multiplies the factors of all listed properties. With {fire: 1.5, water: 0.8}, the list
        /// [fire, water, earth] gives 1.5 × 0.8 × 1.0 = 1.2. An empty list gives 1.0.
        /// </summary>
        public float getBuffParamByProperties(List<string> propertyList)
        {
            float buffParam = 1.0f;
            foreach (string propertyId in propertyList)
            {
                buffParam = buffParam*getBuffParamByProperty(propertyId);
            }

            return buffParam;
        }

    }

    public class XopRivalRoundExcelManager : DataWithIDManager<XopRivalRoundExcelEntity, string>
    {
    }


}
