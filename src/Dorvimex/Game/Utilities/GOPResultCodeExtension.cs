/*
 * Extension methods on GameOPResultCode: one turns a code into display text through the localizer,
 * the other sorts codes into success and failure by their numeric value.
 */
using Dorvimex.SevenSouls.Utilities.Localization;
using System;
using UnityEngine;

namespace Dorvimex.Game.Utilities
{
    public static class GOPResultCodeExtension
    {
        //@Brief Const Category Define
        private static string s_GOPResultCodeCatrgory = "GOPResultCodeCatrgory";
        /// <summary>
        /// get message
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        public static String getDisplayString(this GameOPResultCode resultCode, params string[] paramList)
        {
            // The enum member's name is the localization key within this category.
            var _rtnString = Localizer.GetLocalization(s_GOPResultCodeCatrgory, resultCode.ToString(), true);
            // A missing or empty text falls back to the enum name, and paramList is not applied.
            if (_rtnString == null || _rtnString == String.Empty)
            {
                return resultCode.ToString();
            }
            // Placeholders such as {0} take values from paramList. For example, "Need {0}" with
            // "5" becomes "Need 5".
            _rtnString = string.Format(_rtnString, paramList);
            return _rtnString;
        }

        public static bool IsGeneralSuccsess(this GameOPResultCode resultCode)
        {
            // Any positive code counts as success. Zero and negative codes count as failure, so
            // the ops judge each code by its number alone.
            return resultCode > 0;
        }
    }
}
