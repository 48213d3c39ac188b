using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// A game operation: one change to the player's data. execute runs it once (a later call
	/// returns the first result), rollback undoes it and resets the result.
	/// </summary>
	public abstract class GameOPBase
	{
		/// <summary>
		/// NotExcute until execute runs.
		/// </summary>
		public GameOPResultCode result = GameOPResultCode.NotExcute;

		/// <summary>
		/// playerKey of the player the operation ran for, kept for the items it logs.
		/// </summary>
		protected int playerId;

		protected GameOPBase()
		{
		}

		/// <summary>
		/// Name of the LevelConstraintExcelEntity (a SubSystemType name) that gates this operation.
		/// </summary>
		public abstract string levelConstriantName { get; }

		public abstract GameOPResultCode execute(PlayerData playerData);

		public virtual GameOPResultCode rollback(PlayerData playerData)
		{
			return result = GameOPResultCode.NotExcute;
		}

		/// <summary>
		/// The level-constraint check: the subsystem named by levelConstriantName is enabled and the
		/// player's level reaches its requirement.
		/// </summary>
		protected bool isLevelConstraintMet(PlayerData playerData)
		{
			return playerData.isSubSystemAvalible(levelConstriantName);
		}
	}
}
