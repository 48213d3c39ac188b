/*
 * Groups day-range rows by periodId after the inherited load, keeping table order within each
 * group, so all of a period's ranges can be fetched together.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
  public class PeriodBonusDaysExcelManager : DataWithIDManager<PeriodBonusDaysExcelEntity, int>
  {
    public static PeriodBonusDaysExcelManager Instance = new PeriodBonusDaysExcelManager ();

    public Dictionary <string, List<PeriodBonusDaysExcelEntity>> table = new Dictionary<string, List<PeriodBonusDaysExcelEntity>> ();

    protected override bool Init (bool forceInit = false)
    {
      if (base.Init (forceInit)) {
        // Clearing first matters because rows are appended; without it a forced re-init would list
        // each row twice.
        table.Clear ();
        foreach (var data in m_list) {
          if (!table.ContainsKey (data.periodId)) {
            table.Add (data.periodId, new List<PeriodBonusDaysExcelEntity> ());
          }

          table [data.periodId].Add (data);
        }

        return true;
      } else
        return false;
    }

    public List<PeriodBonusDaysExcelEntity> getAllByPeriodId (string periodId)
    {
      // Known ids return the stored list itself; unknown ids get a new empty list.
      if (table.ContainsKey (periodId)) {
        return table [periodId];
      } else
        return new List<PeriodBonusDaysExcelEntity> ();
    }
  }
}
