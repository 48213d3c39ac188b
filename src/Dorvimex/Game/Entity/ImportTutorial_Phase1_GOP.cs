/*
 * Grants the two starting heroes, ids 1 and 12, through GainHeroGOP and makes the first one the
 * leader. CheckTutorialWhenSetPlayerFlag_GOP does the same for the TUTORIAL_PHASE_FIRST flag. This
 * operation keeps no record of its own, so each run grants the heroes again.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	public class ImportTutorial_Phase1_GOP : GameOPBase
	{
		public ImportTutorial_Phase1_GOP()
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
			
			//2. init 英雄
			var supportHeroIds = new List<int> {
				1,
				12
			};
			
			for(int i=0;i<supportHeroIds.Count;i++)
			{
				var gainSupportHeroOP = new GainHeroGOP(supportHeroIds[i]);
				gainSupportHeroOP.execute(playerData);
			}
			// The leader is set after both grants, and the results of the grants are not checked.
			playerData.playerDBEntity.LeaderHeroId = supportHeroIds[0];
			
			return result = GameOPResultCode.Success;
		}
		
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotDefinedGOPResult;
		}
		#endregion
	}
}
