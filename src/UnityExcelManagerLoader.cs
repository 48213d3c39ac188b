/*
 * Loads every Excel data manager in one coroutine, through a singleton created on first access. It
 * scans the assembly that defines DataWithID<T> for concrete subclasses and calls
 * GameExcelManagerLoader.initialExcelManager on each one with filePath. It yields until the end of
 * the frame after each type so the work is spread across frames. The scan is skipped while
 * ExcelIsAlreadyLoaded is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

public class UnityExcelManagerLoader
{
    #region Singleton
    private static UnityExcelManagerLoader instance;
    public bool ExcelIsAlreadyLoaded = false;
 

    public static UnityExcelManagerLoader Instance
    {
        get
        {
            if (instance == null)
            {
                // Created lazily on the first Instance access; no Unity object is needed.
                instance = new UnityExcelManagerLoader();
            }
            return instance;
        }
    }
    #endregion

    /// <summary>
    /// The private constructor leaves Instance as the only way to get an object.
    /// </summary>
    UnityExcelManagerLoader()
    {   
    }


    public IEnumerator initialExcelManagers<T>(string filePath)
    {
        if (this.ExcelIsAlreadyLoaded == false)
        {
            Assembly targetAssembly = null;
            // 取得 DataWithID
            targetAssembly = Assembly.GetAssembly(typeof(Dorvimex.Core.Data.DataWithID<T>));
            Dictionary<string, byte[]> ret = new Dictionary<string, byte[]>();
            foreach (Type type in targetAssembly.GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(Dorvimex.Core.Data.DataWithID<T>))))
            {
                Dorvimex.Core.DataStructures.DorvimexTuple<string, byte[]> excelDataTuple = GameExcelManagerLoader.initialExcelManager(type, filePath);

                if (excelDataTuple != null)
                {
                    // When two types return the same key, the first one read is kept.
                    if (ret.ContainsKey(excelDataTuple.item1) == false)
                    {
                        ret.Add(excelDataTuple.item1, excelDataTuple.item2);
                    }
                }
                // Handles one type per frame. The method is an iterator, so it does nothing unless
                // a MonoBehaviour runs it with StartCoroutine.
                yield return new WaitForEndOfFrame();
            }
        }

        // This runs even when loading is skipped, so callers always wait at least one frame.
        yield return new WaitForEndOfFrame();
    }
}
