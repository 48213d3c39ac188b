/*
 * Stores a player mail row together with its gift items and the helpers that localize its text.
 * Gift items live in memory as giftItems, which is also sent through protobuf. They are saved
 * through giftItemsStr, which serializes to and from "id=qty" pairs. The title, sender and content
 * can carry a marker that getTranslateString expands into a localized template filled with
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity{
	[Table("mail")]
	[ProtoContract]
	public class MailDBEntity{
		/// <summary>
		/// The colon separates entries inside one translation argument. The comma separates a
		/// localization category from its key, and it also separates the items in giftItemsStr.
		/// </summary>
		const char ITEM_SPLIT_MARK = ':';
		const char ATTR_SPLIT_MARK = ',';

		static string s_MailReplaceTextCategory = "MailReplaceTextCategory";

		public MailDBEntity(){}
		[ProtoMember(10)]
		[Key]
		public Int32 mailKey {get;set;}
		
		[Required]
		[StringLength(100)]
		[ProtoMember(20)]
		public String senderName {get;set;}
		
		[ForeignKey("recieverKey")]
		public PlayerDBEntity reciever {get;set;}
		
		/// <summary>
		/// The receiver key has no ProtoMember attribute, so it is stored in the database but not
		/// sent in the protobuf form.
		/// </summary>
		public Int32 recieverKey {get;set;}
		
		[ProtoMember(40)]
		[StringLength(100)]
		[Required]
		public String title {get;set;}
		
		[ProtoMember(50)]
		[StringLength(1000)]
		[Required]
		public String content {get;set;}
		
		[NotMapped]
		[ProtoMember(60)]
		public List<ItemDBEntity> giftItems = new List<ItemDBEntity>();
		
		[StringLength(500)]
		[Required]
		public string giftItemsStr{
			get{
				// Items (3,5) and (7,1) serialize to "3=5,7=1". An empty list is stored as
				// GameDefinitions' DATABASE_EMPTY_STRING so that the required column still gets a
				// value.
				var itemsStr = giftItems.Select(a=>a.itemId.ToString()+"="+a.quantity).ToList();
				if(itemsStr == null || itemsStr.Count == 0)
					return GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				return itemsStr.Aggregate((a,b)=>a+ATTR_SPLIT_MARK+b);
			}
			set{
				// Only the exact empty marker clears the list. Any other string that fails to
				// parse, such as a pair missing its '=' part, falls into the catch and also yields
				// an empty list.
				if(value == GameDefinitions.Instance.DATABASE_EMPTY_STRING){
					giftItems = new List<ItemDBEntity>();
					return;
				}
				try {
					var pairs = value.Split(ATTR_SPLIT_MARK);
					if (pairs.Length > 0) {
						giftItems = pairs.Select(b => b.Split('='))
							.Select(a=>new ItemDBEntity(){itemId = Convert.ToInt32(a[0]),
												  quantity = Convert.ToInt32(a[1])}).ToList();	
					}
					else{
						giftItems = new List<ItemDBEntity>();
					}
				}
				catch(Exception){
					giftItems = new List<ItemDBEntity>();
				}
			}
		}
		
		[Required]
		[ProtoMember(70)]
		public bool isRead {get;set;}

		[Required]
		[ProtoMember(80)]
		public DateTime mailTime { get;set;}

		[Required]
		[ProtoMember(90)]
		public DateTime realSendingTime {get;set;}
		
		public String getTranslateTitle(){
			return getTranslateString(title);
		}
		
		public String getTranslateSender(){
			return getTranslateString(senderName);
		}
		
		public String getTranslateContent(){
			return getTranslateString(content);
		}
		
		/// <summary>
		/// Text containing "##" is split on MAIL_SPECIAL_SPLIT_MARK. The first piece is a key
		/// looked up in the MailReplaceTextCategory localization category, and that template is
		/// then filled by String.Format with the remaining pieces in order. Text without "##", or
		/// text that splits into no pieces, is returned unchanged.
		/// </summary>
		private string getTranslateString(string str){
			if(str.Contains("##"))
			{
				string[] separator = {GameDefinitions.Instance.MAIL_SPECIAL_SPLIT_MARK};
				string[] values = str.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				if(values.Length > 0)
				{
					string translateText = Localizer.GetLocalization(s_MailReplaceTextCategory, values[0].ToString(), true);
					if(values.Length > 1)
					{
						string[] replaceStrs = new string[values.Length - 1];
						for(int i =1; i < values.Length; i++)
						{
							// An argument with a comma is a ':'-separated list of "category,key"
							// entries. For example, "Items,sword:Items,shield" becomes the two
							// localized names, each followed by two spaces. An entry without
							// exactly one comma is copied as it stands.
							if(values[i].Contains(ATTR_SPLIT_MARK))
							{
								string stringValue = String.Empty;
								string[] testDict = values[i].Split(ITEM_SPLIT_MARK);
								foreach(var item in testDict)
								{
									string[] detail = item.Split(ATTR_SPLIT_MARK);
									string value = String.Empty;
									if(detail.Length == 2)
									{
										value = Localizer.GetLocalization(detail[0], detail[1], true);
									}
									else
									{
										value = item;
									}
	
									stringValue += (value + "  ");
								}
								
								replaceStrs[i-1] = stringValue;
							}
							else
							{
								replaceStrs[i-1] = values[i];
							}
						}
						
						translateText = String.Format(translateText, replaceStrs);
					}
					
					return translateText;
				}
				
				return str;
				
			}
			else
			{
				return str;
			}

		}
		
	}

}
