/*
 * Holds gift odds for each operation generator (three integer chances and two float duplicate
 * ratios) as a protobuf-serializable, table-mapped record, plus a singleton manager that looks
 * records up by generator key and gift id. The manager keeps a nested index beside its base table.
 * Init rebuilds the index after a successful base load, and the add, delete and clear overrides
 * keep it in step. getWeightedGift reads only the index.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;


namespace Dorvimex.Game.XOperation
{
    [ProtoBuf.ProtoContract]
    [Table("xo_extend_weighted_gift")]
    public class XOperation_WeightedGift : Dorvimex.Game.Entity.DateTimeEventDataWithID<int>
    {
        public XOperation_WeightedGift()
        {
        }

        /// <summary>
        /// The base manager's id is the same value as the [Key] column.
        /// </summary>
        public override int ID
        {
            get
            {
                return key;
            }
        }
        [Key]
        [ProtoMember(10)]
        public int key{
            get;set;}

        [ForeignKey("generator_key")]
        public XOperationGenerator xOperationGenerator { get; set; }
        [ProtoMember(20)]
        [Required]
        public int generator_key { get; set; }
        [Required]
        [ProtoMember(30)]
        public int giftId { get; set; }
        /// <summary>
        /// Has no ProtoMember, so it is not serialized. For example, generator_key 7 and giftId 12
        /// give "7_12".
        /// </summary>
        public string opGeneratorKeyAndGiftId { get { return generator_key.ToString()+"_"+giftId.ToString(); } }
        
        [ProtoMember(40)]
        [Required]
        public int skunkChance { get; set; }

        [ProtoMember(50)]
        [Required]
        public int normalPuzzleChance { get; set; }
        [ProtoMember(60)]
        [Required]
        public int rarePuzzleChance { get; set; }
        [ProtoMember(70)]
        [Required]
        public float normalPuzzleDuplicateRatio { get; set; }
        [ProtoMember(80)]
        [Required]
        public float rarePuzzleDuplicateRatio { get; set; }



    }

    public class XOperation_WeightedGiftManager : DataWithIDManager<XOperation_WeightedGift, int>
    {

        /// <summary>
        /// Outer key is generator_key and inner key is giftId, so each pair maps to at most one
        /// record even if m_tbl holds several.
        /// </summary>
        public Dictionary<int, Dictionary<int, XOperation_WeightedGift>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_WeightedGift>>();
        public XOperation_WeightedGiftManager()
        {
        }

        public static XOperation_WeightedGiftManager Instance = new XOperation_WeightedGiftManager();
        protected override bool Init(bool forceInit = false)
        {
            // The index is rebuilt only when the base reports a successful init; otherwise the old
            // index is left untouched.
            bool ret = base.Init(forceInit);
            if (ret)
            {

                // Clearing first stops a forced re-init from keeping entries for records no longer
                // in m_tbl.
                byOperationTable.Clear();
                foreach (var v in m_tbl)
                {
                    if (!byOperationTable.ContainsKey(v.Value.generator_key))
                    {
                        byOperationTable.Add(v.Value.generator_key, new Dictionary<int, XOperation_WeightedGift>());
                    }
                    // Assigning through the indexer instead of Add means a repeated pair does not
                    // throw; the record enumerated last wins.
                    byOperationTable[v.Value.generator_key][v.Value.giftId] = v.Value;
                }


            }
            return ret;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();

        }

        public override void AddDataByID(XOperation_WeightedGift value, int id)
        {
            if (!byOperationTable.ContainsKey(value.generator_key))
            {
                byOperationTable.Add(value.generator_key, new Dictionary<int, XOperation_WeightedGift>());
            }
            byOperationTable[value.generator_key][value.giftId] = value;
            base.AddDataByID(value, id);


        }


        public override void DelDataByID(int id)
        {
            // The record is read before the base deletes it, because its generator_key and giftId
            // are needed to find the index entry.
            if (m_tbl.ContainsKey(id))
            {
                var v = m_tbl[id];
                if (byOperationTable.ContainsKey(v.generator_key))
                {
                    // An emptied inner dictionary is kept, so later lookups for that generator
                    // fall through to the second null check.
                    byOperationTable[v.generator_key].Remove(v.giftId);
                }
            }
            base.DelDataByID(id);
        }

        /// <summary>
        /// 根据活动生成器id和giftid，来获取Extend WeightedGift
        /// </summary>
        public XOperation_WeightedGift getWeightedGift(int generator_key, int giftId)
        {
            // Returns null instead of throwing when either the generator or the gift is not
            // indexed.
            if (!byOperationTable.ContainsKey(generator_key))
            {
                return null;
            }
            if (!byOperationTable[generator_key].ContainsKey(giftId))
            {
                return null;
            }
            return byOperationTable[generator_key][giftId];
        }

    }

}
