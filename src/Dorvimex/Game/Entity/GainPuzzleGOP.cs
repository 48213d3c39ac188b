/*
 * Draws a puzzle piece for one weighted-gift purchase and turns a repeated piece into leaderboard
 * points. execute reads the player's gift records stored under operationBase.key. A first purchase
 * of this gift always draws a rare site; later purchases roll a weighted lottery that may draw a
 * rare site, a normal site or nothing. The drawn site is then compared with the same kind of site
 * in the stored records to decide whether a duplicate payout is due. The shown code reads those
 * records but does not append one.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
	public class GainPuzzleGOP:GameOPBase
	{
		public XOperation_WeightedGift operationWeightedGift;
		public XOperation_PuzzleParam operationPuzzleParam;
		public XOperationBase operationBase;
//innerData
		public int normalPuzzleSite=-1;
		public int rarePuzzleSite=-1;
		public int duplicatePoint = 0;
		public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();

		public GainPuzzleGOP (XOperation_WeightedGift	operationWeightedGift,XOperation_PuzzleParam operationPuzzleParam,XOperationBase operationBase)
		{
			this.operationWeightedGift = operationWeightedGift;
			this.operationPuzzleParam = operationPuzzleParam;
			this.operationBase = operationBase;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.Puzzle.ToString();
			}
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{

			List<XOperation_WeightedGiftRecord> records = null;
			playerData.xopWeightedGiftRecords.TryGetValue(operationBase.key,out records);
			bool isFirstPurchaseByThisGiftID = true;
			if(records != null)
			{
				foreach(XOperation_WeightedGiftRecord record in records)
				{
					if(record.giftId == operationWeightedGift.giftId)
					{
						isFirstPurchaseByThisGiftID = false;
						break;
					}
				}
			}

			if(isFirstPurchaseByThisGiftID)
			{
				this.rarePuzzleSite = RandomGenerator.Instance.Next(0,this.operationPuzzleParam.rarePuzzleCount);
			}
			else
			{
				int skunkChance = operationWeightedGift.skunkChance;
				int normalPuzzleChance = skunkChance+operationWeightedGift.normalPuzzleChance;
				int rarePuzzleChance = normalPuzzleChance+operationWeightedGift.rarePuzzleChance;
				// The three chances are stacked into ranges. With skunk 50, normal 30 and rare 20,
				// the bound is 100. A roll of 80 or more gives a rare site, 50 to 79 gives a
				// normal site, and below 50 gives nothing.
				int winLottery = RandomGenerator.Instance.Next(0,rarePuzzleChance);
				if(winLottery>= normalPuzzleChance)
				{
					this.rarePuzzleSite = RandomGenerator.Instance.Next(0,this.operationPuzzleParam.rarePuzzleCount);
				}
				else if(winLottery>=skunkChance)
				{
					this.normalPuzzleSite = RandomGenerator.Instance.Next(0,this.operationPuzzleParam.normalPuzzleCount);
				}
			}
			bool duplicateFlag = false;
			if(records != null)
			{
				foreach(XOperation_WeightedGiftRecord record in records)
				{
					if(normalPuzzleSite >=0 && record.normalPuzzleSite == normalPuzzleSite) {duplicateFlag=true;break;}
					if(rarePuzzleSite>=0 && record.rarePuzzleSite == rarePuzzleSite) {duplicateFlag=true;break;}
				}
			}

			if(duplicateFlag)
			{
				WeightedGiftExcelEntity weightedGiftExcel = WeightedGiftExcelManager.Instance.GetDataByID(operationWeightedGift.giftId);
				// A normalPuzzleSite below zero means a rare site was drawn, so the rare ratio
				// applies. With price 300 and ratio 0.5 the payout is 150 points. Math.Round
				// rounds halves to even.
				double duplicateWeight = normalPuzzleSite<0?operationWeightedGift.rarePuzzleDuplicateRatio:operationWeightedGift.normalPuzzleDuplicateRatio;
				this.duplicatePoint = (int)Math.Round(weightedGiftExcel.price*duplicateWeight);

				GainItemGOP goForDuplicate = new GainItemGOP(this.operationPuzzleParam.leaderBoard_point_itemId,this.duplicatePoint,0f);
				goForDuplicate.execute(playerData);
				this.gainItemList.Add(goForDuplicate.targetItem);
			}

			return result= GameOPResultCode.Success;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.Success;
		}
	}
}
