/*
 * Defines a table row that maps a difference between two arena ranks to the experience the
 * attacker or the defender earns on a win. A singleton manager finds the row for a given
 * difference. Differences outside the table's range are clamped to its first or last row.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;


namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class ArenaChangeExcelEntity:DataWithID<int>
	{
		public override int ID
		{
			get { return rankDiffer; }
		}
		[ProtoMember(10)]
		[CSVData("rankDiffer",Translator="StringToInt")]
		public int rankDiffer { get; set; }

		[CSVData("expGainWhenAttackWin",Translator="StringToInt")]
		[ProtoMember(20)]
		public int expGainWhenAttackWin { get; set; }

		[CSVData("expGainWhenDefendWin",Translator="StringToInt")]
		[ProtoMember(30)]
		public int expGainWhenDefendWin { get; set; }
	}

	public class ArenaChangeExcelManager : DataWithIDManager<ArenaChangeExcelEntity,int>
	{
		public static ArenaChangeExcelManager Instance = new ArenaChangeExcelManager();

		/// <summary>
		/// Returns null when no rows are loaded. A difference at or below the first row's
		/// rankDiffer gets the first row, and one at or above the last row's gets the last row.
		/// Anything in between needs a row whose ID equals that exact difference.
		/// </summary>
		public ArenaChangeExcelEntity getDataByDiffer(int differ)
		{
			ArenaChangeExcelEntity changeEntity = null;
			if (this.GetList.Count > 0)
			{
				if (differ <= this.GetList[0].rankDiffer)
				{
					changeEntity = this.GetList[0];
				}
				else if (differ >= this.GetList[this.GetList.Count -1].rankDiffer)
				{
					changeEntity = this.GetList[this.GetList.Count -1];
				}
				else
				{				
					changeEntity = this.GetDataByID(differ);
				}
			}
			return changeEntity;
		}

		//attackerRank 自己的排名 defendRank 要挑战的
		//解释 ： 比如挑战的对象 排名 应该是 40 自己的排名是 52 那么差值就是  - 12
		public ArenaChangeExcelEntity getDataByDiffer(int attackerRank,int defendRank)
		{
			// The subtraction order matters: swapping the arguments flips the sign and selects a
			// different row.
			return getDataByDiffer (defendRank - attackerRank);
		}
	}
}
