using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Manager, manage ServerDataExcelEntity's List and dictionary
    /// </summary>
    public class ServerDataExcelManager : DataWithIDManager<ServerDataExcelEntity, int>
    {
		/// <summary>
		/// No static Instance is declared.
		/// </summary>
		public ServerDataExcelManager(){}
    }
}
