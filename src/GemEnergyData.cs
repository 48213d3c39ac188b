using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Utilities;

/// <summary>
/// One side's energy that comes with time: each living unit gains GEM_ENERGY_RECOVERY_PER_SECOND
/// plus its GemRecovery a second, times the recovery ratio, handed over in whole points.
/// </summary>
public class GemEnergyData
{
    List<BattleUnitController> units = new List<BattleUnitController>();
    Dictionary<BattleUnitController, float> storedEnergy = new Dictionary<BattleUnitController, float>();
    float recoveryRatio = 1;

    public void setUnits(List<BattleUnitController> units)
    {
        this.units = units;
        storedEnergy.Clear();
    }

    public void SetEnergyRecoveryRatio(float ratio)
    {
        recoveryRatio = ratio;
    }

    public void syncUpdate(float deltaTime)
    {
        foreach (BattleUnitController unit in units)
        {
            if (unit == null || unit.IsDead) continue;

            float stored;
            storedEnergy.TryGetValue(unit, out stored);
            stored += (GameDefinitions.Instance.GEM_ENERGY_RECOVERY_PER_SECOND + unit.Unit.getCurrentAttrValue(AttributeType.GemRecovery)) * recoveryRatio * deltaTime;
            int whole = Mathf.FloorToInt(stored);
            if (whole > 0)
            {
                unit.Unit.increaseEnergy(whole);
                stored -= whole;
            }
            storedEnergy[unit] = stored;
        }
    }
}
