/*
 * Equips one of the player's sigils onto a hero, gated by the sigil subsystem's level requirement.
 * check finds the hero by id and the sigil by key. It rejects the request if the hero's slot for
 * the sigil's own position is taken or if the sigil already has a heroKey. execute runs check once
 * and then calls EquipSigil on the hero with false.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class SigilEquipGOP : GameOPBase
    {

        public int heroId;
        public int sigilKey;

        public SigilEquipGOP(int heroId, int sigilKey)
        {
            this.heroId = heroId;
            this.sigilKey = sigilKey;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.SigilSystem.ToString();
            }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }

            if (playerData.heroDictionary.ContainsKey(heroId))
            {
                HeroDBEntity hero = playerData.heroDictionary[heroId];

                SigilDBEntity targetSigil = playerData.sigilList.Find(s => s.sigilKey == sigilKey);
                if (targetSigil == null)
                {
                    return GameOPResultCode.SigilNotFound;
                }
                // The slot comes from the sigil's own position, so a sigil can only go into that
                // one slot.
                if (hero.sigilDic.ContainsKey(targetSigil.position))
                {
                    return GameOPResultCode.HeroAlreadyHaveSigilAtPosition;
                }

                // The slot clash is tested first, so a sigil already sitting on this same hero
                // reports HeroAlreadyHaveSigilAtPosition.
                if (targetSigil.heroKey != null)
                {
                    return GameOPResultCode.SigilIsEquipOnOtherHero;
                }

                return GameOPResultCode.Success;
            }
            return GameOPResultCode.HeroNotFound;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            // Only the first execute on an instance does any work; later calls return the stored
            // result.
            if (result == GameOPResultCode.none)
            {
                result = check(playerData);
                if (result.IsGeneralSuccsess())
                {
                    HeroDBEntity hero = playerData.heroDictionary[heroId];
                    // Found again by key, which relies on check having found it non-null.
                    SigilDBEntity targetSigil = playerData.sigilList.Find(s => s.sigilKey == sigilKey);
                    hero.EquipSigil(targetSigil, false);
                }
            }
            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.none;
        }
    }
}
