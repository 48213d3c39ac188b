/*
 * Pays for sigil slot machine draws, and can also use a category ticket and a position ticket.
 * check confirms the subsystem, that each chosen ticket can be removed, the sigil bag count and
 * that the draw cost can be paid. execute then removes the tickets and fills availableCat and
 * availablePos from the ticket's attribute strings or from the drop group's defaults. Last, it
 * takes the draw cost. execute runs only while result is NotExcute; rollback puts it back to
 * NotExcute, so the operation can run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// 使用紋章抽卡包
	/// </summary>
	public class UseSigilSlotMachineTicketGOP : GameOPBase
	{
		/// <summary>
		/// 使用的紋章種類卡片 ID
		/// </summary>
		public int usingCatTicketItemId = 0;
		/// <summary>
		/// 使用的紋章位置卡片 ID
		/// </summary>
		public int usingPosTicketItemId = 0;

		public int count = 1;

		/// <summary>
		/// Null means no limit was set: there was no ticket and the group has no non-empty list.
		/// Otherwise it holds the allowed category strings.
		/// </summary>
		public List<string> availableCat;
		public List<string> availablePos;

		public UseSigilSlotMachineTicketGOP(int count,int usingCatTicketItemId = 0,int usingPosTicketItemId = 0)
		{
			this.count = count;
			this.usingCatTicketItemId = usingCatTicketItemId;
			this.usingPosTicketItemId = usingPosTicketItemId;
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

		public GameOPResultCode check(PlayerData playerData)
		{
			if(!playerData.isSubSystemAvalible(levelConstriantName))
			{
				return GameOPResultCode.PlayerLevelIsNotEnough;
			}

			//檢查使用 ticket 
			if(usingCatTicketItemId > 0)
			{
				var deleteOp = new DeleteItemGOP(usingCatTicketItemId,1);
				var deleteResult = deleteOp.checkDeletable(playerData);

				// A zero or negative ticket id skips this check. Only one of each ticket is
				// needed.
				if(!deleteResult.IsGeneralSuccsess()) return deleteResult;
			}
			if(usingPosTicketItemId > 0)
			{
				var deleteOp = new DeleteItemGOP(usingPosTicketItemId,1);
				var deleteResult = deleteOp.checkDeletable(playerData);
				
				if(!deleteResult.IsGeneralSuccsess()) return deleteResult;
			}

			//檢查背包位置
			var emptySlotCount = playerData.sigilList.Count(s => !s.heroKey.HasValue);
			// Counts the sigils that have no hero attached and compares that count with
			// SIGIL_BAG_MAXIMUM.
			if( emptySlotCount >= GameDefinitions.Instance.SIGIL_BAG_MAXIMUM)
			{
				return GameOPResultCode.SigilBagIsFull;
			}

			//最後一抽免費
			int chargeCount = (count <= 10) ? count : (count - 1);

			var deleteItemOP = new DeleteItemGOP
				(GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.itemId,GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.quantity*chargeCount);
			// The cost is the configured quantity times chargeCount, checked but not taken here.
			return deleteItemOP.checkDeletable(playerData);
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{
			// Runs only once until rollback resets the result; later calls return the stored
			// result.
			if(this.result == GameOPResultCode.NotExcute)
			{
				this.result = check(playerData);

				if(this.result.IsGeneralSuccsess())
				{
					var groupData = SigilDropGroupExcelManager.Instance.GetDataByID(GameDefinitions.Instance.SIGIL_SLOT_MACHINE_GROUP_ID);

					//初始化
					this.availableCat = null;
					this.availablePos = null;

					//紋章種類
					if(usingCatTicketItemId > 0)
					{
						var deleteOp = new DeleteItemGOP(usingCatTicketItemId,1);
						// The ticket item must carry the SigilCatTicket attribute. Otherwise
						// execute returns ParamInvaild before removing this ticket or paying the
						// draw cost.
						if(!deleteOp.targetItem.excelData.itemAttributes.ContainsKey(AttributeType.SigilCatTicket))
						{
							return this.result = GameOPResultCode.ParamInvaild;
						}
						deleteOp.execute(playerData);

						availableCat = new List<string>();
						// The ticket's attribute strings replace the group's default categories.
						availableCat.AddRange(deleteOp.targetItem.excelData.itemAttributes[AttributeType.SigilCatTicket].stringValue);
					}
					else if(groupData.availableCat!=null&&groupData.availableCat.Count>0)
					{
						this.availableCat = new List<string>(groupData.availableCat);
					}

					//紋章位置
					if(usingPosTicketItemId > 0)
					{
						var deleteOp = new DeleteItemGOP(usingPosTicketItemId,1);
						// Same check for the position ticket. The category ticket has already been
						// removed by this point if one was used.
						if(!deleteOp.targetItem.excelData.itemAttributes.ContainsKey(AttributeType.SigilPosTicket))
						{
							return this.result = GameOPResultCode.ParamInvaild;
						}
						deleteOp.execute(playerData);

						availablePos = new List<string>();
						availablePos.AddRange(deleteOp.targetItem.excelData.itemAttributes[AttributeType.SigilPosTicket].stringValue);
					}
					else if(groupData.availablePos!=null&&groupData.availablePos.Count>0)
					{
						this.availablePos = new List<string>(groupData.availablePos);
					}

					//最後一抽免費
					int chargeCount = (count <= 10) ? count : (count - 1);

					var deleteItemOP = new DeleteItemGOP
						(GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.itemId,GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.quantity*chargeCount);
					deleteItemOP.execute(playerData);
				}
			}

			return this.result;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			// Resetting to NotExcute lets execute run again. No items are returned.
			return this.result = GameOPResultCode.NotExcute;
		}
		#endregion
	}
}
