using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Manager, manage AIPlayerExcelEntity's List and dictionary
    /// </summary>
    public class AIPlayerExcelManager : DataWithIDManager<AIPlayerExcelEntity, string>
    {
		/// <summary>
		/// No static Instance here, unlike some other managers.
		/// </summary>
		public AIPlayerExcelManager(){}
    }
}
