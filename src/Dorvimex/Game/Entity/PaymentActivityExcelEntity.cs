/*
 * Holds two payment-activity tables. Activity rows carry an Id, type and refresh enums, and an
 * ExcuteId. Total-paid tier rows are grouped by ExcuteId and ordered by Order, each with a
 * Condition value and reward items. A caller typically maps an activity Id to its ExcuteId with
 * getExcuteIdById, then reads that group's tiers through PaymentActivityTotalPaidManager. It can
 * take them all sorted by Order, or pick one by order. Both managers are singletons that scan
 * their loaded rows linearly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class PaymentActivityExcelEntity : DataWithID<string>
	{
		public override string ID 
		{
			get {return Id;}
		}	

		[CSVData ("Id")]
		[ProtoMember(10)]
		public string Id { get; set; }

		/// <summary>
		/// The cell text is translated into the enum given by EnumType. RefreshType below works the
		/// same way.
		/// </summary>
		[CSVData ("Type", Translator = "StringToEnumObject", EnumType = typeof(PaymentActivityType))]
		[ProtoMember(20)]
		public PaymentActivityType Type { get; set; }

		[CSVData ("RefreshType", Translator = "StringToEnumObject", EnumType = typeof(PaymentActivityRefreshType))]
		[ProtoMember(30)]
		public PaymentActivityRefreshType RefreshType { get; set; }

		[CSVData ("ExcuteId")]
		[ProtoMember(40)]
		public string ExcuteId { get; set; }

		/// <summary>
		/// Parses an item cell into item id and quantity pairs. Line breaks are removed, an empty
		/// cell gives an empty list, and any group that is not exactly two numeric entries is
		/// dropped silently.
		/// </summary>
		public object StringToItemList (string str)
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
	 

	public class PaymentActivityExcelManager : DataWithIDManager<PaymentActivityExcelEntity, string>
	{
		public static PaymentActivityExcelManager Instance = new PaymentActivityExcelManager();	

		/// <summary>
		/// Returns the ExcuteId of the first row whose Id matches. When nothing matches it returns
		/// string.Empty, not null, so callers cannot tell a missing row from an empty ExcuteId.
		/// </summary>
		public string getExcuteIdById(string curId)
		{
			foreach(PaymentActivityExcelEntity entity in m_list)
			{
				if(entity.Id == curId)
				{
					return entity.ExcuteId;
				}
			}

			return string.Empty;
		}
	}

	[ProtoContract]
	public class PaymentActivityTotalPaidEntity : DataWithID<string>
	{
		public override string ID 
		{
			// The key is formed by plain concatenation. Example: ExcuteId "pay" with Order 3 gives
			// the key "pay3".
			get {return ExcuteId + Order;}
		}	

		[CSVData ("ExcuteId")]
		[ProtoMember(10)]
		public string ExcuteId { get; set; }

		[CSVData ("Order", Translator = "StringToInt")]
		[ProtoMember(20)]
		public int Order { get; set; }

		[CSVData ("Condition", Translator = "StringToInt")]
		[ProtoMember(30)]
		public int Condition { get; set; }

		[CSVData ("GainItems", Translator = "StringToItemList")]
		[ProtoMember(40)]
		public List<ItemDBEntity> GainItems { get; set; }

		/// <summary>
		/// Used for the GainItems column. It gives item id and quantity pairs, keeps only two-entry
		/// numeric groups, and returns an empty list for an empty cell.
		/// </summary>
		public object StringToItemList (string str)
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

	public class PaymentActivityTotalPaidManager : DataWithIDManager<PaymentActivityTotalPaidEntity, string>
	{
		public static PaymentActivityTotalPaidManager Instance = new PaymentActivityTotalPaidManager();	

		/// <summary>
		/// Returns a new list on every call, empty when no rows match, holding all tiers of the
		/// group sorted ascending by Order.
		/// </summary>
		public List<PaymentActivityTotalPaidEntity> getActivityListByExcuteId(string excuteId)
		{
			List<PaymentActivityTotalPaidEntity> activityList = new List<PaymentActivityTotalPaidEntity>();
			foreach(PaymentActivityTotalPaidEntity entity in m_list)
			{
				if(entity.ExcuteId == excuteId)
				{
					activityList.Add(entity);
				}
			}

			activityList.Sort((x, y) => x.Order.CompareTo(y.Order));
			return activityList;
		}

		/// <summary>
		/// Returns the first row matching both the group and the order, or null.
		/// </summary>
		public PaymentActivityTotalPaidEntity getActivityByExcuteIdAndOrder(string excuteId, int order)
		{
			foreach(PaymentActivityTotalPaidEntity entity in m_list)
			{
				if(entity.ExcuteId == excuteId && entity.Order == order)
				{
					return entity;
				}
			}

			return null;
		}
	}
}
