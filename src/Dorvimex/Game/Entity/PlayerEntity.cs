/*
 * Holds a player's persistent state as an entity-framework row and a protobuf message, along with
 * a small per-player flag row. Several scalar columns (exp, arenaExp, realPVPExp,
 * totalPurchaseDiamond, serverId) have setters that clear a matching cached lookup, and the lazy
 * getters refill that cache from the excel managers on the next read. Some list-valued properties
 * are not mapped and round-trip through delimited string columns, which are what the database and
 * protobuf actually carry. The energy, skill-point and price helpers combine these stored counters
 * and timestamps with GameDefinitions tables and the caller's synchronized clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using ProtoBuf;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	[Table("player")]
	[ProtoContract]
public class PlayerDBEntity: ICloneable
{
	#region DATABASE PROPERTY

	/// <summary>
	/// exp is assigned through its setter, so _levelData is also cleared; legacyCode gets a
	/// non-empty default so the Required column is filled for new rows.
	/// </summary>
	public PlayerDBEntity()
	{
		exp = 0;
		legacyCode = "EMPTY";
	}

	[Key]
	[ProtoMember(10)]
	public int playerKey { get; set; }



	[ForeignKey("memberKey")]
	public MemberDBEntity memberDBEntity { get; set; }

    // Foreign Key Field
	[ProtoMember(20)]
	[Required]
    public int memberKey { get; set; }







	// *Server Related*
	// anonymous player default 0, registered player core set it to 1, core server set it to 9999 for test server 

	[NotMapped]
	private int _serverId;

	[Required]
	[ProtoMember(30)]
	public int serverId
	{
		// Reads the backing field directly; the resolved server row lives separately in
		// _serverData.
		get
		{
			return _serverId;
		}

		set
		{
			// Clearing _serverData makes the next serverData read look up the row for the new id
			// instead of returning the old server's row.
			_serverId = value;
			_serverData = null;
		}
	}


	[Required]
	[StringLength(30)]
	[ProtoMember(31)]
	public string legacyCode { get; set; }



	[Required]
	[StringLength(50)]
	[ProtoMember(32)]
	public string nickname { get; set; } // default random nickname

	[Required]
	[ProtoMember(35)]
	[StringLength(50)]
	public string picName { get; set; }

	[Required]
	[StringLength(50)]
	[ProtoMember(37)]
	public string frameName { get; set; }


	[StringLength(10)]
	[ProtoMember(38)]
	public string nation { get; set; }



	[NotMapped]
	private int _exp;

	[Required]
	[ProtoMember(40)] // EXP VALUE
	public int exp
	{
		get
		{
			return _exp;
		}

		set
		{
			// Nulling _levelData forces levelData to recompute from the new exp on its next read,
			// so level and exp cannot drift apart.
			_exp = value;
			_levelData = null;
		}
	}


	[Required]
	[ProtoMember(50)]
	public float currentEnergy { get; set; }


	[Required]
	[ProtoMember(60)]
	public DateTime energyTime { get; set; } // last current energy update time (=recovery start time)



	/// <summary>
	/// This backing field is public, unlike the other cached-value backings, so code that writes it
	/// directly skips clearing _VIPLevelData.
	/// </summary>
	[NotMapped]
	public int _totalPurchaseDiamond;

	[Required]
	[ProtoMember(70)]
	public int totalPurchaseDiamond
	{
		get
		{
			return _totalPurchaseDiamond;
		}

		set
		{
			// Any change to purchased diamonds clears the cached VIP tier so VIPLevelData
			// recomputes it.
			_totalPurchaseDiamond = value;
			_VIPLevelData = null;
		}
	}

	[ProtoMember(80)]
	[Required]
	public DateTime playerFunctionTime { get; set; }

	[Required]
	[ProtoMember(90)]
	public int midasHandCount { get; set; }

	[Required]
	[ProtoMember(100)]
	public int buyEnergyCount { get; set; }

	[Required]
	[ProtoMember(110)]
	public int dailyBonusCount { get; set; }

	[Required]
	[ProtoMember(120)]
	public bool isNormalDailyBonusGot { get; set; } // for vip lv5 or above daily bonus

	[Required]
	[ProtoMember(140)]
	public int serverWideChatTimes { get; set; } // 전 섭 채팅용




	// ARENA /////////////////////////////////////////////////////


	// arena duplication check data

	[ProtoMember(181)]
	public string arenaOppKeyListString { get; set; } = null;

	/// <summary>
	/// Decodes the stored string: sets are separated by ';' and keys inside a set by ':'; for
	/// example "1:2:3;4:5" gives [[1,2,3],[4,5]]. Null or empty gives a fresh empty list, and every
	/// read builds new lists, so editing the result changes nothing until it is assigned back.
	/// </summary>
	[NotMapped]
	public List<List<int>> arenaOppKeyList
	{
		get
		{
			if (arenaOppKeyListString == null || arenaOppKeyListString == string.Empty)
            {
				return new List<List<int>>();
            }

			List<List<int>> resultList = new List<List<int>>();

			string[] oneSetList = arenaOppKeyListString.Split(';');

			foreach(string oneSetString in oneSetList)
            {
				List<int> oneSetIntList = new List<int>();

				string[] oneList = oneSetString.Split(':');

				foreach(string oneString in oneList)
                {
					// Int32.Parse has no surrounding catch here, so a non-numeric segment throws
					// out of the getter.
					oneSetIntList.Add(Int32.Parse(oneString));
                }

				resultList.Add(oneSetIntList);
            }

			return resultList;
		}

		set
		{
			// Null and empty both store string.Empty, which the getter reads back as an empty
			// list.
			if (value == null || value.Count == 0)
			{
				arenaOppKeyListString = string.Empty; // empty
				return;
			}

			arenaOppKeyListString = string.Empty;

			foreach(List<int> oneSetIntList in value)
            {
				// A separator is added only once something has been written, so no leading ';'
				// appears; the inner loop does the same with ':'.
				if (arenaOppKeyListString != string.Empty)
				{
					arenaOppKeyListString += ";";
                }

				string oneString = string.Empty;

				foreach(int oneInt in oneSetIntList)
                {
					if (oneString != string.Empty)
                    {
						oneString += ":";
                    }

					oneString += oneInt.ToString();
                }

				arenaOppKeyListString += oneString;
            }
        }
    }


	// WIN SERIES
	
	[Required]
	[ProtoMember(182)]
	public float arenaWinSTRK { get; set; }

	[Required]
	[ProtoMember(183)]
	public float arenaELO { get; set; }



	// REAL PVP

	[Required]
	[ProtoMember(184)]
	public float realPVPELO { get; set; }

	/// <summary>
	/// Not mapped and not in the protobuf contract, so it lives only on this in-memory instance.
	/// </summary>
	[NotMapped]
	public int preRealPVPLevel { get; set; } = 0;

	[Required]
	[ProtoMember(185)]
	public int realPVPLevel { get; set; } // higher number means lower ranking

	[Required]
	[ProtoMember(186)]
	public int realPVPWinSTRK { get; set; }

	/// <summary>
	/// This column has no ProtoMember, so it is stored in the database but not carried in protobuf
	/// messages.
	/// </summary>
	[Required]
	public int realPVPBestWinSTRK { get; set; }

	[Required]
	[ProtoMember(187)]
	public int lastSeasonRealPVPLevel { get; set; }

	

	[Required]
	[ProtoMember(189)]
	public int realPVPFightCount { get; set; }

	[ProtoMember(190)]
	[Required]
	public int realPVPWinCount { get; set; }

	[ProtoMember(191)]
	[Required]
	public int realPVPKillCount { get; set; }




	[NotMapped]
	private int _arenaExp;

	[Required]
	[ProtoMember(192)]
	public int arenaExp
	{
		get
		{
			return _arenaExp;
		}

		set
		{
			// Clears the cached arena rank so arenaLevelData recomputes from the new exp.
			_arenaExp = value;
			_arenaLevelData = null;
		}
	}

	[NotMapped]
	public int preRealPVPExp { get; set; } = 0;


	[NotMapped]
	private int _realPVPExp;

	[Required]
	[ProtoMember(193)]
	public int realPVPExp
	{
		get
		{
			return _realPVPExp;
		}

		set
		{
			// The only place _realPVPLevelData is cleared; the lookup in realPVPLevelData takes
			// the whole entity, but only a realPVPExp change refreshes it.
			_realPVPExp = value;
			_realPVPLevelData = null;
		}
	}


	[Required]
	[ProtoMember(194)]
	public int realPVPHighestLevel { get; set; }


	[ProtoMember(195)]
	[Required]
	public int arenaBestRank { get; set; }


	[Required]
	[ProtoMember(200)]
	public int arenaQuota { get; set; }


	[Required]
	[ProtoMember(210)]
	public DateTime arenaCooldown { get; set; }


	[ProtoMember(212)]
	[Required]
	public int arenaBuyCount { get; set; }

	[Required]
	[ProtoMember(215)]
	public int inviterCount { get; set; } = 0;

	[ForeignKey("inviterKey")]
	public PlayerDBEntity inviterData { get; set; } = null;

	/// <summary>
	/// Nullable, so a player may have no inviter; inviterData is the navigation for this optional
	/// self-reference.
	/// </summary>
	[ProtoMember(220)]
	public int? inviterKey { get; set; } = null;

	[ProtoMember(230)]
	public bool hasFirstPayment { get; set; } = false;


	[ProtoMember(240)]
	public int totalCashPay { get; set; } = 0;



	[ProtoMember(260)]
	public int skillPointQuota { get; set; }

	[ProtoMember(270)]
	public DateTime skillRefreshTime { get; set; }

	[ProtoMember(280)]
	public int skillPointBuyCount { get; set; }


	[ProtoMember(290)]
	public bool isFarQuestEnable { get; set; }

	[ProtoMember(300)]
	public DateTime farQuestRefreshDateTime { get; set; }

	[ProtoMember(310)]
	public int farQuestRefreshQuota { get; set; }

	[ProtoMember(320)]
	public int farQuestProgress { get; set; }

	[ProtoMember(325)]
	public int farQuestProgressWave { get; set; }

	[ProtoMember(330)]
	public int farQuestChestProgress { get; set; }

	[ProtoMember(335)]
	public string farQuestRankId { get; set; }

	[ProtoMember(336)]
	public string farQuestFinishRankId { get; set; }

	[ProtoMember(340)]
	public int arenaAttackWinCount { get; set; }

	[ProtoMember(350)]
	public int arenaDefendWinCount { get; set; }


	[ProtoMember(360)]
	public int changeNickNameCount { get; set; }



	[ProtoMember(370)]
	public int totalHeroFightPower { get; set; }


	[StringLength(150)]
	[ProtoMember(371)]
	public string maxFightPowerHeroData { get; set; }


	[ProtoMember(372)]
	public int maxHeroFightPower { get; set; }


	[ProtoMember(380)]
	public int tutorialDisplayFlag { get; set; }



	[ProtoMember(390)]
	public int decorationBackground { get; set; }

	[ProtoMember(392)]
	public int decorationCharacter { get; set; }


	[ProtoMember(400)]
	public DateTime registerTime { get; set; }


	[ProtoMember(410)]
	public bool isHyperArena { get; set; }

	[ProtoMember(420)]
	public DateTime hyperArenaAttackTime { get; set; }

	[ProtoMember(430)]
	public DateTime hyperArenaDefendTime { get; set; }

	[ProtoMember(440)]
	public DateTime hyperArenaRefreshTime { get; set; }

	[ProtoMember(450)]
	public int hyperArenaAttackCount { get; set; }


	[ProtoMember(460)]
	public DateTime freezeTime { get; set; }



	[StringLength(500)]
	[ProtoMember(470)]
	public string ConditionGiftGotMember { get; set; }

	/// <summary>
	/// Parses the comma-separated column; if any entry fails to convert, the catch returns an empty
	/// list instead of the entries parsed so far.
	/// </summary>
	[NotMapped]
	public List<int> ConditionGiftGotMemberList
	{
		get
		{
			if (ConditionGiftGotMember == null || ConditionGiftGotMember == string.Empty)
			{
				return new List<int>();
			}
			else
			{
				try
				{
					string[] splitString = ConditionGiftGotMember.Split(',');
					List<int> intList = new List<int>();

					foreach (string oneliner in splitString)
					{
						int parsedInt = Convert.ToInt32(oneliner);
						intList.Add(parsedInt);
					}

					return intList;
				}
				catch (Exception) // DB Manipulate
				{
					return new List<int>();
				}
			}
		}

		set
		{
			if (value == null || value.Count == 0)
			{
				ConditionGiftGotMember = string.Empty;
			}
			else
			{
				// Aggregate joins with ',' and no trailing comma, e.g. [3,7,9] becomes "3,7,9";
				// the empty case is handled above because Aggregate throws on an empty sequence.
				ConditionGiftGotMember = value.Select(a => a.ToString()).Aggregate((a, b) => a + "," + b);
			}
		}
	}


	[StringLength(500)]
	[ProtoMember(475)]
	public string CoopGiftGotMember { get; set; }

	/// <summary>
	/// Same encoding and failure behaviour as ConditionGiftGotMemberList, applied to
	/// CoopGiftGotMember.
	/// </summary>
	[NotMapped]
	public List<int> CoopGiftGotMemberList
	{
		get
		{
			if (CoopGiftGotMember == null || CoopGiftGotMember == string.Empty)
			{
				return new List<int>();
			}
			else
			{
				try
				{
					string[] splitString = CoopGiftGotMember.Split(',');
					List<int> intList = new List<int>();

					foreach (string oneliner in splitString)
					{
						int parsedInt = Convert.ToInt32(oneliner);
						intList.Add(parsedInt);
					}

					return intList;
				}
				catch (Exception) // DB Manipulate
				{
					return new List<int>();
				}
			}
		}

		set
		{
			if (value == null || value.Count == 0)
			{
				CoopGiftGotMember = string.Empty;
			}
			else
			{
				CoopGiftGotMember = value.Select(a => a.ToString()).Aggregate((a, b) => a + "," + b);
			}
		}
	}


	[ProtoMember(490)]
	public int LeaderHeroId { get; set; }



	[StringLength(5000)]
	[ProtoMember(500)]
	public string usedFriend { get; set; }

	[NotMapped]
	public List<int> usedFriendList
	{
		get
		{
			// Only string.Empty is checked here; a null column reaches Split inside the try, and
			// the catch then returns an empty list.
			if (usedFriend == string.Empty)
			{
				return new List<int>();
			}
			else
			{
				try
				{
					string[] splitString = usedFriend.Split(',');
					List<int> intList = new List<int>();

					foreach (string oneliner in splitString)
					{
						int parsedInt = Convert.ToInt32(oneliner);
						intList.Add(parsedInt);
					}

					return intList;
				}
				catch (Exception) // DB Manipulate
				{
					return new List<int>();
				}
			}
		}

		set
		{
			if (value == null || value.Count == 0)
			{
				// Unlike the gift lists, clearing this one stores null, not string.Empty.
				usedFriend = null;
			}
			else
			{
				usedFriend = value.Select(a => a.ToString()).Aggregate((a, b) => a + "," + b);
			}
		}
	}


	[ProtoMember(510)]
	public DateTime refreshUsedistTime { get; set; }



	[ProtoMember(520)]
	public int rentCounter { get; set; }




	/// <summary>
	/// This public property is the mapped, serialized column; highestMonsterLevel below is an
	/// unmapped pass-through to it.
	/// </summary>
	[ProtoMember(522)]
	public int _highestMonsterLevel { get; set; }


	[NotMapped]
	public int highestMonsterLevel
	{
		get
		{
			return _highestMonsterLevel;
		}

		set
		{
			_highestMonsterLevel = value;
		}
	}





	// login 7 days

	[StringLength(20)]
	[ProtoMember(530)]
	public string loginSevenDaysString
	{
		// Serializes loginSevenDays; "-" is the marker for an empty list, and the setter reads it
		// back as empty.
		get
		{
			if (loginSevenDays == null || loginSevenDays.Count == 0)
			{
				return "-";
			}

			return loginSevenDays.Select(a => a.ToString()).Aggregate((a, b) => a + "," + b);
		}

		set
		{
			// The list is replaced before parsing, so assigning the string always discards earlier
			// days, and entries that fail to convert are skipped one by one.
			loginSevenDays = new List<int>();
			if (value == null || value == "-")
			{
				// List option
				return;
			}

			var values = value.Split(',');

			foreach (var splitedValue in values)
			{
				try
				{
					var day = Convert.ToInt32(splitedValue);
					loginSevenDays.Add(day);
				}
				catch (Exception)
				{
				}
			}
		}
	}

	#endregion

	#region NON-DATABASE-FUNC-PROPERTY

	/// <summary>
	/// In-memory form of loginSevenDays; only loginSevenDaysString is persisted and serialized.
	/// </summary>
	[NotMapped]
	public List<int> loginSevenDays = new List<int>();

	public string getInviteCode()
	{
		// The code is computed from playerKey alone, so it is only meaningful once the key has
		// been assigned.
		return GiftCodeGenerator.Instace.getInviteCode(this.playerKey);
	}

	[NotMapped]
	public PlayerLevelExpData levelData
	{
		get
		{
			if (_levelData == null)
			{
				// The cache holds until exp is set again.
				_levelData = PlayerLevelExcelManager.Instance.getLevelDataFromExp(_exp); // calc once for every exp
			}
			return _levelData;
		}
	}


	[NotMapped]
	public ArenaRankLevelData arenaLevelData
	{
		get
		{
			if (_arenaLevelData == null)
			{
				_arenaLevelData = ArenaRankExcelManager.Instance.getLevelDataFromExp(_arenaExp); // calc once for every exp
			}
			return _arenaLevelData;
		}
	}


	[NotMapped]
	public RealPVPRankLevelData realPVPLevelData
	{
		get
		{
			if (_realPVPLevelData == null)
			{
				// The whole entity is passed, so the manager may read several real-PVP fields, not
				// just realPVPExp.
				_realPVPLevelData = RealPVPRankExcelManager.Instance.getRealPVPRankLevelData(this);
			}
			return _realPVPLevelData;
		}
	}


	[NotMapped]
	public ServerDataExcelEntity serverData
	{
		get
		{
			if (_serverData == null)
			{
				// Cached per serverId; the serverId setter clears it.
				_serverData = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID(serverId);
			}
			return _serverData;
		}
	}


	/// <summary>
	/// Time until the next single energy point: energyTime marks the start of the current recovery,
	/// so the result is energyTime plus one interval minus now, clamped at zero, and zero whenever
	/// energy is already at or above the level maximum.
	/// </summary>
	public TimeSpan getNextEnergySeconds(PlayerData playerData)
	{
		var maxEnergy = levelData.playerLevelData.maximumEnergy;
		var curEnergy = currentEnergy;

		if (curEnergy >= maxEnergy)
		{
			return TimeSpan.Zero;
		}

		var recoveryInterval = new TimeSpan(0, 0, GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY);

		var remainTime = (energyTime + recoveryInterval) - playerData.synchronizedNowTime;

		if (remainTime.TotalSeconds < 0)
		{
			remainTime = new TimeSpan();
		}

		return remainTime;
	}


	public TimeSpan getFullEnergySeconds(PlayerData playerData)
	{
		var maxEnergy = levelData.playerLevelData.maximumEnergy;
		var currEnergy = currentEnergy;

		// Remaining whole points times the interval; e.g. a 300 s interval, a maximum of 50 and
		// current 47.6 give floor 47, so 3 * 300 = 900 s counted from energyTime.
		var restTimeOfFullEnergyInSeconds = new TimeSpan(0, 0,
			(GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY * (maxEnergy - (int)Math.Floor(currEnergy))));

		var remainTime = (energyTime + restTimeOfFullEnergyInSeconds) - playerData.synchronizedNowTime;

		if (remainTime.TotalSeconds < 0)
		{
			remainTime = TimeSpan.Zero;
		}

		return remainTime;
	}




	/// <summary>
	/// Mirrors getNextEnergySeconds using the VIP tier's skill-point maximum and refresh interval;
	/// unlike the energy version, the result is returned without clamping.
	/// </summary>
	public TimeSpan getNextSkillPointSeconds(PlayerData playerData)
	{
		var maxSkillPoint = VIPLevelData.vipExcelData.maxSkillPoint;
		var currSkillPoint = skillPointQuota;

		if (currSkillPoint >= maxSkillPoint)
		{
			return TimeSpan.Zero;
		}

		var recoveryInterval = VIPLevelData.vipExcelData.skillPointRefreshTime;

		var remainTime = (skillRefreshTime + recoveryInterval) - playerData.synchronizedNowTime;

		return remainTime;
	}


	public TimeSpan getFullSkillPointSeconds(PlayerData playerData)
	{
		var maxSkillPoint = VIPLevelData.vipExcelData.maxSkillPoint;
		var currSkillPoint = skillPointQuota;

		// The interval's seconds times the missing points is rounded to an int by Convert.ToInt32
		// before building the span.
		var restTimeOfFullSkillPointInSeconds = new TimeSpan(0, 0,
			Convert.ToInt32(VIPLevelData.vipExcelData.skillPointRefreshTime.TotalSeconds * (maxSkillPoint - currSkillPoint)));

		var remainTime = (skillRefreshTime + restTimeOfFullSkillPointInSeconds) - playerData.synchronizedNowTime;

		if (remainTime.TotalSeconds < 0)
		{
			remainTime = TimeSpan.Zero;
		}

		return remainTime;

	}


	[NotMapped]
	public VIPLevelData VIPLevelData
	{
		get
		{
			if (_VIPLevelData == null)
			{
				_VIPLevelData = VIPExcelManager.Instance.getLevelDataFromDiamonds(totalPurchaseDiamond);
			}
			return _VIPLevelData;
		}
	}





	public int getNextBuyEnergyPrice()
	{
		// The price is taken from BUY_ENERGY_PRICE at the index equal to purchases made so far;
		// beyond the table, getIndexOrDefault decides the value.
		return GameDefinitions.Instance.BUY_ENERGY_PRICE.getIndexOrDefault(buyEnergyCount);
	}


	public ItemExcelEntity getBuySkillCostItem()
	{
		var costItemID = GameDefinitions.Instance.ITEM_DIAMOND_ID;
		var costItemData = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(costItemID);

		return costItemData;
	}

	public int getNextBuySkillPointPrice()
	{
		return GameDefinitions.Instance.BUY_SKILL_POINT_PRICE.getIndexOrDefault(skillPointBuyCount);
    }

	/// <summary>
	/// Returns -1 once purchases reach the end of the price table; e.g. with three prices and
	/// arenaBuyCount 3, the result is -1.
	/// </summary>
	public int getNextBuyArenaQuotaPrice()
	{
		int price;

		if (arenaBuyCount < GameDefinitions.Instance.ARENA_BUY_QUOTA_PRICE.Count)
		{
			price = GameDefinitions.Instance.ARENA_BUY_QUOTA_PRICE[arenaBuyCount];
		}
		else
		{
			price = -1;
		}

		return price;
	}


	/// <summary>
	/// MemberwiseClone is shallow, so the copy shares loginSevenDays, navigation objects and the
	/// cached lookup objects with the original.
	/// </summary>
	public object Clone()
	{
		var player = (PlayerDBEntity)this.MemberwiseClone();
		return player;
	}

	public int getRankingValue(LeaderBoardType rankType)
	{
		switch (rankType)
		{
			case LeaderBoardType.ArenaRanking:
				return this.arenaExp;

			case LeaderBoardType.MaxHeroFightPower:
				return this.maxHeroFightPower;

			case LeaderBoardType.TotalFightPower:
				return this.totalHeroFightPower;

			// Players whose realPVPLevel is below the manager's hightestLevel() get int.MinValue;
			// others get ELO scaled by 100 and rounded, e.g. 1234.567 becomes 123457, which keeps
			// two decimals in an int.
			case LeaderBoardType.RealPVPRanking:
				if (this.realPVPLevel < RealPVPRankExcelManager.Instance.hightestLevel())
				{
					return int.MinValue;
				}
				return (int)Math.Round(100 * realPVPELO);
		}

		// Any leaderboard type not listed yields 0.
		return 0;
	}


	/// <summary>
	/// Only ArenaRanking, MaxHeroFightPower and TotalFightPower can be written; RealPVPRanking and any
	/// other type are ignored because their value is derived.
	/// </summary>
	public void setRankingValue(LeaderBoardType rankType, int afterValue)
	{
		switch (rankType)
		{
			case LeaderBoardType.ArenaRanking:
				// Goes through the arenaExp setter, so the cached arena rank is cleared too.
				this.arenaExp = afterValue;
				break;

			case LeaderBoardType.MaxHeroFightPower:
				this.maxHeroFightPower = afterValue;
				break;

			case LeaderBoardType.TotalFightPower:
				this.totalHeroFightPower = afterValue;
				break;
		}
	}



	/// <summary>
	/// Reads bit index of tutorialDisplayFlag, except that a flag of 0 makes every index true; e.g.
	/// flag 5 (binary 101) gives true for index 2 (5 &gt;&gt; 2 = 1, odd) and false for index 1 (5
	/// &gt;&gt; 1 = 2, even).
	/// </summary>
	public bool getTutorialDisplayFlagSingle(int index)
	{
		// 값 자체가 0이면 무조건 true로 리턴

		if (tutorialDisplayFlag == 0)
		{
			return true;
		}

		// 값이 0이 아니면

		int temp = tutorialDisplayFlag >> index;

		int result = temp % 2;

		return result > 0;
	}


	/// <summary>
	/// Points are (ARENA_BASE_POINT + rank bonus) times a streak multiplier, rounded, plus an
	/// opponent bonus on a win; e.g. base 10, bonus 5, streak 2, rate 0.1 and maximum 1.5 give
	/// round(15 * min(1.5, 1.2)) = 18 plus ARENA_OPPONENT_POWER_BONUS_POINT[enemyIndex]. A loss
	/// gives round(15 * 1) = 15 with no opponent bonus.
	/// </summary>
	public int getNextArenaGainPoint(int enemyIndex, bool isWin)
	{
		var gainPoint =
			// 이전 메인 포인트
			(int)Math.Round(
			(
			GameDefinitions.Instance.ARENA_BASE_POINT +
				(
				arenaLevelData.excelEntity.rankBonus
				)
			) *
			  (
			   isWin ? Math.Min(GameDefinitions.Instance.ARENA_CONTI_WIN_BONUS_RATE_MAXIMUM, 1 + arenaWinSTRK * GameDefinitions.Instance.ARENA_CONTI_WIN_BONUS_RATE) : 1
			   )

			   ) +

			// 추가 상대방 파워 보너스

			 (isWin ? GameDefinitions.Instance.ARENA_OPPONENT_POWER_BONUS_POINT[enemyIndex] : 0);



		return gainPoint;
	}

	#endregion

	#region ATTRIBUTE

	/// <summary>
	/// Each cache below is filled lazily by its getter and cleared by the setter of the value it
	/// derives from.
	/// </summary>
	[NotMapped]
	private PlayerLevelExpData _levelData;

	[NotMapped]
	private ArenaRankLevelData _arenaLevelData;


	[NotMapped]
	private RealPVPRankLevelData _realPVPLevelData;

	[NotMapped]
	private ServerDataExcelEntity _serverData;


	/// <summary>
	/// This field has no NotMapped attribute, unlike the caches above it.
	/// </summary>
	private VIPLevelData _VIPLevelData;


	#endregion

}

/// <summary>
/// One row per recorded flag, tied to a player through playerKey, with playerFlagId naming the flag
/// and recordTime holding its timestamp.
/// </summary>
[ProtoContract]
[Table("player_flag")]
public class PlayerFlagDBEntity
{
	public PlayerFlagDBEntity()
	{
	}

	[Key]
	[ProtoMember(10)]
	public int playerFlagKey { get; set; }


	[ForeignKey("playerKey")] // ForeignKeyTable Name
	public PlayerDBEntity playerDBEntity { get; set; }

	// Foreign Key Field
	[Required]
	[ProtoMember(20)]
	public int playerKey { get; set; }



	[ProtoMember(30)]
	[Required]
	[StringLength(50)]
	public string playerFlagId { get; set; }


	[ProtoMember(40)]
	public DateTime recordTime { get; set; }
}
}
