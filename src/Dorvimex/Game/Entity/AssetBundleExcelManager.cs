using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Manager, manage AssetBundleExcelEntity's List and dictionary
    /// </summary>
    public class AssetBundleExcelManager : DataWithIDManager<AssetBundleExcelEntity, string>
    {
		/// <summary>
		/// No static Instance is declared.
		/// </summary>
		public AssetBundleExcelManager(){}
    }
}
