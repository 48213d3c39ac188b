using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;

/// <summary>
/// Reads a fight's data as the kind of fight it is.
/// </summary>
public static class UI_FightDataConverter
{
	/// <summary>
	/// A campaign stage replayable only stage by stage is an elite stage; an arena fight is read by
	/// the team it holds: the arena's defence team is arranged, the realtime PvP team is the
	/// realtime PvP's, any other is an arena attack.
	/// </summary>
	public static BattleType GetBattleType(FightDataBase fightData)
	{
		if (fightData is FarQuestFightData)
		{
			return BattleType.FarQuest_Normal;
		}
		if (fightData is ArenaFightData)
		{
			switch (fightData.playerHeroTeam.heroTeamType)
			{
				case HeroTeamType.ArenaDefense:
					return BattleType.PVP_TeamArrange;
				case HeroTeamType.RealPVP:
					return BattleType.RealPVP;
			}
			return BattleType.PVP;
		}
		NormalFightData normalFightData = fightData as NormalFightData;
		if (normalFightData != null && normalFightData.stageData != null
			&& normalFightData.stageData.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
		{
			return BattleType.PVE_Elite;
		}
		return BattleType.PVE_Normal;
	}

	public static NormalFightData ForceToNormalFightData(FightDataBase fightData)
	{
		return (NormalFightData)fightData;
	}

	public static ArenaFightData ForceToArenaFightData(FightDataBase fightData)
	{
		return (ArenaFightData)fightData;
	}

	public static FarQuestFightData ForceToFarQuestFightData(FightDataBase fightData)
	{
		return (FarQuestFightData)fightData;
	}
}
