/*
 * Grants the reward for a completed puzzle in an operation, for either the normal or the rare
 * puzzle type. check refuses a type whose bonus is already claimed. It then counts the distinct
 * piece sites collected in the player's weighted gift records for this operation and compares them
 * with the count the puzzle parameters require. execute calls check, marks the type complete in
 * the bonus record, stores that record on the player and grants the bonus items. check fills the
 * record and the parameter fields that execute then uses.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// 拿取拼圖任務獎勵內容。
	/// </summary>
	public class GetPuzzleBonusGOP : GameOPBase
	{

		/// <summary>
		/// The key selects the player's records; generator_key selects the puzzle parameters.
		/// </summary>
		public XOperationBase operationBase;
		public GetPuzzleBonusType puzzleType;
		/// <summary>
		/// Set by check from the player's records. It stays null if the player has no record yet,
		/// and execute then creates one.
		/// </summary>
		public XOperation_PuzzleBonusRecord operationPuzzleBonusRecord;

		/// <summary>
		/// Set in check by looking up generator_key. execute reads the bonus lists from it.
		/// </summary>
		private XOperation_PuzzleParam m_puzzleParam;

		public List<ItemDBEntity> bonusList = new List<ItemDBEntity>();

		public GetPuzzleBonusGOP(XOperationBase operationBase, GetPuzzleBonusType puzzleType)
		{
			this.operationBase = operationBase;
			this.puzzleType = puzzleType;
		}

		#region implemented abstract members of GameOPBase
		
		/// <summary>
		/// The name of the level constriant.
		/// </summary>
		/// <value>The name of the level constriant.</value>
		public override string levelConstriantName {
			get {
				return SubSystemType.Puzzle.ToString();
			}
		}
		
		public GameOPResultCode check(PlayerData playerData)
		{
			playerData.xopPuzzleBonusRecords.TryGetValue(operationBase.key, out this.operationPuzzleBonusRecord);
			var isCompleted = false;
			if(operationPuzzleBonusRecord!=null)
			{
				if(this.puzzleType == GetPuzzleBonusType.Normal)
				{
					isCompleted = this.operationPuzzleBonusRecord.normalPuzzleComplete;
				}else if(this.puzzleType == GetPuzzleBonusType.Rare)
				{
					isCompleted = this.operationPuzzleBonusRecord.rarePuzzleComplete;
				}
			}

			if(isCompleted)
			{
				return result =GameOPResultCode.PuzzleHasBeenGottenItsBonus;
			}

			var pieceSiteDict = new Dictionary<int, bool>();
			// Stays int.MaxValue when the player has no gift records for this operation, so the
			// count test below cannot pass.
			var neededPieceCount = int.MaxValue;

			List<XOperation_WeightedGiftRecord> operationPuzzleBonusRecords;
			playerData.xopWeightedGiftRecords.TryGetValue(operationBase.key, out operationPuzzleBonusRecords);

			XOperation_PuzzleParamManager.Instance.byOperationTable.TryGetValue(operationBase.generator_key, out this.m_puzzleParam);

			if(operationPuzzleBonusRecords!=null)
			{
				if(this.puzzleType == GetPuzzleBonusType.Normal)
				{
					var puzzleParam = this.m_puzzleParam;
					neededPieceCount = puzzleParam.normalPuzzleCount;
					
					foreach(var record in operationPuzzleBonusRecords)
					{
						if(record.normalPuzzleSite>=0)
						{
							// Keying the dictionary by site counts each site once. A negative site
							// means the record holds no piece of this type.
							pieceSiteDict[record.normalPuzzleSite] = true;
						}
					}			
				}else if(this.puzzleType == GetPuzzleBonusType.Rare)
				{
					var puzzleParam = this.m_puzzleParam;
					neededPieceCount = puzzleParam.rarePuzzleCount;
					
					foreach(var record in operationPuzzleBonusRecords)
					{
						if(record.rarePuzzleSite>=0)
						{
							pieceSiteDict[record.rarePuzzleSite] = true;
						}
					}
				}
			}

			// For example, with normalPuzzleCount 9 and sites 0, 3, 3 and 8, the dictionary holds
			// 3 sites, so the bonus is not ready.
			if(pieceSiteDict.Count>=neededPieceCount)
			{
				return result=GameOPResultCode.Success;
			}

			// An incomplete puzzle reports NotDefinedGOPResult, not a specific failure code.
			return result = GameOPResultCode.NotDefinedGOPResult;
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{

			this.result = this.check (playerData);

			if(this.result.IsGeneralSuccsess())
			{
				if(this.operationPuzzleBonusRecord==null)
				{
					this.operationPuzzleBonusRecord = Factory.DataFactoryBase.Instance.createXOperationPuzzleBonusRecord(
						this.operationBase.key,playerData);
				}

				this.bonusList = new List<ItemDBEntity>();
				if(this.puzzleType == GetPuzzleBonusType.Normal)
				{
					this.operationPuzzleBonusRecord.normalPuzzleComplete = true;
					this.bonusList = this.m_puzzleParam.normalBonus;
				}else if(this.puzzleType == GetPuzzleBonusType.Rare)
				{
					this.operationPuzzleBonusRecord.rarePuzzleComplete = true;
					this.bonusList = this.m_puzzleParam.rareBonus;
				}
				// The completion flag is set and stored before the items are granted.
				playerData.updatePuzzleBonusRecords(this.operationPuzzleBonusRecord);

				foreach(var eachItem in this.bonusList)
				{
					var gainItemOP = new GainItemGOP(eachItem);
					gainItemOP.execute(playerData);
				}
			}

			return this.result;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return this.result = GameOPResultCode.NotDefinedGOPResult;
		}
		#endregion
	}

}
