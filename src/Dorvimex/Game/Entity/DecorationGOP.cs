/*
 * Two decoration operations over the player's decorationTable and display fields. Each has a check
 * that reads the decoration row and fills fields execute then depends on (the row, the found or
 * newly made entry, the payment), so execute runs check first every time. execute runs once while
 * the result is NotExcute and keeps what it replaced; rollback puts that back only after a success
 * and resets the result.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Puts an unlocked decoration in its place: main background, main character, player icon or
	/// player frame.
	/// </summary>
	public class ChangeDecorationGOP : GameOPBase
	{
		public DecorationType decorationType;
		public int decorationId;
		/// <summary>
		/// Set by check and read by execute for the picture name of icons and frames.
		/// </summary>
		private DecorationExcelEntity excel;
		/// <summary>
		/// Saved id for background and character changes, while oldName keeps the saved picture
		/// name for icon and frame changes, so each case restores only the field it wrote.
		/// </summary>
		private int oldDecoration;
		private string oldName;

		public ChangeDecorationGOP(DecorationType decorationType, int decorationId)
		{
			this.decorationType = decorationType;
			this.decorationId = decorationId;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			if (!isLevelConstraintMet(playerData))
			{
				return GameOPResultCode.PlayerLevelIsNotEnough;
			}
			excel = DecorationExcelManager.Instance.GetDataByID(decorationId);
			if (excel == null)
			{
				return GameOPResultCode.DecorationNotExist;
			}
			// An id must be used under its own decoration type; a background id sent as a frame is
			// refused.
			if (excel.decorationType != decorationType)
			{
				return GameOPResultCode.DecorationTypeNotMatch;
			}
			DecorationDBEntity decoration;
			// An entry missing from the table and one still marked NotUnlock are both treated as
			// locked.
			if (!playerData.decorationTable.TryGetValue(decorationId, out decoration) || decoration.decorationUnlock == DecorationUnlockType.NotUnlock)
			{
				return GameOPResultCode.DecorationIsNotUnlockYet;
			}
			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				GameOPResultCode checkCode = check(playerData);
				if (!checkCode.IsGeneralSuccsess())
				{
					return result = checkCode;
				}
				PlayerDBEntity player = playerData.playerDBEntity;
				// Background and character store the decoration id; icon and frame store the row's
				// picName instead.
				switch (decorationType)
				{
					case DecorationType.Main_BG:
						oldDecoration = player.decorationBackground;
						player.decorationBackground = decorationId;
						break;
					case DecorationType.Main_Char:
						oldDecoration = player.decorationCharacter;
						player.decorationCharacter = decorationId;
						break;
					case DecorationType.PlayerIcon:
						oldName = player.picName;
						player.picName = excel.picName;
						break;
					case DecorationType.PlayerFrame:
						oldName = player.frameName;
						player.frameName = excel.picName;
						break;
				}
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				PlayerDBEntity player = playerData.playerDBEntity;
				// Switches on the same decorationType as execute, so it restores only the one
				// field execute changed.
				switch (decorationType)
				{
					case DecorationType.Main_BG:
						player.decorationBackground = oldDecoration;
						break;
					case DecorationType.Main_Char:
						player.decorationCharacter = oldDecoration;
						break;
					case DecorationType.PlayerIcon:
						player.picName = oldName;
						break;
					case DecorationType.PlayerFrame:
						player.frameName = oldName;
						break;
				}
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Unlocks a locked decoration, either once its time after registration has passed
	/// (TimeUnlock) or for its directlyUnlockDiamond price (DiamondUnlock).
	/// </summary>
	public class UnlockDecorationGOP : GameOPBase
	{
		public DecorationType decorationType;
		public int decorationId;
		public DecorationUnlockType unlockType;
		/// <summary>
		/// The entry found in, or made for, decorationTable by check; execute changes this same
		/// object and rollback resets it.
		/// </summary>
		private DecorationDBEntity decoration;
		/// <summary>
		/// True when check had to make the entry; execute adds it to the table only then, and
		/// rollback removes it again.
		/// </summary>
		private bool isNewEntry;
		private System.DateTime oldUnlockTime;
		private DeleteItemGOP deleteGOP;

		public UnlockDecorationGOP(DecorationType decorationType, int decorationId, DecorationUnlockType unlockType)
		{
			this.decorationType = decorationType;
			this.decorationId = decorationId;
			this.unlockType = unlockType;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			if (!isLevelConstraintMet(playerData))
			{
				return GameOPResultCode.PlayerLevelIsNotEnough;
			}
			DecorationExcelEntity excel = DecorationExcelManager.Instance.GetDataByID(decorationId);
			if (excel == null)
			{
				return GameOPResultCode.DecorationNotExist;
			}
			if (excel.decorationType != decorationType)
			{
				return GameOPResultCode.DecorationTypeNotMatch;
			}
			isNewEntry = !playerData.decorationTable.TryGetValue(decorationId, out decoration);
			if (isNewEntry)
			{
				// The new entry is built but not added to the table here, so a refused check
				// leaves the table unchanged.
				decoration = DataFactoryBase.Instance.createDecorationData(playerData);
				decoration.decorationId = decorationId;
			}
			// An entry unlocked by any means refuses both unlock types.
			if (decoration.decorationUnlock != DecorationUnlockType.NotUnlock)
			{
				return GameOPResultCode.DecorationAlreadyUnlock;
			}
			// Cleared on each check so a time unlock carries no payment left from an earlier
			// diamond attempt.
			deleteGOP = null;
			if (unlockType == DecorationUnlockType.TimeUnlock)
			{
				if (!decoration.IsAbleToUnlock(playerData))
				{
					return GameOPResultCode.DecorationCannotTimeUnlock;
				}
			}
			else if (unlockType == DecorationUnlockType.DiamondUnlock)
			{
				if (excel.directlyUnlockDiamond <= 0)
				{
					return GameOPResultCode.DecorationCannotUnlock;
				}
				deleteGOP = new DeleteItemGOP(GameDefinitions.Instance.ITEM_DIAMOND_ID, excel.directlyUnlockDiamond, true);
				// For a diamond unlock the check returns deleteGOP.checkDeletable's answer for the
				// diamond price; the diamonds are only deleted in execute.
				return deleteGOP.checkDeletable(playerData);
			}
			else
			{
				return GameOPResultCode.DecorationUnlockTypeError;
			}
			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				GameOPResultCode checkCode = check(playerData);
				if (!checkCode.IsGeneralSuccsess())
				{
					return result = checkCode;
				}
				if (deleteGOP != null)
				{
					deleteGOP.execute(playerData);
				}
				if (isNewEntry)
				{
					playerData.decorationTable.Add(decorationId, decoration);
				}
				// The old unlock time is saved because execute overwrites it with the current
				// synchronized time.
				oldUnlockTime = decoration.unlockTime;
				decoration.decorationUnlock = unlockType;
				decoration.unlockTime = playerData.synchronizedNowTime;
				return result = GameOPResultCode.SuccessUnlock;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				// Undoes in reverse: the entry is relocked and its time restored, a newly made
				// entry leaves the table, then the diamonds are given back.
				decoration.decorationUnlock = DecorationUnlockType.NotUnlock;
				decoration.unlockTime = oldUnlockTime;
				if (isNewEntry)
				{
					playerData.decorationTable.Remove(decorationId);
				}
				if (deleteGOP != null)
				{
					deleteGOP.rollback(playerData);
				}
			}
			return result = GameOPResultCode.NotExcute;
		}
	}
}
