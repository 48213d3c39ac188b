// Stand-in for the game's server: the shop's operations (gacha, merchants, gifts, weighted gifts,
// roulette, guardian chest, puzzle bonus and its leaderboard, energy bought with diamonds, the
// rewards of payments). Each runs the project's rule (a GOP class) on the server's copy of the player
// where the project holds one; one that has none (a draw, an energy purchase, a reward of payments) is
// answered from the request, the player record and the tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Factory;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace StandInServer
{
    public partial class ServerOperations
    {
        partial void AddShopRules()
        {
            On<BuyGachaRequest>(r => BuyGacha(r));
            On<GetMerchantDataRequest>(r =>
            {
                var detail = new Dictionary<string, GameOPResultCode>();
                var merchants = new Dictionary<string, MerchantDBEntity>();
                foreach (string id in r.merchantIdList)
                {
                    var check = new CheckMerchantGOP(id, Player.synchronizedNowTime);
                    detail[id] = Run(check);
                    if (detail[id] == GameOPResultCode.MerchantNeedRefresh)
                    {
                        detail[id] = Run(new CreateOrRefreshMerchantGOP(id, Player.synchronizedNowTime));
                    }
                    MerchantDBEntity merchant;
                    if (Player.merchantDictionary.TryGetValue(id, out merchant))
                    {
                        merchants[id] = merchant;
                    }
                }
                return new GetMerchantDataResponse(detail, merchants);
            });
            On<BuyVIPGiftRequest>(r =>
            {
                GameOPResultCode result = Run(new BuyVIPGiftGOP(r.id));
                VIPExcelEntity vip = VIPExcelManager.Instance.GetDataByID(r.id);
                if (!result.IsGeneralSuccsess())
                {
                    return new BuyVIPGiftResponse(result, new ItemDBEntity(), new List<ItemDBEntity>());
                }
                return new BuyVIPGiftResponse(result, new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, vip.onSalePrice), vip.itemList);
            });
            On<RefreshGuardianChestRequest>(r =>
            {
                ChargeGuardianChests();
                return new RefreshGuardianChestResponse(Player.guardianChestTable);
            });
            On<AquireGuardianChestRequest>(r => AquireGuardianChest(r));
            On<BuyOneRouletteRequest>(r => BuyOneRoulette(r));
            On<XOpCheckGiftRequest>(r =>
            {
                var gop = new XOpBuyGiftGOP(r.xOperationId, r.giftKey, m_xOperations.serverGiftRecordTable, true);
                return new XOpCheckGiftResponse(gop.check(Player), r.xOperationId, r.giftKey, gop.personRecord, gop.serverRecord, Player.periodBonusTable);
            });
            On<XOpBuyGiftRequest>(r => BuyGift(r));
            On<GetPuzzleBonusRequest>(r =>
            {
                var gop = new GetPuzzleBonusGOP(r.operationBase, r.puzzleType);
                return new GetPuzzleBonusResponse(Run(gop), gop.bonusList, gop.operationPuzzleBonusRecord);
            });
            On<RefreshSingleRouletteRequest>(r =>
            {
                var gop = new RefreshSingleRouletteGOP(r.rouletteId, r.xopId, r.isManualRefresh);
                GameOPResultCode result = Run(gop);
                ItemDBEntity paid = new ItemDBEntity();
                if (result.IsGeneralSuccsess() && r.isManualRefresh)
                {
                    paid = gop.excel.getResetItem(gop.dbData.resetCounter - 1);
                }
                return new RefreshSingleRouletteResponse(result, r.rouletteId, r.xopId, gop.dbData, paid);
            });
            On<BuyWeightedGiftRequest>(r => BuyWeightedGift(r));
            On<AquireExceptionExchangeDataRequest>(r => AquireExceptionExchange(r));
            On<BuyExceptionExchangeRequest>(r => BuyExceptionExchange(r));
            On<BuyEnergyRequest>(r => BuyEnergy(r));
            On<CheckRegisterPurchaseRequest>(r => new CheckRegisterPurchaseResponse(Run(new CheckRegisterPurchaseGOP(r.targetId))));
            On<CheckMilkGiftBuyableRequest>(r =>
            {
                // A milk gift package may be bought (through its payment) while the player holds it.
                bool held = Player.milkGiftItemRecord.Keys.Any(p => p.paymentid == r.paymentId && p.sequenceCounter == r.sequenceCounter);
                return new CheckMilkGiftBuyableResponse(held ? GameOPResultCode.Success : GameOPResultCode.PaymentIsNotExist, r.paymentId, r.sequenceCounter, Player.milkGiftItemRecord);
            });
            On<PaymentActivityGetRewardRequest>(r =>
            {
                // A payment activity's step gives its items once the payments completed it (nothing paid completes none).
                Dictionary<int, ActivitySituation.Situation> steps = ActivitySituation.parseToActivitySituationList(Player.paymentActivity.activitySituation);
                ActivitySituation.Situation step;
                steps.TryGetValue(r.order, out step);
                if (step != ActivitySituation.Situation.Completed)
                {
                    return new PaymentActivityGetRewardResponse(step == ActivitySituation.Situation.Done ? GameOPResultCode.XOperationPayment_AlreadyGet : GameOPResultCode.XOperationPayment_DiamondPurchaseNotEnough, new List<ItemDBEntity>());
                }
                List<ItemDBEntity> items = PaymentActivityTotalPaidManager.Instance.getActivityByExcuteIdAndOrder(Player.paymentActivity.paymentActivitySubId, r.order).GainItems;
                items.ForEach(item => Run(new GainItemGOP(item.itemId, item.quantity)));
                steps[r.order] = ActivitySituation.Situation.Done;
                Player.paymentActivity.activitySituation = ActivitySituation.parseToString(steps);
                return new PaymentActivityGetRewardResponse(GameOPResultCode.Success, items);
            });
            On<XOpAquireAccumPaymentRequest>(r =>
            {
                // The steps of an accumulated payment its total has reached and not yet given (nothing paid reaches none).
                Dictionary<int, XOperation_AccumPayment_Record> records;
                XOperation_AccumPayment_Record record = null;
                if (Player.accumPaymentTable.TryGetValue(r.xOperationId, out records))
                {
                    records.TryGetValue(r.mainId, out record);
                }
                if (record == null || record.aquireSubId >= record.maxBonusShouldGet)
                {
                    return new XOpAquireAccumPaymentResponse(GameOPResultCode.AccumPaymentNoItemCanAquire, r.xOperationId, r.mainId, record, new List<ItemDBEntity>(), -1, -1);
                }
                List<ItemDBEntity> items = record.excelData.subExcels.Where(sub => sub.Key > record.aquireSubId && sub.Key <= record.maxBonusShouldGet).SelectMany(sub => sub.Value.gainItemList).ToList();
                items.ForEach(item => Run(new GainItemGOP(item.itemId, item.quantity)));
                record.aquireSubId = record.maxBonusShouldGet;
                return new XOpAquireAccumPaymentResponse(GameOPResultCode.Success, r.xOperationId, r.mainId, record, items, record.aquireSubId, record.excelData.subExcels.Keys.Max());
            });
            On<XOpGetLeaderBoardRequest>(r =>
            {
                // The board ranks the points its table names (TotalItemGain: the item's id); the one
                // player of the server holds the first place.
                XOperationBase board = XOperationBaseManager.Instance.GetDataByID(r.xopId);
                XopLeaderboardExcelEntity excel = XopLeaderboardExcelManager.Instance.GetDataByID(board.leaderBoardData.leaderBoardId);
                var own = new XOperation_LeaderBoard_Record { xopBaseKey = board.key, serverKey = Player.playerDBEntity.serverId, rank = 1 };
                own.absorbData(Player.playerDBEntity);
                own.comapreValue = Player.getItemQuantity(int.Parse(excel.leaderBoardParams[0]));
                var ranks = new SortedDictionary<int, XOperation_LeaderBoard_Record> { { own.rank, own } };
                return new XOpGetLeaderBoardResponse(GameOPResultCode.Success, r.xopId, excel.id, ranks, own);
            });
        }

        /// <summary>
        /// The exchange offer of the merchant, as the player's record holds it; one the player doesn't hold yet, or
        /// whose buyable time and cooldown have passed, is made anew (by the data factory) while the merchant's row
        /// stands, from its first sub row whose condition the player meets: its items drawn by the sub row's rule,
        /// its buyable time starting now.
        /// </summary>
        private AquireExceptionExchangeDataResponse AquireExceptionExchange(AquireExceptionExchangeDataRequest r)
        {
            ExceptionExchangeDBEntity offer;
            Player.exExchangeTable.TryGetValue(r.mainId, out offer);
            if (offer != null && offer.excelData != null && offer.lastCheckTime + offer.excelData.buyableTime + offer.excelData.cooldownTime <= Player.synchronizedNowTime)
            {
                Player.exExchangeTable.Remove(r.mainId);
                offer = null;
            }
            if (offer != null || ExceptionExchangeExcelManager.Instance.GetDataByID(r.mainId) == null)
            {
                return new AquireExceptionExchangeDataResponse(offer == null || offer.excelData == null ? GameOPResultCode.ExceptionExchangeNotExist : GameOPResultCode.Success, r.mainId, offer);
            }
            ExceptionExchangeSubExcelEntity sub = ExceptionExchangeSubExcelManager.Instance.getAllByMainId(r.mainId).FirstOrDefault(s => s.isMatchCondiction(Player));
            if (sub == null)
            {
                return new AquireExceptionExchangeDataResponse(GameOPResultCode.ExceptionExchangeNoConditionMatch, r.mainId, null);
            }
            offer = DataFactoryBase.Instance.createExceptionExchangeData(Player, r.mainId);
            offer.subId = sub.subId;
            offer.gainItemsRule = sub.getItemEntries();
            offer.lastCheckTime = Player.synchronizedNowTime;
            return new AquireExceptionExchangeDataResponse(GameOPResultCode.SuccessButExExchangeIsNewData, r.mainId, offer);
        }

        /// <summary>
        /// Buys the exchange offer the player holds: within its buyable time since it was made, up to its count
        /// (-1: no limit), for its price; it gives each of its items, the quantity drawn in the item's range.
        /// </summary>
        private BuyExceptionExchangeResponse BuyExceptionExchange(BuyExceptionExchangeRequest r)
        {
            ExceptionExchangeDBEntity offer;
            Player.exExchangeTable.TryGetValue(r.mainId, out offer);
            GameOPResultCode result = offer == null || offer.excelData == null ? GameOPResultCode.ExceptionExchangeNotExist
                : offer.lastCheckTime + offer.excelData.buyableTime < Player.synchronizedNowTime ? GameOPResultCode.ExceptionExchangeIsCoolDown
                : offer.excelData.allowBuyCounts > -1 && offer.alreadyBuyCount >= offer.excelData.allowBuyCounts ? GameOPResultCode.ExceptionExchangeAllowBuyCountNotEnough
                : Run(new DeleteItemGOP(offer.subData.price.itemId, offer.subData.price.quantity, true));
            if (!result.IsGeneralSuccsess())
            {
                return new BuyExceptionExchangeResponse(result, r.mainId, offer, new List<ItemDBEntity>(), new ItemDBEntity());
            }
            List<ItemDBEntity> items = offer.gainItemsRule.Select(entry => entry.getItem()).ToList();
            items.ForEach(item => Run(new GainItemGOP(item.itemId, item.quantity)));
            offer.alreadyBuyCount += 1;
            return new BuyExceptionExchangeResponse(GameOPResultCode.Success, r.mainId, offer, items, offer.subData.price);
        }

        /// <summary>
        /// An energy purchase with diamonds: the request's count is the player's next one today, within the VIP
        /// level's count; it costs the next purchase's price (BUY_ENERGY_PRICE) and gives a full bar of energy
        /// (the player level's maximum).
        /// </summary>
        private BuyEnergyResponse BuyEnergy(BuyEnergyRequest r)
        {
            PlayerDBEntity player = Player.playerDBEntity;
            var price = new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, player.getNextBuyEnergyPrice());
            GameOPResultCode result = !Player.isSubSystemAvalible(SubSystemType.BuyEnergy) ? GameOPResultCode.PlayerLevelIsNotEnough
                : r.count != player.buyEnergyCount + 1 ? GameOPResultCode.BuyEnergyNextCountIsNotMatch
                : r.count > player.VIPLevelData.vipExcelData.buyEnergyCount ? GameOPResultCode.BuyEnergyReachMaximumCount
                : Run(new DeleteItemGOP(price.itemId, price.quantity, true));
            if (!result.IsGeneralSuccsess())
            {
                return new BuyEnergyResponse(result, new ItemDBEntity(), 0);
            }
            int energy = player.levelData.playerLevelData.maximumEnergy;
            Run(new GainEnergyGOP(energy));
            player.buyEnergyCount = r.count;
            return new BuyEnergyResponse(GameOPResultCode.Success, price, energy);
        }

        /// <summary>
        /// At login: each weighted gift whose trigger conditions the player meets (and whose earlier
        /// record may be refreshed) is made anew, its items picked from the groups its table names.
        /// </summary>
        private void GiveWeightedGifts()
        {
            foreach (WeightedGiftExcelEntity gift in WeightedGiftExcelManager.Instance.GetList)
            {
                if (!gift.IsAvailableForPlayer(Player))
                {
                    continue;
                }
                WeightedGiftDBEntity record = DataFactoryBase.Instance.CreateWeightedGift(Player, gift.id);
                record.giftKey = gift.id;
                record.giftItemList = PickWeightedGiftItems(gift.normalGroupId);
                record.bonusItemList = PickWeightedGiftItems(gift.bonusGroupId);
                Player.weightedGiftList.RemoveAll(w => w.weightedGiftId == gift.id);
                Player.weightedGiftList.Add(record);
            }
        }

        /// <summary>
        /// For each group row of the id, selectCount items among those carrying the group's allowed
        /// tags: drawn evenly, by the weights of their tags, or the heaviest first, as its selection
        /// type says.
        /// </summary>
        private Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>> PickWeightedGiftItems(string groupId)
        {
            var picked = new Dictionary<WeightedGiftGroupExcelEntity, List<WeightedGiftItemExcelEntity>>();
            foreach (WeightedGiftGroupExcelEntity group in WeightedGiftGroupExcelManager.Instance.getListByGroupId(groupId))
            {
                List<WeightedGiftItemExcelEntity> left = WeightedGiftItemExcelManager.Instance.GetAllowItem(group.allowTagList);
                Func<WeightedGiftItemExcelEntity, float> weight = item => group.selectionType == WeightedGiftItemSelectionType.RandomWithoutWeighted ? 1f
                    : item.tagList.Sum(tag => group.tagWeighted.ContainsKey(tag) ? group.tagWeighted[tag] : 0f);
                picked[group] = new List<WeightedGiftItemExcelEntity>();
                while (picked[group].Count < group.selectCount && left.Count > 0)
                {
                    WeightedGiftItemExcelEntity chosen = left.OrderByDescending(weight).First();
                    if (group.selectionType != WeightedGiftItemSelectionType.MaxWeighted)
                    {
                        float roll = (float)RandomGenerator.Instance.NextDouble() * left.Sum(weight);
                        chosen = left.FirstOrDefault(item => (roll -= weight(item)) < 0) ?? chosen;
                    }
                    picked[group].Add(chosen);
                    left.Remove(chosen);
                }
            }
            return picked;
        }

        /// <summary>
        /// Buys a weighted gift: its rule takes the price and counts the purchase, its items are
        /// drawn from the record's lists, and when a working puzzle event offers the gift, a piece
        /// of its puzzle is drawn and kept on the event's records.
        /// </summary>
        private BuyWeightedGiftResponse BuyWeightedGift(BuyWeightedGiftRequest r)
        {
            var gop = new BuyWeightedGiftGOP(r.giftId);
            GameOPResultCode result = Run(gop);
            var records = new Dictionary<int, List<XOperation_WeightedGiftRecord>>();
            if (!result.IsGeneralSuccsess())
            {
                return new BuyWeightedGiftResponse(result, new ItemDBEntity(), new List<ItemDBEntity>(), gop.dbData, records);
            }
            List<ItemDBEntity> items = gop.dbData.GetRandomItem();
            items.ForEach(item => Run(new GainItemGOP(item.itemId, item.quantity)));
            XOperationBase puzzle = XOperationBaseManager.Instance.GetFirstWorkXOPByType(XOpeartionType.Puzzle, Player.playerDBEntity.serverId, Player.synchronizedNowTime);
            XOperation_WeightedGift offer = puzzle == null ? null : XOperation_WeightedGiftManager.Instance.getWeightedGift(puzzle.generator_key, r.giftId);
            if (offer != null)
            {
                var piece = new GainPuzzleGOP(offer, XOperation_PuzzleParamManager.Instance.byOperationTable[puzzle.generator_key], puzzle);
                Run(piece);
                XOperation_WeightedGiftRecord record = DataFactoryBase.Instance.createXOPerationWeightedGiftRecord(puzzle.key, Player);
                record.giftId = r.giftId;
                record.normalPuzzleSite = piece.normalPuzzleSite;
                record.rarePuzzleSite = piece.rarePuzzleSite;
                record.duplicatePoint = piece.duplicatePoint;
                records[puzzle.key] = new List<XOperation_WeightedGiftRecord> { record };
                Player.addWeightedGiftRecords(new Dictionary<int, List<XOperation_WeightedGiftRecord>> { { puzzle.key, new List<XOperation_WeightedGiftRecord> { record } } });
            }
            return new BuyWeightedGiftResponse(result, gop.deleteItemObject, items, gop.dbData, records);
        }

        /// <summary>
        /// One purchase of a gacha: its price (or the alternative one, or nothing when the draw is
        /// free), gachaTimes items drawn from its pools (the first-time pool on the first purchase)
        /// and its draw record counted on. A hero held already is given as its soul gems, and shown as drawn.
        /// </summary>
        private BuyGachaResponse BuyGacha(BuyGachaRequest r)
        {
            // The mode check answers free or paid, first or not, with these four codes.
            var mode = new CheckGachaModeGOP(r.gachaId, r.xopId);
            GameOPResultCode modeResult = Run(mode);
            if (modeResult != GameOPResultCode.GachaFreeNotExistWithAllowType && modeResult != GameOPResultCode.GachaBuyCountAllowTypeError
                && modeResult != GameOPResultCode.GachaNotExistWithAllowType && modeResult != GameOPResultCode.GachaGachaAvalilableTimeError)
            {
                return new BuyGachaResponse(modeResult, new ItemDBEntity(), new List<ItemDBEntity>(), null, new List<ItemDBEntity>());
            }
            GachaTimeDBEntity record = mode.gachaDB;
            GachaExcelEntity gacha = record.excelEntity;
            bool isFree = mode.allowType == BuyGachaAllowType.IsFree;
            ItemDBEntity price = r.isUsingAlternativePrice ? gacha.alternativePrice : gacha.gachaPrice;
            var cost = new ItemDBEntity(price.itemId, isFree ? 0 : price.quantity);
            if (cost.quantity > 0)
            {
                // A price the player can't pay is answered as the client's callback reads it.
                if (!Run(new DeleteItemGOP(cost.itemId, cost.quantity, true)).IsGeneralSuccsess())
                {
                    return new BuyGachaResponse(GameOPResultCode.NoSufficentItems, cost, new List<ItemDBEntity>(), record, new List<ItemDBEntity>());
                }
            }
            var items = new List<ItemDBEntity>();
            var shown = new List<ItemDBEntity>();
            for (int i = 0; i < gacha.gachaTimes; i++)
            {
                GachaItemExcelEntity drawn = gacha.getGachaItem(record.isFirstTime && i == 0 ? GachaGetType.First : GachaGetType.Normal, Player);
                var item = new ItemDBEntity(drawn.itemDBEntity.itemId, drawn.itemDBEntity.quantity);
                shown.Add(item);
                // A hero held already (or given by an earlier draw) is given as its soul gems, the hero only shown.
                if (item.excelData.itemType == ItemType.FullHero && Player.heroDictionary.ContainsKey(item.excelData.itemAttributes[AttributeType.ItemHero].baseValue))
                {
                    item = new ItemDBEntity(HeroExcelManager.Instance.GetDataByID(item.excelData.itemAttributes[AttributeType.ItemHero].baseValue).soulGemItemId, GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO);
                }
                Run(new GainItemGOP(item.itemId, item.quantity));
                items.Add(item);
            }
            if (isFree)
            {
                record.freeQuota -= 1;
                record.freeCooldownTime = Player.synchronizedNowTime;
            }
            record.isFirstTime = false;
            record.gachaCount += 1;
            record.latestUpdateTime = Player.synchronizedNowTime;
            return new BuyGachaResponse(GameOPResultCode.Success, cost, items, record, shown);
        }
    

        /// <summary>
        /// Each chest group's record, charged by one chest for each recharge time (the group's,
        /// affected by VIP) passed since its last charge, up to the VIP level's maximum; a new
        /// record starts as the data factory makes it.
        /// </summary>
        private void ChargeGuardianChests()
        {
            int max = Player.playerDBEntity.VIPLevelData.vipExcelData.guardianChestMaxCount;
            foreach (GuardianChestGroupExcelEntity group in GuardianChestGroupExcelManager.Instance.GetList)
            {
                GuardianChestDBEntity chest;
                if (!Player.guardianChestTable.TryGetValue(group.groupId, out chest))
                {
                    chest = DataFactoryBase.Instance.createGuardianChest(Player, group.groupId);
                    Player.guardianChestTable.Add(group.groupId, chest);
                }
                TimeSpan recharge = group.getTimeSpanAffectByVIP(Player);
                while (chest.currentCount < max && chest.previousChargeTime + recharge <= Player.synchronizedNowTime)
                {
                    chest.currentCount += 1;
                    chest.previousChargeTime += recharge;
                }
                if (chest.currentCount >= max)
                {
                    chest.previousChargeTime = Player.synchronizedNowTime;
                }
            }
        }

        /// <summary>
        /// Opens one chest of a group at the step the player has reached: its items, each quantity
        /// times a ratio drawn from the step's range.
        /// </summary>
        private AquireGuardianChestResponse AquireGuardianChest(AquireGuardianChestRequest r)
        {
            ChargeGuardianChests();
            GuardianChestGroupExcelEntity group = GuardianChestGroupExcelManager.Instance.GetDataByID(r.groupId);
            GuardianChestDBEntity chest;
            Player.guardianChestTable.TryGetValue(r.groupId, out chest);
            GuardianChestSubExcelEntity current = null;
            GuardianChestSubExcelEntity next;
            if (group != null)
            {
                group.getCurrentAndNextSubExcel(Player, out current, out next);
            }
            GameOPResultCode refused = group == null ? GameOPResultCode.GChest_GroupNotFound
                : chest == null ? GameOPResultCode.GChest_DBNotFound
                : current == null || current.subId != r.subId ? GameOPResultCode.GChest_SubNotTheSame
                : chest.currentCount <= 0 ? GameOPResultCode.GChest_NoQuotaCanBeAquire : GameOPResultCode.Success;
            if (refused != GameOPResultCode.Success)
            {
                return new AquireGuardianChestResponse(refused, r.groupId, r.subId, 0, new List<ItemDBEntity>(), chest);
            }
            if (chest.currentCount >= Player.playerDBEntity.VIPLevelData.vipExcelData.guardianChestMaxCount)
            {
                chest.previousChargeTime = Player.synchronizedNowTime;
            }
            chest.currentCount -= 1;
            float ratio = current.gainItemRatio.GetRandom();
            var items = new List<ItemDBEntity>();
            foreach (ItemDBEntity item in current.gainItemList)
            {
                var gained = new ItemDBEntity(item.itemId, (int)Math.Floor(item.quantity * ratio));
                Run(new GainItemGOP(gained.itemId, gained.quantity));
                items.Add(gained);
            }
            return new AquireGuardianChestResponse(GameOPResultCode.Success, r.groupId, r.subId, 1, items, chest);
        }
    

        /// <summary>
        /// One spin of a roulette: its rule takes the price, then one of the wheel's items not yet
        /// drawn is drawn by the items' chances (a wheel drawn empty starts over) and kept on the
        /// record.
        /// </summary>
        private BuyOneRouletteResponse BuyOneRoulette(BuyOneRouletteRequest r)
        {
            var gop = new BuyOneRouletteGOP(r.routeletteId, r.xopId, r.isPayAlternative);
            GameOPResultCode result = Run(gop);
            RouletteDBEntity record = gop.check.dbData;
            if (!result.IsGeneralSuccsess())
            {
                return new BuyOneRouletteResponse(result, new ItemDBEntity(), new ItemDBEntity(), false, 0, record);
            }
            RouletteExcelEntity excel = gop.check.excel;
            List<RouletteDBEntity.RouletteDBEntityEntry> drawn = record.itemEntry;
            List<GachaItemExcelEntity> left = excel.roulettePool.getAllItems().FindAll(i => !drawn.Exists(e => e.matchId == i.sequentialId));
            if (left.Count == 0)
            {
                drawn.Clear();
                left = excel.roulettePool.getAllItems();
            }
            float total = 0;
            left.ForEach(i => total += i.itemChance);
            float roll = (float)RandomGenerator.Instance.NextDouble() * total;
            GachaItemExcelEntity won = left[left.Count - 1];
            foreach (GachaItemExcelEntity item in left)
            {
                roll -= item.itemChance;
                if (roll < 0)
                {
                    won = item;
                    break;
                }
            }
            drawn.Add(new RouletteDBEntity.RouletteDBEntityEntry { matchId = won.sequentialId, itemExcelId = won.itemId });
            record.itemEntry = drawn;
            var gain = new ItemDBEntity(won.itemId, won.itemQuantity);
            Run(new GainItemGOP(gain.itemId, gain.quantity));
            return new BuyOneRouletteResponse(GameOPResultCode.Success, gop.deleteItemObject, gain, false, excel.roulettePoolId, record);
        }
    

        /// <summary>
        /// Buys a gift of the table (by its id) from the event that offers it: the gift rule takes
        /// its price and counts the purchase, the gift's items are given and the period it carries starts.
        /// </summary>
        private XOpBuyGiftResponse BuyGift(XOpBuyGiftRequest r)
        {
            XOperation_Gift offer = XOperation_GiftManager.Instance.GetList.Find(g => g.giftId == r.giftId);
            if (offer == null)
            {
                return new XOpBuyGiftResponse(GameOPResultCode.XOperationNotFound, r.giftId, new ItemDBEntity(), new List<ItemDBEntity>(), null, null, Player.periodBonusTable);
            }
            // A gift priced in cash is answered unpaid, as every payment here; one starting a period is refused as
            // the period's rule refuses it (CannotBuyPeriod while the period runs). A gift whose additionalPeriodBonus
            // is null (its empty cell) carries no period, as the month cards' screen reads it.
            GiftExcelEntity gift = GiftExcelManager.Instance.GetDataByID(r.giftId);
            var period = gift.additionalPeriodBonus != null ? new XOPBuyPeriodGOP(r.giftId) : null;
            GameOPResultCode result = gift.priceType != GiftPaymentType.ItemPaid ? GameOPResultCode.PaymentError
                : period != null ? period.check(Player) : GameOPResultCode.Success;
            var gop = new XOpBuyGiftGOP(offer.xOp_key, offer.key, m_xOperations.serverGiftRecordTable, true);
            if (result.IsGeneralSuccsess())
            {
                result = Run(gop);
            }
            if (!result.IsGeneralSuccsess())
            {
                return new XOpBuyGiftResponse(result, r.giftId, new ItemDBEntity(), new List<ItemDBEntity>(), gop.personRecord, gop.serverRecord, Player.periodBonusTable);
            }
            m_xOperations.serverGiftRecordTable[r.giftId] = gop.serverRecord;
            foreach (ItemDBEntity item in gop.giftExcel.gainItemList)
            {
                Run(new GainItemGOP(item.itemId, item.quantity));
            }
            if (period != null)
            {
                Run(period);
            }
            ItemDBEntity paid = gop.giftExcel.priceType == GiftPaymentType.ItemPaid ? gop.giftExcel.itemPrice : new ItemDBEntity();
            return new XOpBuyGiftResponse(result, r.giftId, paid, gop.giftExcel.gainItemList, gop.personRecord, gop.serverRecord, Player.periodBonusTable);
        }
    }
}
