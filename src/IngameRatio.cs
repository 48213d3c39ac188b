/*
 * Turns gem connections, chains and combos into multipliers by indexing tuning lists in
 * GameDefinitions. An index at or past a list's end falls back to that list's last entry. Gem
 * ratios are also multiplied by the combo multiplier from GetGemComboAtkRatio.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

public static class IngameRatio {
    /// <summary>
    /// Negative connections use entry 0. Fever multiplies the result by the fever nerf factor. The
    /// adjustRatio parameter does not affect the result.
    /// </summary>
    public static float getGemRatio(int gemConnection, bool isFever = false, int combo = 1, float adjustRatio = 1f) {
        if (gemConnection < 0) {
            return GameDefinitions.Instance.INGAME_GEM_RATIO[0] * (isFever ? GameDefinitions.Instance.INGAME_NERF_GEM_RATIO_IN_FEVER : 1f) * GetGemComboAtkRatio(combo);
        }

        if (gemConnection >= GameDefinitions.Instance.INGAME_GEM_RATIO.Count) {
            // Past the list end, the last entry scales linearly. With 5 entries and 8 gems, the
            // result is list[4] * 8 / 5, times the fever and combo factors.
            return GameDefinitions.Instance.INGAME_GEM_RATIO[GameDefinitions.Instance.INGAME_GEM_RATIO.Count - 1] * (isFever ? GameDefinitions.Instance.INGAME_NERF_GEM_RATIO_IN_FEVER : 1f) * gemConnection / GameDefinitions.Instance.INGAME_GEM_RATIO.Count * GetGemComboAtkRatio(combo);
        } else {
            return GameDefinitions.Instance.INGAME_GEM_RATIO[gemConnection] * (isFever ? GameDefinitions.Instance.INGAME_NERF_GEM_RATIO_IN_FEVER : 1f) * GetGemComboAtkRatio(combo);
        }
    }

    /// <summary>
    /// Same indexing scheme as getGemRatio, but it reads the ultimate energy list and has no fever
    /// factor. Its bound and scaling divisor come from INGAME_GEM_RATIO.Count.
    /// </summary>
    public static float getUltimateGemRatio(int gemConnection, int combo = 1, float adjustRatio = 1f) {
        if (gemConnection < 0) {
            return GameDefinitions.Instance.INGAME_ULTIMATE_ENERGY_FROM_GEM[0] * GetGemComboAtkRatio(combo);
        }

        if (gemConnection >= GameDefinitions.Instance.INGAME_GEM_RATIO.Count) {
            return GameDefinitions.Instance.INGAME_ULTIMATE_ENERGY_FROM_GEM[GameDefinitions.Instance.INGAME_GEM_RATIO.Count - 1] * gemConnection / GameDefinitions.Instance.INGAME_GEM_RATIO.Count * GetGemComboAtkRatio(combo);
        } else {
            return GameDefinitions.Instance.INGAME_ULTIMATE_ENERGY_FROM_GEM[gemConnection] * GetGemComboAtkRatio(combo);
        }
    }

    public static float getFloatingRatio() {
        return GameDefinitions.Instance.INGAME_FLOATING_RATIO.GetRandom();
    }

    /// <summary>
    /// Zero or negative chains give 0 seconds, so entry 0 of the list is never read. Longer chains
    /// clamp to the last entry.
    /// </summary>
    public static float GetChainTime(int chain) {
        if (chain <= 0) {
            return 0;
        }
        if (chain < GameDefinitions.Instance.CHAIN_TIME_LIST.Count) {
            return GameDefinitions.Instance.CHAIN_TIME_LIST[chain];
        } else {
            return GameDefinitions.Instance.CHAIN_TIME_LIST[GameDefinitions.Instance.CHAIN_TIME_LIST.Count - 1];
        }
    }

    /// <summary>
    /// Chooses the real-PVP list only when isRealPVP is set. A negative chain gives 0, not the
    /// list's base value.
    /// </summary>
    public static float GetChainAtkRatio(int chain, bool isRealPVP = false, float adjustRatio = 1f) {
        if (chain < 0) {
            return 0;
        }
        if (!isRealPVP) {
            if (chain < GameDefinitions.Instance.CHAIN_ATK_RATIO_LIST.Count) {
                // adjustRatio scales only the bonus above 1. For example, an entry of 1.5 with
                // adjustRatio 0.5 gives (0.5 * 0.5) + 1 = 1.25.
                return (GameDefinitions.Instance.CHAIN_ATK_RATIO_LIST[chain] - 1) * adjustRatio + 1;
            } else {
                return (GameDefinitions.Instance.CHAIN_ATK_RATIO_LIST[GameDefinitions.Instance.CHAIN_ATK_RATIO_LIST.Count - 1] - 1) * adjustRatio + 1;
            }
        }
        if (chain < GameDefinitions.Instance.REALPVP_CHAIN_ATK_RATIO_LIST.Count) {
            return (GameDefinitions.Instance.REALPVP_CHAIN_ATK_RATIO_LIST[chain] - 1) * adjustRatio + 1;
        } else {
            return (GameDefinitions.Instance.REALPVP_CHAIN_ATK_RATIO_LIST[GameDefinitions.Instance.REALPVP_CHAIN_ATK_RATIO_LIST.Count - 1] - 1) * adjustRatio + 1;
        }
    }

    /// <summary>
    /// Combo multiplier from the combo list: negative combos give 0, and combos past the end clamp
    /// to the last entry.
    /// </summary>
    public static float GetGemComboAtkRatio(int combo)
    {
        if (combo < 0)
        {
            return 0;
        }
        if (combo < GameDefinitions.Instance.GEMCOMBO_ATK_RATIO_LIST.Count)
        {
            return GameDefinitions.Instance.GEMCOMBO_ATK_RATIO_LIST[combo];
        }
        else
        {
            return GameDefinitions.Instance.GEMCOMBO_ATK_RATIO_LIST[GameDefinitions.Instance.GEMCOMBO_ATK_RATIO_LIST.Count - 1];
        }

    }
}
