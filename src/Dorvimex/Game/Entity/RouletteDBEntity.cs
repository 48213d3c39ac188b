/*
 * Holds one player's state for one roulette: its id, draw and reset counters, the last update time
 * and a list of item entries packed into a single string column. itemEntry converts between that
 * string and RouletteDBEntityEntry objects. The config record is looked up by rouletteId and
 * cached until the id changes.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    [Table("roulette_data")]
	public class RouletteDBEntity
	{
        [Key]
        public int rouletteKey { get; set; }
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [Required]
        [StringLength(100)]
        [ProtoMember(10)]
        public string rouletteId
        {
            get { return _rouletteId; }
            set
            {
                _rouletteId = value;
                _excelEntity = null;
            }
        }
        [ProtoMember(20)]
        public int xopId { get; set; }

        /// <summary>
        /// Cache for excelEntity, cleared by the rouletteId setter; a null lookup result is retried
        /// on the next read.
        /// </summary>
        RouletteExcelEntity _excelEntity = null;
        [NotMapped]
        public RouletteExcelEntity excelEntity 
        { 
            get
            {
			    if (_excelEntity == null)
                    _excelEntity = Dorvimex.Core.Data.DataWithIDManager<RouletteExcelEntity, string>.Instance.GetDataByID(this.rouletteId);
                return _excelEntity;
            }
        }

        [ProtoMember(30)]
        public DateTime lastUpdateTime { get; set; }
        [ProtoMember(40)]
        public int drawCounter { get; set; }
        [ProtoMember(45)]
        public int ticketDrawCounter { get; set; }
        [ProtoMember(50)]
        public int resetCounter { get; set; }
        [ProtoMember(55)]
        public int bonusCounter { get; set; }

        [ProtoMember(60)]
        public string strItemEntry { get; set; }
        /// <summary>
        /// Each read parses strItemEntry into a new list, so changes to an entry or to the list are
        /// lost unless the list is assigned back. Entries are stored as matchId:itemExcelId pairs
        /// joined by ';', e.g. (1,101) and (2,205) become "1:101;2:205". A segment that int.Parse
        /// cannot read throws.
        /// </summary>
        [NotMapped]
        public List<RouletteDBEntityEntry> itemEntry 
        { 
            get
            {
                if (strItemEntry == null || strItemEntry == Dorvimex.Game.Utilities.GameDefinitions.Instance.DATABASE_EMPTY_STRING)
                {
                    return new List<RouletteDBEntityEntry>();
                }
                string[] splited = strItemEntry.Split(new char[] { ';' }); 
                List<RouletteDBEntityEntry> resultList = new List<RouletteDBEntityEntry>(); 
                foreach (string str in splited)
 		        {
                    RouletteDBEntityEntry entry = new RouletteDBEntityEntry();
                    entry.absorbString(str);
                    resultList.Add(entry);
 		        } 
                return resultList;
            }
            set
            {
                // A null or empty list stores DATABASE_EMPTY_STRING, which the getter reads back
                // as an empty list. This check also keeps Aggregate, which needs at least one
                // element when given no seed, from throwing.
                if (value == null || value.Count == 0)
                {
                    strItemEntry = Dorvimex.Game.Utilities.GameDefinitions.Instance.DATABASE_EMPTY_STRING;
                    
                }
                else
                {
                    strItemEntry = value.Select(
                        (a) =>
                            {
                                return a.ToString();
                            }).Aggregate((a, b) =>
                                {
                                    return a + ";" + b;
                                });
                }
            }
        }

        /// <summary>
        /// Field initializers run before any setter, so rouletteId reads as empty until it is
        /// assigned.
        /// </summary>
        private string _rouletteId = string.Empty;

        public class RouletteDBEntityEntry
        {
            public RouletteDBEntityEntry()
            { }

            public int matchId;
            public int itemExcelId;

            public override string ToString()
	        {
                return matchId + ":" + itemExcelId;
        	}
	        /// <summary>
	        /// Expects at least two ':'-separated parts; anything after the second is ignored, and
	        /// fewer than two parts throw IndexOutOfRangeException.
	        /// </summary>
	        public void absorbString(string str)
	        {
                string[] strGroup = str.Split(new char[] { ':' });
                matchId = int.Parse(strGroup[0]);
                itemExcelId = int.Parse(strGroup[1]);
        	}
        }
	}
}
