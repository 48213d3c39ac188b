// Stand-in for the game's server: the campaign stages' operations beside the fight (sweep, quota refresh,
// chapter bonus), each running the project's rule on the server's copy of the player and answering with
// what the client reads; and the tutorial's flags.
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace StandInServer
{
    public partial class ServerOperations
    {
        partial void AddStageRules()
        {
            // A tutorial step's flag, with the gifts its rule gives for it.
            On<SetPlayerFlagRequest>(r => new SetPlayerFlagResponse(Run(new CheckTutorialWhenSetPlayerFlag_GOP(r.flagId))));
            // No rule in the project: the account keeps the tutorial display flag the client sends.
            On<ChangeTutorialFlagRequest>(r =>
            {
                Player.playerDBEntity.tutorialDisplayFlag = r.value;
                return new ChangeTutorialFlagResponse(GameOPResultCode.Success);
            });
            On<SweepCampaignRequest>(r =>
            {
                GameOPResultCode result = Run(new SweepCampaignStageGOP(r.id, r.isUsingTicket, r.sweepCount));
                var realItems = new List<DropAndSweepItemList>();
                var merchants = new List<MerchantDBEntity>();
                if (result.IsGeneralSuccsess())
                {
                    // Each sweep is one fight's drops and the sweep's own items, granted as the victory grants them.
                    CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(r.id);
                    for (int i = 0; i < r.sweepCount; i++)
                    {
                        var items = new DropAndSweepItemList { dropItemList = stage.getRandomDropItems(), sweepItemList = stage.getRandomSweepItems() };
                        foreach (ItemDBEntity item in items.dropItemList.Concat(items.sweepItemList))
                        {
                            Run(new GainItemGOP(item.itemId, item.quantity, item.quantityPoint));
                        }
                        realItems.Add(items);
                    }
                    // The merchants that appear after the won stages, as after a fight.
                    var appear = new CheckRandomAppearMerchantGOP(stage.episodeId, Player.synchronizedNowTime);
                    Run(appear);
                    merchants.AddRange(appear.createdDict.Values);
                }
                return new SweepCampaignResponse(result, r.id, realItems, merchants, r.isUsingTicket, r.sweepCount,
                    Player.playerDBEntity.currentEnergy, Player.playerDBEntity.energyTime, null);
            });
            On<RefreshCampaignStageQuotaRequest>(r =>
            {
                var gop = new RefreshCampaignStageQuotaGOP(r.id, r.targetCount);
                return new RefreshCampaignStageQuotaResponse(Run(gop), gop.quotaData, gop.paidDiamond);
            });
            On<ObtainChapterBonusInOneChapterRequest>(r =>
            {
                var gop = new ObtainChapterBonusInOneChapterGOP(r.chapterId);
                GameOPResultCode result = Run(gop);
                return new ObtainChapterBonusInOneChapterResponse(result, r.chapterId,
                    result.IsGeneralSuccsess() ? gop.allBonusRecordInThisTime : new List<ChapterBonusAqurieDBEntity>(),
                    result.IsGeneralSuccsess() ? gop.itemList : new List<ItemDBEntity>());
            });
        }
    }
}
