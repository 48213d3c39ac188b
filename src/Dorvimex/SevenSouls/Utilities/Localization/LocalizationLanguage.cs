/*
 * Protobuf shape of one language's strings: LanguageName plus a map from category to
 * LocalizationCategory, whose Entries map IDs to text. LocalizationConverter builds these and
 * reads them back, using LanguageName as the key when a file is loaded.
 */
using System.Collections.Generic;

namespace Dorvimex.SevenSouls.Utilities.Localization {
  [ProtoBuf.ProtoContract]
  public class LocalizationLanguage {
    /// <summary>
    /// 用來描述類別或語言的屬性
    /// </summary>
    [ProtoBuf.ProtoMember (10)]
    public Dictionary<string, LocalizationCategory> Categories = new Dictionary<string, LocalizationCategory> ();
    [ProtoBuf.ProtoMember (5)]
    public string LanguageName = string.Empty;

    public LocalizationLanguage () { }
    /// <summary>
    /// 記錄各類別中的資料
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class LocalizationCategory {
      [ProtoBuf.ProtoMember (10)]
      public Dictionary<string, string> Entries = new Dictionary<string, string> ();

      public LocalizationCategory () { }
    }
  }
}
