using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using UnityEngine;

/// <summary>
/// The red marks of the game hall that tell the player something new waits: each check looks at
/// the player's data and shows or hides its mark.
/// </summary>
public class NewContentReminder : MonoBehaviour
{
	private static NewContentReminder m_instance;
	public static NewContentReminder Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_PrefabLoader.Build(typeof(NewContentReminder)) as NewContentReminder;
			}
			return m_instance;
		}
	}

	public GameObject missionReminder;
	public GameObject dailyMissionReminder;
	public GameObject signInReminder;
	public GameObject decorationReminder;
	public GameObject heroReminder;
	public GameObject itemListReminder;
	public GameObject raidBossReminder;
	public GameObject xopGiftReminder;
	public GameObject xopOtherReminder;
	/// <summary>
	/// On the button that opens the extend list, shown while a mark inside the list is.
	/// </summary>
	public GameObject extendListReminder;

	private static readonly HashSet<XOpeartionType> s_giftXOPTypes = new HashSet<XOpeartionType>
	{
		XOpeartionType.AccumPayment,
		XOpeartionType.BuyableGift,
		XOpeartionType.BuyableLevel,
		XOpeartionType.BuyableMonth,
		XOpeartionType.MilkGift,
	};

	private static readonly HashSet<XOpeartionType> s_otherXOPTypes = new HashSet<XOpeartionType>
	{
		XOpeartionType.MessageOnly,
		XOpeartionType.IncreaseRatio,
		XOpeartionType.ItemExchange,
		XOpeartionType.PurchaseBonus,
		XOpeartionType.ExtraMission,
		XOpeartionType.ExtraDailyBonus,
		XOpeartionType.CampaignItemDrops,
		XOpeartionType.PaymentActivity,
	};

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	private PlayerData playerData
	{
		get
		{
			return DataManager.Instance.GetPlayerData;
		}
	}

	/// <summary>
	/// Every mark at once, as when the main page comes back.
	/// </summary>
	public void checkForSpecificReminder()
	{
		checkMission();
		checkDailyMission();
		checkSignIn();
		checkDecoration();
		checkRaidBossReminder();
		checkXOPGift();
		checkXOPOther();
		checkExtendList();
	}

	/// <summary>
	/// A mission not of the day whose count is reached and whose reward waits.
	/// </summary>
	public void checkMission()
	{
		setReminder(missionReminder, hasRewardWaiting(false));
	}

	public void checkDailyMission()
	{
		setReminder(dailyMissionReminder, hasRewardWaiting(true));
	}

	public void checkSignIn()
	{
		setReminder(signInReminder, playerData != null && playerData.playerDBEntity.isNormalDailyBonusGot == false);
	}

	/// <summary>
	/// A decoration that can be unlocked now.
	/// </summary>
	public void checkDecoration()
	{
		bool show = false;
		if (playerData != null)
		{
			foreach (DecorationDBEntity decoration in playerData.decorationTable.Values)
			{
				if (decoration.IsAbleToUnlock(playerData))
				{
					show = true;
					break;
				}
			}
		}
		setReminder(decorationReminder, show);
	}

	/// <summary>
	/// A hero that can gain a star.
	/// </summary>
	public void checkHero()
	{
		bool show = false;
		if (playerData != null)
		{
			foreach (HeroDBEntity hero in playerData.heroDictionary.Values)
			{
				if (new HeroStarUpGOP(hero.heroId).checkStarUp(playerData).IsGeneralSuccsess())
				{
					show = true;
					break;
				}
			}
		}
		setReminder(heroReminder, show);
		checkExtendList();
	}

	/// <summary>
	/// A player consumable in the bag.
	/// </summary>
	public void checkItemListReminder()
	{
		bool show = false;
		if (playerData != null)
		{
			foreach (ItemDBEntity item in playerData.itemDictionary.Values)
			{
				if (item.excelData != null && item.excelData.itemType == ItemType.PlayerConsumable && item.quantity > 0)
				{
					show = true;
					break;
				}
			}
		}
		setReminder(itemListReminder, show);
	}

	/// <summary>
	/// A beaten raid boss whose reward the player has not taken.
	/// </summary>
	public void checkRaidBossReminder()
	{
		bool show = false;
		if (playerData != null && GetRaidBossListClientRequest.raidBossList != null)
		{
			foreach (RaidBossDBEntity raidBoss in GetRaidBossListClientRequest.raidBossList)
			{
				if (raidBoss.state == RaidBossDBEntity.RaidBossState.Dead && raidBoss.isAbleToGetReward(playerData.playerDBEntity.playerKey))
				{
					show = true;
					break;
				}
			}
		}
		setReminder(raidBossReminder, show);
	}

	public void checkXOPGift()
	{
		setReminder(xopGiftReminder, hasUnseenXOP(s_giftXOPTypes));
	}

	public void checkXOPOther()
	{
		setReminder(xopOtherReminder, hasUnseenXOP(s_otherXOPTypes));
	}

	public void checkExtendList()
	{
		setReminder(extendListReminder, isShown(heroReminder) || isShown(itemListReminder) || isShown(missionReminder) || isShown(raidBossReminder));
	}

	private bool hasRewardWaiting(bool isDaily)
	{
		if (playerData == null)
		{
			return false;
		}
		foreach (Dictionary<int, MissionRecordDBEntity> records in playerData.missionController.recordTable.Values)
		{
			foreach (MissionRecordDBEntity record in records.Values)
			{
				if (record.isEnable == false || record.isFinished || record.excelData == null
					|| (record.excelData.missionType == MissionType.Daily) != isDaily)
				{
					continue;
				}
				var progress = record.getCurrentProgress(playerData);
				if (progress.item1 >= progress.item2)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// An operation of the kinds that is on now and that the player has not opened yet.
	/// </summary>
	private bool hasUnseenXOP(HashSet<XOpeartionType> types)
	{
		if (playerData == null)
		{
			return false;
		}
		Dictionary<int, bool> seen = DataManager.Instance.getXopState();
		foreach (XOperationBase operation in XOperationBaseManager.Instance.GetList)
		{
			if (types.Contains(operation.opeationType) == false)
			{
				continue;
			}
			XOperationStatus status = operation.getOperationStatus(playerData.synchronizedNowTime, playerData);
			bool hasSeen;
			if ((status == XOperationStatus.Working || status == XOperationStatus.Display)
				&& (seen.TryGetValue(operation.ID, out hasSeen) == false || hasSeen == false))
			{
				return true;
			}
		}
		return false;
	}

	private static bool isShown(GameObject reminder)
	{
		return reminder != null && reminder.activeSelf;
	}

	private static void setReminder(GameObject reminder, bool isShow)
	{
		if (reminder != null)
		{
			reminder.SetActive(isShow);
		}
	}
}
