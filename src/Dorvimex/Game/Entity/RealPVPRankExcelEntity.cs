/*
 * Defines real-time PVP rank rows keyed by level. Each row holds images, an exp threshold, and
 * entering, daily and season bonus item lists. It also holds true/false flags for broadcast,
 * losing stars, losing a level and win-streak bonus, plus updateLevelNeed. The display name comes
 * from the localizer by level, and the bonus cells are turned into item lists by StringToItemList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class RealPVPRankExcelEntity:DataWithID<int>
	{

		public override int ID
		{
			get {return level;}
		}
		/// <summary>
		/// Localization category for getName, which uses the level number as the key.
		/// </summary>
		private static string s_RealPVPNameCategory = "RealPVPNameCategory";
		[ProtoMember(10)]
		[CSVData("level",Translator="StringToInt")]
		public int level { get; set; }

		public string getName 
		{
			get { 
				return Localizer.GetLocalization(s_RealPVPNameCategory,level.ToString(),true);}
		}

		

		[ProtoMember(20)]
		[CSVData("rankBg")]
		public string rankBg {get;set;}

		/// <summary>
		/// ProtoMember tags identify fields in serialized data. Tag 21 sits between 20 and 30, and
		/// existing tags must stay unique and unchanged to keep saved data readable.
		/// </summary>
		[CSVData("rankNumBg")]
		[ProtoMember(21)]
		public string rankNumBg {get;set;}

		[CSVData("rankPic")]
		[ProtoMember(30)]
		public string rankPic {get;set;}


		[ProtoMember(40)]
		[CSVData("exp",Translator="StringToInt")]
		public int exp {get;set;}

		[ProtoMember(50)]
		[CSVData("enteringBonus",Translator="StringToItemList")]
		public List<ItemDBEntity> enteringBonus {get;set;}


		[CSVData("dailyBonus",Translator="StringToItemList")]
		[ProtoMember(60)]
		public List<ItemDBEntity> dailyBonus {get;set;}

		/// <summary>
		/// These flag columns go through the StringToTFBool translator rather than a plain bool
		/// parse.
		/// </summary>
		[CSVData("isBroadcast",Translator="StringToTFBool")]
		[ProtoMember(70)]
		public bool isBroadCast {get;set;}

		[CSVData("isLoseStar",Translator="StringToTFBool")]
		[ProtoMember(80)]
		public bool isLoseStar {get;set;}

		[CSVData("isLoseLevel",Translator="StringToTFBool")]
		[ProtoMember(90)]
		public bool isLoseLevel {get;set;}

		[CSVData("winSTRKBonus",Translator="StringToTFBool")]
		[ProtoMember(100)]
		public bool winSTRKBonus {get;set;}

		[CSVData("updateLevelNeed",Translator="StringToInt")]
		[ProtoMember(110)]
		public int updateLevelNeed {get;set;}

		[CSVData("seasonBonus",Translator="StringToItemList")]
		[ProtoMember(120)]
		public List<ItemDBEntity> seasonBonus {get;set;}



		/// <summary>
		/// Shared by the three bonus columns. It removes line breaks and returns an empty list for
		/// an empty cell. Every group of exactly two entries becomes an item id and quantity, and
		/// groups of other sizes or with values that Convert.ToInt32 rejects are skipped without
		/// error.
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
	 	 
}
