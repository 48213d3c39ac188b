/*
 * Updates the player's leaderboard values after one hero's fight power changes from oldFightPower
 * to newFightPower. Only an increase adds the difference to the stored total. If the new value
 * beats the player's stored best, the hero's leaderboard data is saved and the max-hero entry is
 * set.
 */
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class UpdateTotalAndMaxFightPowerGOP:GameOPBase
    {
        HeroDBEntity hero;
        int oldFightPower;
        int newFightPower;

        public UpdateTotalAndMaxFightPowerGOP(HeroDBEntity hero,int oldFightPower,int newFightPower)
        {
            this.hero = hero;
            this.oldFightPower = oldFightPower;
            this.newFightPower = newFightPower;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.none)
            {

                // A drop leaves the total untouched. Example: old 1200, new 1500 and a stored
                // total of 10000 give 10300.
                if (newFightPower > oldFightPower)
                {
                    int increaseFightPower = newFightPower - oldFightPower;
                    int totalFightPower = playerData.playerDBEntity.totalHeroFightPower + increaseFightPower;
                    playerData.addOrModifyRankValue(LeaderBoardType.TotalFightPower, totalFightPower);
                }

                // This test is independent of the one above and compares against the stored best
                // rather than oldFightPower.
                if (newFightPower > playerData.playerDBEntity.maxHeroFightPower)
                {
                    playerData.playerDBEntity.maxFightPowerHeroData = hero.getLeaderBoardData();
                    playerData.addOrModifyRankValue(LeaderBoardType.MaxHeroFightPower, newFightPower);
                }

                // Success is set whether or not either value changed.
                result = GameOPResultCode.Success;
            }
            return result;
        }
    }
}
