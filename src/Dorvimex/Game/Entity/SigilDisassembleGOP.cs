/*
 * Takes a sigil out of a hero's slot for a fee paid in sigil gold. check confirms that the hero
 * exists and has a sigil at the given position, then asks DeleteItemGOP whether the star's
 * disassemblePrice can be paid. execute repeats the lookups, pays, detaches the sigil from the
 * hero, and clears heroKey on the matching entry in the player's sigil list.
 */
using System;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class SigilDisassembleGOP : GameOPBase
    {

        public int heroId;
        /// <summary>
        /// Key into the hero's sigilDic that names the slot to empty.
        /// </summary>
        public String position = string.Empty;

        public SigilDisassembleGOP(int heroId, String position)
        {
            this.heroId = heroId;
            this.position = position;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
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
                if (hero.sigilDic.ContainsKey(position))
                {
                    SigilDBEntity sigil = hero.sigilDic[position];
                    DeleteItemGOP dgop = new DeleteItemGOP(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID, sigil.starExcel.disassemblePrice, true);
                    // The affordability result becomes check's result, so success here depends on
                    // the DeleteItemGOP check.
                    return dgop.checkDeletable(playerData);
                }
                return GameOPResultCode.HeroNotHaveSigilAtPosition;
            }
            return GameOPResultCode.HeroNotFound;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.none)
            {
                result = check(playerData);
                if (result.IsGeneralSuccsess())
                {
                    // These indexers rely on check having just confirmed that both the hero and
                    // the position exist.
                    HeroDBEntity hero = playerData.heroDictionary[heroId];
                    SigilDBEntity sigil = hero.sigilDic[position];
                    DeleteItemGOP dgop = new DeleteItemGOP(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID, sigil.starExcel.disassemblePrice, true);
                    dgop.execute(playerData);

                    // The sigil reference was taken before detaching, so its sigilKey is still
                    // available for the list lookup below.
                    hero.DisassembleSigil(position);

                    // The list entry is found by sigilKey rather than through the hero's
                    // reference; if no entry matches, nothing is cleared.
                    SigilDBEntity sigilData = playerData.sigilList.Find(s => s.sigilKey == sigil.sigilKey);
                    if (sigilData != null)
                    {
                        sigilData.heroKey = null;
                    }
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
