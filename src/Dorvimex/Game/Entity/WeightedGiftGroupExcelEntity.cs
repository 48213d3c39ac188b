/*
 * Describes a weighted gift group loaded from CSV. A group holds its group id, how items are
 * selected, how many to select and skip, and a reward multiplier. It also holds a probability,
 * allowed tags, per-tag weights and two true/false flags. The per-tag weights come from
 * StringToWeightedDic, which turns a text cell into a tag-to-weight map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class WeightedGiftGroupExcelEntity : DataWithID<int>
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

        /// <summary>
        /// 组的id
        /// </summary>
        [CSVData("groupId")]
        [ProtoMember(20)]
        public string groupId { get; set; }

        /// <summary>
        /// 商品选取类型
        /// </summary>
        [ProtoMember(50)]
        [CSVData("selectionType", Translator = "StringToEnumObject", EnumType = typeof(WeightedGiftItemSelectionType))]
        public WeightedGiftItemSelectionType selectionType { get; set; }

        /// <summary>
        /// 库存前N件 忽略礼包
        /// </summary>
        [CSVData("ignoreTopN", Translator = "StringToInt")]
        [ProtoMember(55)]
        public int ignoreTopN { get; set; }

        [ProtoMember(60)]
        [CSVData("selectCount", Translator = "StringToInt")]
        public int selectCount { get; set; }

        /// <summary>
        /// 奖励翻倍倍数
        /// </summary>
        [CSVData("quantityMultiply", Translator = "StringToInt")]
        [ProtoMember(65)]
        public int quantityMultiply { get; set; }

        [CSVData("probability", Translator = "StringToFloat")]
        [ProtoMember(70)]
        public float probability { get; set; }

        /// <summary>
        /// protobuf-net orders the wire data by tag number, not by declaration order, so these
        /// fields keep tags 30 and 40 even though they are declared after tag 70.
        /// </summary>
        [CSVData("allowTagList", Translator = "StringToStringList")]
        [ProtoMember(30)]
        public List<string> allowTagList = new List<string>();

        [CSVData("tagWeighted", Translator = "StringToWeightedDic")]
        [ProtoMember(40)]
        public Dictionary<string, float> tagWeighted = new Dictionary<string, float>();

        [CSVData("isTargetGroup", Translator = "StringToTFBool")]
        [ProtoMember(80)]
        public bool isTargetGroup { get; set; }

        [ProtoMember(90)]
        [CSVData("isBonusAvalible", Translator = "StringToTFBool")]
        public bool isBonusAvalible { get; set; }

        /// <summary>
        /// Translator named by the tagWeighted column. Pairs are separated by ';' and each pair
        /// splits on ':' into tag and weight: "red:0.5;blue:2" gives red 0.5 and blue 2. Weights
        /// parse with the invariant culture, so a decimal point is required regardless of device
        /// locale, and "0,5" is rejected.
        /// </summary>
        public object StringToWeightedDic(string str)
        {
            if (str == null || str == string.Empty)
            {
                return new Dictionary<string, float>();
            }

            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            Dictionary<string, float> result = new Dictionary<string, float>();

            string[] strArray = str.Split(";".ToCharArray());

            for (int i = 0, iMax = strArray.Length; i < iMax; ++i)
            {
                if (strArray[i].Length > 0)
                {
                    try
                    {
                        string[] strItems = strArray[i].Split(":".ToCharArray());
                        // A segment without ':', an unparseable weight or a repeated tag throws
                        // here and is skipped, so the first occurrence of a tag wins. Parts after
                        // the second are ignored.
                        result.Add(strItems[0], float.Parse(strItems[1], System.Globalization.CultureInfo.InvariantCulture));
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            return result;
        }
    }
}
