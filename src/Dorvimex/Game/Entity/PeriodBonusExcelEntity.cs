/*
 * Describes one period bonus and finds its reward for a given day by scanning the day-range rows
 * that PeriodBonusDaysExcelManager holds for this id.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class PeriodBonusExcelEntity : DataWithID<string>
  {
    public override string ID { get { return id; } }

    [ProtoMember (10), CSVData ("id")]
    public string id { get; set; }

    [ProtoMember (20), CSVData ("rebuyRuleType", Translator = "StringToEnumObject", EnumType = typeof (PeriodRebuyRuleType))]
    public PeriodRebuyRuleType rebuyRuleType { get; set; }    

    [ProtoMember (30), CSVData ("maxCount", Translator = "StringToInt")]
    public int maxCount { get; set; }

    [ProtoMember (60), CSVData ("pictureIcon")]
    public string pictureIcon { get; set; }

    [ProtoMember (70), CSVData ("picutreActiveBG")]
    public string picutreActiveBG { get; set; }

    /// <summary>
    /// Fetched anew on each access, so it reflects the manager's current table.
    /// </summary>
    public List<PeriodBonusDaysExcelEntity> getDaysList { get { return PeriodBonusDaysExcelManager.Instance.getAllByPeriodId (this.id); } }

    public List<ItemDBEntity> getGainItemsByDay (int day)
    {
      var periodBonusDaysDataList = this.getDaysList;
      if (periodBonusDaysDataList.Count == 0) {
        return new List<ItemDBEntity> ();
      }

      // The first row whose range contains the day wins, in load order: with ranges 1 to 7 and
      // then 5 with no end, day 6 gets the first row's items; no match returns an empty list.
      foreach (var periodBonusDP in periodBonusDaysDataList) {
        if (periodBonusDP.isMatchDays (day)) {
          return periodBonusDP.gainItemList;
        }
      }

      return new List<ItemDBEntity> ();
    }
  }
}
