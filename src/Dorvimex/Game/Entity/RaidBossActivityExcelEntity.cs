/*
 * Defines a raid boss activity row built on a date-time event base. It holds a localized name,
 * time text and description keyed by id, a linked campaign stage, escape time, encounter chance,
 * minimum reward damage and a boss level step. It also carries two reward tables, general and
 * owner, each stored as CSV string groups. On first read these are grouped lazily into
 * dictionaries keyed by boss level. The two reward getters return a level's list, falling back to
 * the highest configured level not above the requested one. The manager adds no members of its
 * own.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities;
using ProtoBuf;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity{
	//活动中Boss表结构
	[ProtoContract]
	public class RaidBossActivityExcelEntity : DateTimeEventDataWithID<string>
	{
		/// <summary>
		/// These category names are passed to the localizer, with the row id as the key, by the
		/// three display getters below.
		/// </summary>
		private static string s_ActivityNameCategory = "ActivityDisplayNameCategory";
		private static string s_ActivityTimeCategory = "ActivityTimeCategory";
		private static string s_ActivityDescCategory = "ActivityDescCategory";

		public override string ID
		{
			get {return id;}
		}

		[ProtoMember(10)]
		[CSVData("id")]
		public string id { get; set; }
		
		public string getName 
		{
			get {
				return Localizer.GetLocalization(s_ActivityNameCategory,id.ToString(),true);}
		}

		public string getTimeDesc
		{
			get{
				return Localizer.GetLocalization(s_ActivityTimeCategory,id.ToString(),true);
			}
		}

		public string getDesc
		{
			get{
				return Localizer.GetLocalization(s_ActivityDescCategory,id.ToString(),true);
			}
		}

		[CSVData("stageId")]
		[ProtoMember(30)]
		public string stageId { get; set; }

		/// <summary>
		/// Resolved through the campaign stage manager on every read, not stored.
		/// </summary>
		public CampaignStageExcelEntity stageExcel
		{
			get{
				return CampaignStageExcelManager.Instance.GetDataByID(this.stageId);
			}
		}

		[ProtoMember(40)]
		[CSVData("escapeTime", Translator = "StringToTimeSpan")]
		public TimeSpan escapeTime { get; set; }

		[CSVData("baseEncounterChance", Translator = "StringToFloat")]
		[ProtoMember(50)]
		public float baseEncounterChance { get; set; }



		[ProtoMember(60)]
		[CSVData("rewardItemList", Translator = "StringToListOfStringList")]
		public List<StringList> rewardItemList;
		
		/// <summary>
		/// Cache built on the first read of rewardItemDicByLevel and kept for the row's lifetime.
		/// </summary>
		Dictionary<int,List<ItemDBEntity>> _rewardItemDicByLevel = null;
		
		public Dictionary<int,List<ItemDBEntity>> rewardItemDicByLevel
		{
			get
			{
				if(this._rewardItemDicByLevel == null)
				{
					this._rewardItemDicByLevel = new Dictionary<int, List<ItemDBEntity>>();
					foreach(StringList strList in rewardItemList)
					{
						// Each group is read as boss level in column 0, with columns 1 and 2
						// passed to the ItemDBEntity constructor. Several groups with the same
						// level accumulate into one list.
						ItemDBEntity entity = new ItemDBEntity(int.Parse(strList.List[1]), int.Parse(strList.List[2]), 0f);
						int bossLevel = int.Parse(strList.List[0]);

						if(!this._rewardItemDicByLevel.ContainsKey(bossLevel))
						{	
							this._rewardItemDicByLevel.Add(bossLevel,new List<ItemDBEntity>());
						}

						this._rewardItemDicByLevel[bossLevel].Add(entity);
					}

				}

				return this._rewardItemDicByLevel;
			}
		}

		/// <summary>
		/// The returned list is the cached one itself, so changes to it persist. Example:
		/// configured levels {1, 10, 20} and level 15 has no exact key, so the loop picks 10. A
		/// level below every key leaves boss at 0, which returns level 0's list if configured and
		/// an empty list otherwise.
		/// </summary>
		public List<ItemDBEntity> GetRewardItemList(int level)
		{
			if(this.rewardItemDicByLevel == null)
			{
				return new List<ItemDBEntity>();
			}

			if(this.rewardItemDicByLevel.ContainsKey(level))
			{
				return this.rewardItemDicByLevel[level];
			}

			// 找到小于等于此LEVEL的最大的boss ，说明该预设level的奖励没有配置好
			int boss = 0;
			foreach(int bl in this.rewardItemDicByLevel.Keys)
			{
				if(boss < bl && bl <= level)
					boss = bl;
			}

			if(this.rewardItemDicByLevel.ContainsKey(boss))
			{
				return this.rewardItemDicByLevel[boss];	
			}
			
			return new List<ItemDBEntity>();
		}


		[ProtoMember(65)]
		[CSVData("ownerRewardItemList", Translator = "StringToListOfStringList")]
		public List<StringList> ownerRewardItemList;
		
		/// <summary>
		/// Owner rewards are cached and parsed like the general rewards, from the same three-column
		/// groups.
		/// </summary>
		Dictionary<int,List<ItemDBEntity>> _ownerRewardItemDicByLevel = null;
		
		public Dictionary<int,List<ItemDBEntity>> ownerRewardItemDicByLevel
		{
			get
			{
				if(this._ownerRewardItemDicByLevel == null)
				{
					this._ownerRewardItemDicByLevel = new Dictionary<int, List<ItemDBEntity>>();
					foreach(StringList strList in ownerRewardItemList)
					{
						ItemDBEntity entity = new ItemDBEntity(int.Parse(strList.List[1]), int.Parse(strList.List[2]), 0f);
						int bossLevel = int.Parse(strList.List[0]);
						
						if(!this._ownerRewardItemDicByLevel.ContainsKey(bossLevel))
						{	
							this._ownerRewardItemDicByLevel.Add(bossLevel,new List<ItemDBEntity>());
						}
						
						this._ownerRewardItemDicByLevel[bossLevel].Add(entity);
					}
					
				}
				
				return this._ownerRewardItemDicByLevel;
			}
		}
		
		/// <summary>
		/// Same lookup as GetRewardItemList over the owner table: exact level first, then the
		/// highest configured level not above it, else an empty list.
		/// </summary>
		public List<ItemDBEntity> GetOwnerRewardItemList(int level)
		{
			if(this.ownerRewardItemDicByLevel == null)
			{
				return new List<ItemDBEntity>();
			}
			
			if(this.ownerRewardItemDicByLevel.ContainsKey(level))
			{
				return this.ownerRewardItemDicByLevel[level];
			}
			
			// 找到小于等于此LEVEL的最大的boss ，说明该预设level的奖励没有配置好
			int boss = 0;
			foreach(int bl in this.ownerRewardItemDicByLevel.Keys)
			{
				if(boss < bl && bl <= level)
					boss = bl;
			}
			
			if(this.ownerRewardItemDicByLevel.ContainsKey(boss))
			{
				return this.ownerRewardItemDicByLevel[boss];	
			}
			
			return new List<ItemDBEntity>();
		}

		[ProtoMember(70)]
		[CSVData("backgroundPic")]
		public string backgroundImage{ get; set;}


		[CSVData("minRewardDamage", Translator = "StringToFloat")]
		[ProtoMember(80)]
		public float minRewardDamage { get; set;}

		[CSVData("bossLevelStep", Translator="StringToInt")]
		[ProtoMember(90)]
		public int bossLevelStep{ get; set;} 
	}

	/// <summary>
	/// Rows are fetched through the base manager by their string id.
	/// </summary>
	public class RaidBossActivityExcelManager : DataWithIDManager<RaidBossActivityExcelEntity, string>
	{

	}
}
