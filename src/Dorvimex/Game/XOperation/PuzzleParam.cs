/*
 * Holds one puzzle settings row per operation generator and a manager that indexes those rows by
 * generator. Rows are stored in the "xo_extend_puzzle_param" table and are also
 * protobuf-serializable. The two bonus strings are stored as text and turned into item lists only
 * when first read, through StringToItemList. The manager keeps byOperationTable in step with its
 * ID table during Init, clearAllAndSetAsInit, AddDataByID and DelDataByID, so code can look up a
 * row by generator_key instead of by row key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Core;
using ProtoBuf;

namespace Dorvimex.Game.XOperation
{
    [Table( "xo_extend_puzzle_param" )]
    [ProtoContract]
    public class XOperation_PuzzleParam : DateTimeEventDataWithID<int>
    {
        [ProtoMember( 10 ), Key]
        public int key { get; set; }

        [ForeignKey( "generator_key" )]
        public XOperationGenerator xOperationGenerator { get; set; }

        [ProtoMember( 20 )]
        [Required]
        public int generator_key { get; set; }

        [ProtoMember( 30 )]
        [Required]
        public int normalPuzzleCount { get; set; }

        [ProtoMember( 40 )]
        [Required]
        public int rarePuzzleCount { get; set; }

        [ProtoMember( 50 )]
        [Required]
        [StringLength( 1000 )]
        public string normalBonusListStr { get; set; }

        /// <summary>
        /// Backing cache for normalBonus; null means the string has not been parsed yet.
        /// </summary>
        [NotMapped]
        public List<ItemDBEntity> _normalBonus;

        [NotMapped]
        public List<ItemDBEntity> normalBonus
        {
            get
            {
                // Parsed once and then kept, so a later change to normalBonusListStr is not
                // reflected here.
                if( _normalBonus == null ) {
                    _normalBonus = (List<ItemDBEntity>)StringToItemList(normalBonusListStr);
                }
                return _normalBonus;
            }
        }

        [ProtoMember( 60 )]
        [Required]
        [StringLength( 1000 )]
        public string rareBonusListStr { get; set; }

        [NotMapped]
        public List<ItemDBEntity> _rareBonus;

        [NotMapped]
        public List<ItemDBEntity> rareBonus
        {
            get
            {
                if( _rareBonus == null ) {
                    _rareBonus = (List<ItemDBEntity>)StringToItemList(rareBonusListStr);
                }
                return _rareBonus;
            }
        }

        [ProtoMember( 70 )]
        [Required]
        public int leaderBoard_generator_key { get; set; }

        [ProtoMember( 80 )]
        [Required]
        public int leaderBoard_point_itemId { get; set; }

        /// <summary>
        /// Returns an empty list for null or empty input, so callers never get null.
        /// </summary>
        public object StringToItemList( string str ) {
            if( str == null ) {
                return new List<ItemDBEntity>();
            }
            // Line breaks are removed first, so a value split across lines parses as one string
            // and a value made only of line breaks counts as empty.
            str = str.Replace( "\n", string.Empty );
            str = str.Replace( "\r", string.Empty );
            if( str == string.Empty || str == null ) {
                return new List<ItemDBEntity>();
            }
            List<ItemDBEntity> itemlist = new List<ItemDBEntity>();
            // StringToListOfStringList splits the text into groups of strings, and each group
            // describes one item.
            List<StringList> list = (List<StringList>)StringToListOfStringList(str);
            foreach( StringList l in list ) {
                // Only groups with exactly two parts are used (item id, then quantity); groups
                // with any other count are skipped without error.
                if( l.List.Count == 2 ) {
                    // Convert.ToInt32 throws on text that is not a number or does not fit in an
                    // int, and the catch skips just that group; for example, ["101","5"] gives
                    // itemId 101 and quantity 5, while ["101","x"] is dropped.
                    try {
                        ItemDBEntity item = new ItemDBEntity();
                        item.itemId = Convert.ToInt32(l.List[0]);
                        item.quantity = Convert.ToInt32(l.List[1]);
                        itemlist.Add(item);
                    } catch( Exception ) {
                        continue;
                    }
                }
            }
            return itemlist;
        }

        /// <summary>
        /// The ID used by the base data manager is the table key.
        /// </summary>
        public override int ID
        {
            get
            {
                return this.key;
            }
        }

    }

    public class XOperation_PuzzleParamManager
        : DataWithIDManager<XOperation_PuzzleParam, int>
    {
        /// <summary>
        /// Maps generator_key to its settings row, so each generator resolves to one row; if
        /// several rows share a generator_key, the last one written wins.
        /// </summary>
        public Dictionary<int, XOperation_PuzzleParam> byOperationTable
            = new Dictionary<int, XOperation_PuzzleParam>();
        public static XOperation_PuzzleParamManager Instance
            = new XOperation_PuzzleParamManager();

        /// <summary>
        /// The index is rebuilt only when the base load succeeds, and the result of the base load
        /// is passed through unchanged.
        /// </summary>
        protected override bool Init( bool forceInit = false ) {
            bool ok = base.Init(forceInit );
            if( ok ) {
                byOperationTable.Clear();
                foreach( var db in m_tbl ) {
                    if( byOperationTable.ContainsKey(db.Value.generator_key) == false ) {
                        byOperationTable.Add(db.Value.generator_key, new XOperation_PuzzleParam());
                    }
                byOperationTable[db.Value.generator_key] = db.Value;
                }
            }
            return ok;
        }

        public override void clearAllAndSetAsInit() {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        /// <summary>
        /// Any row already indexed for the same generator is replaced by the new one.
        /// </summary>
        public override void AddDataByID( XOperation_PuzzleParam setting, int id ) {
            byOperationTable[setting.generator_key] = setting;
            base.AddDataByID(setting, id);
        }

        public override void DelDataByID( int id ) {
            // The row is read before the base removes it, because afterwards its generator_key can
            // no longer be found through m_tbl.
            if( m_tbl.ContainsKey(id) == true ) {
                XOperation_PuzzleParam setting = m_tbl[id];
                if( byOperationTable.ContainsKey(setting.generator_key) == true ) {
                    byOperationTable.Remove(setting.generator_key);
                }
            }
            base.DelDataByID(id);
        }

    }
}
