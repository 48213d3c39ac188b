/*
 * Describes a roulette event loaded from a CSV row: artwork, tiered spin and manual reset prices,
 * an alternative price, reset schedules and the ids of its reward pool and bonus rules.
 * roulettePool and ruleTable are resolved lazily through GachaMatchExcelManager and
 * GachaRuleExcelManager, and the results are kept on the instance. getPriceItem and getResetItem
 * pick a price by counter, with the last tier repeating past the end. StringToItem and
 * StringToItemList are the CSV translators for the price columns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract()]
	public class RouletteExcelEntity : DateTimeEventDataWithID<string>
	{
		public override string ID
		{
			get { return id; }
		}
		
		[ProtoMember(10)]
		[CSVData("id")]
		public string id { get; set;}
		
		/// <summary>
		/// Shares the localization categories used by gacha banners; the roulette id is the lookup
		/// key.
		/// </summary>
		private static string s_GachaNameCategory = "GachaNameCategory";
		public string getName
		{
			get { return Localizer.GetLocalization(s_GachaNameCategory, id.ToString()); }
		}
		
		private static string s_GachaDescriptionCategory = "GachaDescriptionCategory";
		public string getDesc
		{
			get { return Localizer.GetLocalization(s_GachaDescriptionCategory, id.ToString()); }
		}
		
		[ProtoMember(12)]
		[CSVData("pic")]
		public string pic { get; set;}
		
		[ProtoMember(15)]
		[CSVData("salesmanPic")]
		public string salesmanPic { get; set;}
		
		[ProtoMember(20)]
		[CSVData("price", Translator="StringToItemList")]
		public List<ItemDBEntity> price { get; set;}
		
		[ProtoMember(30)]
		[CSVData("alternativePrice", Translator="StringToItem")]
		public ItemDBEntity alternativePrice { get; set;}
		
		[ProtoMember(40)]
		[CSVData("manualResetPrice", Translator="StringToItemList")]
		public List<ItemDBEntity> manualResetPrice { get; set;}
		
		[ProtoMember(50)]
		[CSVData("enableRule", Translator = "StringToEnumObject", EnumType = typeof(GachaEnableMode))]
		public GachaEnableMode enableRule { get; set;}
		
		[ProtoMember(60)]
		[CSVData("roulettePoolId", Translator="StringToInt")]
		public int roulettePoolId { get; set;}
		
		/// <summary>
		/// Cached only once getPool returns non-null; an unknown roulettePoolId is looked up again
		/// on each access.
		/// </summary>
		public GachaEntryPool _roulettePool = null;
		public GachaEntryPool roulettePool
		{
			get
			{
				if(_roulettePool == null)
				{
					_roulettePool = GachaMatchExcelManager.Instance.getPool(roulettePoolId);
				}
				
				return _roulettePool;
			}
		}

		[ProtoMember(62)]
		[CSVData("bonusRuleId", Translator="StringToInt")]
		public int bonusRuleId { get; set; }
		
		/// <summary>
		/// Stays null while bonusRuleId is absent from byIdThenCountTable, and the lookup is
		/// repeated on each read.
		/// </summary>
		private SortedDictionary<int, GachaRuleExcelEntity> _ruleTable = null;
		public SortedDictionary<int, GachaRuleExcelEntity> ruleTable
		{
			get
			{
				if(_ruleTable == null && GachaRuleExcelManager.Instance.byIdThenCountTable.ContainsKey(bonusRuleId))
				{
					_ruleTable = GachaRuleExcelManager.Instance.byIdThenCountTable[bonusRuleId];
				}
				
				return _ruleTable;
			}
		}

		[ProtoMember(64)]
		[CSVData("bonusPoolId", Translator="StringToInt")]
		public int bonusPoolId { get; set;}
		
		[ProtoMember(70)]
		[CSVData("functionUpdateTime", Translator="StringToDateTimeEventList")]
		public DateTimeEventList functionUpdateTime { get; set;}
		
		[ProtoMember(80)]
		[CSVData("autoResetTime", Translator="StringToDateTimeEventList")]
		public DateTimeEventList autoResetTime { get; set;}

		/// <summary>
		/// Clamps the counter to the price tiers. A negative counter or an empty list gives an
		/// empty ItemDBEntity. With three tiers, counter 1 gives price[1], and counter 5 gives the
		/// third tier again.
		/// </summary>
		public ItemDBEntity getPriceItem(int counter)
		{
			if(counter < 0 
			   || price.Count == 0)
			{
				return new ItemDBEntity();
			}
			else if(counter >= price.Count)
			{
				return price.Last();
			}
			
			return price[counter];
		}
		
		/// <summary>
		/// Uses the same clamping as getPriceItem, applied to manualResetPrice.
		/// </summary>
		public ItemDBEntity getResetItem(int counter)
		{
			if(counter < 0 
			   || manualResetPrice.Count == 0)
			{
				return new ItemDBEntity();
			}
			else if(counter >= manualResetPrice.Count)
			{
				return manualResetPrice.Last();
			}
			
			return manualResetPrice[counter];
		}
		
		/// <summary>
		/// Reads the first two list entries as itemId and quantity, and returns null for an empty
		/// cell.
		/// </summary>
		public object StringToItem(string str)
		{
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);

			if(str == string.Empty || str == null)
			{
				return null;
			}

			ItemDBEntity item = new ItemDBEntity();
					
			List<string> dataList = (List<string>)StringToStringList(str);

			item.itemId = System.Convert.ToInt32(dataList[0]);
			item.quantity = System.Convert.ToInt32(dataList[1]);

			return item;
		}
		
		/// <summary>
		/// An empty cell gives an empty list, not null. Only entries with exactly two parts are
		/// used. An entry whose parts fail to parse as integers is dropped silently, so one bad
		/// entry shortens the list instead of failing the load.
		/// </summary>
		public object StringToItemList(string str)
		{
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if(str == string.Empty || str == null)
			{
				return new List<ItemDBEntity>();
			}
			
			DataBase dataBase = new DataBase();
			List<ItemDBEntity> retList = new List<ItemDBEntity>();
			List<StringList> listOfStringList = (List<StringList>)dataBase.StringToListOfStringList(str);
			foreach(StringList stringList in listOfStringList)
			{
				if(stringList.List.Count == 2)
				{
					try
					{
						ItemDBEntity item = new ItemDBEntity();
						item.itemId = Convert.ToInt32(stringList.List[0]);
						item.quantity = Convert.ToInt32(stringList.List[1]);
						retList.Add(item);
					}
					catch(Exception){}
				}
			}
			
			return retList;
		}
	}
	
	public class RouletteExcelManager : DataWithIDManager<RouletteExcelEntity, string>
	{
	}
}
