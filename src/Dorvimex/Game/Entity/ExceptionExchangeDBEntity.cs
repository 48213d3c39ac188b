/*
 * Stores a player's progress on one exchange entry, identified by a main and a sub id, along with
 * a purchase count and the last check time. The reward rule is kept in one semicolon-separated
 * string column and exposed as a list through gainItemsRule, which parses on every read and
 * rebuilds the string on every write. Table rows for the main and sub ids are fetched lazily and
 * cached. StringToItemList turns text into id and quantity pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
	[ProtoBuf.ProtoContract]
	[Table("exception_exchange")]
	public class ExceptionExchangeDBEntity
	{
		#region Property

		[Key]
		public int key { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity player { get; set; }

		public int playerKey { get; set; }

		[ProtoBuf.ProtoMember(10)]
		[Required]
		public int mainId { get; set; }

		[Required]
		[ProtoBuf.ProtoMember(20)]
		public int subId { get; set; }

		[Required]
		[ProtoBuf.ProtoMember(30)]
		public DateTime lastCheckTime { get; set; }

		[Required]
		[ProtoBuf.ProtoMember(40)]
		[StringLength(1000)]
		public string strGainItemsRule { get; set; }

		[NotMapped]
		public List<ExceptionExchangeItemEntry> gainItemsRule
		{
			get
			{
				// The database empty marker stands for no rules; any other value is split on
				// semicolons, and each piece is parsed by the entry itself.
				if (strGainItemsRule == GameDefinitions.Instance.DATABASE_EMPTY_STRING)
				{
					return new List<ExceptionExchangeItemEntry>();
				}

				var list = new List<ExceptionExchangeItemEntry>();
				string[] strItems = strGainItemsRule.Split(new char[] { ';' });
				foreach (var strItem in strItems)
				{
					var item = new ExceptionExchangeItemEntry();
					item.getFromString(strItem);
					list.Add(item);
				}
				return list;
			}
			set
			{
				if (value == null || value.Count == 0)
				{
					strGainItemsRule = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				}
				else
				{
                    // Joins the entries' string forms with semicolons, which is the inverse of the
                    // getter's split.
                    strGainItemsRule = value.Select(a => a.ToString()).Aggregate((a, b) => a + ";" + b);
				}
			}
		}

		[ProtoBuf.ProtoMember(50)]
		[Required]
		public int alreadyBuyCount { get; set; }

		#endregion Property

		#region Local Field
		private ExceptionExchangeExcelEntity _excelData;
		private ExceptionExchangeSubExcelEntity _subData;
		#endregion

		#region Properties
		#region External Excel

		public ExceptionExchangeExcelEntity excelData
		{
			get
			{
				// A null lookup is retried on the next read, but a row that was found stays cached
				// even if mainId changes later.
				if (_excelData == null)
				{
					_excelData = ExceptionExchangeExcelManager.Instance.GetDataByID(mainId);
				}
				return _excelData;
			}
		}

		public ExceptionExchangeSubExcelEntity subData
		{
			get
			{
				if (_subData == null)
				{
					_subData = ExceptionExchangeSubExcelManager.Instance.getByMainSubId(mainId, subId);
				}
				return _subData;
			}
		}
		public object StringToItemList(string str)
		{
			if (str == null)
			{
				return new List<ItemDBEntity>();
			}
			// Line breaks are removed before parsing, and text that is empty afterward yields an
			// empty list.
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if (str == string.Empty)
			{
				return new List<ItemDBEntity>();
			}

			var dbData = new DataBase();
			var itemList = new List<ItemDBEntity>();
			foreach (StringList data in ((IEnumerable<StringList>)dbData.StringToListOfStringList(str)))
			{
				// Only groups of exactly two values become items; a group whose values fail to
				// convert is skipped without error.
				if (data.List.Count == 2)
				{
					try
					{
						var item = new ItemDBEntity();
						item.itemId = Convert.ToInt32(data.List[0]);
						item.quantity = Convert.ToInt32(data.List[1]);
						itemList.Add(item);
					}
					catch (Exception)
					{
					}
				}
			}

			return itemList;
		}
		#endregion 

		#endregion

	}
}
