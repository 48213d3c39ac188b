/*
 * Defines sigil prefix rows: an attribute, an integer effect range with a ratio, a sell rate and
 * an appearance weight. GetRandomPrefix picks a row weighted by appearChance, optionally within a
 * list of allowed ids. GetPrefixValue then rolls the effect value, and GetAttribute and GetString
 * turn a stored value into an attribute or a display line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class SigilPrefixExcelEntity : DataWithID<string>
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
		private static string s_SigilPrefixNameCategory = "SigilPrefixName";
		public string getName
		{
			get
			{
				// Looks up the localized name in the SigilPrefixName category, keyed by id.
				return Localizer.GetLocalization(s_SigilPrefixNameCategory, id.ToString(), true); 
			}
		}

		[ProtoMember(20)]
		[CSVData("effectAttribute", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
		public AttributeType effectAttribute { get; set; }  
		
		[ProtoMember(30)]
		[CSVData("minEffectValue", Translator = "StringToInt")]
		public int minEffectValue { get; set; }
		
		[ProtoMember(40)]
		[CSVData("maxEffectValue", Translator = "StringToInt")]
		public int maxEffectValue { get; set; } 
		
		[ProtoMember(50)]
		[CSVData("effectRatio", Translator = "StringToFloat")]
		public float effectRatio { get; set; }  
		
		[CSVData("sellRate", Translator = "StringToFloat")]
		[ProtoMember(60)]
		public float sellRate { get; set; }
		
		[ProtoMember(70)]
		[CSVData("appearChance", Translator = "StringToFloat")]
		public float appearChance { get; set; } 
 
		public HeroSingleAttribute GetAttribute(float prefixValue, bool autoConvertBaseType = true)
		{
			HeroSingleAttribute attribute = new HeroSingleAttribute();
			attribute.SetSigilValueByAttributeType(effectAttribute, prefixValue, autoConvertBaseType);
			return attribute;
		}
		public float GetPrefixValue()
		{
			// The integer roll is scaled by effectRatio, so a roll of 4 with ratio 0.01 gives
			// 0.04.
			float value = effectRatio * RandomGenerator.Instance.Next(minEffectValue, maxEffectValue + 1);
			return value;
		}
		public string GetString(float prefixValue)
		{
			var attrInfo = FightPowerExcelManager.Instance.GetDataByID(effectAttribute);
			float value = prefixValue;
			// prefixValue is a fraction, so 0.04 displays as "+4.0%".
			return attrInfo.getName + " +" + (value * 100).ToString("F1") + "%";
		}
		[NotMapped]
		public string GetFilterString
		{
			get
			{
				// Filter key made of "prefix_" followed by the id, computed on read and excluded
				// from mapping.
				return "prefix_" + id;
			}
		}
	}
	public class SigilPrefixExcelManager : DataWithIDManager<SigilPrefixExcelEntity, string>
	{
		public static SigilPrefixExcelManager Instance = new SigilPrefixExcelManager();
		public SigilPrefixExcelEntity GetRandomPrefix(List<string> availablePrefixList = null)
		{
			var checkPrefixList = new List<SigilPrefixExcelEntity>();
			foreach (var subType in GetList)
			{
				if (availablePrefixList != null && !availablePrefixList.Contains(subType.id))
				{
					continue;
				}
				checkPrefixList.Add(subType);
			}
			// Uses the same cumulative-weight draw as the other sigil pickers: a row wins when the
			// roll falls below the running total of appearChance up to and including that row.
			float sum = checkPrefixList.Sum(s => s.appearChance);
			float randomValue = (float)RandomGenerator.Instance.NextDouble() * sum;
			float sumPtr = 0.0f;

			foreach (var entity in checkPrefixList)
			{
				if (randomValue < entity.appearChance + sumPtr)
				{
					return entity; 
				}
				sumPtr += entity.appearChance;
			} 
			// Returns null when the filter leaves no rows or every weight is zero.
			return null;
		}
	}
}
