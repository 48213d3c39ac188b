/*
 * Game data enums for attributes, awakening, campaigns, chat, decorations, elements and gacha.
 * Many use explicit numbers grouped by band or decade. Some rely on implicit numbering after an
 * explicit None = 0, so inserting a member in the middle of those shifts every later value.
 */
using UnityEngine;
using System;
namespace Dorvimex.Game.Utilities
{
	#region DataType
	public enum AccumRuleType
	{
		Accumulate = 0,
		FirstOnly = 1
	}
	public enum ActivityFunctionType
	{
		None = 0,
		Ratio_EnergyRecorvery = 1,
		Ratio_ArenaCoin = 2,
		Ratio_FarQuestCoin = 3,
		Ratio_GuildCoin = 4,
		Ratio_HyperArena = 5,
	}
	/// <summary>
	/// After None = 0 the rest count up implicitly, from AskForAccept at 1 through Other at 5.
	/// </summary>
	public enum AddFriendState{
		None =0,
		AskForAccept,
		Done,
		Invite,
		Guild,
		Other
	}
	/// <summary>
	/// NotInArena is 0, and NormalArea, EnteringLengend and LegendArea become 1, 2 and 3.
	/// </summary>
	public enum ArenaAreaType{
		NotInArena = 0,
		NormalArea,
		EnteringLengend,
		LegendArea,
	}
	public enum AssetBundlePreloadType{
		None =0,
		ImageLoader = 1,
		MainAsset_Decoration = 2,
		MainAsset_Character = 3,
	}
	/// <summary>
	/// Values fall in bands: 1–10 for classes and Self, 21–52 for combat stats, 61–94 for final
	/// adjustments, 95–99 for short stats, 101–113 for item effects, and 201–222 for base
	/// attributes and skill or drop modifiers.
	/// </summary>
	public enum AttributeType
	{
		None= 0,
		Tank = 1,
		Warrior = 2,
		Ranger = 3,
		Mage = 4,
		Healer = 5,
		Self = 10,
		
		Life = 21,
		PhysicalAttack = 22,
		PhysicalArmor = 23,
		MagicAttack = 24,
		MagicArmor = 25,
		
		UltEnergyRecovery = 26,
		GemRecovery = 27,


		BlockChance = 31,
		DodgeChance = 32,

		LastDamageDecrease = 33,
		LifeRegen = 34,
		PVPDefence = 35,

		HitChance = 41,
		CriticalChance = 42,
		CriticalMultiply = 43,
		
		PhysicalArmorPenetrate = 44,
		MagicArmorPenetrate = 45,
		HealBonus = 46,
		LifeLeech = 47,
		AttackSpeed = 48,
		MoveSpeed = 49,
		
		DebuffReduceTime = 50,
		PenetrateChance = 51,
		LastDamageIncrease = 52,
		
		// Final Adjust
		FAdj_AR_Physical = 61,
		FAdj_AR_Magic = 62,
		FAdj_AR_True = 63,
		FAdj_AR_Heal = 64,
		
		/// <summary>
		/// In the final-adjust codes, the tens digit picks AR 6, AV 7, DR 8 or DV 9, and the units
		/// digit picks Physical 1, Magic 2, True 3 or Heal 4. For example, 72 is FAdj_AV_Magic.
		/// </summary>
		FAdj_AV_Physical = 71,
		FAdj_AV_Magic = 72,
		FAdj_AV_True = 73,
		FAdj_AV_Heal = 74,
		
		FAdj_DR_Physical = 81,
		FAdj_DR_Magic = 82,
		FAdj_DR_True = 83,
		FAdj_DR_Heal = 84,
		
		FAdj_DV_Physical = 91,
		FAdj_DV_Magic = 92,
		FAdj_DV_True = 93,
		FAdj_DV_Heal = 94,
		
		Atk = 95,
		Def = 96,
		Agi = 97,
		Dex = 98,
		Res = 99,
		
		ItemHero = 101,
		ItemHeroSoulGem = 102,
		ItemIncreaseHeroExp = 103,
		ScrapTarget = 104,
		PlayerItemGacha = 105,
		PlayerItemEnergy = 106,
		PlayerItemExp = 107,
		DirectGainItem = 108,
		UnlockDecoration = 109,
		ItemIncreaseHeroLevel = 110,
		GainSigil = 111,
		SigilCatTicket=112,
		SigilPosTicket=113,
		
