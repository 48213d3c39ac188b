using System;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Tells whether a campaign chapter can be played: its episode's unlock conditions are met
	/// (the first one failing is named by epidsodeReasonParam: the level asked, or the stage name),
	/// the chapter is open at this time, an extra chapter has its operation working, and a chapter
	/// with a shared quota still has some for today. Changes nothing.
	/// </summary>
	public class CheckCampaignChapterGOP : GameOPBase
	{
		public string chapterId;
		public CampaignChapterExcelEntity chapter;
		public CampaignEpisodeExcelEntity episodeExcel;
		public string epidsodeReasonParam = string.Empty;

		public CheckCampaignChapterGOP(string chapterId)
		{
			this.chapterId = chapterId;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.CampaignNormal.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (!isLevelConstraintMet(playerData))
			{
				return result = GameOPResultCode.LevelConstraintNotPass;
			}
			chapter = CampaignChapterExcelManager.Instance.GetDataByID(chapterId);
			if (chapter == null)
			{
				return result = GameOPResultCode.CampaignNotFound;
			}
			episodeExcel = chapter.getEpisodeExcelEntity;
			if (episodeExcel == null)
			{
				return result = GameOPResultCode.CampaignNotFound;
			}
			if (episodeExcel.unlock != null)
			{
				foreach (DorvimexTuple<CampaignCondition, System.Collections.Generic.List<string>, bool> valid in UtilitiesFunctions.getCampaignValids(episodeExcel.unlock, playerData))
				{
					if (valid.item3)
					{
						continue;
					}
					epidsodeReasonParam = valid.item2.First();
					if (valid.item1 == CampaignCondition.Level)
					{
						return result = GameOPResultCode.SubSystem_PlayerLevelIsNotEnough;
					}
					CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(epidsodeReasonParam);
					if (stage != null)
					{
						epidsodeReasonParam = stage.getName;
					}
					return result = GameOPResultCode.SubSystem_CampaignProgressNotReach;
				}
			}

			DateTime nowTime = playerData.synchronizedNowTime;
			if (!chapter.avalibleTime.isAvalibleInTime(nowTime))
			{
				return result = GameOPResultCode.ThisChapterIsNotOpen;
			}
			if (UtilitiesFunctions.GetChapterXopId(chapter.ID, playerData) == -1)
			{
				return result = GameOPResultCode.ExtraStageIsClosed;
			}

			// ByChapter stages share the quota kept under key 0 of the chapter's table; a daily
			// refresh due since its last check gives it back.
			CampaignQuotaDBEntity quota;
			DorvimexTuple<DateTime, string> refreshEvent;
			if (playerData.campaignQuotaContainer.getChapterTable(chapter.episodeId, chapter.chapterId, playerData).TryGetValue(0, out quota)
				&& quota.quota <= 0
				&& !GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE.getFirstEvent(quota.lastCheckDate, nowTime, out refreshEvent))
			{
				return result = GameOPResultCode.ThisChapterHasNoQuotaToPlayable;
			}
			return result = GameOPResultCode.Success;
		}
	}
}
