/*
 * Moves items into and out of a player's itemDictionary in three ways: combining materials and
 * gold into a crafted item, consuming usable items for their effects, and deleting items with an
 * optional return bonus. DeleteItemGOP is the shared building block. CombineItemGOP and
 * ConsumeItemToPlayerGOP both spend through it and call its rollback to put items back when a
 * later step fails. That rollback re-adds the deleted quantity, reverses the mission and history
 * counts, removes the item log, and undoes any return bonus the delete granted.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	public class CombineItemGOP : GameOPBase
	{
		public int itemId;
		/// <summary>
		/// Set only after every material is deleted, to combineGoldPrice × quantity.
		/// </summary>
		public int costGold;
		public int quantity = 1;

		public CombineItemGOP(int itemId, int quantity = 1)
			: base()
		{
			this.itemId = itemId;
			this.quantity = quantity;
		}
		
		public override string levelConstriantName
		{
			get
			{
				return Utilities.SubSystemType.CombinePage.ToString();
			}
		}

		/// <summary>
		/// Builds a new ItemDBEntity carrying only the id and quantity on every access, so each use
		/// below works on its own fresh object.
		/// </summary>
		public ItemDBEntity targetItem 
		{
			get
			{
				ItemDBEntity item = new ItemDBEntity();
				item.itemId = itemId;
				item.quantity = quantity;
				return item;
			}
		}

		public override Utilities.GameOPResultCode execute(PlayerData playerData)
		{
			// As in the other ops, only a fresh op runs. A repeated call returns the stored code.
			if (result == Utilities.GameOPResultCode.NotExcute)
			{
				// check level constraint
				if (!playerData.isSubSystemAvalible(levelConstriantName))
				{
					result = Utilities.GameOPResultCode.NotOpenGame;
					return result;
				}
				// unknown item
				if (targetItem.excelData == null)
				{
					result = Utilities.GameOPResultCode.ItemDoesntExist;
					return result;
				}
				// unconbinable item
				if (targetItem.excelData.combineMatrialsItemList.Count == 0)
				{
					result = Utilities.GameOPResultCode.ItemNotExist;
					return result;
				}
				// need gold enough
				if (playerData.getGoldValue() < targetItem.excelData.combineGoldPrice * quantity)
				{
					result = Utilities.GameOPResultCode.NotEnoughGold;
					return result;
				}
				
				Utilities.GameOPResultCode code = Utilities.GameOPResultCode.Success;
				// Materials are deleted one at a time, each scaled by quantity. The list keeps
				// every op that ran, including the failing one. Rolling back the failing one only
				// resets it, because its result is neither Success nor the bonus-error code.
				List<DeleteItemGOP> materialDeleteOPList = new List<DeleteItemGOP>();
				foreach (var item in targetItem.excelData.combineMatrialsItemList)
				{
					DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId, item.quantity * quantity);
					deleteItemGOP.execute(playerData);
					materialDeleteOPList.Add(deleteItemGOP);
					if (deleteItemGOP.result != Utilities.GameOPResultCode.Success)
					{
						code = deleteItemGOP.result;
						break;
					}
				}
				
				// With all materials gone, the gold for the batch is taken and the crafted
				// quantity is granted through GainItemGOP.
				if (code == Utilities.GameOPResultCode.Success)
				{
					costGold = this.targetItem.excelData.combineGoldPrice * quantity;

					// delete golds
					DeleteItemGOP deleteItem = new DeleteItemGOP(GameDefinitions.Instance.ITEM_GOLD_ID, this.targetItem.excelData.combineGoldPrice * quantity);
					deleteItem.execute(playerData);

					// add new item
					GainItemGOP op = new GainItemGOP(itemId, this.quantity);
					op.execute(playerData);

					result = Utilities.GameOPResultCode.Success;
					return result;
				}
				else
				{
					foreach (DeleteItemGOP op in materialDeleteOPList)
					{
						op.rollback(playerData);
					}
					result = code;
					return result;
				}
				
			}
			return result;
		}

		public override Utilities.GameOPResultCode rollback(PlayerData playerData)
		{
			// Delegates to the base rollback. Nothing here restores materials, gold or the crafted
			// item.
			return base.rollback(playerData);
		}
	}

	public class ConsumeItemToPlayerGOP : GameOPBase
	{
		public int itemId;
		public int quantity;

		public ConsumeItemToPlayerGOP(int itemId, int quantity)
			: base()
		{
			this.itemId = itemId;
			this.quantity = quantity;
		}

		public override string levelConstriantName
		{
			get
			{
				return Utilities.SubSystemType.ItemPage.ToString();
			}
		}

		public override Utilities.GameOPResultCode execute(PlayerData playerData)
		{
			if (result == Utilities.GameOPResultCode.NotExcute)
			{
				if (!playerData.isSubSystemAvalible(levelConstriantName))
				{
					result = Utilities.GameOPResultCode.NotOpenGame;
					return result;
				}

				// Looks the item up by id in the item table. Null means the id is unknown.
				ItemExcelEntity itemExcel = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(itemId);

				// item not exist
				if (itemExcel == null)
				{
					result = Utilities.GameOPResultCode.ItemDoesntExist;
					return result;
				}
				// item player level not enough
				if (itemExcel.requireLevel > playerData.playerDBEntity.levelData.level)
				{
					result = Utilities.GameOPResultCode.NotOpenGame;
					return result;
				}

				// item is consumable 
				if (itemExcel.itemType == Utilities.ItemType.PlayerConsumable || itemExcel.itemType == Utilities.ItemType.SpecialConsumable || itemExcel.itemType == Utilities.ItemType.PlayerConsumable2)
				{
					// delete it
					DeleteItemGOP deleteItemGOP = new DeleteItemGOP(itemId, quantity);
					deleteItemGOP.execute(playerData);
					if (deleteItemGOP.result != Utilities.GameOPResultCode.Success)
					{
						result = deleteItemGOP.result;
						return result;
					}

					// then check consume item can bring what effect 
					foreach (ItemAttribute itemAttribute in itemExcel.itemAttributesList)
					{
						Utilities.GameOPResultCode code = Utilities.GameOPResultCode.NotExcute;
						if (itemAttribute.attributeType == Utilities.AttributeType.PlayerItemGacha)
						{
							code = Utilities.GameOPResultCode.Success;
						}
						else if (itemAttribute.attributeType == Utilities.AttributeType.PlayerItemEnergy)
						{
							// The effect scales with quantity. For example, baseValue 50 and
							// quantity 3 gives 150 energy.
							int energyGain = itemAttribute.baseValue * quantity;
							GainEnergyGOP op = new GainEnergyGOP(energyGain);
							op.execute(playerData);
							code = op.result;
						}
						else if (itemAttribute.attributeType == Utilities.AttributeType.PlayerItemExp)
						{
							int expGain = itemAttribute.baseValue * quantity;
							PlayerGainExpGOP op = new PlayerGainExpGOP(expGain);
							op.execute(playerData);
							// At the player level cap the item is returned, and the op ends
							// with that code after the loop.
							if (op.result == Utilities.GameOPResultCode.ReachMaxPlayerLevel)
							{
								deleteItemGOP.rollback(playerData);
							}
							code = op.result;
						}
						else if (itemAttribute.attributeType == Utilities.AttributeType.DirectGainItem)
						{
							code = Utilities.GameOPResultCode.Success;
						}
						else if (itemAttribute.attributeType == Utilities.AttributeType.GainSigil)
						{
							// Counts sigils whose heroKey is null. For example, 95 of them plus
							// quantity 2 × increaseValue 5 makes 105, which is refused if the bag
							// maximum is 100.
							var countNotEquipSigil = playerData.sigilList.Count(s => s.heroKey == null);
							int gainAmount = quantity * itemAttribute.increaseValue;

							if ((countNotEquipSigil + gainAmount) > Utilities.GameDefinitions.Instance.SIGIL_BAG_MAXIMUM)
							{
								deleteItemGOP.rollback(playerData);
								result = Utilities.GameOPResultCode.SigilNetMax;
								return result;
							}
							code = Utilities.GameOPResultCode.Success;
						}
						else if (itemAttribute.attributeType == Utilities.AttributeType.UnlockDecoration)
						{
							// For this attribute, baseValue holds a decoration id. An unknown id,
							// or one already in decorationTable, returns the item and fails the
							// op.
							int decorationId = itemAttribute.baseValue;
							DecorationExcelEntity excel = DecorationExcelManager.Instance.GetDataByID(decorationId);

							if (excel == null)
							{
								deleteItemGOP.rollback(playerData);
								result = Utilities.GameOPResultCode.NotExistExcelID;
								return result;
							}
							if (playerData.decorationTable.ContainsKey(decorationId))
							{
								deleteItemGOP.rollback(playerData);
								result = Utilities.GameOPResultCode.DecorationAlreadyUnlocked;
								return result;
							}
							DecorationDBEntity decoration = DataFactoryBase.Instance.createDecorationData(playerData);
							decoration.decorationId = excel.id;
							// Frames and icons are recorded as item-unlocked, and other decoration
							// types get NotUnlock. The op returns right after the add, so any
							// attributes after this one are skipped.
							if (excel.decorationType == Utilities.DecorationType.PlayerFrame || excel.decorationType == Utilities.DecorationType.PlayerIcon)
				decoration.decorationUnlock = Utilities.DecorationUnlockType.ItemUnlock;
							else
								decoration.decorationUnlock = Utilities.DecorationUnlockType.NotUnlock;
							decoration.unlockTime = playerData.synchronizedNowTime;
							playerData.decorationTable.Add(decoration.decorationId, decoration);
							result = Utilities.GameOPResultCode.ItemUnlockedDecoration;
							return result;
						}
						else
						{
							code = Utilities.GameOPResultCode.NotExcute;
						}

						// fail break
						if (!code.IsGeneralSuccsess())
						{
							result = code;
							break;
						}
					}
					// The loop's break sets result to the failing code, which is kept; otherwise
					// the op ends with Success.
					if (result == Utilities.GameOPResultCode.NotExcute)
						result = Utilities.GameOPResultCode.Success;
				}
				else
				{
					result = Utilities.GameOPResultCode.ItemConsumeMethodUndefined;
				}
			}
			return result;
		}

		public override Utilities.GameOPResultCode rollback(PlayerData playerData)
		{
			result = Utilities.GameOPResultCode.NotExcute;
			return result;
		}
	}

	public class DeleteItemGOP : GameOPBase
	{
		public int itemId;
		public int quantity;
		/// <summary>
		/// When true, a successful delete may grant the item's configured returnBonus. itemLog and
		/// returnBonusGainItemGOP remember what execute did so rollback can undo it.
		/// </summary>
		public bool hasReturnBonus = true;
		LogItemDBEntity itemLog;
		GainItemGOP returnBonusGainItemGOP;
		
		public DeleteItemGOP(int itemId, int quantity, bool hasReturnBonus = true)
			: base()
		{
			this.itemId = itemId;
			this.quantity = quantity;
			this.hasReturnBonus = hasReturnBonus;
		}

		public override string levelConstriantName
		{
			get
			{
				return Utilities.SubSystemType.NoConstraint.ToString();
			}
		}

		public ItemDBEntity targetItem
		{
			get
			{
				ItemDBEntity item = new ItemDBEntity();
				item.itemId = itemId;
				item.quantity = quantity;
				return item;
			}
		}

		/// <summary>
		/// Checks without changing anything, and can also be called on its own. It records the
		/// player key in playerId. Shortfalls map to specific codes for gold, diamond, the sigil
		/// slot-machine cost item and sigil gold, and to NotEnoughItem for anything else.
		/// </summary>
		public Utilities.GameOPResultCode checkDeletable(PlayerData playerData)
		{
			
			if (!playerData.isSubSystemAvalible(levelConstriantName))
			{
				result = Utilities.GameOPResultCode.NotOpenGame;
				return result;
			}
			playerId = playerData.playerDBEntity.playerKey;
			// check this item is known
			if (targetItem.excelData == null)
			{
				result = Utilities.GameOPResultCode.ItemDoesntExist;
				return result;
			}

			//check if quantity < 0
			if (quantity <= 0)
			{
				result = Utilities.GameOPResultCode.InvalidFormat;
				return result;
			}
			
			//check if quantity is enough
			if (playerData.getItemQuantity(itemId) < quantity)
			{
				if (itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
				{
					result = Utilities.GameOPResultCode.NotEnoughGold;
					return result;
				}
				else if (itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID)
				{
					result = Utilities.GameOPResultCode.NotEnoughDiamond;
					return result;
				}
				else if (itemId == GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.itemId)
				{
					result = Utilities.GameOPResultCode.SigilItemNotEnough;
					return result;
				}
				else if (itemId == GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID)
				{
					result = Utilities.GameOPResultCode.SigilItemGoldNotEnough;
					return result;
				}
				result = Utilities.GameOPResultCode.NotEnoughItem;
				return result;
			}

			return Utilities.GameOPResultCode.Success;
		}

		public override Utilities.GameOPResultCode execute(PlayerData playerData)
		{
			if(result == Utilities.GameOPResultCode.NotExcute)
			{
				Utilities.GameOPResultCode checkCode = checkDeletable(playerData);
				if (!checkCode.IsGeneralSuccsess())
				{
					result = checkCode; return result;
				}

				//log everything
				ItemDBEntity before = new ItemDBEntity();
				before.itemId = this.itemId;
				before.quantity = playerData.itemDictionary[itemId].quantity;
				before.quantityPoint = playerData.itemDictionary[itemId].quantityPoint;

				// execute here
				playerData.itemDictionary[itemId].quantity -= this.quantity;

				// Spending feeds missions and history with the deleted quantity. Rollback later
				// adds the same amounts negated.
				playerData.missionController.addMissionCount(Utilities.MissionRequireType.SpendItemCount, this.quantity, this.targetItem.itemId.ToString());
				playerData.missionController.addHistoryQuantity(playerData, Utilities.PlayerHistroyType.SpendItem, targetItem.itemId, quantity);
				
				//log everything
				ItemDBEntity after = new ItemDBEntity();
				after.itemId = this.itemId;
				after.quantity = playerData.itemDictionary[itemId].quantity;
				after.quantityPoint = playerData.itemDictionary[itemId].quantityPoint;

				this.itemLog = DataFactoryBase.Instance.createItemLog(playerData, this, before, after);

				// get item return bonus
				if (this.hasReturnBonus)
				{
					if (after.excelData.returnBonus != null)
					{
						ItemRatio returnBonusExcelData = after.excelData.returnBonus;

						//add return bonus
						ItemDBEntity gainItem = new ItemDBEntity();
						// The bonus starts at the deleted quantity and is scaled through
						// multiplyRatio with ratio × 100. For example, 10 deleted with ratio 0.5
						// passes 50.
						gainItem.itemId = returnBonusExcelData.itemId;
						gainItem.quantity = this.quantity;
						gainItem.multiplyRatio(returnBonusExcelData.ratio * 100);

						returnBonusGainItemGOP = new GainItemGOP(gainItem);
						returnBonusGainItemGOP.execute(playerData);

						// A failed bonus grant leaves the items deleted and the log written. The
						// distinct code lets rollback undo those without touching the bonus op.
						if (!returnBonusGainItemGOP.result.IsGeneralSuccsess())
						{
							result = Utilities.GameOPResultCode.DeleteItemRetrunBonusError;
							return result;
						}
					}
				}

				result = Utilities.GameOPResultCode.Success;
				return result;
			}
			// Calling execute on an op that already ran resets result to NotExcute and deletes
			// nothing. A rollback after that finds no case to undo.
			result = Utilities.GameOPResultCode.NotExcute;
			return result;
		}

		public override Utilities.GameOPResultCode rollback(PlayerData playerData)
		{
			// Undoes according to how execute ended. Success restores items, counts, log and
			// bonus. DeleteItemRetrunBonusError restores everything but the bonus. Any other code
			// only resets.
			switch (result)
			{
				case Utilities.GameOPResultCode.Success:

					// Recreates a zero-quantity entry if the item key is gone, so the add below
					// has a target.
					if (!playerData.itemDictionary.ContainsKey(itemId))
					{
						ItemDBEntity newItem = DataFactoryBase.Instance.createItem(playerData, playerData.playerDBEntity);
						newItem.itemId = itemId;
						newItem.quantity = 0;
						playerData.itemDictionary.Add(itemId,newItem);
					}
					playerData.itemDictionary[itemId].quantity = playerData.itemDictionary[itemId].quantity + quantity;
					playerData.missionController.addMissionCount(Utilities.MissionRequireType.SpendItemCount, -1 * this.quantity, this.targetItem.itemId.ToString());
					playerData.missionController.addHistoryQuantity(playerData, Utilities.PlayerHistroyType.SpendItem, targetItem.itemId, -1 * quantity);
					if (itemLog != null)
					{
						DataFactoryBase.Instance.deleteItemLog(playerData, this.itemLog);
						itemLog = null;
					}
					if (returnBonusGainItemGOP != null)
					{
						returnBonusGainItemGOP.rollback(playerData);
					}


					break;
				case Utilities.GameOPResultCode.DeleteItemRetrunBonusError:
					if (!playerData.itemDictionary.ContainsKey(itemId))
					{
						ItemDBEntity newItem = DataFactoryBase.Instance.createItem(playerData, playerData.playerDBEntity);
						newItem.itemId = itemId;
						newItem.quantity = 0;
						playerData.itemDictionary.Add(itemId, newItem);
					}
					playerData.itemDictionary[itemId].quantity = playerData.itemDictionary[itemId].quantity + quantity;
					playerData.missionController.addMissionCount(Utilities.MissionRequireType.SpendItemCount, -1 * this.quantity, this.targetItem.itemId.ToString());
					playerData.missionController.addHistoryQuantity(playerData, Utilities.PlayerHistroyType.SpendItem, targetItem.itemId, -1 * quantity);
					if (itemLog != null)
					{
						DataFactoryBase.Instance.deleteItemLog(playerData, this.itemLog);
						itemLog = null;
					}
					break;
				default:
					break;
			}

			// Resetting to NotExcute lets the same op execute again, and makes a second rollback
			// do nothing.
			result = Utilities.GameOPResultCode.NotExcute;
			return result;
		}
	}
}
