/*
 * Maps one xo_extend_daily row: an item for a given dayCount of the generator referenced by
 * xOp_key, plus doubleVIPLevel. The item is kept as text. StringToItem parses it into an
 * ItemDBEntity on first access of normalItem, and the result is then cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;


namespace Dorvimex.Game.XOperation
{
	#region XOperation_Daily
	[Table("xo_extend_daily")]
	[ProtoContract]
	public class XOperation_Daily : DateTimeEventDataWithID<int>
	{
		[NotMapped]
		private ItemDBEntity _normalItem;
		
		public override int ID {
			get { return key; }
		}
		
		[Key]
		[ProtoMember(10)]
		public int key { get; set; }
		[ForeignKey("xOp_key")]
		public XOperationGenerator xOperationGenerator { get; set; }
		
		[ProtoMember(20)]
		[Required]
		public int xOp_key { get; set; }
		
		[ProtoMember(30)]
		[Required]
		public int dayCount { get; set; }
		[ProtoMember(40)]
		[StringLength(75)]
		[Required]
		public string stringNormalItem { get; set; }
		[NotMapped]
		public ItemDBEntity normalItem {
			get {
				if(_normalItem == null) {
					_normalItem = (ItemDBEntity) StringToItem(stringNormalItem);
				}
				return _normalItem;
			}
		}

		
		[ProtoMember(60)]
		[Required]
		public int doubleVIPLevel { get; set; }
		
		/// <summary>
		/// Removes line breaks, then reads the first two entries from StringToStringList as item id
		/// and quantity. Convert.ToInt32 throws on non-numeric text, and fewer than two entries
		/// make the list index throw.
		/// </summary>
		public object StringToItem(string str)
		{
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			// Text that is empty once line breaks are removed gives a default ItemDBEntity rather
			// than an error.
			if(str == string.Empty || str == null) {
				return new ItemDBEntity();
			}
			
			ItemDBEntity result = new ItemDBEntity();
			
			List<string> _list = (List<string>)StringToStringList(str);
			
			result.itemId = Convert.ToInt32(_list[0]);
			result.quantity = Convert.ToInt32(_list[1]);
			
			return result;
		}

		public override string ToString()
		{
			// Reading normalItem here parses and caches the item if that has not happened yet.
			return string.Format("[XOperation_Daily: ID={0}, key={1}, operationId={2}, dayCount={3}, stringNormalItem={4}, normalItem={5}, doubleVIPLevel={6}]", ID, key, xOp_key, dayCount, stringNormalItem, normalItem, doubleVIPLevel);
		}
	}	
	#endregion //class XOperation_Daily
}