		// Hero Base Attribute
		BaseAtk = 201,
		BaseDef = 202,
		BaseAgi = 203,
		BaseDex = 204,
		BaseRes = 205,
		BaseLife = 206,
		
		// Skill Env
		Skill01Ratio = 207,
		Skill02Ratio = 208,
		ChainRatio = 209,
		GemCountRatio = 210,
		
		AddGemChance = 211,
		
		ElementEffectUp = 212,
		ElementEffectDown = 213,
		
		ForceChance = 214,
		DazeChance = 215,
		BurnChance = 216,
		CannotMoveChance = 217,
		SilenceChance = 218,
		
		GoldDropRate = 219,
		EquipDropRate = 220,
		AwakenDropRate = 221,
		SigilDropRate = 222,
		
	}
	public enum AwakenCondition
	{
		None = 0,
		HeroLevel = 1,
		HeroRank = 2,
		HeroStar = 3,
		TierRank = 4,
		TierLevel = 5,
		TargetRank = 6,
		TargetLevel = 7,
		NotYet = 8
	}
	/// <summary>
	/// Numbers rise from None at 0, through Lose and TimeUp, to Win at 3.
	/// </summary>
	public enum BattleResultState{
		None = 0,
		Lose = 1,
		TimeUp = 2,
		Win = 3,
	}
	public enum CampaignCondition
	{
		None = 0,
		Progress = 1,
		Level = 2
	}
	public enum CampaignCoopType
	{
		None = 0,
		Coop = 1,
		OnlyCoop = 2
	}
	public enum CampaignReplayAbleType{
		CannotReplay =0,
		NoLimit = 1,
		ByChapter = 2,
		ByStage = 3,
	}
	/// <summary>
	/// AlwaysFalse is 0, so default(CampaignStarRuleType) is AlwaysFalse.
	/// </summary>
	public enum CampaignStarRuleType{
		AlwaysFalse = 0,
		BattleWin=1,
		AllAlive=2,
		RemainTimeLargerThan=3,
		FeverCountLargerEThan=4,
		FeverCountLessEThan=5,
		SingleChainLargerEThan=6,
		ChainComboLargerEThan=7,
		FeverGemClearLargerEThan=8,
		ChainCountLargerEThan=9,
		BigBossWin = 10,

	}
	
	/// <summary>
	/// None is 5, not 0, so default(ChatMessageType) is ServerWide, and All is the highest value at
	/// 7.
	/// </summary>
	public enum ChatMessageType{
		ServerWide = 0,
		Guild = 1,
		WhisperSend = 2,
		WhisperRecieve = 3,
		SystemAnnouncement = 4,
		None = 5,
		Coop= 6,
		All = 7,
	}
	/// <summary>
	/// Grouped by decade: the 10s for player level, the 20s for VIP, and the 30s for hours since
	/// registration.
	/// </summary>
	public enum ConstrinatType
	{
		None =0,
		MoreThanLevel = 10,
		LessThanLevel =11,
		LevelRange =12,
		MoreThanVIP = 21,
		FromRegisterByHour= 31,
		FromRegisterRangeByHour=32
	}
	public enum DecorationStartingType{
		StartOpen = 0,
		Locked = 1,
		Hide = 2
	}
	public enum DecorationType{
		Main_BG = 0,
		Main_Char = 1,
		PlayerIcon = 2,
		PlayerFrame = 3,
	}
	public enum DecorationUnlockType{
		NotUnlock = 0,
		StartUnlock = 1,
		TimeUnlock = 2,
		DiamondUnlock = 3,
		ItemUnlock = 4
	}
	public enum ElementType
	{
		Normal = 0,
		Fire = 1,
		Water = 2,
		Nature = 3,
		Light = 4,
		Darkness = 5,
	}
	public enum GachaDisableRule{
		NotDisable = 0,
		OneBonusDisable = 1
	}
	/// <summary>
	/// Disable is 0, so default(GachaEnableMode) is Disable.
	/// </summary>
	public enum GachaEnableMode{
		Disable=0,
		AlwaysEnable = 1,
		XOpEnable = 2,
	}
	#endregion
}
