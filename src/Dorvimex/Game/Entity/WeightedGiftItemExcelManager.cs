/*
 * Defines weighted gift item rows, each an item id with a quantity, a set of tags and a weight
 * formula kept as text. The manager picks the rows whose tags include every tag a caller asks for.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class WeightedGiftItemExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// 礼包排他标签
        /// </summary>
        [CSVData("tagList", Translator = "StringToStringList")]
        [ProtoMember(40)]
        public List<string> tagList = new List<string>();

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

        [CSVData("itemId", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int itemId { get; set; }

        [CSVData("quantity", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int quantity { get; set; }

        /// <summary>
        /// 权重函数
        /// </summary>
        [CSVData("weightedFunction")]
        [ProtoMember(50)]
        public string weightedFunction { get; set; }
    }

    public class WeightedGiftItemExcelManager : DataWithIDManager<WeightedGiftItemExcelEntity, int>
    {

        public static WeightedGiftItemExcelManager Instance = new WeightedGiftItemExcelManager();

        /// <summary>
        /// 获取符合标签的物品列表
        /// </summary>
        /// <param name="allowTagList"></param>
        /// <returns></returns>
        public List<WeightedGiftItemExcelEntity> GetAllowItem(List<string> allowTagList)
        {
            List<WeightedGiftItemExcelEntity> result = new List<WeightedGiftItemExcelEntity>();
            foreach (WeightedGiftItemExcelEntity entity in GetList)
            {
                bool isSameTag = true;
                foreach (string tag in allowTagList)
                {
                    if (!entity.tagList.Contains(tag))
                    {
                        isSameTag = false;
                        break;
                    }
                }
                if (isSameTag == true)
                {
                    result.Add(entity);
                }
            }
            return result;
        }
    }


}
