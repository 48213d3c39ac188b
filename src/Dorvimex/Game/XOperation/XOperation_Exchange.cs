/*
 * Maps an xo_extend_exchange row: items paid and items gained for one exchange under the generator
 * referenced by xOp_key, plus allowTimes. Both item lists are stored as text and parsed by
 * StringToItemList. They then pass through UtilitiesFunctions.rearrangeItemDBEntityList and are
 * cached on first read, so later edits to the strings are not seen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.XOperation
{
	[Table("xo_extend_exchange")]
	[ProtoContract]
	public class XOperation_Exchange : DateTimeEventDataWithID<int>
	{
		[NotMapped]
		private List<ItemDBEntity> _payItems;
		[NotMapped]
		private List<ItemDBEntity> _gainItems;
		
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
		

		[ProtoMember(40)]
		[StringLength(1000)]
		[Required]
		public string strPayItems { get; set; }
		
		[NotMapped]
		public List<ItemDBEntity> payItems {
			get {
				if(_payItems == null) {
					_payItems = (List<ItemDBEntity>) StringToItemList(strPayItems);
					_payItems = UtilitiesFunctions.rearrangeItemDBEntityList(_payItems);
				}
				return _payItems;
			}
		}

		[ProtoMember(50)]
		[StringLength(1000)]
		[Required]
		public string strGainItems { get; set; }
		
		[NotMapped]
		public List<ItemDBEntity> gainItems {
			get {
				if(_gainItems == null) {
					_gainItems = (List<ItemDBEntity>) StringToItemList(strGainItems);
					_gainItems = UtilitiesFunctions.rearrangeItemDBEntityList(_gainItems);
				}
				return _gainItems;
			}
		}
		
		[Required]
		[ProtoMember(60)]
		public int allowTimes { get; set; }
		
		/// <summary>
		/// Strips line breaks and splits the text with StringToListOfStringList. Only entries of
		/// exactly two parts are kept, read as item id and then quantity.
		/// </summary>
		public object StringToItemList(string str)
		{
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			// Text that is empty after line breaks are removed yields an empty list.
			if(str == string.Empty || str == null) {
				return new List<ItemDBEntity>();
			}
			
			List<ItemDBEntity> result = new List<ItemDBEntity>();
			
			List<StringList> _list = (List<StringList>)StringToListOfStringList(str);
			
			foreach(StringList item in _list)
			{
			   if(item.List.Count == 2) {
				// An entry whose parts do not convert to int is skipped silently, so one bad pair
				// does not discard the others.
				try {
					ItemDBEntity _item = new ItemDBEntity();
					_item.itemId = Convert.ToInt32(item.List[0]);
					_item.quantity = Convert.ToInt32(item.List[1]);
					result.Add(_item);
				} catch(Exception) {
					
				}
			   }
			}
			return result;
		}
	}	
}
