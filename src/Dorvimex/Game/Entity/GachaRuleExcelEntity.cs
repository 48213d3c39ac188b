/*
 * Loads the bonus rule table: each row gives, for one rule id and one pull count, the chances of
 * drawing from the normal and the bonus pool. GachaRuleExcelManager.Init indexes the rows by rule
 * id and then by pull count in a SortedDictionary. Entities such as GachaExcelEntity read that
 * table in ascending pull order.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract()]
	public class GachaRuleExcelEntity : DataWithID<string>
	{
		public override string ID
		{
			// A composite key: ruleId 3 with gachaTimes 10 gives "3_10".
			get { return ruleId.ToString()+"_"+gachaTimes.ToString(); }
		}

		[ProtoMember(10)]
		[CSVData("ruleId", Translator="StringToInt")]
		public int ruleId { get; set;}
		
		[ProtoMember(20)]
		[CSVData("gachaTimes", Translator="StringToInt")]
		public int gachaTimes { get; set;}
		
		[ProtoMember(30)]
		[CSVData("normalPoolChance", Translator="StringToFloat")]
		public float normalPoolChance { get; set;}
		
		[ProtoMember(40)]
		[CSVData("bonusPoolChance", Translator="StringToFloat")]
		public float bonusPoolChance { get; set;}
	}
	
	public class GachaRuleExcelManager : DataWithIDManager<GachaRuleExcelEntity, string>
	{
		public static GachaRuleExcelManager Instance = new GachaRuleExcelManager();
		
		public Dictionary<int, SortedDictionary<int, GachaRuleExcelEntity> > byIdThenCountTable = new Dictionary<int, SortedDictionary<int, GachaRuleExcelEntity> >();

		protected override bool Init(bool forceInit = false)
		{
			bool result = base.Init(forceInit);
			if(result == true)
			{
				// A new outer dictionary is built on each successful init; dictionaries that
				// entities cached before it keep the old rows.
				byIdThenCountTable = new Dictionary<int, SortedDictionary<int, GachaRuleExcelEntity> >();
				foreach(GachaRuleExcelEntity gachaRule in m_list)
				{
					if(!byIdThenCountTable.ContainsKey(gachaRule.ruleId))
					{
						byIdThenCountTable.Add(gachaRule.ruleId, new SortedDictionary<int, GachaRuleExcelEntity>());
					}
					
					// Indexer assignment, so a later row with the same ruleId and gachaTimes
					// replaces the earlier one rather than throwing.
					byIdThenCountTable[gachaRule.ruleId][gachaRule.gachaTimes] = gachaRule;
				}
			}
			return result;
		}
	}
}
