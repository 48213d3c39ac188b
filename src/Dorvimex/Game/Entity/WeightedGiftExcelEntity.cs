/*
 * Describes weighted gift offers loaded from CSV. Each row holds a price, counts, a buy limit,
 * normal and bonus group ids, timing settings and a list of trigger conditions parsed from one
 * text column. Name, description and discount text are looked up from localization by the row id
 * each time they are read. IsAvailableForPlayer combines the player's stored record for this gift,
 * which gates refresh timing, with every parsed trigger condition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class WeightedGiftExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { get; set; }

        private static string s_WeightedGiftNameCategory = "WeightedGiftNameCategory";
        /// <summary>
        /// getName, desc and showDiscount each read their own localization category, with this
        /// row's id as the key.
        /// </summary>
        public string getName { 
			get {
				return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_WeightedGiftNameCategory, id.ToString ());
			} 
		}

        [ProtoMember(20)]
        [CSVData("pic")]
        public string pic { get; set; }

        private static string s_WeightedGiftDescCategory = "WeightedGiftDescCategory";
        public string desc { get {
				return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_WeightedGiftDescCategory, id.ToString ());
			}  }

        [ProtoMember(30)]
        [CSVData("price", Translator = "StringToInt")]
        public int price { get; set; }

        [ProtoMember(35)]
        [CSVData("quantityMultiply", Translator = "StringToInt")]
        public int quantityMultiply { get; set; }

        [ProtoMember(40)]
        [CSVData("count", Translator = "StringToInt")]
        public int count { get; set; }

        [ProtoMember(70)]
        [CSVData("buyLimit", Translator = "StringToInt")]
        public int buyLimit { get; set; }

        [CSVData("normalGroupId")]
        [ProtoMember(80)]
        public string normalGroupId { get; set; }

        [ProtoMember(90)]
        [CSVData("bonusCount", Translator = "StringToInt")]
        public int bonusCount { get; set; }

        [CSVData("bonusGroupId")]
        [ProtoMember(100)]
        public string bonusGroupId { get; set; }

        public string showDiscount { get { return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_WeightedGiftShowDiscountCategory, id.ToString ()); } }

        private static string s_WeightedGiftShowDiscountCategory = "WeightedGiftShowDiscountCategory";

        [ProtoMember(120)]
        [CSVData("triggerConditions", Translator = "StringToWeightedGiftConditionList")]
        public List<WeightedGiftCondition> triggerConditions { get; set; }

        [CSVData("durationType", Translator = "StringToEnumObject", EnumType = typeof(DurationType))]
        [ProtoMember(130)]
        public DurationType durationType { get; set; }

        [CSVData("duration", Translator = "StringToInt")]
        [ProtoMember(140)]
        public int duration { get; set; }

        [ProtoMember(150)]
        [CSVData("triggerIntervalsType", Translator = "StringToEnumObject", EnumType = typeof(TriggerIntervalsType))]
        public TriggerIntervalsType triggerIntervalsType { get; set; }


        [CSVData("triggerIntervals", Translator = "StringToInt")]
        [ProtoMember(160)]
        public int triggerIntervals { get; set; }

        /// <summary>
        /// Returns false when the player has a record for this gift that cannot refresh at the
        /// synchronized current time, or when any trigger condition fails. Checking stops at the
        /// first failure. A player with no record is judged on the conditions alone, and a gift
        /// with no conditions is then available.
        /// </summary>
        public bool IsAvailableForPlayer(PlayerData playerData)
        {
            // Find returns the first record whose weightedGiftId equals this id, or null when
            // there is none.
            var weightedGiftDB = playerData.weightedGiftList.Find(w => w.weightedGiftId == this.id);
            if (weightedGiftDB != null)
            {
                if (!weightedGiftDB.IsAvailableToRefresh(playerData.synchronizedNowTime))
                    return false;
            }

            // A null triggerConditions is treated as an empty list; the translator itself always
            // returns a list.
            foreach (var condition in this.triggerConditions ?? new List<WeightedGiftCondition>())
            {
                if (!condition.IsConditionMeets(playerData))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Translator named by the triggerConditions column. Line breaks are removed first; entries
        /// are then separated by ';' and the parts of an entry by ':'. The first part names a
        /// WeightedGiftConditionEnum member and the rest become stringPara. For "Name:5:7;Other",
        /// with Name and Other as member names, the result is Name with ["5","7"] and Other with
        /// stringPara not assigned. Empty segments, such as the one after a trailing ';', are
        /// skipped. An entry whose name does not parse is dropped without error.
        /// </summary>
        public object StringToWeightedGiftConditionList(string str)
        {
            // Checked before Replace, so a null cell never reaches the string calls.
            if (str == null || str == string.Empty)
            {
                return new List<WeightedGiftCondition>();
            }

            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            List<WeightedGiftCondition> result = new List<WeightedGiftCondition>();

            string[] strArray = str.Split(";".ToCharArray());

            for (int i = 0, iMax = strArray.Length; i < iMax; ++i)
            {
                if (strArray[i].Length > 0)
                {
                    try
                    {
                        var condition = new WeightedGiftCondition();
                        var conditionItem = strArray[i].Split(":".ToCharArray());
                        condition.condition = (WeightedGiftConditionEnum)(System.Enum.Parse(typeof(WeightedGiftConditionEnum), conditionItem[0]));
                        if (conditionItem.Length > 1)
                        {
                            var stringPara = new string[conditionItem.Length - 1];
                            // Copies every part after the name: for parts [Name, 5, 7], it copies
                            // two items starting at index 1.
                            Array.Copy(conditionItem, 1, stringPara, 0, conditionItem.Length - 1);
                            condition.stringPara = stringPara;
                        }

                        // Entries go into a list, so repeated conditions are all kept, each
                        // checked on its own.
                        result.Add(condition);

                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return result;
        }
    }

    public class WeightedGiftExcelManager : DataWithIDManager<WeightedGiftExcelEntity, int>
    {
        public static WeightedGiftExcelManager Instance = new WeightedGiftExcelManager();
    }
}
