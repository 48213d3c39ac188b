/*
 * Describes one row of the seven-day login reward table: a day number, the item granted that day
 * and a picture name, with day and item converted from CSV text by named translators, plus a
 * manager that finds the row for a given day.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;
using UnityEngine;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
    public class LoginSevenDaysEventExcelEntity : DateTimeEventDataWithID<string>
	{
		public LoginSevenDaysEventExcelEntity ()
		{
		}

		public override string ID
		{
			get
			{
				return id;
			}
		}

        [ProtoMember(10)]
        [CSVData ("id")]
		public string id {get ;set;}
		
		[ProtoMember(20)]
		[CSVData ("Day", Translator="StringToInt")]
        public int Day { get; set; }

		[ProtoMember(30)]
		[CSVData ("GetItem", Translator="StringToItem")]
		public ItemDBEntity GetItem {get ;set;}

		[CSVData ("DisplayPic")]
		[ProtoMember(40)]
		public string DisplayPic {get ;set;}

		public object StringToItem (string str)
		{
			// Line breaks are stripped before the empty check, so a cell holding only a newline
			// yields null rather than an item.
			str = str.Replace ("\n", string.Empty);
			str = str.Replace ("\r", string.Empty);
			if (str == string.Empty || str == null)
				return null;
			ItemDBEntity outRet = new ItemDBEntity ();
			// The first entry becomes the item id and the second the quantity; any further entries
			// are ignored.
			List<string> strList = (List<string>)StringToStringList (str);
			outRet.itemId = Convert.ToInt32(strList [0]);
			outRet.quantity = Convert.ToInt32(strList [1]);
			return outRet;
		}
	}

	public class LoginSevenDaysEventExcelManager : DataWithIDManager<LoginSevenDaysEventExcelEntity, string>
	{
		public static LoginSevenDaysEventExcelManager Instance = new LoginSevenDaysEventExcelManager();

		public LoginSevenDaysEventExcelEntity getDataByDay(int day)
		{
			// Linear scan returning the first row whose Day matches, or null when none does.
			foreach (var excel in m_list) 
			{
				if (excel.Day == day)
					return excel;
			}
			return null;
		}
	}
}
