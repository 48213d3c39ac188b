/*
 * Builds and holds per-language string tables for localization. At build time CSVToBinary reads
 * each CSV named in CSVFiles, whose columns are Category, ID and one column per language. It fills
 * Instance.Localizations with one LocalizationLanguage per language, then writes each language to
 * its own protobuf file, Base64 encoded when CryptOption says so. At run time abosrbOneLang reads
 * one such stream back and puts it into Instance. GetLocalization finds a language, falling back
 * to its base code and then to "en".
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Dorvimex.Core.Libraries.CSV;
using System.Linq;

namespace Dorvimex.SevenSouls.Utilities.Localization {
	/// <summary>
	/// LocalizationConverter 是一個內部的轉換工具，用來轉換以CSV表現的語系表為 Protocol buffer 
	/// </summary>
  [ProtoBuf.ProtoContract]
  public class LocalizationConverter {
    public const string DEAFAULT_LOCALIZATON_LANGUAGE = "en";
    [ProtoBuf.ProtoMember (10)]
    public Dictionary<string, LocalizationLanguage> Localizations = new Dictionary<string, LocalizationLanguage> ();
    [ProtoBuf.ProtoMember (20)]
    public HashSet<string> Languages = new HashSet<string> ();
    private LocalizationConverter () { }
    /// <summary>
    /// Writing and reading both use this one setting, so a file must be read with the same option
    /// it was written with.
    /// </summary>
    private static readonly CSVConverter.CryptOption CryptOption = CSVConverter.DefaultCryption;

    /// <summary>
    /// 記錄語系CSV檔名
    /// </summary>
    public static List<string> CSVFiles = null;

    /// <summary>
    /// Localization Stream
    /// </summary>
    public static Stream DataStream = null;

    /// <summary>
    /// 取得目前LocalizationConverter的實體
    /// </summary>
    public static LocalizationConverter Instance = new LocalizationConverter ();

    private static volatile bool s_inited = false;
    /// <summary>
    /// 將CSV的檔案轉換為資料
    /// </summary>
    private static void CSVToData (List<string> buildLanguages) {
      // CSVFiles must be set before a build; if it is null, the foreach throws.
      foreach (string fileName in CSVFiles) {
        CSVFile csvFile = CSVManager.Instance.OpenFile(fileName);
        List<string> headers = csvFile.Headers;
        //localizationFile contains category, id, valueT
        headers.Remove ("Category");
        // After Category and ID are removed, every remaining header is taken to be a language
        // code.
        headers.Remove ("ID");
        // With a filter, unlisted language columns are dropped and the kept ones are recorded in
        // Languages. With null, every column is kept but Languages is not filled.
        if (buildLanguages != null) {
          // Loops over a copy because removing from headers while enumerating it would throw.
          var copyOfHeader = new List<string>(headers);
          foreach (var needRemoveLangauge in copyOfHeader)
          {
            if (!buildLanguages.Contains(needRemoveLangauge))
            {
              headers.Remove(needRemoveLangauge);
            } else {
              Instance.Languages.Add (needRemoveLangauge);
            }
          }
        }
        //headers should contains type name
        foreach (string langauge in headers) {
          // Localizations lasts across files, so a language from an earlier CSV keeps its object
          // and later files add entries to it.
          if (!Instance.Localizations.ContainsKey (langauge)) {
            LocalizationLanguage locH = new LocalizationLanguage ();
            locH.LanguageName = langauge;
            Instance.Localizations.Add (langauge, locH);
          }
        }
        
        for (int i = 0, e = csvFile.Rows; i < e; i++) {
          foreach (string language in headers) {
            // A row whose Category equals string.Empty is skipped for every language; a row with
            // an empty ID still creates its category.
            string category = csvFile.GetGrid (i, "Category");
            if (category != string.Empty) {
              if (!Instance.Localizations [language].Categories.ContainsKey (category)) {
                LocalizationLanguage.LocalizationCategory locC = new LocalizationLanguage.LocalizationCategory ();
                Instance.Localizations [language].Categories.Add (category, locC);
              }
              string id = csvFile.GetGrid (i, "ID");
              if (id != string.Empty) {
                // Uses indexer assignment, so a category and ID repeated in a later row or file
                // overwrite the earlier text instead of throwing.
                Instance.Localizations [language].Categories [category].Entries [id] = csvFile.GetGrid (i, language);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// 轉成Binary檔
    /// </summary>
    /// <param name="targetFileName"></param>
    private static void DataToBinary (string targetFileName) {
      foreach (var localization in Instance.Localizations) {
        // targetFileName is a format string whose {0} receives the language key; "Loc_{0}.bytes"
        // gives "Loc_en.bytes".
        string outPath = string.Format (targetFileName, localization.Key);
        FileStream fstr = File.OpenWrite (outPath);
        if (fstr.CanWrite) {
          Stream streamOut = fstr;

          switch (CryptOption) {
          case CSVConverter.CryptOption.Base64:
            ICryptoTransform encodeTransform = new ToBase64Transform ();
            // Wraps the file stream so the serializer's bytes are Base64 encoded as they are
            // written.
            streamOut = new CryptoStream (streamOut, encodeTransform, CryptoStreamMode.Write);
            break;

          case CSVConverter.CryptOption.None:
          default:
            // Do nothing
            break;
          }

          ProtoBuf.Serializer.Serialize (streamOut, localization.Value);

          // OpenWrite keeps an existing file's length, so this cuts off old bytes past the current
          // write position.
          fstr.SetLength (fstr.Position);

          // Closing the CryptoStream writes its final encoded block.
          streamOut.Close ();
          fstr.Close ();
        } 
        else {
          fstr.Close ();
        }
      }
    }

    /// <summary>
    /// Loads one language from a stream written by DataToBinary and makes it the current entry for
    /// that language.
    /// </summary>
    public static void abosrbOneLang(string lang, Stream stream) {
      BinaryToData(lang, stream);
    }

    private static void BinaryToData (string lang, Stream stream) {
      // An unreadable stream is returned from unchanged and is not closed.
      if (stream != null && !stream.CanRead) {
        return;
      }

      Stream streamIn = stream;

      switch (CryptOption) {
      case CSVConverter.CryptOption.Base64:
        ICryptoTransform decodeTransform = new FromBase64Transform ();
        streamIn = new CryptoStream (streamIn, decodeTransform, CryptoStreamMode.Read);
        break;

      case CSVConverter.CryptOption.None:
      default:
        // Do nothing
        break;
      }

      // Only ProtoException is caught, and it leaves Instance unchanged.
      try {
        // The language key comes from LanguageName inside the data, not from the lang argument.
        LocalizationLanguage loc = ProtoBuf.Serializer.Deserialize<LocalizationLanguage> (streamIn);
        if (Instance.Languages.Contains(loc.LanguageName)) {
          Instance.Languages.Remove(loc.LanguageName);
        }
        Instance.Languages.Add(loc.LanguageName);
        
        // Replaces any language of the same name, including one built from CSV, rather than
        // merging entries.
        if (Instance.Localizations.ContainsKey(loc.LanguageName)) {
          Instance.Localizations.Remove(loc.LanguageName);
        }
        Instance.Localizations.Add(loc.LanguageName, loc);
      } catch (ProtoBuf.ProtoException) {

      }
      // Closes the caller's stream as well, through the wrapper when Base64 is used.
      streamIn.Close();
    }

    /// <summary>
    /// 將目前呈現於CSV檔中的語系轉換為Binary檔，以準備封裝為Localization.bytes
    /// </summary>
    /// <param name="targetFileName"></param>
    public static void CSVToBinary (string targetFileName, List<string> buildLanguages) {
      // The data must be built before writing, because DataToBinary writes whatever is in
      // Instance.Localizations.
      CSVToData (buildLanguages);
      DataToBinary (targetFileName);
    }

    /// <summary>
    /// 對LocalizationConverter 實體進行初始化
    /// </summary>
    public static void Initialize () {
      // Only sets the flag; no data is loaded here.
      if (!s_inited) {
        s_inited = true;
      }
    }

    /// <summary>
    /// 清除LocalizationConverter中的資料
    /// </summary>
    public static void Clear () {
      s_inited = false;
      // Languages is not cleared, so it can still list names whose tables are gone.
      Instance.Localizations.Clear ();
    }

    /// <summary>
    /// afterName reports the key that was found. For "zh-TW": exact match first, then "zh", then
    /// "en"; if none is present the result is null.
    /// </summary>
    public static LocalizationLanguage GetLocalization (string lang, out string afterName) {
      afterName = lang;
      Initialize ();

			if (Instance.Localizations.ContainsKey (lang)) {
				return Instance.Localizations [lang];

			} else if(lang.Contains ('-')) {
				// Takes only the text before the first hyphen, so "zh-Hant-TW" gives "zh".
				var firstLang = lang.Substring (0,lang.IndexOf('-'));

				if (Instance.Localizations.ContainsKey (firstLang)) {
          afterName = firstLang;
					return Instance.Localizations [firstLang];
				}
			} 

			if (Instance.Localizations.ContainsKey (DEAFAULT_LOCALIZATON_LANGUAGE)) {
        afterName = DEAFAULT_LOCALIZATON_LANGUAGE;
				return Instance.Localizations [DEAFAULT_LOCALIZATON_LANGUAGE];
			} else {
        
				return null;
			}
    }

  }
}
