/*
 * Checks the client's data layer in three parts. The patcher's table step loads a table for every
 * table entity type of the build, and the managers then answer lookups. DataBase's cell
 * translators turn cell strings into ints, lists, ranges, floats, bools and enums, giving empty
 * values for empty cells and throwing on malformed ones. A coop fight record survives a protobuf
 * round trip through its base type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Xunit;

/// <summary>
/// It has no collection attribute, but the assembly-wide setting in EngineTests keeps it from
/// running alongside the engine tests.
/// </summary>
public class DataTests
{
    [Fact]
    public void LoaderFillsTheManagersFromTheShippedTables()
    {
        // The patcher's table step as the program runs it: UnityExcelManagerLoader over every
        // entity of the build, then the texts of the player's language, which it needs to go on.
        Engine.Reset();
        // The patcher's step after the tables reads the data server: a folder on this machine.
        Config.DataServerAddressFormat = System.IO.Path.GetTempPath();
        var loaded = new List<string>();
        // Each table load reports a line whose third space-separated word is compared below with
        // the entity type names.
        GameExcelManagerLoader.debugExcelTimeFunc = line => loaded.Add(line.Split(' ')[2]);
        new GameObject("data").AddComponent<DataManager>().clientCacheData.language = "en";
        var patcher = new GameObject("patcher").AddComponent<DorvimexAssetBundlePatcher_New>();
        patcher.stateChange(AssetBundlePatcherState_New.ExcelDataLoaded);
        // Frames are capped at 1000 so a stalled patcher fails the next assert instead of hanging.
        for (int i = 0; i < 1000 && patcher.patcherState != AssetBundlePatcherState_New.AssetBundleStartLoading; i++) Engine.RunFrame();
        // Cleared so later loads in the run do not write into this test's list.
        GameExcelManagerLoader.debugExcelTimeFunc = null;
        Assert.Equal(AssetBundlePatcherState_New.AssetBundleStartLoading, patcher.patcherState);
        // Each table entity of the build has its table (else tools/make-tables is to be run again).
        Assert.Empty(typeof(DataWithID<int>).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && (t.IsSubclassOf(typeof(DataWithID<int>)) || t.IsSubclassOf(typeof(DataWithID<string>))))
            .Where(t => t.FullName.Contains("Entity") && !t.Name.StartsWith("SO_"))
            .Select(t => t.Name).Except(loaded));

        // The monster with ID 1003 is a boss. An ID with no row gives null rather than throwing.
        Assert.Equal("Golem", MonsterExcelManager.Instance.GetDataByID(1003).prefab);
        Assert.True(MonsterExcelManager.Instance.GetDataByID(1003).isBoss);
        Assert.Null(MonsterExcelManager.Instance.GetDataByID(9999));
        Assert.Equal(Enumerable.Range(1, 10), PlayerLevelExcelManager.Instance.GetList.ConvertAll(l => l.level));
        Assert.Equal(5, DataWithIDManager<LevelConstraintExcelEntity, string>.Instance.GetDataByID("Arena").levelRequire);
        Assert.Equal(500f, MonsterTypeExcelManager.Instance.GetDataByID(1).monsterTypeAttributeBase[AttributeType.Life]);
        Assert.Equal(23, HeroStarExcelManager.Instance.getStarEntity(2, 3).ID);
    }

    [Fact]
    public void CellTranslatorsReadListsRangesAndValues()
    {
        var cell = new DataBase();
        // Spaces, empty entries and the trailing line break are dropped, so " 1, 2,,3\r\n" becomes
        // 1, 2, 3.
        Assert.Equal(new List<int> { 1, 2, 3 }, cell.StringToIntList(" 1, 2,,3\r\n"));
        // "|" separates the lists and "," separates the items within each list.
        var pairs = (List<StringList>)cell.StringToListOfStringList("1001,5|1002");
        Assert.Equal(new[] { "1001", "5" }, pairs[0].List);
        Assert.Equal(new[] { "1002" }, pairs[1].List);
        // "5,3" gives Start 3 and End 6.
        var range = (IntRange)cell.StringToIntRange("5,3");
        Assert.Equal(3, range.Start);
        Assert.Equal(6, range.End);
        Assert.Equal(7, ((IntRange)cell.StringToIntRange("7")).Start);
        Assert.Equal(1.5f, cell.StringToFloat("1.5"));
        // Only "t" reads as true here, and "yes" gives false rather than an error.
        Assert.Equal(true, cell.StringToTFBool("t"));
        Assert.Equal(false, cell.StringToTFBool("yes"));
        // The lowercase "water" matches ElementType.Water.
        Assert.Equal(ElementType.Water, cell.StringToEnumObject("water", typeof(ElementType)));
    }

    [Fact]
    public void EmptyCellsGiveEmptyValuesAndMalformedOnesThrow()
    {
        var cell = new DataBase();
        // A null cell gives 0, and the NullReturnNegative variant gives -1 for an empty one.
        Assert.Equal(0, cell.StringToInt(null));
        Assert.Equal(-1, cell.StringToIntNullReturnNegative(""));
        Assert.Empty((List<string>)cell.StringToStringList("\n"));
        Assert.Equal(ElementType.Normal, cell.StringToEnumObject("", typeof(ElementType)));
        Assert.Throws<FormatException>(() => cell.StringToInt("12a"));
        Assert.Throws<FormatException>(() => cell.StringToIntList("1,x"));
        // The pair "3" has no value, so the whole cell throws.
        Assert.Throws<FormatException>(() => cell.StringToIntIntDictionary("1,2|3"));
        Assert.Throws<ArgumentException>(() => cell.StringToEnumObject("Ice", typeof(ElementType)));
    }

    [Fact]
    public void ACoopFightRecordRoundTripsThroughTheFightBaseType()
    {
        // Cloned as FightDataBase, the copy must still come back as CoopFightData with its id and
        // host flag.
        var copy = ProtoBuf.Serializer.DeepClone<FightDataBase>(new CoopFightData("Normal_1_1", new List<HeroDBEntity>(), true));
        Assert.IsType<CoopFightData>(copy);
        Assert.Equal("Normal_1_1", ((CoopFightData)copy).id);
        Assert.True(((CoopFightData)copy).isHostClient);
    }
}
