/*
 * Loads activity tuning values from a CSV-backed parameter table into a lazily built singleton.
 * ActivityParamExcelEntity is one table row, a key and a raw string value, looked up through
 * DataWithIDManager by that key. On first access, ActivityParam reflects over its own public
 * fields. For each field it fetches the row whose key equals the field's name, converts the string
 * to the field's type and writes it in. The table must therefore be loaded before
 * ActivityParam.Instance is first read, and fields with no matching row keep their declared
 * defaults.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;
using UnityEngine;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ActivityParamExcelEntity : DataWithID<string>
	{
		public ActivityParamExcelEntity ()
		{
		}

        /// <summary>
        /// Rows are keyed by paramId, which must equal the name of an ActivityParam field for the
        /// value to be picked up.
        /// </summary>
        public override string ID
        {
            get
            {
                return paramId;
            }
        }

        [ProtoMember(10)]
        [CSVData ("paramId")]
        public string paramId { get; set; }

        [ProtoMember(20)]
        [CSVData("paramValue")]
        public string paramValue { get; set; }
    }

    /// <summary>
    /// Adds nothing of its own; the lookup below goes through
    /// DataWithIDManager&lt;ActivityParamExcelEntity, string&gt;.Instance directly.
    /// </summary>
    public class ActivityParamExcelManager : DataWithIDManager<ActivityParamExcelEntity, string>
    {
        public ActivityParamExcelManager()
        {

        }
    }
#region Activity Param
    public class ActivityParam
    {
        public readonly int ACTIVITY_INTERVAL; // 毎次活動間隔

        /// <summary>
        /// Filled from the row keyed "PAYMENT_ACTIVITY_SEQUENCE" through the List&lt;string&gt;
        /// branch; without that row it stays this empty list.
        /// </summary>
        public readonly List<string> PAYMENT_ACTIVITY_SEQUENCE = new List<string>();
        

        #region Singleton
        private static ActivityParam _instance = null;
        public static ActivityParam Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ActivityParam();
                    // Initialization runs once, right after creation, so if the parameter table
                    // was still empty at that moment the fields keep their defaults for the life
                    // of the process.
                    _instance.initAllFromExcel ();
                }
                return _instance;
            }
        }

		void initAllFromExcel()
		{
			// GetFields() with no binding flags returns public fields only, so the private
			// _instance is skipped; readonly fields can still be written through
			// FieldInfo.SetValue.
			var fields = this.GetType ().GetFields ();
			foreach (var field in fields) 
			{
				convertData (field);
			}
		}

		void convertData (System.Reflection.FieldInfo fieldInfo)
		{
			// Created only to reach the string-parsing helpers it inherits; its own data is never
			// read.
			DateTimeEventDataWithID<int> ee = new DateTimeEventDataWithID<int> ();
			var exEntity = DataWithIDManager<ActivityParamExcelEntity, string>.Instance.GetDataByID (fieldInfo.Name);
			if (exEntity != null) 
			{
				string strValue = exEntity.paramValue;
				try
				{
					// A field whose type matches none of the branches below is left untouched.
					if (fieldInfo.FieldType == typeof(string))
					{
						fieldInfo.SetValue (this, strValue);
					}
					else if (fieldInfo.FieldType == typeof(int))
					{
						fieldInfo.SetValue (this, Convert.ToInt32 (strValue));
					}
					else if (fieldInfo.FieldType == typeof(float))
					{
						// Floats are parsed with the invariant culture, so "1.5" reads the same on
						// any locale, while the int branch uses the current culture.
						fieldInfo.SetValue (this, Convert.ToSingle (strValue, System.Globalization.CultureInfo.InvariantCulture));
					}
                    else if (fieldInfo.FieldType == typeof(bool))
                    {
                        fieldInfo.SetValue(this, Convert.ToBoolean(strValue));
                    }
					else if(fieldInfo.FieldType == typeof(ItemDBEntity))
					{
						List<int> inList = (List<int>)ee.StringToIntList (strValue);
						// Expects at least two integers: the first two are passed to the
						// ItemDBEntity constructor and any further ones are ignored.
						fieldInfo.SetValue (this, new ItemDBEntity(inList[0],inList[1]));
					}
					else if (fieldInfo.FieldType == typeof(List<ItemDBEntity>))
					{
						// Each inner string list becomes one ItemDBEntity built from its first two
						// entries, so a value made of three groups yields three items.
						List<StringList> inList = (List<StringList>)ee.StringToListOfStringList (strValue);
						List<ItemDBEntity> returnList = new List<ItemDBEntity> ();
						foreach (StringList strList in inList) 
						{
							returnList.Add (new ItemDBEntity (int.Parse (strList.List [0]), int.Parse (strList.List [1])));
						}
						fieldInfo.SetValue (this, returnList);
					}
					else if(fieldInfo.FieldType == typeof(TimeSpan))
					{
						TimeSpan inValue = (TimeSpan)ee.StringToTimeSpan (strValue);
						fieldInfo.SetValue (this, inValue);
					}
					else if (fieldInfo.FieldType == typeof(List<int>))
					{
						List<int> inList = (List<int>)ee.StringToIntList (strValue);
						fieldInfo.SetValue (this, inList);
					}
					else if (fieldInfo.FieldType == typeof(List<float>))
					{
						List<float> inList = (List<float>)ee.StringToFloatList (strValue);
						fieldInfo.SetValue (this, inList);
					}
					else if (fieldInfo.FieldType == typeof(List<string>))
					{
						List<string> inList = (List<string>)ee.StringToStringList (strValue);
						fieldInfo.SetValue (this, inList);
					}
					else if (fieldInfo.FieldType == typeof(DateTimeEvent))
					{
						DateTimeEvent inList = (DateTimeEvent)ee.StringToDateTimeEvent (strValue);
						fieldInfo.SetValue (this, inList);
					}
                    else if (fieldInfo.FieldType == typeof(IntRange))
                    {
                        IntRange inList = (IntRange)ee.StringToIntRange(strValue);
                        fieldInfo.SetValue(this, inList);
                    }
                    else if (fieldInfo.FieldType == typeof(FloatRange))
                    {
                        FloatRange inList = (FloatRange)ee.StringToFloatRange(strValue);
                        fieldInfo.SetValue(this, inList);
                    }
                    else if (fieldInfo.FieldType == typeof(List<IntRange>))
                    {
                        // Ranges are separated by ';' and each piece is parsed on its own, so a
                        // value with two ';'-separated ranges gives a two-element list.
                        string[] strArray = strValue.Split(new char[] { ';' });
                        List<IntRange> outList = new List<IntRange>();

                        for (int i = 0; i < strArray.Length; ++i)
                        {
                            IntRange inList = (IntRange)ee.StringToIntRange(strArray[i]);
                            outList.Add(inList);
                        }
                            fieldInfo.SetValue(this, outList);
                    }
                    else if (fieldInfo.FieldType == typeof(List<FloatRange>))
                    {
                        string[] strArray = strValue.Split(new char[] { ';' });
                        List<FloatRange> outList = new List<FloatRange>();

                        for (int i = 0; i < strArray.Length; ++i)
                        {
                            FloatRange inList = (FloatRange)ee.StringToFloatRange(strArray[i]);
                            outList.Add(inList);
                        }
                            fieldInfo.SetValue(this, outList);
                    }

                }
				catch(Exception ex)
				{

				}
			}
		}
        #endregion
    }
    
    #endregion
}
