// Makes the CSVData bundle the game's loader reads: one "<Entity>.bytes" table per CSV file of the
// tables folder, written by the game's own CSVConverter.DataToBinary, and "localization_<lang>.bytes"
// from the CSV files of its localization/ folder, written by the game's LocalizationConverter.
// A CSV's first line names the columns (the CSVData column names of the entity); each cell is
// turned into the member's value by the translator its CSVData attribute names.
// A table whose entity is not in the build yet keeps the file made before, if there is one.
// Usage: MakeTables <tables folder> <bundle folder>
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;

static class Program
{
    static int Main(string[] args)
    {
        string tables = args.Length > 0 ? args[0] : "data/tables";
        string bundle = args.Length > 1 ? args[1] : "data/StreamingAssets/CSVData.unity3d";
        Directory.CreateDirectory(bundle);
        // Tables whose source is gone are dropped; the texts are all made again below.
        foreach (string old in Directory.GetFiles(bundle, "*.bytes"))
        {
            string name = Path.GetFileNameWithoutExtension(old);
            if (name.StartsWith("localization_") || !File.Exists(Path.Combine(tables, name + ".csv"))) File.Delete(old);
        }

        // The same entity types the game's loader goes through.
        var entities = typeof(DataWithID<int>).Assembly.GetTypes()
            .Where(t => t.IsClass && !t.IsAbstract && (t.IsSubclassOf(typeof(DataWithID<int>)) || t.IsSubclassOf(typeof(DataWithID<string>))))
            .ToDictionary(t => t.Name);

        int failed = 0;
        foreach (string csv in Directory.GetFiles(tables, "*.csv").OrderBy(f => f))
        {
            string name = Path.GetFileNameWithoutExtension(csv);
            string target = Path.Combine(bundle, name + ".bytes");
            CSVFile file = CSVManager.Instance.OpenFile(csv);
            Type type;
            if (!entities.TryGetValue(name, out type))
            {
                if (file.Rows > 0)
                {
                    // The game's loader only reads tables of the entities in its build.
                    Console.Error.WriteLine(name + ": no such entity in the game's build; "
                        + (File.Exists(target) ? "the table made before is kept" : "table left out"));
                    continue;
                }
                // An empty table is an empty list, which serializes to nothing whatever its type.
                File.WriteAllBytes(target, new byte[0]);
                continue;
            }
            try
            {
                IList rows = ReadRows(file, type);
                typeof(CSVConverter).GetMethod("DataToBinary").MakeGenericMethod(type)
                    .Invoke(null, new object[] { target, CSVConverter.DefaultCryption, rows });
                Console.WriteLine(name + ": " + rows.Count + " rows");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(name + ": " + (e.InnerException ?? e).Message);
                failed++;
            }
        }

        string localization = Path.Combine(tables, "localization");
        if (Directory.Exists(localization))
        {
            LocalizationConverter.CSVFiles = Directory.GetFiles(localization, "*.csv").OrderBy(f => f).ToList();
            LocalizationConverter.CSVToBinary(Path.Combine(bundle, "localization_{0}.bytes"), null);
        }
        return failed == 0 ? 0 : 1;
    }

    static IList ReadRows(CSVFile file, Type type)
    {
        var rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
        var members = type.GetMembers(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m is FieldInfo || (m is PropertyInfo && ((PropertyInfo)m).CanWrite))
            .Select(m => new { member = m, column = (CSVDataAttribute)m.GetCustomAttributes(typeof(CSVDataAttribute), true).FirstOrDefault() })
            .Where(m => m.column != null).ToList();
        for (int i = 0; i < file.Rows; i++)
        {
            object row = Activator.CreateInstance(type);
            foreach (var m in members)
            {
                string cell = file.GetGrid(i, m.column.Column);
                Type memberType = m.member is FieldInfo ? ((FieldInfo)m.member).FieldType : ((PropertyInfo)m.member).PropertyType;
                object value;
                try
                {
                    value = Translate(row, m.column, cell, memberType);
                }
                catch (Exception e)
                {
                    throw new FormatException("row " + (i + 2) + ", column " + m.column.Column + " \"" + cell + "\": " + (e.InnerException ?? e).Message);
                }
                if (m.member is FieldInfo) ((FieldInfo)m.member).SetValue(row, value);
                else ((PropertyInfo)m.member).SetValue(row, value, null);
            }
            rows.Add(row);
        }
        return rows;
    }

    static object Translate(object row, CSVDataAttribute column, string cell, Type memberType)
    {
        if (string.IsNullOrEmpty(column.Translator))
        {
            return memberType == typeof(string) ? cell : Convert.ChangeType(cell, memberType, System.Globalization.CultureInfo.InvariantCulture);
        }
        if (column.EnumType != null)
        {
            MethodInfo withType = row.GetType().GetMethod(column.Translator, new[] { typeof(string), typeof(Type) });
            return withType.Invoke(row, new object[] { cell, column.EnumType });
        }
        MethodInfo translator = row.GetType().GetMethod(column.Translator, new[] { typeof(string) });
        if (translator == null) throw new MissingMethodException(row.GetType().Name, column.Translator);
        return translator.Invoke(row, new object[] { cell });
    }
}
