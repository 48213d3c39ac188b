using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void LoaderFillsTheManagersFromTheShippedTables()
    {
        // The loader's step for one table, as UnityExcelManagerLoader runs it for each entity type
        // (that loop also meets entity types whose managers are not in the build yet).
        foreach (var type in new[] { typeof(MonsterExcelEntity), typeof(PlayerLevelExcelEntity), typeof(LevelConstraintExcelEntity), typeof(MonsterTypeExcelEntity), typeof(HeroStarExcelEntity), typeof(LanguageExcelEntity) })
        {
            GameExcelManagerLoader.initialExcelManager(type, "Assets/GameData/CSVData/");
        }

        Assert.Equal("Golem", MonsterExcelManager.Instance.GetDataByID(1003).prefab);
        Assert.True(MonsterExcelManager.Instance.GetDataByID(1003).isBoss);
        Assert.Null(MonsterExcelManager.Instance.GetDataByID(9999));
        Assert.Equal(Enumerable.Range(1, 10), PlayerLevelExcelManager.Instance.GetList.ConvertAll(l => l.level));
        Assert.Equal(5, DataWithIDManager<LevelConstraintExcelEntity, string>.Instance.GetDataByID("Arena").levelRequire);
        Assert.Equal(500f, MonsterTypeExcelManager.Instance.GetDataByID(1).monsterTypeAttributeBase[AttributeType.Life]);
        Assert.Equal(23, HeroStarExcelManager.Instance.getStarEntity(2, 3).ID);

        // The texts, as the patcher reads them after the tables, under the file name the language
        // table gives.
        Assert.Equal("en", LanguageExcelManager.Instance.getLangFileName("en-US"));
        var texts = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_" + LanguageExcelManager.Instance.getLangFileName("en-US"), "Assets/GameData/CSVData/{0}.bytes", "CSVData.unity3d");
        LocalizationConverter.abosrbOneLang("en", new MemoryStream(texts.bytes));
        Localizer.LanguageName = "en";
        Localizer.Clear();
        Localizer.Initialize();
        Assert.Equal("Golem", Localizer.GetLocalization("MonsterNameCategory", "1003"));
    }

    [Fact]
    public void TheBundleHoldsATableForEveryEntityTheLoaderGoesThrough()
    {
        // The loader fails on an entity type of the build without its table: tools/make-tables
        // must be run again when entity files come into the build.
        var missing = typeof(DataWithID<int>).Assembly.GetTypes()
            .Where(t => t.IsClass && !t.IsAbstract && (t.IsSubclassOf(typeof(DataWithID<int>)) || t.IsSubclassOf(typeof(DataWithID<string>))))
            .Where(t => t.FullName.Contains("Entity") && !t.Name.StartsWith("SO_"))
            .Where(t => DorvimexAssetBundleReader.LoadAsset<TextAsset>(t.Name, "Assets/GameData/CSVData/{0}.bytes", "CSVData.unity3d") == null)
            .Select(t => t.Name).ToList();
        Assert.Empty(missing);
    }

    [Fact]
    public void CellTranslatorsReadListsRangesAndValues()
    {
        var cell = new DataBase();
        Assert.Equal(new List<int> { 1, 2, 3 }, cell.StringToIntList(" 1, 2,,3\r\n"));
        var pairs = (List<StringList>)cell.StringToListOfStringList("1001,5|1002");
        Assert.Equal(new[] { "1001", "5" }, pairs[0].List);
        Assert.Equal(new[] { "1002" }, pairs[1].List);
        var range = (IntRange)cell.StringToIntRange("5,3");
        Assert.Equal(3, range.Start);
        Assert.Equal(6, range.End);
        Assert.Equal(7, ((IntRange)cell.StringToIntRange("7")).Start);
        Assert.Equal(1.5f, cell.StringToFloat("1.5"));
        Assert.Equal(true, cell.StringToTFBool("t"));
        Assert.Equal(false, cell.StringToTFBool("yes"));
        Assert.Equal(ElementType.Water, cell.StringToEnumObject("water", typeof(ElementType)));
    }

    [Fact]
    public void EmptyCellsGiveEmptyValuesAndMalformedOnesThrow()
    {
        var cell = new DataBase();
        Assert.Equal(0, cell.StringToInt(null));
        Assert.Equal(-1, cell.StringToIntNullReturnNegative(""));
        Assert.Empty((List<string>)cell.StringToStringList("\n"));
        Assert.Equal(ElementType.Normal, cell.StringToEnumObject("", typeof(ElementType)));
        Assert.Throws<FormatException>(() => cell.StringToInt("12a"));
        Assert.Throws<FormatException>(() => cell.StringToIntList("1,x"));
        Assert.Throws<FormatException>(() => cell.StringToIntIntDictionary("1,2|3"));
        Assert.Throws<ArgumentException>(() => cell.StringToEnumObject("Ice", typeof(ElementType)));
    }
}
