/*
 * Runs the campaign stage operations a player can take: checking that a stage may be played,
 * entering it, claiming chapter star bonuses, buying back stage quota with diamonds, and sweeping
 * stages. Each operation runs against a PlayerData, stores its code in result and reports the
 * sub-system CampaignNormal as its level constraint. CheckCampaignStageGOP is the shared gate that
 * entering and sweeping run first, and they stop on a negative code. Entering and sweeping check
 * every cost before they spend anything. Where rollback is overridden, it only resets result to
 * NoResult and does not undo changes to the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game;
using Dorvimex.Game.Factory;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;


namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Decides whether the player may play a stage and whether it is their current, not yet cleared
	/// stage. On success it fills chapter, stage and quotaData for callers to read.
	/// </summary>
	public class CheckCampaignStageGOP : GameOPBase
	{
		public string id;
		public bool pretentDone;
		public bool isCoop;
		public bool isHostClient;
			
		public CampaignChapterExcelEntity chapter;
		public CampaignStageExcelEntity stage;
		public CampaignQuotaDBEntity quotaData;
			
		public CheckCampaignStageGOP (string _id, bool pretentDone = false, bool isCoop = false, bool isHostClient = false)
		{
			id = _id;
			this.pretentDone = pretentDone;
			this.isCoop = isCoop;
			this.isHostClient = isHostClient;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.CampaignNormal.ToString ();
			}
		}

		/// <summary>
		/// The checks run in a fixed order and the first failure wins: sub-system unlock, stage
		/// lookup, the coop shortcut, chapter lookup, player level, chapter open state, progress,
		/// per-stage quota and the raid boss window. A stage that passes and is cleared returns
		/// Success; one that is not cleared returns SuccessAndIsCurrentStage.
		/// </summary>
		public override GameOPResultCode execute (PlayerData playerData)
		{
			if (!playerData.isSubSystemAvalible (this.levelConstriantName)) {
				return this.result = GameOPResultCode.LevelConstraintNotPass;
			} 
				
			this.stage = CampaignStageExcelManager.Instance.GetDataByID (this.id);

			if (this.stage == null) {
				return this.result = GameOPResultCode.StageNotExist;
			}

			// A coop guest whose stage does not charge joiners succeeds here, before any level,
			// chapter, progress or quota check.
			if (isCoop && !isHostClient && !this.stage.isCoopJoinNeedEnergy) {
				return this.result = GameOPResultCode.Success;
			}

			this.chapter = this.stage.getChapterExcelEntity;
					
			if (this.chapter == null || this.stage == null) {
				return this.result = GameOPResultCode.StageNotExist;
			}
					
			if (this.stage.requireLevel > playerData.playerDBEntity.levelData.level) {
				return this.result = GameOPResultCode.PlayerLevelIsNotEnoughForStage;
			}
					
			// The chapter must also pass its own open check; a code of zero or below is returned
			// unchanged as this operation's result.
			CheckCampaignChapterGOP openCheck = new CheckCampaignChapterGOP (this.chapter.ID);
			openCheck.execute (playerData);
					
			if (openCheck.result <= 0) {
				return this.result = openCheck.result;
			}
					
			StageProgressState stageProcess = playerData.checkStageProgress (this.stage);
					
			if (stageProcess == StageProgressState.OverProgress) {
				return this.result = GameOPResultCode.PlayerProgressIsNotEnoughForStage;
			}
					
			this.quotaData = playerData.campaignQuotaContainer.getData (this.stage, playerData);
					
			// Only ByStage stages are blocked here, and only when the quota is exactly zero;
			// ByChapter quota is checked when entering or sweeping.
			if (this.stage.campaignReplayAbleType == CampaignReplayAbleType.ByStage) {
				if (this.quotaData.quota == 0) {
					return this.result = GameOPResultCode.ThisStageHasNoQuotaToPlay;
				}
			}

			// Raid boss stages are open only while a RaidBoss operation on the player's server
			// targets this stage and its time window contains the synchronized current time. They
			// return Success rather than SuccessAndIsCurrentStage even when not cleared, and if
			// none matches the result is EventXOP_NotOpen.
			if (chapter.episodeId == "RaidBoss") {
				List<XOperationBase> targetXopList = XOperationBaseManager.Instance.GetAllByType(XOpeartionType.RaidBoss, playerData.playerDBEntity.serverId);
				foreach (XOperationBase xop in targetXopList) {
          if (xop.raidBossData.raidBossExcel.stageId == stage.ID && xop.workingTimeJudger.isAvalibleInTime(playerData.synchronizedNowTime)) {
						return this.result = GameOPResultCode.Success;
					}
				}
				return this.result = GameOPResultCode.EventXOP_NotOpen;
			}

			if (stageProcess == StageProgressState.cleared) {
				return this.result = GameOPResultCode.Success;
			}
			return this.result = GameOPResultCode.SuccessAndIsCurrentStage;
		}
				
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return this.result = GameOPResultCode.NoResult;
		}

	}
		
	/// <summary>
	/// Validates and pays for entering a stage with a hero team. checkTeam and checkChapterAndStage
	/// each set targetStage and run the stage check again, so execute runs that check twice.
	/// </summary>
	public class EnterCampaignStageGOP : GameOPBase
	{
		public string id;
		public HeroTeamDBEntity heroTeam;
		public bool pretentDone;
		public bool ignoreEnergy;
		public bool isCoop;
		public bool isHostClient;
			
		public CampaignStageExcelEntity targetStage;
		public CampaignQuotaDBEntity quotaData;

		public EnterCampaignStageGOP (string _id, HeroTeamDBEntity heroTeam, bool pretentDone = false, bool ignoreEnergy = false, bool isCoop = false, bool isHostClient = false)
		{
			id = _id;
			this.heroTeam = heroTeam;
			this.pretentDone = pretentDone;
			this.ignoreEnergy = ignoreEnergy;
			this.isCoop = isCoop;
			this.isHostClient = isHostClient;
		}

		/// <summary>
		/// Coop is detected by an exact runtime type match, so only an object whose type is
		/// CoopFightData itself sets isCoop and takes isHostClient from it.
		/// </summary>
		public EnterCampaignStageGOP (NormalFightData fightData, bool pretentDone = false, bool ignoreEnergy = false)
		{
			id = fightData.id;
			heroTeam = fightData.playerHeroTeam;
			this.pretentDone = pretentDone;
			this.ignoreEnergy = ignoreEnergy;

			isCoop = false;
			isHostClient = false;

			if (fightData.GetType () == typeof(CoopFightData)) {
				CoopFightData fdata = (CoopFightData)fightData;
				isCoop = true;
				isHostClient = fdata.isHostClient;
			}

		}

		public override string levelConstriantName {
			get {
				return SubSystemType.CampaignNormal.ToString ();
			}
		}

		/// <summary>
		/// Checks that the stage passes the stage check and that the team suits it. Team size is
		/// not checked in coop. Without a mercenary the team must have exactly HEROES_PER_TEAM
		/// heroes; with one it must have exactly HEROES_WITHFRIEND_PER_TEAM.
		/// </summary>
		public GameOPResultCode checkTeam (PlayerData playerData)
		{
			targetStage = CampaignStageExcelManager.Instance.GetDataByID (this.id);

			CheckCampaignStageGOP checker = new CheckCampaignStageGOP(id,pretentDone,isCoop, isHostClient);
			checker.execute(playerData);
			if(checker.result<0)
			{
				return checker.result;
			}

			CampaignChapterExcelEntity chapter = targetStage.getChapterExcelEntity;

			if (heroTeam == null || heroTeam.heroCount () == 0) {
				return GameOPResultCode.NoHeroSelected;
			}
			if (isCoop) {
			} else if (heroTeam.mercenaryData == null) {
				if (heroTeam.heroCount () != GameDefinitions.Instance.HEROES_PER_TEAM) {
					return GameOPResultCode.HeroPerTeamNotMatched;
				}
			} else {
				if (heroTeam.heroCount () != GameDefinitions.Instance.HEROES_WITHFRIEND_PER_TEAM) {
					return GameOPResultCode.HeroPerTeamNotMatched;
				}
			}
			// The stage has the final say on which heroes may enter.
			if (!targetStage.isAllowToEnter (heroTeam)) {
				return GameOPResultCode.SomeHeroCannotEnterThisStage;
			}
			return GameOPResultCode.Success;
		}

		/// <summary>
		/// Checks replay rules, quota, energy and items without spending anything.
		/// </summary>
		public GameOPResultCode checkChapterAndStage (PlayerData playerData)
		{
			targetStage = CampaignStageExcelManager.Instance.GetDataByID (this.id);
					
			CheckCampaignStageGOP stageChecker = new CheckCampaignStageGOP (id, pretentDone, isCoop, isHostClient);
			stageChecker.execute (playerData);
			if (stageChecker.result < 0) {
				return stageChecker.result;
			}
					
			quotaData = playerData.campaignQuotaContainer.getData (targetStage, playerData);

			// A CannotReplay stage may be entered only when it is the current, not yet cleared
			// stage.
			if (targetStage.campaignReplayAbleType == CampaignReplayAbleType.CannotReplay) {
				if (stageChecker.result != GameOPResultCode.SuccessAndIsCurrentStage) {
					return GameOPResultCode.ThisStageIsNotReplayAble;
				}
			} else if (targetStage.campaignReplayAbleType == CampaignReplayAbleType.ByChapter || targetStage.campaignReplayAbleType == CampaignReplayAbleType.ByStage) {
				// A coop guest on a stage that does not charge joiners skips the quota check.
				if (isCoop && !isHostClient && !targetStage.isCoopJoinNeedEnergy) {
				} else {
					int currentQuota = quotaData.quota;
					// pretentDone tests the quota as if one play were already used. For example, a
					// quota of 1 becomes 0 and is rejected.
					if (pretentDone) {
						currentQuota--;
					}
					if (currentQuota <= 0) {
						return GameOPResultCode.ThisStageHasNoQuotaToPlay;
					}
				}
			}

			// Affordability is judged against the stage's total energy and total items, while
			// execute charges only the entering energy and entering items. checkDeletable only
			// tests the items and removes nothing.
			if (!ignoreEnergy) {
				if (playerData.playerDBEntity.currentEnergy < targetStage.totalEnergy) {
					return GameOPResultCode.EnergyIsNotEnough;
				}
				DeleteMultiItemGOP checker = new DeleteMultiItemGOP (targetStage.totalItem);
				GameOPResultCode result = checker.checkDeletable (playerData); 
				if (!result.IsGeneralSuccsess ()) {
					return GameOPResultCode.ItemIsNotEnoughToEnterStage;
				}
			}
			return GameOPResultCode.Success;
		}
				
		/// <summary>
		/// Team checks come first; then a non-paying coop guest succeeds without any charge;
		/// otherwise the stage checks run and, if both pass, the entry cost is charged.
		/// </summary>
		public override GameOPResultCode execute (PlayerData playerData)
		{
			GameOPResultCode checkTeamResultCode = checkTeam (playerData);
			if (!checkTeamResultCode.IsGeneralSuccsess ()) {
				return this.result = checkTeamResultCode;
			}

			if (isCoop && !isHostClient && !targetStage.isCoopJoinNeedEnergy) {
				return this.result = GameOPResultCode.Success;
			}
					
			GameOPResultCode checkCampaignResultCode = checkChapterAndStage (playerData);
					
			if (checkTeamResultCode.IsGeneralSuccsess () && checkCampaignResultCode.IsGeneralSuccsess ()) {

				CampaignChapterExcelEntity chapter = targetStage.getChapterExcelEntity;
				// Only GuildDungeon chapters take quota on entry here.
				if (chapter.episodeId == "GuildDungeon") {
					quotaData.quota -= 1;
				}



				LoseEnergyGOP loseEnergy = new LoseEnergyGOP (targetStage.enteringEnergy);
				loseEnergy.execute (playerData);
						
				DeleteMultiItemGOP deleteItem = new DeleteMultiItemGOP (targetStage.enteringItem);
				deleteItem.execute (playerData);
						
				return this.result = GameOPResultCode.Success;
			} else if (!checkCampaignResultCode.IsGeneralSuccsess ()) {
				return this.result = checkCampaignResultCode;
			} else if (!checkTeamResultCode.IsGeneralSuccsess ()) {
				return this.result = checkTeamResultCode;
			}
			return GameOPResultCode.SystemError;
		}
				
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return this.result = GameOPResultCode.NoResult;
		}
	}

	/// <summary>
	/// Grants every chapter star bonus the player has reached but not yet claimed. check gathers
	/// the bonuses and items, and execute marks them claimed and grants the items.
	/// </summary>
	public class ObtainChapterBonusInOneChapterGOP : GameOPBase
	{
		public string chapterId;
		public CampaignChapterExcelEntity chapterExcel;
		public SortedDictionary<int, ChapterBonusExcelEntity> allBonus;
		public List<ChapterBonusAqurieDBEntity> allBonusRecordInThisTime;
		public List<ItemDBEntity> itemList;

		public ObtainChapterBonusInOneChapterGOP (string chapterId)
		{
			this.chapterId = chapterId;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.CampaignNormal.ToString ();
			}
		}

		/// <summary>
		/// Stars are summed over every stage in the chapter and compared with each bonus's
		/// requireStars. For example, with thresholds 10, 20 and 30, a total of 22 and the 10 bonus
		/// already claimed, only the 20 bonus is collected and the result is Success. Had both been
		/// claimed, nothing is collected, the 30 bonus keeps allBonusGet false, and the result is
		/// CBonus_RequireMoreStars.
		/// </summary>
		public GameOPResultCode check (PlayerData playerData)
		{
			//章節是否存在
			chapterExcel = CampaignChapterExcelManager.Instance.GetDataByID (chapterId);
			if (chapterExcel == null) {
				return GameOPResultCode.CampaignNotFound;
			}
			//每個星級獎勵都未達成
			allBonus = ChapterBonusExcelManager.Instance.getBonusInOneChapter (chapterId);
			if (allBonus == null || allBonus.Count == 0) {
				return GameOPResultCode.CBonus_NoAnyBonusCanGetInThisChapter;
			}
					
			//星數小於每個星級獎勵的數量
			//獎勵未被領取
			int totalStar = 0;
			SortedDictionary<int, CampaignStageExcelEntity> totalStages = CampaignStageExcelManager.Instance.getStagesInOneChapter (chapterId);
					
			foreach (KeyValuePair<int, CampaignStageExcelEntity> pair in totalStages) {
				totalStar += playerData.starContainer.getData (pair.Value, playerData).star;
			}
					
			bool allBonusGet = true;
			//星數符合,寫入DB
			allBonusRecordInThisTime = new List<ChapterBonusAqurieDBEntity> ();
			// Claim records are stored under this id and then under the bonus id, and -1 means the
			// chapter has no such id.
			int xopId = UtilitiesFunctions.GetChapterXopId (chapterId, playerData);
			if (xopId == -1) {
				return GameOPResultCode.CBonus_NoAnyBonusCanGetInThisChapter;
			}
			foreach (KeyValuePair<int, ChapterBonusExcelEntity> pair in allBonus) {
				if (totalStar >= pair.Value.requireStars) {
					// Records are created in the player's table as soon as a bonus is reached, so
					// check changes player data even when it then returns a failure code.
					if (!playerData.chapterBonusTable.ContainsKey (xopId)) {
						playerData.chapterBonusTable.Add (xopId, new Dictionary<int, ChapterBonusAqurieDBEntity> ());
					}
							
					if (!playerData.chapterBonusTable [xopId].ContainsKey (pair.Value.id)) {
						var newbonusorcled = DataFactoryBase.Instance.createChapterBonusData (playerData, pair.Value, xopId);
						playerData.chapterBonusTable [xopId].Add (pair.Value.id, newbonusorcled);
					}
							
					ChapterBonusAqurieDBEntity bonusDB = playerData.chapterBonusTable [xopId] [pair.Value.id];
					if (!bonusDB.isAqurie) {
						allBonusRecordInThisTime.Add (bonusDB);
					}
				} else {
					allBonusGet = false;
				}
						
			}
					
			// Nothing new to claim means either every bonus is already claimed or some still need
			// more stars.
			if (allBonusRecordInThisTime.Count == 0) {
				if (allBonusGet) {
					return GameOPResultCode.CBonus_AllBonusGet;
				}
						
				return GameOPResultCode.CBonus_RequireMoreStars;
			}
					
			itemList = new List<ItemDBEntity> ();
			foreach (ChapterBonusAqurieDBEntity bonus in allBonusRecordInThisTime) {
				foreach (ItemDBEntity item in bonus.bonusExcel.itemList) {
					itemList.Add (item);
				}
			}
					
			return GameOPResultCode.Success;
		}
				
		/// <summary>
		/// Runs only while result is still NoResult, so calling execute again on the same instance
		/// returns the stored code and grants nothing twice.
		/// </summary>
		public override GameOPResultCode execute (PlayerData playerData)
		{
			if (result == GameOPResultCode.NoResult) {
				result = check (playerData);
				if (result == GameOPResultCode.Success) {
					// Bonuses are marked claimed before their items are granted.
					foreach (ChapterBonusAqurieDBEntity bonus in allBonusRecordInThisTime) {
						bonus.isAqurie = true;
					}
							
					foreach (ItemDBEntity item in itemList) {
						GainItemGOP gainItem = new GainItemGOP (item);
						gainItem.execute (playerData);
					}
				}
			}
			return result;
		}
	}
		
	/// <summary>
	/// Restores an empty ByStage stage to its full quota for a diamond price that grows with each
	/// refresh.
	/// </summary>
	public class RefreshCampaignStageQuotaGOP : GameOPBase
	{
		public string id;
		public int targetCount;
		public CampaignQuotaDBEntity quotaData;
		public int paidDiamond = 0;

		public RefreshCampaignStageQuotaGOP (string _id, int targetCount)
		{
			id = _id;
			this.targetCount = targetCount;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.CampaignNormal.ToString ();
			}
		}

		/// <summary>
		/// The stage lookup result is used without a null check, so the id must name an existing
		/// stage.
		/// </summary>
		public override GameOPResultCode execute (PlayerData playerData)
		{
			CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID (this.id);
			CampaignChapterExcelEntity chapter = stage.getChapterExcelEntity;
			quotaData = playerData.campaignQuotaContainer.getData (stage, playerData);
					
			if (stage.campaignReplayAbleType != CampaignReplayAbleType.ByStage) {
				return this.result = GameOPResultCode.ThisStageIsNotEliteStage;
			}
					
			// The request must name the next refresh exactly, which rejects a repeated or stale
			// request. For example, after 2 refreshes only targetCount 3 is accepted.
			if (quotaData.refreshCount + 1 != targetCount) {
				return this.result = GameOPResultCode.EliteStageCountMisMatch;
			}
					
			// A stage can be refreshed only when its quota is zero or below.
			if (quotaData.quota > 0) {
				return this.result = GameOPResultCode.ThisStageStillHasQuota;
			}
					
			// The VIP level caps how many refreshes are allowed.
			if (targetCount > playerData.playerDBEntity.VIPLevelData.vipExcelData.refreshEliteStageCount) {
				return this.result = GameOPResultCode.TargetEliteStageRefreshCountIsExceedVipLevel;
			}
					
			int paidCount = 0;
			// The price is taken by refresh count from REFRESH_CAMPAIGN_PRICE, and counts past the
			// end of the list reuse its last price. For example, with three prices listed, a
			// fourth or later refresh costs the third price.
			if (quotaData.refreshCount < GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE.Count) {
				paidCount = GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE [quotaData.refreshCount];
			} else {
				paidCount = GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE.Last<int> ();
			}
					
			DeleteItemGOP deleteDiamond = new DeleteItemGOP (GameDefinitions.Instance.ITEM_DIAMOND_ID, paidCount, true);
			deleteDiamond.execute (playerData);
			// Nothing on the quota changes unless the diamonds were taken; a code of zero or below
			// is returned as this operation's result.
			if (deleteDiamond.result <= 0) {
				return this.result = deleteDiamond.result;
			}

			// paidDiamond stays 0 unless the refresh succeeds.
			paidDiamond = paidCount;

			quotaData.refreshCount += 1;
			quotaData.quota = stage.maximumQuota;
					
			return this.result = GameOPResultCode.Success;
		}
				
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return this.result = GameOPResultCode.NoResult;
		}
	}
		
	/// <summary>
	/// Clears a stage one or more times without a fight. It spends energy, stage items, quota, and
	/// either sweep tickets or diamonds, then records mission progress and player experience.
	/// </summary>
	public class SweepCampaignStageGOP : GameOPBase
	{
		public string id;
		public CampaignQuotaDBEntity quotaData;
		public StarDBEntity starData;
		public bool isUsingTicket = true;
		public int sweepCount = 1;

		public SweepCampaignStageGOP (string _id, bool isUsingTicket, int sweepCount=1)
		{
			id = _id;
			this.isUsingTicket = isUsingTicket;
			this.sweepCount = sweepCount;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.CampaignNormal.ToString ();
			}
		}

		/// <summary>
		/// The stage check runs with coop off. Every condition and cost is then checked before
		/// anything is spent, so a failure leaves the player unchanged.
		/// </summary>
		public override GameOPResultCode execute (PlayerData playerData)
		{
			CheckCampaignStageGOP stageChecker = new CheckCampaignStageGOP (id, false, false, false);
			stageChecker.execute (playerData);
			if (stageChecker.result < 0) {
				return this.result = stageChecker.result;
			}
					
			CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID (id);
			CampaignChapterExcelEntity chapter = stage.getChapterExcelEntity;
			quotaData = playerData.campaignQuotaContainer.getData (stage, playerData);
			starData = playerData.starContainer.getData (stage, playerData);
					
			if (!stage.isAllowToSweep) {
				return this.result = GameOPResultCode.NotAllowSweepThisStage;
			}
					
			// sweepCount must be from 1 up to the VIP level's multipleSweepTimes.
			if (sweepCount < 1 || sweepCount > playerData.playerDBEntity.VIPLevelData.vipExcelData.multipleSweepTimes) {
				return this.result = GameOPResultCode.SweepOverMaxCount;
			}
					
			if (starData.star < GameDefinitions.Instance.ALLOW_STAR_OF_SWEEP_CAMPAIGN_STAGE) {
				return this.result = GameOPResultCode.NotAllowToSweepBecauseStarNotEnough;
			}
					
			// Replay rules are read from the quota record rather than the stage entry. Both
			// ByChapter and ByStage need at least sweepCount plays left.
			if (quotaData.replayAbleType == CampaignReplayAbleType.CannotReplay) {
				return this.result = GameOPResultCode.ThisStageIsNotReplayAbleOrSweepAble;
			} else if (quotaData.replayAbleType == CampaignReplayAbleType.ByChapter || quotaData.replayAbleType == CampaignReplayAbleType.ByStage) {
				if (quotaData.quota < sweepCount) {
					return this.result = GameOPResultCode.ThisStageHasNoQuotaToPlay;
				}
			}

			//精靈幣數量看過來!
			ItemDBEntity payPerSweepCount = new ItemDBEntity ();

			//.是否使用掃蕩券
			if (isUsingTicket) {

				//1.足夠"掃蕩卡(必選)"
				payPerSweepCount.itemId = GameDefinitions.Instance.ITEM_SWEEP_TICKET_ID;
				payPerSweepCount.quantity = sweepCount;
				var count = playerData.getItemQuantity (GameDefinitions.Instance.ITEM_SWEEP_TICKET_ID); 
				if (payPerSweepCount.quantity > count) {
					return this.result = GameOPResultCode.NotEnoughSweepTicket;
				}
			} else {


				//1.VIP條件確認
				if (!playerData.playerDBEntity.VIPLevelData.vipExcelData.allowDiamondSweep) {
					return this.result = GameOPResultCode.NotAllowDiamondSweep;
				}
				//2.足夠"掃蕩精靈幣(必選)"
				payPerSweepCount.itemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
				payPerSweepCount.quantity =  GameDefinitions.Instance.DIAMOND_SWEEP_PRICE *sweepCount;
				var count = playerData.getItemQuantity (GameDefinitions.Instance.ITEM_DIAMOND_ID); 
				if (payPerSweepCount.quantity > count) {
					return this.result = GameOPResultCode.ToSweepStageIsLackOfItem;
				}
			}			

			// Unlike entering, a sweep charges the stage's total energy and total items for each
			// run.
			if (playerData.playerDBEntity.currentEnergy < stage.totalEnergy*sweepCount) {
				return this.result = GameOPResultCode.EnergyIsNotEnough;
			}

			// Each item cost is multiplied by the count, for example 2 of an item per run becomes
			// 6 for 3 sweeps.
			List<ItemDBEntity> totalItem = new List<ItemDBEntity>();
			foreach (var item in stage.totalItem) {
				totalItem.Add(new ItemDBEntity(item.itemId,item.quantity * sweepCount, 0f));
			}
	

			DeleteMultiItemGOP deleteMultiItem = new DeleteMultiItemGOP (totalItem);
			GameOPResultCode multiItemCheck = deleteMultiItem.checkDeletable (playerData);
			if (!multiItemCheck.IsGeneralSuccsess ()) {
				return this.result = GameOPResultCode.ToSweepStageIsLackOfItem;
			}

			// Spending starts here, after every check has passed.
			LoseEnergyGOP loseEnergy = new LoseEnergyGOP (stage.totalEnergy*sweepCount);
			loseEnergy.execute (playerData);

			deleteMultiItem.execute (playerData);

			if (quotaData.replayAbleType == CampaignReplayAbleType.ByChapter || quotaData.replayAbleType == CampaignReplayAbleType.ByStage) {
				quotaData.quota -= sweepCount;
			}

			// Mission progress counts each run of the sweep.
			playerData.missionController.finishStage (stage, sweepCount);

			// The ticket or diamond payment is taken after the mission update; its quantity was
			// checked against the player's stock above.
			DeleteItemGOP deleteItem = new DeleteItemGOP (payPerSweepCount.itemId, payPerSweepCount.quantity, true);
			deleteItem.execute (playerData);

			PlayerGainExpGOP gainExp = new PlayerGainExpGOP (stage.playerExp*sweepCount);
			gainExp.execute (playerData);

			return this.result = GameOPResultCode.Success;
		}
				
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return this.result = GameOPResultCode.NoResult;
		}
	}
}
