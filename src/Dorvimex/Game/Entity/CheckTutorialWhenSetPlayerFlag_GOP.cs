/*
 * Records a player flag once and then grants the items tied to some tutorial flags. execute
 * refuses a flag that is already in flagTable, so each flag's rewards are given at most once. It
 * writes the flag before granting anything. For TUTORIAL_PHASE_FIRST it grants two starting
 * heroes. computeItems then turns the flag into an item list, and each item is granted through
 * GainItemGOP.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// 當設定某個 Player flag 時，要額外做什麼事情。
	/// 
	/// TUTORIAL_GIFT_RANK
	/// TUTORIAL_GIFT_STAR
	/// TUTORIAL_GIFT_SUMMON
	/// TUTORIAL_GIFT_EXP
	/// TUTORIAL_GIFT_SKILL
	/// 
	/// </summary>
	public class CheckTutorialWhenSetPlayerFlag_GOP : GameOPBase
	{

		public string flagId = string.Empty;
		/// <summary>
		/// Rebuilt by each computeItems call. It stays empty for flags that computeItems does not
		/// handle.
		/// </summary>
		public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

		public CheckTutorialWhenSetPlayerFlag_GOP(string flagId)
		{
			this.flagId = flagId;
		}
		
		#region implemented abstract members of GameOPBase
		
		/// <summary>
		/// The name of the level constriant.
		/// </summary>
		/// <value>The name of the level constriant.</value>
		public override string levelConstriantName {
			get {
				return SubSystemType.NoConstraint.ToString();
			}
		}

		/// <summary>
		/// Builds the rewards from temporary hero entities and table lookups, not from the player's
		/// own heroes.
		/// </summary>
		public void computeItems(PlayerData playerData)
		{
			itemList = new List<ItemDBEntity>();
			if(flagId == "TUTORIAL_GIFT_RANK")
			{
				// A throwaway hero 1 at rank 1. For each of its equipment slots the gold and
				// materials are doubled; a combineGoldPrice of 100 gives 200 gold.
				var hero =new HeroDBEntity();
				hero.heroId = 1;
				hero.rank = 1;
				foreach(var eachItem in hero.equipItemDict.Values)
				{
					itemList.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID,eachItem.excelData.combineGoldPrice*2));
					foreach(var item in eachItem.excelData.combineMatrialsItemList)
					{
						itemList.Add(new ItemDBEntity(item.itemId,item.quantity*2));
					}
				}		
			}else if(flagId == "TUTORIAL_GIFT_STAR")
			{
				var hero =new HeroDBEntity();
				hero.heroId = 1;
				hero.star = 1;
				// Soul gems for hero 1's star-up cost at star 1, given as the hero's own soul gem
				// item.
				var starPrice = hero.starPriceEntity.addStarPrice;
				itemList.Add(new ItemDBEntity(hero.heroExcelEntity.soulGemItemId,starPrice));
			}else if(flagId == "TUTORIAL_GIFT_SUMMON")
			{
				var hero =new HeroDBEntity();
				hero.heroId = 7;
				// Hero 7 is placed at its starting star, so starPriceEntity gives the summon price
				// for that star.
				hero.star = hero.heroExcelEntity.startingStar;
				var starPrice = hero.starPriceEntity.summonPrice;
				itemList.Add(new ItemDBEntity(hero.heroExcelEntity.soulGemItemId,starPrice));
			}else if(flagId == "TUTORIAL_GIFT_EXP")
			{
				var rank = 3;
				var levelData = HeroLevelExcelManager.Instance.GetDataByID(rank);
				var nextLevelData = HeroLevelExcelManager.Instance.GetDataByID(rank+1);
				// Experience potions equal to the gap in totalExp between rank 3 and rank 4. For
				// example, totals of 500 and 800 give 300 potions.
				itemList.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_HERO_EXP_POTION_ID,nextLevelData.totalExp-levelData.totalExp));
			}else if(flagId == "TUTORIAL_GIFT_SKILL")
			{
				// Uses the first skill row in the table and its gold value at argument 1.
				var skillData = HeroSkillExcelManager.Instance.GetList.First();
				var goldPrice = skillData.getGoldVale(1);
				
				itemList.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID,goldPrice));
			}
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{
			if(!playerData.isSubSystemAvalible(levelConstriantName))
			{
				return result = GameOPResultCode.SubsystemIsByPassed;
			}

			// The duplicate check comes before the flag is recorded and before any grant, so
			// setting the flag again grants nothing.
			if(playerData.flagTable.ContainsKey(this.flagId))
			{
				return result = GameOPResultCode.CheckFlegRepeatedSet;
			}

			//1. 紀錄
			var playerFlag = Factory.DataFactoryBase.Instance.CreatePlayerFlag(playerData,this.flagId);
			playerFlag.recordTime = playerData.synchronizedNowTime;
			playerData.flagTable.Add(playerFlag.playerFlagId,playerFlag);

			//2特定 ID 給東西 -> 這個階段是為了補償 player
			if(flagId == "TUTORIAL_PHASE_FIRST")
			{
				var supportHeroIds = new List<int> { 1,12 };
				
				for(int i=0;i<supportHeroIds.Count;i++)
				{
					//給主角
					var gainSupportHeroOP = new GainHeroGOP(supportHeroIds[i]);
					gainSupportHeroOP.execute(playerData);
				}
				
				// The first of the granted heroes, id 1, becomes the leader.
				playerData.playerDBEntity.LeaderHeroId = supportHeroIds[0];				
			}

			//3. 檢查剛剛的給東西與抽東西 -> 這個階段是為了彌補數量誤差。
			computeItems(playerData);
			foreach(var eachItem in this.itemList)
			{
				var gainItemOP = new GainItemGOP(eachItem);
				gainItemOP.execute(playerData);
			}

			return result = GameOPResultCode.Success;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotDefinedGOPResult;
		}
		#endregion
	}
}
