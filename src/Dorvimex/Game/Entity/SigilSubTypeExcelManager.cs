/*
 * Defines sigil sub-type rows: an attribute, an appearance weight, a list of integer min/max pairs
 * and a value ratio. GetRandomSubType rolls a row weighted by appearChance, after dropping ignored
 * ids and keeping only allowed ones. SigilSubTypeValue.GetRandomValue then draws an integer from
 * one pair's range and scales it by a ratio, and GetAttribute and GetString consume the resulting
 * fraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class SigilSubTypeExcelEntity : DataWithID<string>
	{
		public override string ID
		{
			get
			{
				return this.id;
			}
		}
		[CSVData("id")]
		[ProtoMember(10)]
		public string id { get; set; }

		[CSVData("effectAttribute", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
		[ProtoMember(20)]
		public AttributeType effectAttribute { get; set; }
		
		[ProtoMember(30)]
		[CSVData("appearChance", Translator = "StringToFloat")]
		public float appearChance { get; set; }

		[CSVData("valueList", Translator = "StringToListOfSigilSubTypeValue")]
		[ProtoMember(40)]
		public List<SigilSubTypeValue> valueList { get; set; }
		
		[ProtoMember(50)]
		[CSVData("valueRatio", Translator = "StringToFloat")]
		public float valueRatio { get; set; }
		
		/// <summary>
		/// Translator for valueList. Each two-part group becomes one min/max pair, and groups of
		/// any other size are skipped.
		/// </summary>
		public object StringToListOfSigilSubTypeValue(string str)
		{
			List<SigilSubTypeValue> result = new List<SigilSubTypeValue>();
			// A failing conversion stops parsing, and the pairs read before it stay in the
			// returned list.
			try
			{
				List<StringList> sl = (List<StringList>)StringToListOfStringList(str);
				if (sl != null)
				{
					foreach (var value in sl)
					{
						if (value.List.Count == 2)
						{
							SigilSubTypeValue newValue = new SigilSubTypeValue(); 
							// Convert.ToInt32 parses with the current culture, while the main-type
							// translator parses its floats with InvariantCulture.
							newValue.minValue = Convert.ToInt32(value.List[0]);
							newValue.maxValue = Convert.ToInt32(value.List[1]);
							result.Add(newValue);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return result;
		}
		
		public HeroSingleAttribute GetAttribute(float value, bool autoConvertBaseType = true)
		{
			HeroSingleAttribute attribute = new HeroSingleAttribute();
			attribute.SetSigilValueByAttributeType(effectAttribute, value, autoConvertBaseType);
			return attribute;
		}
		
		public string GetString(float value)
		{
			var attrInfo = FightPowerExcelManager.Instance.GetDataByID(effectAttribute);
			// value is a fraction shown as a percentage, so 0.03 becomes "+3.0%".
			return attrInfo.getName + " +" + (value * 100).ToString("F1") + "%";
		}
	}
	public class SigilSubTypeExcelManager : DataWithIDManager<SigilSubTypeExcelEntity, string>
	{
		public static SigilSubTypeExcelManager Instance = new SigilSubTypeExcelManager();
		public SigilSubTypeExcelEntity GetRandomSubType(List<string> ignoreSubTypeList = null, List<string> availableSubTypeList = null)
		{
			var checkSubTypeList = new List<SigilSubTypeExcelEntity>(); 
			foreach (var subType in GetList)
			{
				// The ignore list is checked first, so an id that appears in both lists is
				// excluded.
				if (ignoreSubTypeList != null && ignoreSubTypeList.Contains(subType.id))
				{
					continue;
				}
				if (availableSubTypeList != null && !availableSubTypeList.Contains(subType.id))
				{
					continue;
				}
				checkSubTypeList.Add(subType);
			}
			// Example: weights 3 and 1 give a roll in [0, 4). A roll of 3.2 misses the first
			// bound, 3, and picks the second row.
			float sum = checkSubTypeList.Sum(s => s.appearChance);
			float randomValue = (float)RandomGenerator.Instance.NextDouble() * sum;
			float sumPtr = 0.0f;

			foreach (var entity in checkSubTypeList)
			{
				if (randomValue < entity.appearChance + sumPtr)
				{
					return entity; 
				}
				sumPtr += entity.appearChance;
			} 
			// Returns null when every row is filtered out or every weight is zero.
			return null;
		}
	}
	[ProtoContract]
	public class SigilSubTypeValue
    {
		[ProtoMember(10)]
		public int minValue;
		[ProtoMember(20)]
		public int maxValue;
		public float GetRandomValue(float valueRatio)
		{
			// The integer draw is scaled by the caller's ratio, so a draw of 3 with valueRatio
			// 0.01 gives 0.03.
			int intValue = RandomGenerator.Instance.Next(minValue, maxValue + 1);
			return valueRatio * intValue;
		} 
	}
}
