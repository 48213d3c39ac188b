/*
 * Defines rows that cover a range of arena ranks, positionFrom to positionTo, and give a daily
 * bonus item list parsed from a CSV cell. The singleton manager builds a sorted list of range
 * starts once. It binary-searches that list to find the row whose range contains a given rank, or
 * returns null when no range does.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class ArenaPositionExcelEntity:DataWithID<int>
	{
		public override int ID
		{
			get {return id;}
		}
		[ProtoMember(10)]
		[CSVData("id",Translator="StringToInt")]
		public int id { get; set; }

		[ProtoMember(20)]
		[CSVData("positionFrom",Translator="StringToInt")]
		public int positionFrom {get;set;}

		[ProtoMember(30)]
		[CSVData("positionTo",Translator="StringToInt")]
		public int positionTo {get;set;}

		[ProtoMember(40)]
		[CSVData("dailyBonus",Translator="StringToItemList")]
		public List<ItemDBEntity> dailyBonus {get;set;}
		

		/// <summary>
		/// Strips line breaks and turns an empty cell into an empty list. It then splits the cell
		/// with StringToListOfStringList and keeps only groups of exactly two entries, read as item
		/// id then quantity. Groups of other sizes, and groups whose values fail Convert.ToInt32,
		/// are dropped without any error.
		/// </summary>
		public object StringToItemList(string str)
		{
			str = str.Replace("\n",string.Empty);
			str = str.Replace("\r",string.Empty);
			if(str == string.Empty || str == null)
			{
				return new List<ItemDBEntity>();
			}
			
			List<ItemDBEntity> itemDBList = new List<ItemDBEntity>();
			
			List<StringList> temp = (List<StringList>)this.StringToListOfStringList(str);
			
			foreach(StringList list in temp)
			{
				if (list.List.Count == 2) 
				{
					try
					{
						ItemDBEntity entity = new ItemDBEntity();
						entity.itemId = Convert.ToInt32 (list.List[0]);
						entity.quantity = Convert.ToInt32 (list.List[1]);
						itemDBList.Add (entity);
					}
					catch(Exception)
					{
						
					}
				}
			}
			
			return itemDBList;
		}

	}
	 

	public class ArenaPositionExcelManager : DataWithIDManager<ArenaPositionExcelEntity,int>
	{
		public static ArenaPositionExcelManager Instance = new ArenaPositionExcelManager();


		/// <summary>
		/// Built from every row's positionFrom on first read, then reused. It reflects the rows
		/// loaded at that moment.
		/// </summary>
		List<int> _startIntList;
		public List<int> startIntList
		{
			get{
				if(this._startIntList == null)
				{
					this._startIntList = GetList.Select(a=>a.positionFrom).ToList();
					this._startIntList.Sort();
				}
				return this._startIntList;
			}
		}
		
		public ArenaPositionExcelEntity getBonusByRank(int rank)
		{
			// The found index is used on GetList, so rows must be stored in ascending positionFrom
			// order. Example: starts [1, 11, 51] and rank 30: BinarySearch gives ~2 = -3, and
			// ~(-3) - 1 = 1 selects the row starting at 11. A rank below 1 gives index -1 and
			// returns null.
			int index = this.startIntList.BinarySearch(rank);
			if(index < 0)
			{
				index = ~index - 1;
			}
			
			if(index >= 0 && index < this.GetList.Count )
			{
				ArenaPositionExcelEntity entity = this.GetList[index];
				// Also returns null when the rank falls past this row's positionTo, in a gap
				// before the next start.
				if(rank >= entity.positionFrom && rank <= entity.positionTo)
					return entity;
			}
			
			return null;
		}
	}


}
