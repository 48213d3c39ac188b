/*
 * Holds the game's tunable settings as one lazily built object. The first read of Instance creates
 * it and runs initAllFromExcel, which walks the public instance fields by reflection, fetches the
 * param row named after each field, and hands that row's text to convertValue. convertValue picks
 * a parser by the field's declared type and builds items, lists or the hero-type table from it. An
 * unsupported type or a bad value throws, the throw is swallowed, and the field keeps its
 * initializer. The loader fills the fields only once, so later changes to the param table are not
 * seen by this object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// Game-wide settings. Each public field is filled from the row of the param table
	/// (ParamExcelEntity) whose paramId is the field's name; a field without a row, or with a value
	/// that does not convert, keeps the default written here. Built on first use, so the tables
	/// must be loaded before then.
	/// </summary>
	public class GameDefinitions
	{
		/// <summary>
		/// These are static, and the reflection loop asks only for instance fields, so these two
		/// dates are never looked up in the param table and stay fixed.
		/// </summary>
		public static readonly DateTime DATETIME_MIN_VALUE = new DateTime(1900, 1, 1);
		public static readonly DateTime DATETIME_MAX_VALUE = new DateTime(9999, 12, 31);

		#region Items
		public int ITEM_GOLD_ID;
		public int ITEM_DIAMOND_ID;
		public int ITEM_CASH_DISPLAY_ID;
		public int ITEM_STAR_ID;
		public int ITEM_TALENT_ID;
		public int ITEM_SIGIL_GOLD_ID;
		public int ITEM_SWEEP_TICKET_ID;
		public int ITEM_PLAYER_ENERGY_ID;
		public int ITEM_PLAYER_EXP_ID;
		public int ITEM_HERO_EXP_POTION_ID;
		public int ITEM_OMNI_SOULGEM_ID;
		public int ITEM_SOULGEM_DUST_ID;
		public int ITEM_ARENA_POINT_ID;
		public int ITEM_FARQUEST_POINT_ID;
		public int ITEM_ENCHANT_RESOURCE_ID;
		public int ITEM_ENCHANT_BOOST_ID;
		public List<ItemDBEntity> INIT_ITEM_LIST = new List<ItemDBEntity>();
		public float QUANTITY_POINT_TO_BECOME_ITEM = 1f;
		#endregion

		#region Player
		public string DEFAULT_NICKNAME = string.Empty;
		public string DEFAULT_PLAYER_PIC = string.Empty;
		public int PLAYER_MAX_LEVEL;
		public int SECONDS_TO_RECOVERY_ONE_ENERGY = 1;
		public DateTimeEvent PLAYER_FUNCTION_REFRESH_RULE = new DateTimeEvent();
		public List<int> BUY_ENERGY_PRICE = new List<int>();
		public List<int> BUY_SKILL_POINT_PRICE = new List<int>();
		public List<int> MIDAS_HAND_PRICE = new List<int>();
		public int FRIEND_WAITFORACCEPT_LIMIT;
		public int INVITER_REWARD_CONDITION_LEVEL;
		/// <summary>
		/// Read as an int list whose first two numbers build the ItemDBEntity; a list shorter than
		/// two throws inside convertValue, and this blank entity stays.
		/// </summary>
		public ItemDBEntity SELECT_FRIEND_TOKEN = new ItemDBEntity();
		public ItemDBEntity SELECT_NOTFRIEND_TOKEN = new ItemDBEntity();
		public float MERCENARY_BONUS_PER_SECOND;
		public float MERCENARY_PRICE_BASE;
		public float MERCENARY_PRICE_LEVEL;
		public TimeSpan DECORATION_DIALOG_REFRESH_TIME = TimeSpan.Zero;
		public TimeSpan CUSTOMLOG_TIME_PER_LOG = TimeSpan.Zero;
		public string DATABASE_EMPTY_STRING = string.Empty;
		public string MAIL_SPECIAL_SPLIT_MARK = "|";
		public string CONNECTION_TYPE = "TCP";
		public List<string> GM_MACHINE_CODE_LIST = new List<string>();
		/// <summary>
		/// The loop passes the field name as written to the param lookup, so the row for this field
		/// must use this same mixed-case id.
		/// </summary>
		public List<int> fakeData_AllowHeroID = new List<int>();
		#endregion

		#region Heroes
		public int HEROES_PER_TEAM = 1;
		public int HEROES_WITHFRIEND_PER_TEAM = 1;
		public int MAX_STAR_OF_HERO;
		public int MAX_AWAKEN_LEVEL;
		public int MAX_AWAKEN_RANK;
		public int COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO;
		public int DUST_PER_SOULGEM;
		public int ENCHANT_ROLL_COUNT;
		public float ENCHANT_ROLL_LOWER;
		public float ENCHANT_ROLL_UPPER;
		public float ENCHANT_BOOST_RATIO = 1f;
		#endregion

		#region Campaign
		public int MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
		public int ALLOW_STAR_OF_SWEEP_CAMPAIGN_STAGE;
		public int DIAMOND_SWEEP_PRICE;
		public List<int> REFRESH_CAMPAIGN_PRICE = new List<int>();
		/// <summary>
		/// These three have no initializer, so they stay null when the table has no row for them,
		/// unlike the string fields above that start as string.Empty.
		/// </summary>
		public string FEVER_TIME_OPEN_STAGE;
		public string SPEED_BUTTON_OPEN_STAGE;
		public string ULTIMATE_GEM_OPEN_STAGE;
		public string INGAME_TUTORIAL_BUTTON_EPISODE = string.Empty;
		public int INGAME_TUTORIAL_BUTTON_CHAPTER;
		public int INGAME_TUTORIAL_BUTTON_STAGE;
		public ItemDBEntity FARQUEST_SWEEP_ITEM = new ItemDBEntity();
		public float FARQUEST_BATTLE_TIME_LIMIT;
		public int GUARDIAN_CHEST_START_COUNT;
		#endregion

		#region Battle
		public float BATTLE_SPEED_DELTA;
		public float BATTLE_SPEED_MAX = 1f;
		public List<float> CHAIN_ATK_RATIO_LIST = new List<float>();
		public List<float> CHAIN_TIME_LIST = new List<float>();
		public List<float> GEMCOMBO_ATK_RATIO_LIST = new List<float>();
		public List<float> INGAME_GEM_RATIO = new List<float>();
		public List<float> INGAME_ULTIMATE_ENERGY_FROM_GEM = new List<float>();
		public float INGAME_NERF_GEM_RATIO_IN_FEVER = 1f;
		public float INGAME_HEAL_MAXIMUM_RATIO_IN_FEVER = 1f;
		/// <summary>
		/// The default range of 1 to 1 stays when the row is missing or StringToFloatRange throws.
		/// </summary>
		public FloatRange INGAME_FLOATING_RATIO = new FloatRange(1f, 1f);
		public float GEM_ENERGY_RECOVERY_PER_SECOND;
		public float NORMAL_GEM_SUPPLIER_TIME_FACTOR = 1f;
		public float ELEMENT_RESIST_RATIO = 1f;
		public float ELEMENT_RESTRAINT_RATIO = 1f;
		public int MINIMUM_COOP_PLAYER;
		#endregion

		#region Arena and PVP
		public int ARENA_BASE_POINT;
		public float ARENA_BATTLE_TIME_LIMIT;
		public int ARENA_BUY_QUOTA_ITEM_ID;
		public List<int> ARENA_BUY_QUOTA_PRICE = new List<int>();
		public float ARENA_CONTI_WIN_BONUS_RATE;
		public float ARENA_CONTI_WIN_BONUS_RATE_MAXIMUM = 1f;
		public List<int> ARENA_OPPONENT_POWER_BONUS_POINT = new List<int>();
		public int ARENA_OPPONENT_REFRESH_CD;
		public ItemDBEntity ARENA_OPPONENT_REFRESH_PRICE = new ItemDBEntity();
		public DateTimeEvent ARENA_SEASON_UPDATE_TIME = new DateTimeEvent();
		public float SUMMIT_PVP_GET;
		public int SUMMIT_PVP_WIN_COUNT;
		public DateTimeEvent REAL_PVP_OPEN_TIME = new DateTimeEvent();
		public DateTimeEvent REAL_PVP_CLOSE_TIME = new DateTimeEvent();
		public DateTimeEvent REAL_PVP_SEASON_UPDATE_TIME = new DateTimeEvent();
		public List<float> REALPVP_CHAIN_ATK_RATIO_LIST = new List<float>();
		public int REALPVP_DEFENSE_CHAIN_PUNISH;
		public float REALPVP_ELEMENT_RESIST_RATIO = 1f;
		public float REALPVP_ELEMENT_RESTRAINT_RATIO = 1f;
		public List<float> REALPVP_ELO_RELAX_LIST = new List<float>();
		public float REALPVP_ELO_RELAX_TIME;
		public float REALPVP_FEVER_INCREASE_FACTOR = 1f;
		public float REALPVP_GEM_SUPPLIER_TIME_FACTOR = 1f;
		public float REALPVP_HERO_ATTRIBUTE_POWER_FACTOR = 1f;
		/// <summary>
		/// Per hero type, "type,factor|type,factor"; read by GetRealPVPHeroAttributeTypeFator.
		/// </summary>
		public Dictionary<AttributeType, float> REALPVP_HERO_ATTRIBUTE_TYPE_FACTOR = new Dictionary<AttributeType, float>();
		public int REALPVP_MAX_HERO_STAR;
		#endregion

		#region Shops, payments and events
		public string BASIC_MERCHANT_ID = string.Empty;
		public string BLACK_MERCHANT_ID = string.Empty;
		public string ARENA_MERCHANT_ID = string.Empty;
		public string RAID_MERCHANT_ID = string.Empty;
		public string RECYCLE_MERCHANT_ID = string.Empty;
		public string DEFAULT_REGISTER_PURCHASE_ID = string.Empty;
		public string DIAMOND_GACHA_ONCE_ID = string.Empty;
		public int GACHA_DIAMOND_BONUS_NUM;
		public int GACHA_GOld_BONUS_NUM;
		public bool GROUP_A_ABLE_TO_SEE_GACHA_CHANCE;
		public bool GROUP_B_ABLE_TO_SEE_GACHA_CHANCE;
		public int MONTH_CARD_ID;
		public int HIGH_MONTH_CARD_ID;
		public int DIAMOND_BY_MONTHLY_PAID;
		public int FIRST_PAYMENT_MAIN_ID;
		public int FINAL_DAILY_BONUS_NORMAL_ID;
		public int FINAL_DAILY_BONUS_VIP_ID;
		public int MONTH_GIFT_XOP_ID;
		public int INVITE_GIFT_XOP_ID;
		public int TUTORIAL_MISSION_XOP_ID;
		public int ROULETTE_TICKET_MAX_COUNT;
		public int SIGIL_BAG_MAXIMUM;
		public ItemDBEntity SIGIL_SLOT_MACHINE_COST = new ItemDBEntity();
		public int SIGIL_SLOT_MACHINE_GROUP_ID;
		#endregion

		#region Chat and UI
		public int FREE_SERVER_WIDE_CHAT_COUNT;
		public int SERVER_WIDE_CHAT_DIAMOND_COST;
		public int MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM;
		public int MAXIMUM_CHAT_MESSAGE_QUICK_WINDOW;
		public int MAXIMUM_RAIDBOSS_IN_UI;
		public int MAXIMUM_RAIDBOSS_RECORD_IN_UI;
		#endregion

		private static GameDefinitions _instance = null;
		/// <summary>
		/// Nothing resets _instance, so the values read at that first access are the ones every
		/// later caller sees.
		/// </summary>
		public static GameDefinitions Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameDefinitions();
					_instance.initAllFromExcel();
				}
				return _instance;
			}
		}

		/// <summary>
		/// 1 for a hero type the table gives no factor for.
		/// </summary>
		public float GetRealPVPHeroAttributeTypeFator(AttributeType heroType)
		{
			float factor;
			// For example, if the row pairs one type with 1.5, that type gets 1.5 and every other
			// type gets 1; an empty table gives 1 for all types.
			return REALPVP_HERO_ATTRIBUTE_TYPE_FACTOR.TryGetValue(heroType, out factor) ? factor : 1f;
		}

		void initAllFromExcel()
		{
			// This asks for public instance fields only, so the static dates and the private
			// _instance are skipped, while every field in the regions above is looked up.
			foreach (var field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				var exEntity = DataWithIDManager<ParamExcelEntity, string>.Instance.GetDataByID(field.Name);
				// With no param row, the field keeps its initializer.
				if (exEntity == null)
				{
					continue;
				}
				try
				{
					// Two kinds of throw end here: convertValue's own, for bad text or an
					// unsupported type, and SetValue's, when the returned object's type does not
					// match the field.
					field.SetValue(this, convertValue(field.FieldType, exEntity.paramValue));
				}
				catch (Exception)
				{
					// A value that does not convert leaves the default.
				}
			}
		}

		/// <summary>
		/// Reads one param value in the table's cell formats (see DataBase).
		/// </summary>
		static object convertValue(Type type, string str)
		{
			// Only its string parsing helpers are used; the object is never stored.
			var cell = new DateTimeEventDataWithID<int>();
			if (type == typeof(string)) return str;
			if (type == typeof(int)) return cell.StringToInt(str);
			if (type == typeof(float)) return cell.StringToFloat(str);
			if (type == typeof(bool)) return cell.StringToTFBool(str);
			if (type == typeof(List<int>)) return cell.StringToIntList(str);
			if (type == typeof(List<float>)) return cell.StringToFloatList(str);
			if (type == typeof(List<string>)) return cell.StringToStringList(str);
			if (type == typeof(FloatRange)) return cell.StringToFloatRange(str);
			if (type == typeof(TimeSpan)) return cell.StringToTimeSpan(str);
			if (type == typeof(DateTimeEvent)) return cell.StringToDateTimeEvent(str);
			// Numbers after the second are ignored; fewer than two throw, and the loader keeps the
			// field's default.
			if (type == typeof(ItemDBEntity))
			{
				var pair = (List<int>)cell.StringToIntList(str);
				return new ItemDBEntity(pair[0], pair[1]);
			}
			if (type == typeof(List<ItemDBEntity>))
			{
				var items = new List<ItemDBEntity>();
				foreach (var pair in (List<StringList>)cell.StringToListOfStringList(str))
				{
					// Each inner list's first two entries go through int.Parse into ItemDBEntity's
					// constructor. One entry that does not parse throws, which drops the whole
					// list and leaves the field's empty default.
					items.Add(new ItemDBEntity(int.Parse(pair.List[0]), int.Parse(pair.List[1])));
				}
				return items;
			}
			if (type == typeof(Dictionary<AttributeType, float>))
			{
				var table = new Dictionary<AttributeType, float>();
				foreach (var pair in (List<StringList>)cell.StringToListOfStringList(str))
				{
					// A type named twice keeps the factor of its last pair, because the indexer
					// overwrites. If StringToEnumObject throws, the whole table is dropped and the
					// field keeps its empty default.
					table[(AttributeType)cell.StringToEnumObject(pair.List[0], typeof(AttributeType))] = (float)cell.StringToFloat(pair.List[1]);
				}
				return table;
			}
			// This is reached for any field type not handled above; the loader catches the throw
			// and leaves the field as it was.
			throw new NotSupportedException(type.Name);
		}
	}
}
