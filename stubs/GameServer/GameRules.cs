// Stand-in for the game's server: the operations whose rule the project holds as a GOP class;
// each runs that rule on the server's copy of the player's data and answers with its result.
// Payments (receipt checks, DonePayment) are answered unpaid: no store stands behind it.
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace StandInServer
{
    public partial class ServerOperations
    {
        private void AddGameRules()
        {
            On<BuyMerchantItemRequest>(r =>
            {
                var detail = new Dictionary<int, GameOPResultCode>();
                foreach (int pos in r.posList)
                {
                    detail[pos] = Run(new BuyMerchantItemGOP(r.merchantId, pos));
                }
                return new BuyMerchantItemResponse(Overall(detail.Values), r.merchantId, detail);
            });
            On<SellItemsRequest>(r =>
            {
                int goldBefore = Quantity(GameDefinitions.Instance.ITEM_GOLD_ID);
                var detail = new Dictionary<ItemDBEntity, GameOPResultCode>();
                foreach (ItemDBEntity item in r.sellItemList)
                {
                    detail[item] = Run(new SellItemGOP(item.itemId, item.quantity));
                }
                return new SellItemsResponse(Overall(detail.Values), Quantity(GameDefinitions.Instance.ITEM_GOLD_ID) - goldBefore, detail);
            });
            On<CombineItemsRequest>(r =>
            {
                int gold = 0;
                var detail = new Dictionary<ItemDBEntity, GameOPResultCode>();
                foreach (ItemDBEntity item in r.itemList)
                {
                    var gop = new CombineItemGOP(item.itemId, item.quantity);
                    detail[item] = Run(gop);
                    gold += gop.costGold;
                }
                return new CombineItemsResponse(Overall(detail.Values), gold, detail);
            });
            On<ConsumeItemToPlayerRequest>(r =>
                new ConsumeItemToPlayerResponse(Run(new ConsumeItemToPlayerGOP(r.itemid, r.quantity)), new List<ItemDBEntity>(), new List<SigilDBEntity>()));
            On<ConsumeItemsToHeroRequest>(r =>
            {
                var detail = new Dictionary<KeyValuePair<ItemDBEntity, int>, GameOPResultCode>();
                foreach (KeyValuePair<ItemDBEntity, int> pair in r.itemToHeroDict)
                {
                    detail[pair] = Run(new ConsumeItemToHeroGOP(pair.Value, pair.Key.itemId, pair.Key.quantity));
                }
                var response = (ConsumeItemsToHeroResponse)NewResponse(r);
                response.result = Overall(detail.Values);
                response.itemToHeroResult = detail;
                return response;
            });
            On<HeroAwakenRequest>(r =>
            {
                GameOPResultCode result = Run(new HeroAwakeUnlockGOP(r.heroId));
                HeroDBEntity hero;
                Player.heroDictionary.TryGetValue(r.heroId, out hero);
                return new HeroAwakenResponse(result, r.heroId, hero);
            });
            On<HeroEquipItemRequest>(r =>
            {
                var detail = new Dictionary<int, GameOPResultCode>();
                foreach (int pos in r.equipPos)
                {
                    detail[pos] = Run(new HeroCombineAndEquipGOP(r.heroId, pos));
                }
                // The overall result is the request's (its hero's); each slot's code is in the detail.
                return new HeroEquipItemResponse(Player.heroDictionary.ContainsKey(r.heroId) ? GameOPResultCode.Success : GameOPResultCode.HeroNotFound, r.heroId, detail);
            });
            On<RaiseSkillLevelRequest>(r =>
            {
                int goldBefore = Quantity(GameDefinitions.Instance.ITEM_GOLD_ID);
                var results = new List<DorvimexTuple<int, int, GameOPResultCode>>();
                foreach (DorvimexTuple<int, int> skill in r.skillIdAndQuantityList)
                {
                    results.Add(new DorvimexTuple<int, int, GameOPResultCode>(skill.item1, skill.item2, Run(new RaiseSkillLevelGOP(r.heroId, skill.item1, skill.item2))));
                }
                return new RaiseSkillLevelResponse(results, goldBefore - Quantity(GameDefinitions.Instance.ITEM_GOLD_ID));
            });
            On<UseMidasHandRequest>(r =>
            {
                var gop = new UseMidasHandGOP(r.count);
                return new UseMidasHandResponse(Run(gop), gop.priceItem, gop.gainitem);
            });
            On<TransformOmniToSoulGemRequest>(r =>
                new TransformOmniToSoulGemResponse(Run(new TransformOmniToSoulGemGOP(r.itemId, r.quantity)), r.itemId, r.quantity));
            On<TranformAllExceedSoulGemRequest>(r =>
            {
                var gop = new TranformAllExceedSoulGemGOP();
                return new TranformAllExceedSoulGemResponse(Run(gop), gop.targetItems, gop.totaldust);
            });
            On<SigilEquipRequest>(r => new SigilEquipResponse(Run(new SigilEquipGOP(r.heroId, r.sigilKey))));
            On<SigilSellRequest>(r =>
            {
                var gop = new SigilSellGOP(r.sigilKeyList);
                return new SigilSellResponse(Run(gop), gop.gainItems);
            });
            On<XExchangeRequest>(r =>
                new XExchangeResponse(Run(new XOpExchangeGOP(r.xOperationId, r.exchangeKey, r.exchangeCount)), r.xOperationId, r.exchangeKey, r.exchangeCount));
            On<SigilDisassembleRequest>(r => new SigilDisassembleResponse(Run(new SigilDisassembleGOP(r.heroId, r.position))));
            On<PayForRefreshMerchantRequest>(r =>
            {
                var gop = new PayForRefreshMerchantGOP(r.merchantId, r.nextRefreshCount);
                GameOPResultCode result = Run(gop);
                MerchantDBEntity merchant;
                Player.merchantDictionary.TryGetValue(r.merchantId, out merchant);
                if (result.IsGeneralSuccsess())
                {
                    // The paid refresh's new stock: every slot stocked anew as the merchant's restock stocks one.
                    merchant.itemTable.Clear();
                    Run(new CreateOrRefreshMerchantGOP(r.merchantId, Player.synchronizedNowTime));
                }
                return new PayForRefreshMerchantResponse(result, gop.payItem, merchant);
            });
            On<FinishMissionRequest>(r =>
            {
                var rewards = new List<ItemDBEntity>();
                var results = new List<GameOPResultCode>();
                foreach (DorvimexTuple<int, int> mission in r.missionId)
                {
                    var gop = new FinishMissionGOP(mission.item1, mission.item2);
                    results.Add(Run(gop));
                    rewards.AddRange(gop.gainItemList);
                }
                return new FinishMissionResponse(Overall(results), r.missionId, rewards);
            });
            On<StartCheckFarQuestRequest>(r => new StartCheckFarQuestResponse(Run(new StartCheckFarQuestGOP(r.fightData)), r.fightData));
            On<RefreshFarQuestRequest>(r =>
                new RefreshFarQuestResponse(Run(new RefreshFarQuestGOP(r.rankId)), Player.farQuestEnemyTable, Player.farQuestChestTable,
                    Player.playerDBEntity.farQuestRefreshQuota, Player.playerDBEntity.farQuestRankId, r.IsSweep));
            On<XOpAquireDailyRequest>(r =>
                new XOpAquireDailyResponse(Run(new XOpAquireDailyGOP(r.xOperationId, r.aqurieDays)), r.xOperationId, r.aqurieDays));
            On<XOpAquirePaymentBonusRequest>(r =>
                new XOpAquirePaymentBonusResponse(Run(new XOpAquirePaymentBonusGOP(r.xOperationId, r.aqurieDays)), r.xOperationId, r.aqurieDays));

            // No store stands behind the server: every payment is answered unpaid.
            On<IosPurchaseVerifyRequest>(r => new IosPurchaseVerifyResponse(IosPurchaseVerifyResultCode.Failed, string.Empty));
            On<GooglePlayPurchaseVerifyRequest>(r => new GooglePlayPurchaseVerifyResponse(GooglePlayPurchaseVerifyResultCode.Failed, string.Empty));
            On<DonePaymentRequest>(r => new DonePaymentResponse(GameOPResultCode.PaymentError, new List<ItemDBEntity>(), false, 0, new Dictionary<string, PeriodBonusDBEntity>()));
        }

        /// <summary>
        /// Runs the rule on the server's copy of the player; a rule that throws fails with SystemError (as the
        /// project's checks answer what throws in them), so its response carries the code.
        /// </summary>
        private GameOPResultCode Run(GameOPBase gop)
        {
            try
            {
                return gop.execute(Player);
            }
            catch (Exception e)
            {
                Console.WriteLine("Server: " + gop.GetType().Name + " failed: " + e.Message);
                return GameOPResultCode.SystemError;
            }
        }

        private static GameOPResultCode Overall(IEnumerable<GameOPResultCode> results)
        {
            foreach (GameOPResultCode result in results)
            {
                if (!result.IsGeneralSuccsess())
                {
                    return result;
                }
            }
            return GameOPResultCode.Success;
        }

        private int Quantity(int itemId)
        {
            int quantity = 0;
            foreach (ItemDBEntity item in Player.itemDictionary.Values)
            {
                if (item.itemId == itemId)
                {
                    quantity += item.quantity;
                }
            }
            return quantity;
        }
    }
}
