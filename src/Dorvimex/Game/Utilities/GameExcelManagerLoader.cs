/*
 * Loads table data for entity types from an asset bundle and hands it to each type's manager
 * singleton through reflection. initialExcelManagers scans the assembly that defines DataWithID<T>
 * for concrete subclasses and passes each type to initialExcelManager. For a type whose full name
 * contains "Entity" and whose last name segment does not start with "SO_", initialExcelManager
 * loads the TextAsset named after that segment from "CSVData.unity3d". It then derives the manager
 * type name, stores a stream over the asset bytes in the manager instance's DataStream field and
 * calls its Initialize(true). The elapsed time is reported through debugExcelTimeFunc when that
 * callback is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using UnityEngine;


namespace Dorvimex.Game.Utilities
{

    public class GameExcelManagerLoader
    {
        /// <summary>
        /// Receives one timing line per loaded table; while it is null, no timing is reported.
        /// </summary>
        public static Action<string> debugExcelTimeFunc;

        public static DorvimexTuple<string, byte[]> initialExcelManager(Type type, string filePath)
        {
            DorvimexTuple<string, byte[]> Result = null;

            // excel和AB包使用統一的命名註冊法
            var CheckType = type.ToString();
            DateTime debug_StartTime = DateTime.Now;

            // The test runs on the full type name, so a namespace segment containing "Entity" also
            // passes it.
            if (CheckType.Contains("Entity"))
            {
                var AddRecord = true;
                var tt = CheckType.Split('.').Last();
                if (CheckType.Split('.').Last().StartsWith("SO_"))
                {
                    AddRecord = false;
                }

                if (AddRecord)
                {
                    var FileName = CheckType.Split('.').Last() + ".bytes";

                    Stream MyStream = null;

                    TextAsset myTextAsset = DorvimexAssetBundleReader.LoadAsset<TextAsset>(tt, filePath + "{0}.bytes", "CSVData.unity3d");

                    MyStream = new MemoryStream(myTextAsset.bytes);

                    // The text from the last "Entity" onward is replaced by "Manager":
                    // "Game.Entity.HeroEntity" becomes "Game.Entity.HeroManager".
                    var ManagerType = CheckType.Remove(CheckType.LastIndexOf("Entity")) + "Manager";

                    // Type.GetType with a name that is not assembly-qualified resolves only in the
                    // calling assembly or the core library.
                    Type CreateType = Type.GetType(ManagerType);
                    object CreateInstance;

                    // The public static Instance field is looked up on the manager type first,
                    // then on its direct base type, so a singleton declared in a base class is
                    // also found.
                    if (CreateType.GetField("Instance") != null)
                        CreateInstance = CreateType.GetField("Instance").GetValue(null);
                    else
                        CreateInstance = CreateType.BaseType.GetField("Instance").GetValue(null);

                    // DataStream is assigned before Initialize is invoked with the single argument
                    // true.
                    CreateInstance.GetType().GetField("DataStream").SetValue(CreateInstance, MyStream);
                    object[] para = { true };

                    MethodInfo Init = CreateInstance.GetType().GetMethod("Initialize");
                    Init.Invoke(CreateInstance, para);

                    DateTime debug_EndTime = DateTime.Now;
                    var timeSpan = debug_EndTime.Subtract(debug_StartTime);
                    var debug = "AB DONE " + CheckType.Split('.').Last() + " = " + timeSpan.TotalMilliseconds + ",   ";

                    if (debugExcelTimeFunc != null)
                    {
                        debugExcelTimeFunc(debug);
                    }
                }
            }

            return Result;
        }
        public static Dictionary<string, byte[]> initialExcelManagers<T>(string filePath)
        {
            Assembly asm = null;
            asm = Assembly.GetAssembly(typeof(Dorvimex.Core.Data.DataWithID<T>));
            Dictionary<string, byte[]> Result = new Dictionary<string, byte[]>();
            // Only concrete classes deriving from DataWithID<T> inside that one assembly are
            // visited.
            foreach (Type myType in asm.GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(Dorvimex.Core.Data.DataWithID<T>))))
            {
                var KeyValue = initialExcelManager(myType, filePath);
                if (KeyValue != null && !Result.ContainsKey(KeyValue.item1))
                {
                    Result.Add(KeyValue.item1, KeyValue.item2);
                }
            }

            return Result;
        }
    }
}
