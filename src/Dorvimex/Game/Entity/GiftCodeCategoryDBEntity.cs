/*
 * Stores a gift code category: a name plus a reward list that is persisted as one string in
 * itemStr. The unmapped itemList property turns that string into ItemDBEntity objects on each read
 * and writes it back on each assignment, so the two properties are always two views of the same
 * data.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
	[Table("gift_code_categoty")]
	[ProtoContract]
	public class GiftCodeCategoryDBEntity
	{
		public GiftCodeCategoryDBEntity(){}
		[Key]
		[ProtoMember(10)]
		public Int32 id {get;set;}
		
		[StringLength(60)]
		[ProtoMember(20)]
		public String categoryName {get;set;}
		
		[StringLength(200)]
		[ProtoMember(30)]
		public String itemStr {get;set;}
		
		[NotMapped]
		public List<ItemDBEntity> itemList {
			// Each read parses itemStr again and returns a new list, so changes made to the
			// returned list are not saved unless the list is assigned back.
			get{
				if(itemStr==string.Empty){
					return new List<ItemDBEntity>();
				}
				try{
				// The format is "id:count" entries joined by ';'. For example, "3:5;7:1" gives
				// items (3,5) and (7,1). Any entry that fails to parse, such as "3" with no count,
				// throws into the catch, and the result is an empty list rather than a partial
				// one.
				String[] itemStrs = itemStr.Split(';');
				List<ItemDBEntity> items = new List<ItemDBEntity>();
				foreach(var item in itemStrs){
					var p = item.Split(':');
					int itemId = Convert.ToInt32(p[0]);
					int count = Convert.ToInt32(p[1]);
					items.Add(new ItemDBEntity(itemId,count,0));
				}
				return items;
				}catch(Exception){return new List<ItemDBEntity>();}
			}
			set{
				// A null or empty list is stored as a null string, not as an empty string.
				if(value==null||value.Count==0){
					itemStr=null;
					return;
				}
				itemStr=value.Select(a=>a.itemId+":"+a.quantity).Aggregate((a,b)=>a+";"+b);
			}
		}
	}

}
