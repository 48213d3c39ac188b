/*
 * Keeps guild merchant rows keyed by their string id.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using UnityEngine;


namespace Dorvimex.Game.Entity
{
  public class GuildMerchantExcelManager : DataWithIDManager<GuildMerchantExcelEntity, string>
  {
    
  }
}
