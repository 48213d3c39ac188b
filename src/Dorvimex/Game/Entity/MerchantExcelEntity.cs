/*
 * Holds one merchant table row, read from CSV and serialized by protobuf-net. The row covers
 * refresh costs, the auto-refresh schedule, level gates, per-episode appearance chances and
 * display assets. isAutoRefresh judges a player against the level gates and GetRefreshPrice prices
 * a refresh. The merchant's item rows are fetched lazily from MerchantItemsExcelManager by this
 * row's id.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class MerchantExcelEntity : DateTimeEventDataWithID<string>
  {
    private static string s_MerchantNameCategory = "MerchantNameCategory";

    public override string ID { get { return id; } }
    [ProtoMember(10)]
    [CSVData("id")]
    public string id { get; set; }
    /// <summary>
    /// Unlike the guild merchant, the localization key here is the row id itself.
    /// </summary>
    public string getName { get { return Localizer.GetLocalization(s_MerchantNameCategory, id.ToString(), true); } }
    [ProtoMember(15)]
    [CSVData("displayCurrentcy", Translator = "StringToIntList")]
    public List<int> displayCurrentcy { get; set; }
    [ProtoMember(20)]
    [CSVData("refreshCurrency", Translator = "StringToInt")]
    public int refreshCurrency { get; set; }
    [ProtoMember(33)]
    [CSVData("refreshBasePrice", Translator = "StringToInt")]
    public int refreshBasePrice { get; set; }
    [ProtoMember(35)]
    [CSVData("refreshDiffPrice", Translator = "StringToInt")]
    public int refreshDiffPrice { get; set; }
    [ProtoMember(40)]
    [CSVData("autoRefreshTime", Translator = "StringToDateTimeEventList")]
    public DateTimeEventList autoRefreshTime { get; set; }
    [ProtoMember(50)]
    [CSVData("requireLevel", Translator = "StringToInt")]
    public int requireLevel { get; set; }
    [ProtoMember(60)]
    [CSVData("autoRefreshVIPLevel", Translator = "StringToInt")]
    public int autoRefreshVIPLevel { get; set; }
    /// <summary>
    /// ProtoMember tags need not follow declaration order. Each tag identifies its field in
    /// serialized data, so existing tags must not be changed.
    /// </summary>
    [ProtoMember(55)]
    [CSVData("randomAppearChance", Translator = "StringToEpisodeFloatDict")]
    public Dictionary<string, float> randomAppearChance = new Dictionary<string, float>();
    [ProtoMember(70)]
    [CSVData("OpenTime", Translator = "StringToTimeSpan")]
    public TimeSpan OpenTime { get; set; }

    [ProtoMember(80)]
    [CSVData("ShopModelPictureName")]
    public string ShopModelPictureName { get; set; }

    [ProtoMember(90)]
    [CSVData("TitleImage")]
    public string TitleImage { get; set; }

    /// <summary>
    /// The level gate is checked first, so a player below requireLevel is reported as disabled
    /// whatever their VIP level. A player who meets the level but not autoRefreshVIPLevel keeps the
    /// merchant enabled but without auto refresh.
    /// </summary>
    public MerchantEnableStatus isAutoRefresh(PlayerDBEntity player){
      if (requireLevel > player.levelData.level)
      {
        return MerchantEnableStatus.DisableDueToLevel;
      }
      if (autoRefreshVIPLevel > player.VIPLevelData.level)
      {
        return MerchantEnableStatus.EnableAndNotAutoRefresh;
      }
      return MerchantEnableStatus.EnableAndAutoRefresh;
    }

    private List<MerchantItemsExcelEntity> _merchantItemData;
    /// <summary>
    /// The list is fetched on first read and cached for the entity's lifetime, so later changes to
    /// the item table are not seen. A null result is fetched again on the next read.
    /// </summary>
    public List<MerchantItemsExcelEntity> merchantItemData{
      get
      {
        if(_merchantItemData == null){
          _merchantItemData = MerchantItemsExcelManager.Instance.getMerchantItemList(id);
        }
        return _merchantItemData;
      }
    }

    public List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> getRandomSoldItems(PlayerData playerData){
      return null;


    }

    /// <summary>
    /// The cost grows linearly: base 50, diff 20 and refreshCount 3 give 50 + 3 * 20 = 110.
    /// </summary>
    public int GetRefreshPrice(int refreshCount)
    {
      return refreshBasePrice + refreshCount * refreshDiffPrice;
    }

    /// <summary>
    /// Translator for randomAppearChance. Each row's first field is the episode id and the second
    /// is the chance, parsed with the invariant culture so "0.25" reads the same in every locale.
    /// The empty catch skips rows that are too short, fail to parse or repeat an id, so the first
    /// entry for an id wins.
    /// </summary>
    public object StringToEpisodeFloatDict(String str)
    {
      Dictionary<string, float> randomAppearDict = new Dictionary<string, float>();
      str = str.Replace("\n", string.Empty);
      str = str.Replace("\r", string.Empty);
      if (str != String.Empty && str != null)
      {
        List<StringList> stringListList = (List<StringList>)StringToListOfStringList(str);
        foreach (var stringList in stringListList)
        {
          try
          {
            string episodeId = stringList.List[0];
            float chance = Convert.ToSingle(stringList.List[1], System.Globalization.CultureInfo.InvariantCulture);
            randomAppearDict.Add(episodeId, chance);
          }
          catch (Exception)
          {

          }
        }
      }
      return randomAppearDict;
    }
  }
}
