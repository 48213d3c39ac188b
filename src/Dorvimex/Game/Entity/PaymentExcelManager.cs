/*
 * Stores PaymentExcelEntity rows by string id, relying entirely on inherited behaviour.
 */
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
  public class PaymentExcelManager : DataWithIDManager<PaymentExcelEntity, string>
  {
  }
}
