/*
 * Defines the main stat rows of sigils. Each row names an attribute, the positions it may appear
 * on, an appearance weight and one growth triple per star level. GetRandomMainType rolls a row for
 * a position, weighted by appearChance. GetAttribute and GetString then index valueList by star
 * and scale the value by rank through SigilMainTypeValue, which reads the row count of
 * SigilRankExcelManager to find the top rank.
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
	public class SigilMainTypeExcelEntity : DataWithID<string>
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
 
		[CSVData("appearPosition", Translator = "StringToStringList")]
		[ProtoMember(30)]
		public List<string> appearPosition { get; set; }
 
		[CSVData("appearChance", Translator = "StringToFloat")]
		[ProtoMember(40)] 
		public float appearChance { get; set; } 

		
		[ProtoMember(50)]
		[CSVData("valueList", Translator = "StringToListOfSigilMainTypeValue")]
		public List<SigilMainTypeValue> valueList { get; set; }
 
		[CSVData("sellRate", Translator = "StringToFloat")]
		[ProtoMember(60)]
		public float sellRate { get; set; }
		
		/// <summary>
		/// Translator named in the valueList CSVData attribute. It splits the cell into sub-lists
		/// and turns each triple into base, grow and final grow values.
		/// </summary>
		public object StringToListOfSigilMainTypeValue(string str)
		{
			List<SigilMainTypeValue> result = new List<SigilMainTypeValue>();
			// A failing conversion ends parsing, and the triples added before it are still
			// returned.
			try
			{
				List<StringList> sl = (List<StringList>)StringToListOfStringList(str);
				if (sl != null)
				{
					foreach (var value in sl)
					{
						// A group without exactly three parts is skipped rather than failing the
						// row.
						if (value.List.Count == 3)
						{
							SigilMainTypeValue newValue = new SigilMainTypeValue(); 
							// InvariantCulture makes "1.5" parse the same way under any locale.
							newValue.baseValue = Convert.ToSingle(value.List[0], System.Globalization.CultureInfo.InvariantCulture);
							newValue.growValue = Convert.ToSingle(value.List[1], System.Globalization.CultureInfo.InvariantCulture);
							newValue.finalGrowValue = Convert.ToSingle(value.List[2], System.Globalization.CultureInfo.InvariantCulture);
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
 
		public HeroSingleAttribute GetAttribute(int star, int rank, bool autoConvertBaseType = true)
		{
			HeroSingleAttribute attribute = new HeroSingleAttribute();
			// star is 1-based, so star 1 reads valueList[0]. The rank value is a fraction because
			// GetValueByRank scales by 0.01.
			attribute.SetSigilValueByAttributeType(effectAttribute, valueList[star - 1].GetValueByRank(rank), autoConvertBaseType);
			return attribute;
		}
		
		public string GetString(int star, int rank)
		{
			var attrInfo = FightPowerExcelManager.Instance.GetDataByID(effectAttribute);
			float value = valueList[star - 1].GetValueByRank(rank);
			// Shows the fraction as a percentage with one decimal place, so 0.035 becomes "+3.5%".
			return attrInfo.getName + " +" + (value * 100).ToString("F1") + "%";
		}
	}
	public class SigilMainTypeExcelManager : DataWithIDManager<SigilMainTypeExcelEntity, string>
	{
		public static SigilMainTypeExcelManager Instance = new SigilMainTypeExcelManager();
		/// <summary>
		/// Rows whose appearPosition contains the given position compete with weight appearChance.
		/// Returns null when no row matches or every weight is zero.
		/// </summary>
		public SigilMainTypeExcelEntity GetRandomMainType(string position)
		{
			List<SigilMainTypeExcelEntity> checkValueList = new List<SigilMainTypeExcelEntity>(); 
			foreach (var entity in GetList)
			{
				if (entity.appearPosition.Contains(position))
				{
					checkValueList.Add(entity);
				}
			}
			float sum = checkValueList.Sum(s => s.appearChance);
			float randomValue = (float)RandomGenerator.Instance.NextDouble() * sum;
			float sumPtr = 0.0f;

			foreach (var entity in checkValueList)
			{
				if (randomValue < entity.appearChance + sumPtr)
				{
					return entity; 
				}
				sumPtr += entity.appearChance;
			} 
			return null;
		}
	} 

	[ProtoContract]
	public class SigilMainTypeValue
	{
		[ProtoMember(10)]
		public float baseValue = 0.0f;
		[ProtoMember(20)]
		public float growValue = 0.0f;
		[ProtoMember(30)]
		public float finalGrowValue = 0.0f;

		public float GetValueByRank(int rank)
		{ 
			// The top rank is taken as the rank table's row count minus one, and only that rank
			// adds finalGrowValue.
			if (rank == SigilRankExcelManager.Instance.GetList.Count - 1)
			{
				// At the top rank, the grow steps stop one short and finalGrowValue is added
				// instead. Example with 5 rank rows, base 2, grow 1 and final 3: rank 4 gives (2 +
				// 1*3 + 3) * 0.01 = 0.08, while rank 3 gives (2 + 1*3) * 0.01 = 0.05.
				return (baseValue + growValue * (rank - 1) + finalGrowValue) * 0.01f;
			}
			else
			{ 
				return (baseValue + growValue * rank) * 0.01f;
			}
		}
	}
}
