using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    //累积充值礼包主表管理
    public class AccumPaymentMainExcelManager : DataWithIDManager<AccumPaymentMainExcelEntity, int>
    {

    }
}
