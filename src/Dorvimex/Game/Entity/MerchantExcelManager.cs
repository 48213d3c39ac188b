using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using UnityEngine;


namespace Dorvimex.Game.Entity
{
  /// <summary>
  /// Has no static Instance.
  /// </summary>
  public class MerchantExcelManager : DataWithIDManager<MerchantExcelEntity, string>
  {
    
  }
}
