/*
 * Indexes accumulated-payment rows in dataTable by mainId, then by subId in a SortedDictionary, so
 * each group iterates in ascending subId order; getDataByIds instead builds the same
 * "mainId_subId" key the entity uses and looks it up in the inherited table.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
  public class AccumPaymentSubExcelManager : DataWithIDManager<AccumPaymentSubExcelEntity, string>
  {
    public static AccumPaymentSubExcelManager Instance = new AccumPaymentSubExcelManager ();

    public Dictionary<int, SortedDictionary<int, AccumPaymentSubExcelEntity>> dataTable = new Dictionary<int, SortedDictionary<int, AccumPaymentSubExcelEntity>> ();

    protected override bool Init (bool forceInit = false)
    {
      if (base.Init (forceInit)) {
        foreach (var data in m_list) {
          if (!dataTable.ContainsKey (data.mainId)) {
            dataTable.Add (data.mainId, new SortedDictionary<int, AccumPaymentSubExcelEntity> ());
          }

          // Indexer assignment means a repeated mainId and subId pair keeps the later row.
          dataTable [data.mainId] [data.subId] = data;
        }

        return true;
      } else
        return false;
    }

    public SortedDictionary<int, AccumPaymentSubExcelEntity> getListByMainId (int mainId)
    {
      // Known ids return the stored dictionary itself; unknown ids get a fresh empty one.
      if (dataTable.ContainsKey (mainId)) {
        return dataTable [mainId];
      } else
        return new SortedDictionary<int, AccumPaymentSubExcelEntity> ();
    }

    public AccumPaymentSubExcelEntity getDataByIds (int mainId, int subId)
    {
      return Instance.GetDataByID (mainId + "_" + subId);
    }
  }
}
