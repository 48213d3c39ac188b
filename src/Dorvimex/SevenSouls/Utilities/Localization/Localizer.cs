using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.SevenSouls.Utilities.Localization
{
    /// <summary>
    /// Localizer is a class that inquires the needed string regarding the localization system.
    /// </summary>
    public class Localizer {
        public static string LanguageName = string.Empty;
        public Localizer () { }
        private static volatile bool s_inited = false;
        private static LocalizationLanguage Localizations = new LocalizationLanguage ();

        public static bool IsInitialized {
            get { return s_inited; }
        }

        private static void BinaryToData () {
            LocalizationConverter.Initialize ();
            Localizations = LocalizationConverter.GetLocalization (LanguageName, out LanguageName) ?? new LocalizationLanguage ();
        }

        /// <summary>
        /// 清除 Localizer 底下的一切物件
        /// </summary>
        public static void Clear () {
            s_inited = false;
            Localizations = new LocalizationLanguage ();
        }

        /// <summary>
        /// Localizer 初始化功能
        /// </summary>
        public static void Initialize () {
            if (!s_inited) {
                s_inited = true;
                BinaryToData ();
            }
        }
        
        /// <summary>
        /// Localizer 初始化功能
        /// </summary>
        public static void InitializeWithoutClearLocalizationConverter () {
            if (!s_inited) {
                s_inited = true;
                BinaryToData ();
            }
        }

        /// <summary>
        /// <para>從Localizer 中尋找對應的語系文詞!!!!!!</para>
        /// </summary>
        /// <param name="category">語系的分類, Cateogry屬性值之一</param>
        /// <param name="id">語系的編號, Entries的Key屬性值之一</param>
        /// <param name="isShowErrorLog">當發生錯誤，是否要對外顯示錯誤訊息，只有編輯器時會顯示</param>
        /// <returns>語系的文詞</returns>
        public static string GetLocalization (string category, string id, bool isShowErrorLog = true) {
            Initialize ();

            if (Localizations.Categories.ContainsKey (category)) {
                if (Localizations.Categories[category].Entries.ContainsKey (id)) {
                    return Localizations.Categories[category].Entries[id];
                } 
                else {
                    if (isShowErrorLog) {
#if UNITY_EDITOR
                        Debug.LogError ("[Localizer] Localized string for " + id + " in category " + category + " does not exists.");
#endif
                    }
                    return "";
                }
            } 
            else {
                if (isShowErrorLog) {
#if UNITY_EDITOR
                    Debug.LogError ("[Localizer] Category " + category + " does not exists.");
#endif
                }
                return "";
            }
        }

        /// <summary>
        /// 取得符合ID開頭指定文字(例如ITEM_0001_* )的所有語系結果
        /// </summary>
        /// <param name="category">語系的分類, Cateogry屬性值之一</param>
        /// <param name="id">語系的編號, Entries的Key屬性值之一</param>
        /// <returns>語系的列表</returns>
        public static List<string> GetLocalizationStartingWith (string category, string id) {
            Initialize ();

            List<string> output = new List<string> ();
            if (Localizations.Categories.ContainsKey (category)) {
                foreach (string key in Localizations.Categories[category].Entries.Keys) {
                    if (key.StartsWith (id)) {
                        output.Add (Localizations.Categories[category].Entries[key]);
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// 取得目前指定Category底下的語系
        /// </summary>
        /// <param name="category">語系的分類, Cateogry屬性值之一</param>
        /// <returns>該分類底下的語系列表</returns>
        public static Dictionary<string, string> getLocalizationInCategory (string category) {
            Dictionary<string, string> output = new Dictionary<string, string> ();

            if (Localizations.Categories.ContainsKey (category)) {
                output = Localizations.Categories[category].Entries;
            }

            return output;
        }
    }
}
