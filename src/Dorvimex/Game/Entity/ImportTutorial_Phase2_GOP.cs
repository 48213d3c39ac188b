/*
 * Grants the gold and materials needed to combine the equipment of hero 1 at rank 1, read from a
 * temporary hero entity. For each equipment slot it gives that slot's combineGoldPrice in gold and
 * each listed material once. CheckTutorialWhenSetPlayerFlag_GOP gives twice these amounts for
 * TUTORIAL_GIFT_RANK.
 */
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	public class ImportTutorial_Phase2_GOP : GameOPBase
	{
		public ImportTutorial_Phase2_GOP()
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
		
			// A throwaway entity used only to read rank 1's equipment list; it is never added to
			// the player.
			var hero =new HeroDBEntity();
			hero.heroId = 1;
			hero.rank = 1;
			foreach(var eachItem in hero.equipItemDict.Values)
			{
				var gainItemOP = new GainItemGOP(GameDefinitions.Instance.ITEM_GOLD_ID,eachItem.excelData.combineGoldPrice);
				gainItemOP.execute(playerData);
				
				foreach(var item in eachItem.excelData.combineMatrialsItemList)
				{
					// The same variable is reused for each material grant. Each grant still runs
					// at once, before the next one is created.
					gainItemOP = new GainItemGOP(item.itemId,item.quantity);
					gainItemOP.execute(playerData);
				}
				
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
