/*
 * Stores one monster spawn row for a stage wave and converts it into the StageWaveEntry form
 * through getWaveEntry.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorvimex.Game.XOperation;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class XS_MonsterDBEntity
	{
        /// <summary>
        /// Public backing field for onHitPassiveStr, marked NotMapped so only the property maps to
        /// a column.
        /// </summary>
        [NotMapped]
        public string _onHitPassiveStr = string.Empty;

		public XS_MonsterDBEntity()
		{
		}

		[Required]
        [ProtoMember(10)]
		[Key]
		public int key {get;set;}

		[ForeignKey ("XS_StageKey")]
		public CampaignStageExcelEntity XS_stage { get; set; }
        [ProtoMember(12)]
		[Required]
		public int XS_StageKey{ get; set; }

		[Required]
        [ProtoMember(14)]
        public int wave { get; set; }

		[Required]
        [ProtoMember(20)]
		public int monsterId { get; set; }
		[Required]
        [ProtoMember(30)]
		public float seconds {get;set;}
        [ProtoMember(40)]
		[Required]
		public int count { get; set; }

		[Required]
        [ProtoMember(45)]
		public int type { get; set; }

		[Required]
        [ProtoMember(50)]
		public int level {get;set;}

        [ProtoMember(60)]
        [Required]
        public int waveCount { get; set; } // 這個怪會出現幾次

        [ProtoMember(70)]
        [Required]
        public float size { get; set; } // 怪物體型倍率

        [Required]
        [StringLength(50)]
        [ProtoMember(80)]
        public string onHitPassiveStr {
            get {
                // A null or empty value is replaced by "None" and written back, so the first read
                // changes the field and the stored value is never empty.
                if (_onHitPassiveStr == null || _onHitPassiveStr == string.Empty)
                {
                    _onHitPassiveStr = "None";
                }
                return _onHitPassiveStr;

            }
            set
            {
                _onHitPassiveStr = value;
            }
        }

		/// <summary>
		/// Copies spawn fields one to one, with monsterId becoming id and level becoming realLevel;
		/// wave and the stage key are not copied.
		/// </summary>
		public StageWaveEntry getWaveEntry()
		{
			StageWaveEntry entry = new StageWaveEntry ();
			entry.id = monsterId;
			entry.seconds = seconds;
			entry.count = count;
			entry.type = type;
			entry.realLevel = level;
            entry.waveCount = waveCount;
            entry.size = size;
            entry.onHitPassiveStr = onHitPassiveStr;
			return entry;
		}
	}
}
