/*
 * Stores one item drop rule for a campaign stage: drop type, item id, chance and a from/to value
 * range.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorvimex.Game.XOperation;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class XS_ItemDropDBEntity
	{
		public XS_ItemDropDBEntity ()
		{

		}
		[Key]
        [ProtoMember(10)]
		[Required]
		public int key { get;set;}

		[ForeignKey ("XS_StageKey")]
		public CampaignStageExcelEntity XS_stage {get;set;}
        [ProtoMember(12)]
		[Required]
		public int XS_StageKey {get;set;}

		[Required]
        [ProtoMember(20)]
		public XS_ItemDropType xsDropType { get; set;}

        [ProtoMember(30)]
		[Required]
		public int itemId { get; set; }

        [ProtoMember(40)]
		[Required]
		public float chance {get;set;}

        [ProtoMember(50)]
		[Required]
		public float fromValue {get;set;}

		[Required]
        [ProtoMember(60)]
		public float toValue {get;set;}

		/// <summary>
		/// Copies item id, chance and the from/to values into a new DropItemEntry; the drop type
		/// and the stage link are not carried over.
		/// </summary>
		public DropItemEntry getDropItemEntry()
		{
			DropItemEntry entity = new DropItemEntry ();
			entity.itemId = itemId;
			entity.chance = chance;
			entity.fromValue = fromValue;
			entity.toValue = toValue;
			return entity;
		}
	}
}
