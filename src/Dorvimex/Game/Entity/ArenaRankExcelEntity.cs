/*
 * Defines arena level rows keyed by level, each with a cumulative exp threshold, images, entering
 * and daily bonus item lists, a broadcast flag and a rank bonus. The level's display name comes
 * from the localizer. The singleton manager converts a total experience value into an
 * ArenaRankLevelData: the level, progress within it, and the size of the step to the next level.
 * It can also fetch a row by level, clamping low levels and producing an unreachable placeholder
 * above the top.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class ArenaRankExcelEntity:DataWithID<int>
	{

		public override int ID
		{
			get {return level;}
		}
		private static string s_ArenaNameCategory = "ArenaNameCategory";
		[ProtoMember(10)]
		[CSVData("level",Translator="StringToInt")]
		public int level { get; set; }

		public string getName 
		{
			get { 
				// Looks up the localized text in the arena name category, using the level number
				// as the key.
				return Localizer.GetLocalization(s_ArenaNameCategory,level.ToString(),true);}
		}
		[ProtoMember(20)]
		[CSVData("picBack")]
		public string picBack {get;set;}

		[ProtoMember(30)]
		[CSVData("picFront")]
		public string picFront {get;set;}

		[ProtoMember(40)]
		[CSVData("exp",Translator="StringToInt")]
		public int exp {get;set;}

		[ProtoMember(50)]
		[CSVData("enteringBonus",Translator="StringToItemList")]
		public List<ItemDBEntity> enteringBonus {get;set;}
		[ProtoMember(60)]
		[CSVData("dailyBonus",Translator="StringToItemList")]
		public List<ItemDBEntity> dailyBonus {get;set;}

		[ProtoMember(70)]
		[CSVData("isBroadcast",Translator="StringToTFBool")]
		public bool isBroadCast {get;set;}
		[ProtoMember(80)]
		[CSVData("rankBonus",Translator="StringToInt")]
		public int rankBonus {get;set;}


		/// <summary>
		/// Parses a bonus cell into item id and quantity pairs. Line breaks are removed, an empty
		/// cell yields an empty list, and groups that are not exactly two numeric entries are
		/// skipped silently.
		/// </summary>
		public object StringToItemList(string str)
		{
			str = str.Replace("\n",string.Empty);
			str = str.Replace("\r",string.Empty);
			if(str == string.Empty || str == null)
			{
				return new List<ItemDBEntity>();
			}
			
			List<ItemDBEntity> itemDBList = new List<ItemDBEntity>();
			
			List<StringList> temp = (List<StringList>)this.StringToListOfStringList(str);
			
			foreach(StringList list in temp)
			{
				if (list.List.Count == 2) 
				{
					try
					{
						ItemDBEntity entity = new ItemDBEntity();
						entity.itemId = Convert.ToInt32 (list.List[0]);
						entity.quantity = Convert.ToInt32 (list.List[1]);
						itemDBList.Add (entity);
					}
					catch(Exception)
					{
						
					}
				}
			}
			
			return itemDBList;
		}
	}
	 

	public class ArenaRankExcelManager : DataWithIDManager<ArenaRankExcelEntity,int>
	{
		public static ArenaRankExcelManager Instance = new ArenaRankExcelManager();
		//获取竞技场等级数据
		public ArenaRankLevelData getLevelDataFromExp(int totalExp)
		{
			// Rebuilt on every call, and BinarySearch needs the rows in ascending exp order.
			// Example: exp [0, 100, 300] and totalExp 150 gives ~2 = -3, so index 1, currentExp 50
			// and nextLevelExp 200.
			List<int> expList = GetList.Select(x=>x.exp).ToList();
			
			int index = expList.BinarySearch(totalExp);
			if(index < 0)
			{
				index = ~index -1;
			}
			
			ArenaRankLevelData data = new ArenaRankLevelData();
			data.totalExp = totalExp;
			
			// When totalExp is below the first threshold, index is -1. The result then carries
			// only totalExp, with the other fields left at their defaults.
			if(index >= 0)
			{
				data.level = GetList[index].level;
				
				
				if(index < GetList.Count - 1)
				{
					data.hasNextLevel = true;
					
					data.currentExp = totalExp - GetList[index].exp;
					data.nextLevelExp = GetList[index+1].exp - GetList[index].exp;
					data.excelEntity = GetList[index];	
				}
				else
				{
					data.hasNextLevel = false;
					
					data.currentExp = totalExp -GetList[index].exp;
					// -1 marks the top level, where no further step exists. currentExp still
					// counts the experience above the last threshold.
					data.nextLevelExp = -1;
					data.excelEntity = GetList[Instance.GetList.Count-1];
				}
			}
			
			return data;
		}

		/// <summary>
		/// Returns null for an empty table. Levels at or below the first row's level clamp to the
		/// first row.
		/// </summary>
		public ArenaRankExcelEntity getDataFromLevel(int level)
		{
			ArenaRankExcelEntity rankEntity = null;
			if (this.GetList.Count > 0)
			{
				if (level <= this.GetList[0].level)
				{
					rankEntity = this.GetList[0];
				}
				else if (level > this.GetList[this.GetList.Count - 1].level)
				{
					// Above the last level, a new unsaved row is returned with level last + 1 and
					// exp int.MaxValue, so its threshold can never be reached.
					ArenaRankExcelEntity temp = new ArenaRankExcelEntity();
					temp.level = this.GetList[this.GetList.Count - 1].level + 1;
					temp.exp = int.MaxValue;
					rankEntity = temp;
				}
				else
				{
					rankEntity = this.GetDataByID(level);
				}
			}
			return rankEntity;
		}

	}
}
