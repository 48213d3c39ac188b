/*
 * Keeps ratio rows only in the base ID table, with no extra index.
 */
using Dorvimex.Core.Data;

namespace Dorvimex.Game.XOperation
{
    public class XOperation_RatioManager : DataWithIDManager<XOperation_Ratio, int>
    {
    }

}
