/*
 * Keeps PeriodBonusExcelEntity rows by string id using only inherited behaviour.
 */
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
  public class PeriodBonusExcelManager : DataWithIDManager<PeriodBonusExcelEntity, string>
  {
  }
}
