/*
 * Each row is a chapter reward chest, read from CSV or protobuf, that links a chapter, a required
 * star count, a picture name and an item list. StringToItemList turns the item cell into item
 * entities. After the base Init succeeds, the manager groups the rows by chapter and then by star
 * count in ascending order. getBonusInOneChapter serves those groups and returns null for an
 * unknown chapter.
 */
using UnityEngine;
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    [Table("xs_chapter")]
    public class ChapterBonusExcelEntity : DateTimeEventDataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }

        [ProtoBuf.ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoBuf.ProtoMember(20)]
        [CSVData("chapterId")]
        public string chapterId { get; set; }

        [ProtoBuf.ProtoMember(30)]
        [CSVData("requireStars", Translator = "StringToInt")]
        public int requireStars { get; set; }

        [ProtoBuf.ProtoMember(40)]
        [CSVData("chestPic")]
        public string chestPic { get; set; }

        [ProtoBuf.ProtoMember(50)]
        [CSVData("itemList", Translator = "StringToItemList")]
        public List<ItemDBEntity> itemList { get; set; }

        /// <summary>
        /// Removes line breaks and returns an empty list for an empty cell. Otherwise it splits the
        /// cell with DataBase.StringToListOfStringList and keeps only nodes with exactly two
        /// integer fields. Example: the node ["101","3"] gives itemId 101 and quantity 3. A node
        /// that fails to convert is dropped without error.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = (str ?? string.Empty).Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            
            // str cannot be null here because of the ?? above, so only the empty check matters.
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }
            
            DataBase db = new DataBase();
            List<ItemDBEntity> ret = new List<ItemDBEntity>();
            List<StringList> nodes = (List<StringList>)db.StringToListOfStringList(str);

            foreach (var node in nodes)
            {
                if (node.List.Count == 2)
                {
                    //formatting check
                    try
                    {
                        ItemDBEntity entity = new ItemDBEntity();

                        entity.itemId = System.Convert.ToInt32(node.List[0]);
                        entity.quantity = System.Convert.ToInt32(node.List[1]);
                        ret.Add(entity);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            return ret;
        }
    }

    public class ChapterBonusExcelManager : DataWithIDManager<ChapterBonusExcelEntity, int>
    {
        /// <summary>
        /// Maps chapterId to a map of requireStars to row, sorted by star count.
        /// </summary>
        public Dictionary<string, SortedDictionary<int, ChapterBonusExcelEntity>> chapterBonusTable = new Dictionary<string, SortedDictionary<int, ChapterBonusExcelEntity>>();

        public ChapterBonusExcelManager()
        {
        }

        public static ChapterBonusExcelManager Instance = new ChapterBonusExcelManager();

        /// <summary>
        /// Rebuilds only when the base Init returns true. Clearing first keeps a repeated Init from
        /// mixing in old rows.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool init = base.Init(forceInit);

            if (init)
            {
                chapterBonusTable.Clear();
                foreach (var item in m_list)
                {
                    if (!chapterBonusTable.ContainsKey(item.chapterId))
                    {
                        chapterBonusTable.Add(item.chapterId, new SortedDictionary<int, ChapterBonusExcelEntity>());
                    }

                    // When two rows in one chapter have the same star count, the first in m_list
                    // is kept.
                    if (!chapterBonusTable[item.chapterId].ContainsKey(item.requireStars))
                    {
                        chapterBonusTable[item.chapterId].Add(item.requireStars, item);
                    }
                }
            }

            return init;
        }

        /// <summary>
        /// Returns the stored map itself, not a copy, so callers must handle null for an unknown
        /// chapter.
        /// </summary>
        public SortedDictionary<int, ChapterBonusExcelEntity> getBonusInOneChapter(string chapter)
        {
            if (chapterBonusTable.ContainsKey(chapter))
            {
                return chapterBonusTable[chapter];
            }
            return null;
        }
    }
}
