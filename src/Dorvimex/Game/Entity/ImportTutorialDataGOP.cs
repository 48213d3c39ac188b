/*
 * Sets up a new player for the tutorial. After the subsystem check it sets the default nickname,
 * picture and frame, sets the arena experience, best arena rank and real PVP experience to -1, and
 * grants each item in GameDefinitions.INIT_ITEM_LIST.
 */
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	public class ImportTutorialDataGOP : GameOPBase
	{
		public ImportTutorialDataGOP()
		{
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
		
		public override GameOPResultCode execute (PlayerData playerData)
		{
			if(!playerData.isSubSystemAvalible(levelConstriantName))
			{
				return result= GameOPResultCode.SubsystemIsByPassed;
			}
			
			//1. init player data.
			playerData.playerDBEntity.nickname = GameDefinitions.Instance.DEFAULT_NICKNAME;
			playerData.playerDBEntity.picName = GameDefinitions.Instance.DEFAULT_PLAYER_PIC;
			playerData.playerDBEntity.frameName = "DefaultFrameName";
			// The chained assignment gives all three fields the same value, -1.
			playerData.playerDBEntity.arenaExp = playerData.playerDBEntity.arenaBestRank = playerData.playerDBEntity.realPVPExp = -1;
				
			// Each item is granted through its own GainItemGOP, and their results are not checked.
			foreach(var eachItem in GameDefinitions.Instance.INIT_ITEM_LIST)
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
