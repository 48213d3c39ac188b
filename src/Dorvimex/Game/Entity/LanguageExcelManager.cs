/*
 * Maps a requested language name onto a row id of the language table, falling back step by step.
 */
using Dorvimex.Core.Data;
using System.Linq;

namespace Dorvimex.Game.Entity
{

    /// <summary>
    /// 语言管理表
    /// </summary>
    public class LanguageExcelManager : DataWithIDManager<LanguageExcelEntity, string>
    {
        public static LanguageExcelManager Instance = new LanguageExcelManager();

        /// <summary>
        /// 根据语言名取语言文件名(获取默认语言文件)
        /// </summary>
        /// <param name="oriName">语言Display名</param>
        /// <returns>语言文件名</returns>
        public string getLangFileName(string oriName)
        {
            if (GetTable.ContainsKey(oriName))
                return oriName;
            string noRoute = getPureLangName(oriName);
            if (GetTable.ContainsKey(noRoute))
                return noRoute;
            if (GetList.Count > 0)
                return GetList[0].id;
            return string.Empty;
        }
        /// <summary>
        /// 去除国家后的语言名
        /// </summary>
        /// <param name="oriName">原名</param>
        /// <returns>去除后</returns>
        public static string getPureLangName(string oriName)
        {
            if (oriName.Contains('-'))
                return oriName.Substring(0, oriName.IndexOf('-'));
            return oriName;
        }
    }
}
