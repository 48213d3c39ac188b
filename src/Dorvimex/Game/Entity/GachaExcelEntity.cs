/*
 * Describes one gacha banner loaded from a CSV row and serialized with protobuf: its price, VIP
 * gate, free-pull schedule, display assets and the ids of the pools and rule set it draws from.
 * The integer pool ids and bonusRuleId are resolved lazily through GachaMatchExcelManager and
 * GachaRuleExcelManager on first access, and the results are kept on the instance.
 * getGachaItemExcel picks the first-time, normal or bonus pool by GachaGetType and asks it for a
 * random item. bonusCount reads the rule table to find the pull count at which the bonus pool is
 * guaranteed. StringToItem and StringToTwoIntTuple are CSV translators for columns in the item or
 * two-integer form.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract()]
	public class GachaExcelEntity : DateTimeEventDataWithID<string>
	{
		public override string ID
		{
			get { return id; }
		}

		[ProtoMember(10)]
		[CSVData("id")]
		public string id { get; set;}
		
		/// <summary>
		/// Localization category shared by getName; the banner id is the key inside it.
		/// </summary>
		private static string s_GachaNameCategory = "GachaNameCategory";
		public string getName
		{
			get { return Localizer.GetLocalization(s_GachaNameCategory, id.ToString()); }
		}

		/// <summary>
		/// Two sort keys for the banner; which one applies is decided by the caller.
		/// </summary>
		[ProtoMember(11)]
		[CSVData("displayPriorityWithItem", Translator="StringToInt")]
		public int displayPriorityWithItem { get; set;}
	
		[ProtoMember(12)]
		[CSVData("displayPriorityWithoutItem", Translator="StringToInt")]
		public int displayPriorityWithoutItem { get; set;}
	
		[ProtoMember(13)]
		[CSVData("multiTimeId")]
		public string multiTimeId { get; set;}
		
		[ProtoMember(14)]
		[CSVData("requireVIP", Translator = "StringToInt")]
		public int requireVIP { get; set;}
		
		[ProtoMember(15)]
		[CSVData("gachaTimes", Translator = "StringToInt")]
		public int gachaTimes { get; set;}
		
		/// <summary>
		/// Filled by the StringToItem method below, which this column names as its translator.
		/// </summary>
		[ProtoMember(20)]
		[CSVData("gachaPrice", Translator="StringToItem")]
		public ItemDBEntity gachaPrice { get; set;}
	
		[ProtoMember(21)]
		[CSVData("alternativePrice", Translator="StringToItem")]
	 	public ItemDBEntity alternativePrice { get; set;}
		
		[ProtoMember(23)]
		[CSVData("enableRule", Translator = "StringToEnumObject", EnumType = typeof(GachaEnableMode))]
		public GachaEnableMode enableRule { get; set;}
	
		[ProtoMember(24)]
		[CSVData("disableRule", Translator = "StringToEnumObject", EnumType = typeof(GachaDisableRule))]
		public GachaDisableRule disableRule { get; set;}

		[ProtoMember(25)]
		[CSVData("maxGachaCount", Translator = "StringToInt")]
		public int maxGachaCount { get; set;}
	
		[ProtoMember(26)]
		[CSVData("bonusRuleId", Translator = "StringToInt")]
		public int bonusRuleId { get; set; }
	
		/// <summary>
		/// Cached only when byIdThenCountTable has bonusRuleId; otherwise it stays null and the
		/// lookup is tried again on every access. The cached dictionary is the one present at first
		/// access, so a later GachaRuleExcelManager init that builds a new table does not reach it.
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

		[ProtoMember(30)]
		[CSVData("firstTimeGachaPoolId", Translator="StringToInt")]
		public int firstTimeGachaPoolId { get; set;}

		/// <summary>
		/// Null until first read; getPool returns null for an unknown id, so a missing pool is
		/// looked up again on each access rather than cached as absent.
		/// </summary>
		public GachaEntryPool _firstTimeGachaPool = null;
		public GachaEntryPool firstTimeGachaPool
		{
			get
			{
				if(_firstTimeGachaPool == null)
				{
					_firstTimeGachaPool = GachaMatchExcelManager.Instance.getPool(firstTimeGachaPoolId);
				}

				return _firstTimeGachaPool;
			}
		}

		[ProtoMember(40)]
		[CSVData("normalGachaPoolId", Translator="StringToInt")]
		public int normalGachaPoolId { get; set;}
	
		public GachaEntryPool _normalGachaPool = null;
		public GachaEntryPool normalGachaPool
		{
			get
			{
				if(_normalGachaPool == null)
				{
					_normalGachaPool = GachaMatchExcelManager.Instance.getPool(normalGachaPoolId);
				}

				return _normalGachaPool;
			}
		}

		[ProtoMember(50)]
		[CSVData("bonusSubGroupId", Translator="StringToInt")]
		public int bonusSubGroupId { get; set;}

		public GachaEntryPool _bonusSubGroupPool = null;
		public GachaEntryPool bonusSubGroupPool
		{
			get
			{
				if(_bonusSubGroupPool == null)
				{
					_bonusSubGroupPool = GachaMatchExcelManager.Instance.getPool(bonusSubGroupId);
				}

				return _bonusSubGroupPool;
			}
		}

	
		[ProtoMember(60)]
		[CSVData("freeGachaRule", Translator="StringToDateTimeEvent")]
		public DateTimeEvent freeGachaRule { get; set;}
	
		[ProtoMember(70)]
		[CSVData("freeGachaQuota", Translator="StringToInt")]
		public int freeGachaQuota { get; set;}
	
		[ProtoMember(80)]
		[CSVData("freeGachaCooldown", Translator="StringToTimeSpan")]
		public TimeSpan freeGachaCooldown { get; set;}
	
		private static string s_GachaDescriptionCategory = "GachaDescriptionCategory";
		public string getDescription
		{
			get { return Localizer.GetLocalization(s_GachaDescriptionCategory, id.ToString()); }
		}

		[ProtoMember(90)]
		[CSVData("backgroundName")]
		public string backgroundName { get; set;}
	
		[ProtoMember(95)]
		[CSVData("chestObjectName")]
		public string chestObjectName { get; set;}
	
		[ProtoMember(100)]
		[CSVData("titlePictureName")]
		public string titlePictureName { get; set;}
	
		[ProtoMember(110)]
		[CSVData("displayItemId", Translator="StringToInt")]
		public int displayItemId { get; set;}
		
		[ProtoMember(120)]
		[CSVData("displayAnimation")]
		public string displayAnimation { get; set;}
	
		[ProtoMember(130)]
		[CSVData("broadcastId")]
		public string broadCastId { get; set;}
	
		[ProtoMember(140)]
	 	[CSVData("mappingHeroId", Translator="StringToInt")]
	 	public int mappingHeroId { get; set;}
	
		[ProtoMember(150)]
		[CSVData("isDisplayChance", Translator="StringToTFBool")]
		public bool isDisplayChance{get; set;}

		public ItemExcelEntity displayItem
		{
			get { return DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(displayItemId); }
		}
		
		public HeroExcelEntity mappingHero
		{
			get { return HeroExcelManager.Instance.GetDataByID(mappingHeroId); }
		}
	
		/// <summary>
		/// Returns null when the pool for the requested type resolves to null or the type is none
		/// of Normal, First or Bonus; callers must handle that.
		/// </summary>
		public GachaItemExcelEntity getGachaItemExcel(GachaGetType gachaGetType, PlayerData playerData)
		{
			if(gachaGetType == GachaGetType.Normal)
			{
				if(normalGachaPool != null)
				{
					GachaItemExcelEntity gachaItemExcel = normalGachaPool.getRandomItem(playerData);
					return gachaItemExcel;
				}
			}
			else if(gachaGetType == GachaGetType.First)
			{
				if(firstTimeGachaPool != null)
				{
					return firstTimeGachaPool.getRandomItem(playerData);
				}
			}
			else if(gachaGetType == GachaGetType.Bonus)
			{
				if(bonusSubGroupPool != null)
				{
					return bonusSubGroupPool.getRandomItem(playerData);
				}
			}

			return null;
		}

		/// <summary>
		/// Passes straight through to getGachaItemExcel with no further processing.
		/// </summary>
		public GachaItemExcelEntity getGachaItem(GachaGetType gachaGetType, PlayerData playerData)
		{
			GachaItemExcelEntity template = getGachaItemExcel(gachaGetType, playerData);
			
			return template;
		}

		/// <summary>
		/// Inclusive check: with requireVIP 3, a player at VIP level 3 qualifies and one at level 2
		/// does not.
		/// </summary>
		public bool isAvalibleByVIP(PlayerData playerData)
		{
			if(playerData.playerDBEntity.VIPLevelData.level >= requireVIP)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// -1 means the rules never guarantee the bonus pool.
		/// </summary>
		private int _bonusCount = -1;
		private bool hasCalculateBonusCount = false;
		public int bonusCount
		{
			get
			{
				// Computed once; the flag is set even when ruleTable is null, so a rule table that
				// appears later is not picked up.
				if(!hasCalculateBonusCount)
				{
					_bonusCount = -1;
					if(ruleTable != null && ruleTable.Count > 0)
					{
						// SortedDictionary enumerates in ascending gachaTimes, so the first
						// matching rule is the lowest pull count. Example: rules at 1
						// (normalPoolChance 0.9, bonusPoolChance 0) and 10 (normalPoolChance 0)
						// give 10. If a rule at 5 with bonusPoolChance 0.2 came first, the loop
						// would stop there with -1.
						foreach(GachaRuleExcelEntity rule in ruleTable.Values)
						{
							if(rule.normalPoolChance == 0)
							{
								_bonusCount = rule.gachaTimes;
								break;
							}
							else if(rule.bonusPoolChance != 0)
							{
								_bonusCount = -1;
								break;
							}
						}
					}

					hasCalculateBonusCount = true;
				}

				return _bonusCount;
			}
		}
		
		/// <summary>
		/// Reads only the first two entries of the list as itemId and quantity. Line breaks are
		/// removed first so cells that wrap in the sheet still parse. An empty cell yields null
		/// instead of an item.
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
		/// Splits on ':', so "5:20" gives (5, 20). Parse errors are swallowed, and any fields set
		/// before the failure are kept: "5" sets item1 to 5, then the missing second part throws,
		/// leaving item2 at 0.
		/// </summary>
		public object StringToTwoIntTuple(string str)
		{
			Dorvimex.Core.DataStructures.DorvimexTuple<int, int> tuple = new Dorvimex.Core.DataStructures.DorvimexTuple<int, int>(0,0);
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			
			if(str == null || str == string.Empty)
			{
				return tuple;
			}

			try
			{
				string[] splitStr = str.Split(':');
				tuple.item1 = System.Convert.ToInt32(splitStr[0]);
				tuple.item2 = System.Convert.ToInt32(splitStr[1]);
			}
			catch(System.Exception)
			{
			}
			
			return tuple;
		}
	}

	public class GachaExcelManager : Dorvimex.Core.Data.DataWithIDManager<GachaExcelEntity, string>
	{
	}
}
