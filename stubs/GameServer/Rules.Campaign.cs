// Stand-in for the game's server: the campaign's fights. Entering a stage runs the project's EnterCampaignStageGOP,
// gives a helper's token and rolls the stage's drops, which a won fight then gives; the end of a fight
// (VictoryCampaignStage) is made from the project's pieces: the stage's star and quota records, the victory's energy
// and items, the player's and the team's experience (PlayerGainExpGOP, HeroGainExpGOP) and the items won (GainItemGOP);
// then the merchants that appear after a won stage of the episode (CheckRandomAppearMerchantGOP), which the shop reads
// with the merchants' data.
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace StandInServer
{
    public partial class ServerOperations
    {
        /// <summary>The drops rolled for the stage entered last, by stage id, given when its fight is won.</summary>
        private readonly Dictionary<string, List<ItemDBEntity>> m_campaignDrops = new Dictionary<string, List<ItemDBEntity>>();

        partial void AddCampaignRules()
        {
            On<EnterCampaignStageRequest>(r =>
            {
                GameOPResultCode result = Run(new EnterCampaignStageGOP(r.id, r.heroTeam, false, false, r.isCoop, r.isHostClient));
                var drops = new List<ItemDBEntity>();
                ItemDBEntity token = null;
                if (result.IsGeneralSuccsess())
                {
                    drops = CampaignStageExcelManager.Instance.GetDataByID(r.id).getRandomDropItems();
                    m_campaignDrops[r.id] = drops;
                    // A helper not used before gives its token (a friend's or another player's, as its row shows).
                    if (r.friendPlayerKey > 0 && !Player.playerDBEntity.usedFriendList.Contains(r.friendPlayerKey))
                    {
                        token = Social.friends.Contains(r.friendPlayerKey) ? GameDefinitions.Instance.SELECT_FRIEND_TOKEN : GameDefinitions.Instance.SELECT_NOTFRIEND_TOKEN;
                        Run(new GainItemGOP(new ItemDBEntity(token.itemId, token.quantity, token.quantityPoint)));
                    }
                }
                // The client counts the helper key it sent as used, whatever the answer.
                Player.playerDBEntity.usedFriendList = new List<int>(Player.playerDBEntity.usedFriendList) { r.friendPlayerKey };
                return new EnterCampaignStageResponse(result, r.id, drops, 0, Player.playerDBEntity.currentEnergy, Player.playerDBEntity.energyTime, token);
            });
            On<VictoryCampaignStageRequest>(r =>
            {
                CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(r.id);
                List<ItemDBEntity> drops;
                GameOPResultCode result = stage == null ? GameOPResultCode.CampaignNotFound
                    : m_campaignDrops.TryGetValue(r.id, out drops) ? GameOPResultCode.Success : GameOPResultCode.SystemError;
                var gained = new List<ItemDBEntity>();
                var merchants = new List<MerchantDBEntity>();
                if (result.IsGeneralSuccsess() && r.isWin)
                {
                    gained = WinCampaignStage(stage, r.star, r.heroTeam, m_campaignDrops[r.id]);
                    var appear = new CheckRandomAppearMerchantGOP(stage.episodeId, Player.synchronizedNowTime);
                    Run(appear);
                    merchants.AddRange(appear.createdDict.Values);
                }
                m_campaignDrops.Remove(r.id);
                return new VictoryCampaignStageResponse(result, r.id, gained, merchants,
                    Player.playerDBEntity.currentEnergy, Player.playerDBEntity.energyTime);
            });
        }

        /// <summary>
        /// A won stage: its stars (kept when more than before), a play of its quota, the victory's energy and
        /// items, the mission count, the experience of the player and of each hero of the team; then the drops,
        /// the first clear's items, at three stars for the first time the clear bonus (a stage may have none)
        /// and the stars gained as the star count item. Returns the items given.
        /// </summary>
        private List<ItemDBEntity> WinCampaignStage(CampaignStageExcelEntity stage, int star, HeroTeamDBEntity team, List<ItemDBEntity> drops)
        {
            StarDBEntity starData = Player.starContainer.getData(stage, Player);
            int oldStar = starData.star;
            starData.star = Math.Max(oldStar, Math.Min(star, GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE));
            Player.starContainer.checkCurNormalStageId(stage, starData.star);
            CampaignQuotaDBEntity quota = Player.campaignQuotaContainer.getData(stage, Player);
            if (stage.campaignReplayAbleType == CampaignReplayAbleType.ByChapter || stage.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
            {
                quota.quota -= 1;
            }
            Run(new LoseEnergyGOP(stage.victoryEnergy));
            Run(new DeleteMultiItemGOP(stage.victoryItem ?? new List<ItemDBEntity>()));
            Player.missionController.finishStage(stage);
            Run(new PlayerGainExpGOP(stage.playerExp));
            foreach (int heroId in team.heroList.Keys)
            {
                Run(new HeroGainExpGOP(heroId, stage.heroExp));
            }

            var gained = new List<ItemDBEntity>(drops);
            if (oldStar == 0 && stage.stageCompleteItems != null)
            {
                gained.AddRange(stage.stageCompleteItems);
            }
            if (oldStar < GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE && starData.star == GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE && stage.clearBonusItems != null)
            {
                gained.AddRange(stage.clearBonusItems);
            }
            if (starData.star > oldStar)
            {
                gained.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_STAR_ID, starData.star - oldStar, 0f));
            }
            foreach (ItemDBEntity item in gained)
            {
                Run(new GainItemGOP(new ItemDBEntity(item.itemId, item.quantity, item.quantityPoint)));
            }
            return gained;
        }
    }
}
