/*
 * Maps an xo_extend_campaign row whose ID is the generator key itself, so a generator has at most
 * one campaign row. The row names a target chapter and a target hero.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
	[Table("xo_extend_campaign")]
	[ProtoContract]
	public class XOperation_Campaign : DateTimeEventDataWithID<int>
	{
		public override int ID {
			get { return xOp_key; }
		}
		
		[ForeignKey("xOp_key")]
		public XOperationGenerator xOperationGenerator { get; set; }
		
		[Key]
		[ProtoMember(20)]
		[Required]
		public int xOp_key { get; set; }
		
		[ProtoMember(30)]
		[Required]
		public string targetChapter { get; set; }
		
		[ProtoMember(40)]
		[Required]
		public int targetHeroId { get; set; }
		
		[NotMapped]
		public HeroExcelEntity targetHeroExcel {
			// Looked up through HeroExcelManager on every read; nothing is cached.
			get {
				return HeroExcelManager.Instance.GetDataByID(targetHeroId);
			}
		}
	}
}
