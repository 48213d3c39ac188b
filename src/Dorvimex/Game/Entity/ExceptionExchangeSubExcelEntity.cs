/*
 * Holds the per-offer rows of an exchange, each identified by mainId and subId, with exchange
 * rules parsed from CSV, an item-count condition and a price. getItemEntries expands the rules
 * into item entries, and each entry's getItem rolls a quantity. ToString and getFromString convert
 * an entry to and from an itemId:min:max string. After the base load, the manager builds a
 * mainId-to-subId lookup so all offers of one main entry can be fetched together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity {
	public class ExceptionExchangeItemEntry {
		public int itemId;
		public int minQuantity;
		public int maxQuantity;

		/// <summary>
		/// Reads the itemId:min:max form that ToString writes. A missing part or a non-number is
		/// swallowed, and fields set before the failure keep their new values: "5:2:x" sets itemId
		/// 5 and minQuantity 2 but leaves maxQuantity as it was.
		/// </summary>
		public void getFromString(string str) {
			try {
				string[] strArr = str.Split(':');
				this.itemId = int.Parse(strArr[0]);
				this.minQuantity = int.Parse(strArr[1]);
				this.maxQuantity = int.Parse(strArr[2]);
			} catch (Exception) { }
		}

		/// <summary>
		/// 转换为可存储的字符串
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			return this.itemId + ":" + this.minQuantity + ":" + this.maxQuantity;
		}

		public ItemDBEntity getItem() {
			ItemDBEntity item = new ItemDBEntity();
			item.itemId = this.itemId;
			// The upper argument is maxQuantity + 1, so for min 2 and max 4 the call is Next(2,
			// 5).
			item.quantity = Dorvimex.Core.Libraries.RandomGenerator.Instance.Next(this.minQuantity, this.maxQuantity + 1);
			return item;
		}

	}

	[ProtoBuf.ProtoContract]
	public class ExceptionExchangeSubExcelEntity : DateTimeEventDataWithID<string> {

		/// <summary>
		/// The string key joins both ids with an underscore (mainId 3 and subId 7 give "3_7"), and
		/// getByMainSubId builds the same form to look rows up.
		/// </summary>
		public override string ID {
			get {
				return mainId + "_" + subId;
			}
		}

		[CSVData("mainId", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(10)]
		public int mainId { get; set; }

		[CSVData("subId", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(20)]
		public int subId { get; set; }

		[CSVData("exchangeRule", Translator = "StringToExExEntryList")]
		[ProtoBuf.ProtoMember(30)]
		public List<ExceptionExchangeEntry> exchangeRule { get; set; }

		[CSVData("conditionItemId", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(40)]
		public int conditionItemId { get; set; }

		[CSVData("conditionItemLimit", Translator = "StringToIntRange")]
		[ProtoBuf.ProtoMember(50)]
		public IntRange conditionItemLimit { get; set; }

		[CSVData("price", Translator = "StringToItem")]
		[ProtoBuf.ProtoMember(60)]
		public ItemDBEntity price { get; set; }

		public object StringToItem(string str) {
			// Stray line breaks in the cell are removed before parsing, and an empty cell gives a
			// null price.
			str = str.Replace("\n", string.Empty); //增加读表容错
			str = str.Replace("\r", string.Empty);
			if (str == string.Empty || str == null) {
				return null;
			}
			ItemDBEntity item = new ItemDBEntity();
			// Only the first two parts are read, as item id and then quantity.
			var items = (List<string>)StringToStringList(str);
			item.itemId = Convert.ToInt32(items[0]);
			item.quantity = Convert.ToInt32(items[1]);
			return item;
		}

		public bool isMatchCondiction(PlayerData playerData) {
			int quantity = playerData.getItemQuantity(conditionItemId);
			// Both bounds are inclusive: with a limit of 0 to 2, a player holding 2 matches and
			// one holding 3 does not.
			if (quantity >= conditionItemLimit.Start && quantity <= conditionItemLimit.End) {
				return true;
			}
			return false;
		}

		public object StringToExExEntryList(string str) {
			var res = new List<ExceptionExchangeEntry>();
			// Each inner list is one rule in the order type, count, min, max. A rule that fails to
			// parse is dropped without failing the rest of the cell.
			var queuesInfoList = (List<StringList>)StringToListOfStringList(str);
			if (queuesInfoList != null) {
				foreach (var queueInfo in queuesInfoList) {
					ExceptionExchangeEntry exchangeEntry = new ExceptionExchangeEntry();
					try {
						exchangeEntry.exceptionExchangeType = (ExceptionExchangeType)StringToEnumObject(queueInfo.List[0], typeof(ExceptionExchangeType));
						exchangeEntry.count = int.Parse(queueInfo.List[1]);
						exchangeEntry.minQuantity = int.Parse(queueInfo.List[2]);
						exchangeEntry.maxQuantity = int.Parse(queueInfo.List[3]);
						res.Add(exchangeEntry);
					} catch (Exception) { }
				}
			}
			return res;
		}

		public List<ExceptionExchangeItemEntry> getItemEntries() {
			var res = new List<ExceptionExchangeItemEntry>();
			foreach (var exchangeEntry in this.exchangeRule) {
				res.AddRange(exchangeEntry.getItemEntries());
			}
			return res;
		}

	}

	public class ExceptionExchangeSubExcelManager : DataWithIDManager<ExceptionExchangeSubExcelEntity, string> {

		new public static ExceptionExchangeSubExcelManager Instance = new ExceptionExchangeSubExcelManager();

		/// <summary>
		/// Maps mainId to (subId to row) and is filled in Init. A repeated mainId and subId pair
		/// keeps the later row.
		/// </summary>
		public Dictionary<int, Dictionary<int, ExceptionExchangeSubExcelEntity>> byIdTable = new Dictionary<int, Dictionary<int, ExceptionExchangeSubExcelEntity>>();

		protected override bool Init(bool forceInit = false) {
			bool result = base.Init(forceInit);
			if (result) {
				foreach (var data in this.m_list) {
					if (!this.byIdTable.ContainsKey(data.mainId)) {
						this.byIdTable.Add(data.mainId, new Dictionary<int, ExceptionExchangeSubExcelEntity>());
					}
					this.byIdTable[data.mainId][data.subId] = data;
				}
			}
			return result;
		}

		public ExceptionExchangeSubExcelEntity getByMainSubId(int mainId, int subId) {
			return GetDataByID(mainId + "_" + subId);
		}

		/// <summary>
		/// An unknown mainId gives an empty list rather than null.
		/// </summary>
		public List<ExceptionExchangeSubExcelEntity> getAllByMainId(int mainId) {
			if (this.byIdTable.ContainsKey(mainId)) {
				return this.byIdTable[mainId].Values.ToList();
			}
			return new List<ExceptionExchangeSubExcelEntity>();
		}
	}
}
