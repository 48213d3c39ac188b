/*
 * Tests that run game operations on a PlayerData built over small tables that each test sets up
 * itself, and check the result codes and the state they leave. The constructor installs a data
 * factory, fills the level, item and VIP tables through Use, sets definition values, and creates
 * the PlayerData. Use snapshots a table's rows before replacing them and adds an undo to cleanup;
 * the tests add their own undos for indexes they change directly. Dispose runs the undos in the
 * order they were added, then clears the static definitions instance. Most operations are executed
 * and then rolled back, so each test checks that rollback restores the state it checked.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Xunit;

/// <summary>
/// The game operations run on a PlayerData over small tables set up here; the tables are given back
/// their rows after each test, and the definitions set here are read from the tables anew.
/// </summary>
public class OperationsTests : IDisposable
{
    /// <summary>
    /// Item IDs used as table keys; Gold and Diamond are also given to the definitions so
    /// operations that pay or reward currency find these rows.
    /// </summary>
    const int Gold = 1, Diamond = 2, SoulGem = 101, Equip = 201;

    /// <summary>
    /// Undo actions from Use and from the tests; Dispose runs them in the order they were added.
    /// </summary>
    readonly List<Action> cleanup = new List<Action>();
    /// <summary>
    /// Taken when this test object is built; Dispose clears the static instance, so the next test's
    /// object gets its definitions again.
    /// </summary>
    readonly GameDefinitions defs = GameDefinitions.Instance;
    readonly PlayerData pd;

    public OperationsTests()
    {
        // The data factory is set before the tables and the PlayerData below are touched.
        DataFactoryBase.setInstance(new ClientDataFactory());
        // Player levels need 0, 100, 250, 450, 700 exp, keep heroes to level 10, 12, ..., and
        // bring 10 energy each.
        var levels = new List<PlayerLevelExcelEntity>();
        // Worked row: level 1 needs 0 exp, caps energy at 62 and heroes at level 10; level 3 needs
        // 250 exp, caps energy at 66 and heroes at 14.
        for (int level = 1; level <= 5; level++)
        {
            // level - 1 indexes the exp array, so level 1 reads 0 and level 5 reads 700.
            levels.Add(new PlayerLevelExcelEntity { level = level, totalExp = new[] { 0, 100, 250, 450, 700 }[level - 1],
                maximumEnergy = 60 + level * 2, maximumHeroLevel = 8 + level * 2, energyWhenLvUp = 10 });
        }
        Use(PlayerLevelExcelManager.Instance, levels.ToArray());
        // With no rows given, the level constraint table stays empty for the test.
        Use(LevelConstraintExcelManager.Instance);
        defs.ITEM_GOLD_ID = Gold;
        defs.ITEM_DIAMOND_ID = Diamond;
        // 3600 seconds per point gives one energy an hour, which the recovery check below relies
        // on.
        defs.SECONDS_TO_RECOVERY_ONE_ENERGY = 3600;

        // The equipment row asks for level 1, which the player has from the start.
        Use(ItemExcelManager.Instance,
            new ItemExcelEntity { id = Gold, itemType = ItemType.Currency },
            new ItemExcelEntity { id = Diamond, itemType = ItemType.Currency },
            new ItemExcelEntity { id = SoulGem, itemType = ItemType.HeroSoulGem },
            new ItemExcelEntity { id = Equip, itemType = ItemType.Equipment, requireLevel = 1 });
        // A VIP level is reached by totalDiamond: totalPurchaseDiamond 0 gives level 0 and 100
        // gives level 1; the counts and prices here are the limits the tests below run into.
        Use(VIPExcelManager.Instance,
            new VIPExcelEntity { level = 0, totalDiamond = 0, arenaCount = 5, arenaBuyCount = 1, routelleMaxCount = 2, routelleResetMaxCount = 1 },
            new VIPExcelEntity { level = 1, totalDiamond = 100, onSalePrice = 50, itemList = new List<ItemDBEntity> { new ItemDBEntity(Gold, 1000) },
                arenaRelaseCooldown = true, arenaCount = 5, arenaBuyCount = 2, hyperArenaCount = 1, hyperArenaCd = TimeSpan.FromHours(1) });

        pd = new PlayerData();
        // Energy recovery is timed from now, so no recovery has built up when a test starts.
        pd.playerDBEntity.energyTime = pd.synchronizedNowTime;
        // Registering now puts the register purchase window and the one-day decoration wait ahead
        // of the test.
        pd.playerDBEntity.registerTime = pd.synchronizedNowTime;
    }

    public void Dispose()
    {
        // Running the undos in the order they were added means a Use undo restores its table
        // before any later undo of the same test.
        cleanup.ForEach(undo => undo());
        // The definitions are read from the tables again by the next test that asks (they may have been made
        // here, before any tables were loaded).
        typeof(GameDefinitions).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// The table holds just these rows until the test ends.
    /// </summary>
    void Use<T, K>(DataWithIDManager<T, K> manager, params T[] rows) where T : DataWithID<K>
    {
        // The rows are copied into a new list before the clear, so the snapshot keeps them.
        var saved = new List<T>(manager.GetList);
        // The table is cleared, then only the given rows are added under their own IDs.
        manager.clearAllAndSetAsInit();
        foreach (T row in rows)
        {
            manager.AddDataByID(row, row.ID);
        }
        // The undo clears the table again and puts back the snapshot, which also drops rows a test
        // added directly with AddDataByID after this call.
        cleanup.Add(() =>
        {
            manager.clearAllAndSetAsInit();
            saved.ForEach(row => manager.AddDataByID(row, row.ID));
        });
    }

    int Quantity(int itemId)
    {
        // Reads the count straight from the player's inventory.
        return pd.getItemQuantity(itemId);
    }

    void Give(int itemId, int quantity)
    {
        // Gives items through the gain operation itself and keeps no handle for rollback.
        new GainItemGOP(itemId, quantity).execute(pd);
    }

    [Fact]
    public void PlayerExpEnergyPictureAndDecorations()
    {
        var player = pd.playerDBEntity;
        player.currentEnergy = 10;

        // Levels need 0, 100, 250, 450, 700 exp; each level reached brings 10 energy.
        var gainExp = new PlayerGainExpGOP(300);
        // 300 exp passes the 100 and 250 thresholds, so the level goes from 1 to 3; two levels
        // bring 2 × 10 energy, 10 to 30.
        Assert.Equal(GameOPResultCode.Success, gainExp.execute(pd));
        Assert.Equal(3, player.levelData.level);
        Assert.Equal(30f, player.currentEnergy, 2);
        // Rollback takes back the exp and the energy the level-ups brought.
        gainExp.rollback(pd);
        Assert.Equal(0, player.exp);
        Assert.Equal(10f, player.currentEnergy, 2);

        player.exp = 650;
        // 650 + 1000 is more than 700, the top level's total, so exp stops at 700 and the result
        // says the cap was hit.
        Assert.Equal(GameOPResultCode.SuccessButMaxPlayerLevel, new PlayerGainExpGOP(1000).execute(pd));
        Assert.Equal(700, player.exp);
        // At 700 exp even one more point is refused outright.
        Assert.Equal(GameOPResultCode.ReachMaxPlayerLevel, new PlayerGainExpGOP(1).execute(pd));
        // An exp scroll used at the level cap is given back and the use refused.
        const int Scroll = 102;
        // The scroll row is added directly to the item table that Use emptied, so the Use undo
        // removes it again.
        ItemExcelManager.Instance.AddDataByID(new ItemExcelEntity { id = Scroll, itemType = ItemType.PlayerConsumable,
            itemAttributesList = { new ItemAttribute { attributeType = AttributeType.PlayerItemExp, baseValue = 50 } } }, Scroll);
        Give(Scroll, 1);
        Assert.Equal(GameOPResultCode.ReachMaxPlayerLevel, new ConsumeItemToPlayerGOP(Scroll, 1).execute(pd));
        Assert.Equal(1, Quantity(Scroll));
        player.exp = 0;
        player.currentEnergy = 10;

        // Kept so it can be rolled back after the loss below.
        var gain = new GainEnergyGOP(5);
        Assert.Equal(GameOPResultCode.Success, gain.execute(pd));
        Assert.Equal(15f, player.currentEnergy, 2);
        // Gaining zero is reported as no change.
        Assert.Equal(GameOPResultCode.EnergyNoChange, new GainEnergyGOP(0).execute(pd));
        // 20 is more than the 15 held, so the loss is refused.
        Assert.Equal(GameOPResultCode.EnergyIsNotEnough, new LoseEnergyGOP(20).execute(pd));
        var lose = new LoseEnergyGOP(6);
        // 15 - 6 leaves 9.
        Assert.Equal(GameOPResultCode.Success, lose.execute(pd));
        Assert.Equal(9f, player.currentEnergy, 2);
        // The two rollbacks run in reverse order of execution and bring energy back to 10.
        lose.rollback(pd);
        gain.rollback(pd);
        Assert.Equal(10f, player.currentEnergy, 2);

        // Energy recovers a point an hour: at 10.5 the next point is half an hour away.
        player.currentEnergy = 10.5f;
        var check = new CheckEnergyGOP();
        Assert.Equal(GameOPResultCode.Success, check.execute(pd));
        Assert.Equal(10.5f, check.currentTimeEnergy, 2);
        // Half a point at 3600 seconds a point is 1800 seconds, 30 minutes; the range allows for
        // time passing while the test runs.
        Assert.InRange((check.nextEnergyTime - pd.synchronizedNowTime).TotalMinutes, 29, 30);
        // 62 is the level 1 cap (60 + 1 × 2), so the check reports full energy.
        player.currentEnergy = 62;
        Assert.Equal(GameOPResultCode.SuccessButFullEnergy, new CheckEnergyGOP().execute(pd));

        // The daily reset runs once the rule has an event since playerFunctionTime; a new month
        // starts the sign-in over.
        defs.PLAYER_FUNCTION_REFRESH_RULE = new DateTimeEvent { eventType = DateTimeEventType.EveryInterval, startTime = new DateTime(2000, 1, 1), timeInterval = TimeSpan.FromDays(1), dataString = "Refresh" };
        // A month back spans many daily events of the rule, so the reset is due.
        DateTime lastMonth = pd.synchronizedNowTime.AddMonths(-1);
        player.playerFunctionTime = lastMonth;
        player.midasHandCount = 3;
        player.arenaBuyCount = 1;
        player.dailyBonusCount = 12;
        player.isNormalDailyBonusGot = true;
        var reset = new CheckPlayerFunctionsTimeGOP();
        // The arena quota is set to 5 from the VIP level 0 arenaCount, and the new month starts
        // dailyBonusCount over at 1.
        Assert.Equal(GameOPResultCode.SuccessButRefreshTime, reset.execute(pd));
        Assert.Equal(0, player.midasHandCount);
        Assert.Equal(0, player.arenaBuyCount);
        Assert.Equal(5, player.arenaQuota);
        Assert.Equal(1, player.dailyBonusCount);
        Assert.False(player.isNormalDailyBonusGot);
        // Once playerFunctionTime has moved up, a second check finds no new event and resets
        // nothing.
        Assert.Equal(GameOPResultCode.Success, new CheckPlayerFunctionsTimeGOP().execute(pd));
        Assert.Equal(0, player.midasHandCount);
        // Rollback puts back the counters, the bonus flag and the old playerFunctionTime.
        reset.rollback(pd);
        Assert.Equal(3, player.midasHandCount);
        Assert.Equal(12, player.dailyBonusCount);
        Assert.True(player.isNormalDailyBonusGot);
        Assert.Equal(lastMonth, player.playerFunctionTime);

        player.picName = "shero1";
        player.frameName = "frame";
        // An empty picture name is refused before anything changes.
        Assert.Equal(GameOPResultCode.NoNicknameOrPicNameData, new ChangePlayerPicGOP("", "frame").execute(pd));
        var pic = new ChangePlayerPicGOP("shero2", "frame2");
        Assert.Equal(GameOPResultCode.Success, pic.execute(pd));
        Assert.Equal("shero2", player.picName);
        pic.rollback(pd);
        Assert.Equal("shero1", player.picName);
        Assert.Equal("frame", player.frameName);

        // A background opens a day after registering, or at once for 30 diamonds.
        Use(DecorationExcelManager.Instance, new DecorationExcelEntity { id = 7, decorationType = DecorationType.Main_BG, timeAfterStart = TimeSpan.FromDays(1), directlyUnlockDiamond = 30 });
        // The row is a background, so asking for it as a player icon fails on type before the
        // unlock method is looked at.
        Assert.Equal(GameOPResultCode.DecorationTypeNotMatch, new UnlockDecorationGOP(DecorationType.PlayerIcon, 7, DecorationUnlockType.DiamondUnlock).execute(pd));
        // The player registered just now, so the one-day wait has not passed.
        Assert.Equal(GameOPResultCode.DecorationCannotTimeUnlock, new UnlockDecorationGOP(DecorationType.Main_BG, 7, DecorationUnlockType.TimeUnlock).execute(pd));
        // The player has no diamonds yet, fewer than the 30 needed.
        Assert.Equal(GameOPResultCode.NotEnoughDiamond, new UnlockDecorationGOP(DecorationType.Main_BG, 7, DecorationUnlockType.DiamondUnlock).execute(pd));
        // A decoration can only be put on after it is unlocked.
        Assert.Equal(GameOPResultCode.DecorationIsNotUnlockYet, new ChangeDecorationGOP(DecorationType.Main_BG, 7).execute(pd));
        Give(Diamond, 30);
        var unlock = new UnlockDecorationGOP(DecorationType.Main_BG, 7, DecorationUnlockType.DiamondUnlock);
        // Any general success code is accepted here.
        Assert.True(unlock.execute(pd).IsGeneralSuccsess());
        Assert.Equal(0, Quantity(Diamond));
        Assert.Equal(GameOPResultCode.DecorationAlreadyUnlock, new UnlockDecorationGOP(DecorationType.Main_BG, 7, DecorationUnlockType.DiamondUnlock).execute(pd));
        var change = new ChangeDecorationGOP(DecorationType.Main_BG, 7);
        Assert.Equal(GameOPResultCode.Success, change.execute(pd));
        Assert.Equal(7, player.decorationBackground);
        // Change is rolled back before unlock so the background goes back to 0 before the
        // decoration is removed and the 30 diamonds are returned.
        change.rollback(pd);
        unlock.rollback(pd);
        Assert.Equal(0, player.decorationBackground);
        Assert.False(pd.decorationTable.ContainsKey(7));
        Assert.Equal(30, Quantity(Diamond));
    }

    [Fact]
    public void HeroExpStarRankEquipAndEnchant()
    {
        // With a maximum of 2, the step from star 1 to star 2 is the last.
        defs.MAX_STAR_OF_HERO = 2;
        Use(HeroExcelManager.Instance, new HeroExcelEntity { id = 1, soulGemItemId = SoulGem });
        // The star 1 row prices the next star at 10 soul gems.
        Use(HeroStarPriceExcelManager.Instance, new HeroStarPriceExcelEntity { star = 1, addStarPrice = 10 });
        var heroLevels = new List<HeroLevelExcelEntity>();
        // Hero levels need (level - 1) × 100 exp: level 3 needs 200, level 10 needs 900.
        for (int level = 1; level <= 20; level++)
        {
            heroLevels.Add(new HeroLevelExcelEntity { level = level, totalExp = (level - 1) * 100 });
        }
        Use(HeroLevelExcelManager.Instance, heroLevels.ToArray());
        // The rank index is written directly, not through Use, so the next line adds its own undo;
        // rank 1 needs equipment in two slots and rank 2 in one.
        HeroRankExcelManager.Instance.heroRankMatchDict[1] = new SortedDictionary<int, HeroRankExcelEntity>
        {
            { 1, new HeroRankExcelEntity { heroId = 1, rank = 1, equipList = new List<int> { Equip, Equip } } },
            { 2, new HeroRankExcelEntity { heroId = 1, rank = 2, equipList = new List<int> { Equip } } },
        };
        // Only hero 1's entry is removed; other heroes' entries are left as they were.
        cleanup.Add(() => HeroRankExcelManager.Instance.heroRankMatchDict.Remove(1));
        var hero = new HeroDBEntity { heroId = 1, rank = 1, star = 1 };
        pd.heroDictionary[1] = hero;

        // At player level 1 heroes stop at level 10 (900 exp); the hero table goes to 1900.
        Assert.Equal(GameOPResultCode.HeroNotFound, new HeroGainExpGOP(9, 10).execute(pd));
        // 250 exp lies between the 200 and 300 thresholds, so the hero reaches level 3.
        var gainExp = new HeroGainExpGOP(1, 250);
        Assert.Equal(GameOPResultCode.Success, gainExp.execute(pd));
        Assert.Equal(3, hero.levelData.level);
        gainExp.rollback(pd);
        Assert.Equal(0, hero.exp);
        // 5000 exp is cut to 900, the total for level 10, the hero cap at player level 1.
        Assert.Equal(GameOPResultCode.SuccessButMaxHeroLevel, new HeroGainExpGOP(1, 5000).execute(pd));
        Assert.Equal(900, hero.exp);
        // At the player-level cap one more point is refused.
        Assert.Equal(GameOPResultCode.ReachMaxLevelByPlayerLevel, new HeroGainExpGOP(1, 1).execute(pd));
        // An exp potion on a hero held back by the player's level is given back.
        const int Potion = 103;
        ItemExcelManager.Instance.AddDataByID(new ItemExcelEntity { id = Potion, itemType = ItemType.HeroConsumable,
            itemAttributesList = { new ItemAttribute { attributeType = AttributeType.ItemIncreaseHeroExp, baseValue = 50 } } }, Potion);
        Give(Potion, 1);
        // The potion is refused for the same cap and stays in the inventory.
        Assert.Equal(GameOPResultCode.ReachMaxLevelByPlayerLevel, new ConsumeItemToHeroGOP(1, Potion, 1).execute(pd));
        Assert.Equal(1, Quantity(Potion));

        Give(SoulGem, 5);
        // 5 soul gems are fewer than the 10 the star 1 row asks for.
        Assert.Equal(GameOPResultCode.NotEnoughItem, new HeroStarUpGOP(1).checkStarUp(pd));
        Give(SoulGem, 7);
        var starUp = new HeroStarUpGOP(1);
        // 12 gems less the 10 spent leaves 2.
        Assert.Equal(GameOPResultCode.Success, starUp.execute(pd));
        Assert.Equal(2, hero.star);
        Assert.Equal(2, Quantity(SoulGem));
        // Star 2 equals MAX_STAR_OF_HERO, so there is no next star.
        Assert.Equal(GameOPResultCode.HeroHasNoNextStar, new HeroStarUpGOP(1).checkStarUp(pd));
        // Rollback lowers the star and returns the 10 gems, 12 in all.
        starUp.rollback(pd);
        Assert.Equal(1, hero.star);
        Assert.Equal(12, Quantity(SoulGem));

        var rankCheck = new HeroRankUpGOP(1);
        // check fills result without executing the rank-up.
        rankCheck.check(pd);
        Assert.Equal(GameOPResultCode.SomeEquipIsEmpty, rankCheck.result);
        // With no equipment item held, slot 0 cannot be filled.
        Assert.Equal(GameOPResultCode.NotEnoughItem, new HeroGetEquipGOP(1, 0).execute(pd));
        Give(Equip, 2);
        var equip0 = new HeroGetEquipGOP(1, 0);
        Assert.Equal(GameOPResultCode.Success, equip0.execute(pd));
        // Slot 0 is taken, so a second fill is refused.
        Assert.Equal(GameOPResultCode.HeroEquipIsAlreadyExist, new HeroGetEquipGOP(1, 0).execute(pd));
        // Rank 1 lists two slots, 0 and 1, so slot 5 is out of range.
        Assert.Equal(GameOPResultCode.HeroEquipPositionError, new HeroGetEquipGOP(1, 5).execute(pd));
        // Both equipment items are used, one for each slot.
        Assert.Equal(GameOPResultCode.Success, new HeroGetEquipGOP(1, 1).execute(pd));
        Assert.Equal(0, Quantity(Equip));
        var rankUp = new HeroRankUpGOP(1);
        // Rank-up succeeds with both slots filled; afterwards slot 0 reads an enchant value of -1.
        Assert.Equal(GameOPResultCode.Success, rankUp.execute(pd));
        Assert.Equal(2, hero.rank);
        Assert.Equal(-1, hero.equipItemDict[0].enchantValue);
        // Rollback returns rank 1 and gives slot 1 an enchant value of 0 again.
        rankUp.rollback(pd);
        Assert.Equal(1, hero.rank);
        Assert.Equal(0, hero.equipItemDict[1].enchantValue);
        // Rank is set to 2 directly to check that the highest rank in the index has no next rank.
        hero.rank = 2;
        hero.changeEquipValue(pd, 0, 0);
        rankCheck = new HeroRankUpGOP(1);
        rankCheck.check(pd);
        Assert.Equal(GameOPResultCode.HeroHasNoNextRank, rankCheck.result);
        // Rank is set back so the fill of slot 0 can be rolled back on its own.
        hero.rank = 1;
        // Undoing the fill empties slot 0 and returns one equipment item.
        equip0.rollback(pd);
        Assert.Equal(-1, hero.equipItemDict[0].enchantValue);
        Assert.Equal(1, Quantity(Equip));

        // Keeping an enchant roll makes the rolled values the enchant's values.
        var attack = new EnchantDBEntity { type = AttributeType.PhysicalAttack, param = 0.1f, addValue = 0.3f };
        hero.enchantDic[1] = new HeroEnchantData { heroId = 1, enchantId = 1 };
        hero.enchantDic[1].attributeDic[AttributeType.PhysicalAttack] = attack;
        // The hero has no enchant 2.
        Assert.Equal(GameOPResultCode.InvalidInput, new ConfirmEnchantGOP(1, 2, true).execute(pd));
        var keep = new ConfirmEnchantGOP(1, 1, true);
        // Keeping the roll moves 0.3 into param and clears addValue.
        Assert.Equal(GameOPResultCode.Success, keep.execute(pd));
        Assert.Equal(0.3f, attack.param);
        Assert.Equal(0f, attack.addValue);
        // Rollback gives back both values.
        keep.rollback(pd);
        Assert.Equal(0.1f, attack.param);
        Assert.Equal(0.3f, attack.addValue);
        // Discarding keeps param at 0.1 and still clears the rolled value.
        Assert.Equal(GameOPResultCode.Success, new ConfirmEnchantGOP(1, 1, false).execute(pd));
        Assert.Equal(0.1f, attack.param);
        Assert.Equal(0f, attack.addValue);
    }

    [Fact]
    public void MerchantVipGiftDailyBonusAndRegisterPurchase()
    {
        var player = pd.playerDBEntity;

        // The shop's slot 0 sells 2 soul gems for 100 gold, once a cycle, from player level 1.
        Use(MerchantExcelManager.Instance, new MerchantExcelEntity { id = "shop" });
        // Held in a variable so the level limit can be changed on the table row later.
        var slotRule = new MerchantItemsExcelEntity { id = 11, merchantId = "shop", countOfCycle = 1, playerLevelLimit = 1 };
        Use(MerchantItemsExcelManager.Instance, slotRule);
        // "market" has no row in the merchant table.
        Assert.Equal(GameOPResultCode.NoMerchachantExcelData, new BuyMerchantItemGOP("market", 0).execute(pd));
        // The table row exists, but the player has no merchant entry yet.
        Assert.Equal(GameOPResultCode.NoMerchantData, new BuyMerchantItemGOP("shop", 0).execute(pd));
        pd.merchantDictionary["shop"] = new MerchantDBEntity { merchantId = "shop" };
        // soldItems joins ID and count, here "101:2"; the price is 100 gold.
        pd.merchantDictionary["shop"].itemTable[0] = new MerchantItemDBEntity { merchantItemsId = 11, pos = 0, soldItems = SoulGem + ":2", priceItemId = Gold, priceItemQuantity = 100 };
        // Position 5 has no item.
        Assert.Equal(GameOPResultCode.NoItemAtPosData, new BuyMerchantItemGOP("shop", 5).execute(pd));
        Give(Gold, 50);
        // 50 gold is short of the 100 price.
        Assert.Equal(GameOPResultCode.NotEnoughGold, new BuyMerchantItemGOP("shop", 0).execute(pd));
        Give(Gold, 50);
        var buy = new BuyMerchantItemGOP("shop", 0);
        Assert.Equal(GameOPResultCode.Success, buy.execute(pd));
        Assert.Equal(0, Quantity(Gold));
        Assert.Equal(2, Quantity(SoulGem));
        // countOfCycle 1 allows one purchase a cycle.
        Assert.Equal(GameOPResultCode.AlreadySoldOut, new BuyMerchantItemGOP("shop", 0).execute(pd));
        buy.rollback(pd);
        Assert.Equal(100, Quantity(Gold));
        Assert.Equal(0, Quantity(SoulGem));
        // The purchase count is reset so that only the raised level limit can fail.
        pd.merchantDictionary["shop"].itemTable[0].buyCount = 0;
        // A limit of 3 is above the player's level 1.
        slotRule.playerLevelLimit = 3;
        Assert.Equal(GameOPResultCode.NotMetLevelConstraint, new BuyMerchantItemGOP("shop", 0).execute(pd));
        // Leaves no gold, so the gift's 1000 gold can be counted exactly.
        new DeleteItemGOP(Gold, 100).execute(pd);

        // VIP level 9 has no row.
        Assert.Equal(GameOPResultCode.VIPDataError, new BuyVIPGiftGOP(9).check(pd));
        // With no diamonds purchased the player is at VIP level 0.
        Assert.Equal(GameOPResultCode.YouDoNotReachVIPLevel, new BuyVIPGiftGOP(1).check(pd));
        player.totalPurchaseDiamond = 100;
        Give(Diamond, 10);
        // 10 diamonds are short of the gift's price of 50.
        Assert.Equal(GameOPResultCode.NotEnoughDiamond, new BuyVIPGiftGOP(1).check(pd));
        Give(Diamond, 50);
        var vipGift = new BuyVIPGiftGOP(1);
        // 60 - 50 leaves 10 diamonds, and the gift's item list adds 1000 gold.
        Assert.Equal(GameOPResultCode.Success, vipGift.execute(pd));
        Assert.Equal(10, Quantity(Diamond));
        Assert.Equal(1000, Quantity(Gold));
        Assert.Equal(GameOPResultCode.YouAlreadyBuyThisVIPGift, new BuyVIPGiftGOP(1).check(pd));
        // Rollback returns the 50 diamonds, takes back the gold and removes the gift record.
        vipGift.rollback(pd);
        Assert.Equal(60, Quantity(Diamond));
        Assert.Equal(0, Quantity(Gold));
        Assert.False(pd.vipGiftTable.ContainsKey(1));
        // Back at VIP level 0, so the daily bonus below gives no VIP item.
        player.totalPurchaseDiamond = 0;

        // Day 1 gives 100 gold, and 5 diamonds more from VIP level 1.
        DateTime now = pd.synchronizedNowTime;
        Use(DailyBonusExcelManager.Instance, new DailyBonusExcelEntity { id = 1, year = now.Year, month = now.Month, dayCount = 1,
            normalItem = new ItemDBEntity(Gold, 100), requestVIPLevel = 1, vipItem = new ItemDBEntity(Diamond, 5) });
        // The requested day must match the player's daily bonus count.
        player.dailyBonusCount = 1;
        // Only bonuses of the current month can be taken.
        Assert.Equal(GameOPResultCode.CannotGetDailyBonusOfThisMonth, new GetDailyBonusGOP(now.Year + 1, now.Month, 1).execute(pd));
        // No row exists for day 2.
        Assert.Equal(GameOPResultCode.DailyBonusIsNotFound, new GetDailyBonusGOP(now.Year, now.Month, 2).execute(pd));
        player.dailyBonusCount = 2;
        // The count is 2, so day 1 cannot be taken now.
        Assert.Equal(GameOPResultCode.CannotGetDailyBonusOfThisDayCount, new GetDailyBonusGOP(now.Year, now.Month, 1).execute(pd));
        player.dailyBonusCount = 1;
        var bonus = new GetDailyBonusGOP(now.Year, now.Month, 1);
        // At VIP level 0 only the normal 100 gold is given; diamonds stay at 60.
        Assert.Equal(GameOPResultCode.Success, bonus.execute(pd));
        Assert.Equal(100, Quantity(Gold));
        Assert.Equal(60, Quantity(Diamond));
        Assert.Equal(GameOPResultCode.DailyBonusAlreadTaken, new GetDailyBonusGOP(now.Year, now.Month, 1).execute(pd));
        // Rollback removes the gold and clears the bonus flag.
        bonus.rollback(pd);
        Assert.Equal(0, Quantity(Gold));
        Assert.False(player.isNormalDailyBonusGot);

        // The register purchase is offered for a day after registering, once.
        Use(DataWithIDManager<PaymentExcelEntity, string>.Instance, new PaymentExcelEntity { id = "register", timeAfterRegister = TimeSpan.FromDays(1) });
        // "other" has no row in the payment table.
        Assert.Equal(GameOPResultCode.RegisterPurchaseIsNotFound, new CheckRegisterPurchaseGOP("other").execute(pd));
        Assert.Equal(GameOPResultCode.Success, new CheckRegisterPurchaseGOP("register").execute(pd));
        // A payment log under the ID counts as the purchase already made.
        pd.logPaymentTable["register"] = new List<LogPaymentDBEntity> { new LogPaymentDBEntity() };
        Assert.Equal(GameOPResultCode.RegisterPurchaseAlreadyGet, new CheckRegisterPurchaseGOP("register").execute(pd));
        player.registerTime = now.AddDays(-2);
        // Registering two days ago is past the one-day window; with a log present too, this test
        // expects the time result.
        Assert.Equal(GameOPResultCode.RegisterPurchaseTimeIsOver, new CheckRegisterPurchaseGOP("register").execute(pd));
    }

    [Fact]
    public void ArenaFightQuotaCooldownAndSummit()
    {
        defs.HEROES_PER_TEAM = 1;
        // Not used by any check in this test.
        defs.ARENA_OPPONENT_REFRESH_CD = 600;
        defs.ARENA_BUY_QUOTA_ITEM_ID = Diamond;
        // Price by buy number: the first buy costs 20 diamonds, the second 40.
        defs.ARENA_BUY_QUOTA_PRICE = new List<int> { 20, 40 };
        defs.ARENA_OPPONENT_REFRESH_PRICE = new ItemDBEntity(Diamond, 10);
        for (int id = 1; id <= 3; id++)
        {
            pd.heroDictionary[id] = new HeroDBEntity { heroId = id };
        }
        var player = pd.playerDBEntity;
        // A one-hero team that matches HEROES_PER_TEAM of 1.
        var one = Team(1);

        // A new player starts with no arena quota.
        Assert.Equal(GameOPResultCode.ArenaFightHasNoQuota, new ArenaFightGOP(one).check(pd));
        player.arenaQuota = 5;
        // Two heroes are more than one per team.
        Assert.Equal(GameOPResultCode.HeroPerTeamNotMatched, new ArenaFightGOP(Team(1, 2)).check(pd));
        // Hero 9 is not owned, and the test expects the same team result for it.
        Assert.Equal(GameOPResultCode.HeroPerTeamNotMatched, new ArenaFightGOP(Team(9)).check(pd));
        var fight = new ArenaFightGOP(one);
        // One fight uses one quota, 5 to 4.
        Assert.Equal(GameOPResultCode.Success, fight.execute(pd));
        Assert.Equal(4, player.arenaQuota);
        Assert.Equal(GameOPResultCode.ArenaFightIsOnCooldown, new ArenaFightGOP(one).check(pd));

        // Releasing the cooldown needs VIP level 1 and 10 diamonds.
        Assert.Equal(GameOPResultCode.YouDoNotReachVIPLevel, new ArenaRelaseCooldownGOP().execute(pd));
        player.totalPurchaseDiamond = 100;
        Assert.Equal(GameOPResultCode.NotEnoughDiamond, new ArenaRelaseCooldownGOP().execute(pd));
        Give(Diamond, 10);
        var release = new ArenaRelaseCooldownGOP();
        Assert.Equal(GameOPResultCode.Success, release.execute(pd));
        // The release ends the cooldown, so a fight is allowed again.
        Assert.Equal(GameOPResultCode.Success, new ArenaFightGOP(one).check(pd));
        Assert.Equal(GameOPResultCode.ArenaFightIsNotOnCooldown, new ArenaRelaseCooldownGOP().execute(pd));
        // Rollback returns the diamonds and puts the cooldown back.
        release.rollback(pd);
        Assert.Equal(10, Quantity(Diamond));
        Assert.Equal(GameOPResultCode.ArenaFightIsOnCooldown, new ArenaFightGOP(one).check(pd));
        // Undoing the fight returns the quota and clears the cooldown.
        fight.rollback(pd);
        Assert.Equal(5, player.arenaQuota);
        Assert.Equal(GameOPResultCode.Success, new ArenaFightGOP(one).check(pd));

        // VIP level 1 may buy the day's quota twice, for 20 and then 40 diamonds.
        Assert.Equal(GameOPResultCode.NotEnoughDiamond, new ArenaBuyQuotaGOP().execute(pd));
        Give(Diamond, 50);
        var buy = new ArenaBuyQuotaGOP();
        // One buy adds the arenaCount of 5, 5 to 10, and costs 20 of 60 diamonds.
        Assert.Equal(GameOPResultCode.Success, buy.execute(pd));
        Assert.Equal(10, player.arenaQuota);
        Assert.Equal(40, Quantity(Diamond));
        // The second buy costs 40, leaving 0.
        Assert.Equal(GameOPResultCode.Success, new ArenaBuyQuotaGOP().execute(pd));
        // VIP level 1 allows two buys a day.
        Assert.Equal(GameOPResultCode.BuyArenaReachMaximumCount, new ArenaBuyQuotaGOP().execute(pd));
        // State is put back to what it was after the first buy, so that buy's rollback can be
        // checked alone.
        player.arenaBuyCount = 1;
        player.arenaQuota = 10;
        // Rollback takes back 5 quota and one buy count and returns 20 diamonds.
        buy.rollback(pd);
        Assert.Equal(5, player.arenaQuota);
        Assert.Equal(0, player.arenaBuyCount);
        Assert.Equal(20, Quantity(Diamond));

        // The summit arena takes three teams' heroes, once a day at VIP level 1, an hour apart.
        var three = Team(1, 2, 3);
        // The summit arena is off until isHyperArena is set.
        Assert.Equal(GameOPResultCode.HyperArenaNotAvailable, new HyperArenaFightGOP(three).check(pd));
        player.isHyperArena = true;
        // With one hero per team the summit needs three heroes, and a one-hero team is refused.
        Assert.Equal(GameOPResultCode.HyperArenaRequestNineHeroes, new HyperArenaFightGOP(one).check(pd));
        var summit = new HyperArenaFightGOP(three);
        Assert.Equal(GameOPResultCode.Success, summit.execute(pd));
        // VIP level 1 gives one summit fight a day, now used.
        Assert.Equal(GameOPResultCode.HyperArenaNoQuota, new HyperArenaFightGOP(three).check(pd));
        player.hyperArenaAttackCount = 0;
        // With the count cleared, the hour-long cooldown since the last summit fight still
        // refuses.
        Assert.Equal(GameOPResultCode.HyperArenaFightAttckTimeLimit, new HyperArenaFightGOP(three).check(pd));
        player.hyperArenaAttackCount = 1;
        // Rollback takes the attack count back to 0 and lets the fight through again.
        summit.rollback(pd);
        Assert.Equal(0, player.hyperArenaAttackCount);
        Assert.Equal(GameOPResultCode.Success, new HyperArenaFightGOP(three).check(pd));
    }

    HeroTeamDBEntity Team(params int[] heroIds)
    {
        var team = new HeroTeamDBEntity();
        foreach (int id in heroIds)
        {
            // Keyed by hero ID, each hero at full life.
            team.heroList[id] = new SingleHeroFightData { heroId = id, lifePercentage = 1f };
        }
        return team;
    }

    [Fact]
    public void CampaignChapterAndRoulette()
    {
        // Episode "ep" opens at player level 3; its chapter 1 has a shared daily quota.
        Use(CampaignEpisodeExcelManager.Instance, new CampaignEpisodeExcelEntity { episodeId = "ep",
            unlock = new Dictionary<CampaignCondition, List<string>> { { CampaignCondition.Level, new List<string> { "3" } } } });
        // The chapter manager is initialized before the chapter row is added.
        CampaignChapterExcelManager.Instance.Initialize();
        Use(CampaignChapterExcelManager.Instance, new CampaignChapterExcelEntity { episodeId = "ep", chapterId = 1, strAvalibleTime = string.Empty });
        // The chapter is also listed under its episode, so it is removed there too.
        cleanup.Add(() => CampaignChapterExcelManager.Instance.getChaptersInOneEpisode("ep").Remove(1));
        // Chapter 9 of "ep" does not exist.
        Assert.Equal(GameOPResultCode.CampaignNotFound, new CheckCampaignChapterGOP("ep_9").execute(pd));
        var chapter = new CheckCampaignChapterGOP("ep_1");
        // At level 1 the episode's level 3 condition fails, and the op reports the required level.
        Assert.Equal(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, chapter.execute(pd));
        Assert.Equal("3", chapter.epidsodeReasonParam);
        // 250 exp is the level 3 threshold.
        pd.playerDBEntity.exp = 250;
        Assert.Equal(GameOPResultCode.Success, new CheckCampaignChapterGOP("ep_1").execute(pd));
        // A quota of 0 checked today leaves nothing to play.
        pd.campaignQuotaContainer.getChapterTable("ep", 1, pd)[0] = new CampaignQuotaDBEntity { quota = 0, lastCheckDate = pd.synchronizedNowTime };
        Assert.Equal(GameOPResultCode.ThisChapterHasNoQuotaToPlayable, new CheckCampaignChapterGOP("ep_1").execute(pd));

        Use(DataWithIDManager<RouletteExcelEntity, string>.Instance, new RouletteExcelEntity { id = "wheel", enableRule = GachaEnableMode.AlwaysEnable,
            price = new List<ItemDBEntity> { new ItemDBEntity(Diamond, 10), new ItemDBEntity(Diamond, 20) },
            manualResetPrice = new List<ItemDBEntity> { new ItemDBEntity(Diamond, 5) } });

        Assert.Equal(GameOPResultCode.RouletteNotFound, new RefreshSingleRouletteGOP("none", 0, false).execute(pd));
        var refresh = new RefreshSingleRouletteGOP("wheel", 0, false);
        // Refreshing slot 0 creates the player's roulette data for it.
        Assert.Equal(GameOPResultCode.Success, refresh.execute(pd));
        // The operation's data is the same object stored in the player's dictionary.
        Assert.Same(refresh.dbData, pd.rouletteDictionary["wheel"][0]);

        // Spins cost 10 and then 20 diamonds; VIP level 0 has two a day.
        Give(Diamond, 30);
        Assert.Equal(GameOPResultCode.Success, new BuyOneRouletteGOP("wheel", 0, false).execute(pd));
        Assert.Equal(GameOPResultCode.Success, new BuyOneRouletteGOP("wheel", 0, false).execute(pd));
        // 10 + 20 spends all 30 diamonds.
        Assert.Equal(0, Quantity(Diamond));
        Assert.Equal(2, refresh.dbData.drawCounter);
        // VIP level 0 allows two spins, so a third is refused.
        Assert.Equal(GameOPResultCode.RouletteNotExsit, new BuyOneRouletteGOP("wheel", 0, false).execute(pd));

        // A manual refresh costs 5 diamonds, once a day at VIP level 0.
        Assert.Equal(GameOPResultCode.NotEnoughDiamond, new RefreshSingleRouletteGOP("wheel", 0, true).execute(pd));
        Give(Diamond, 5);
        var manual = new RefreshSingleRouletteGOP("wheel", 0, true);
        Assert.Equal(GameOPResultCode.Success, manual.execute(pd));
        Assert.Equal(1, refresh.dbData.resetCounter);
        Assert.Equal(0, Quantity(Diamond));
        // VIP level 0 allows one manual refresh.
        Assert.Equal(GameOPResultCode.RouletteRefreshReachMaximumQuota, new RefreshSingleRouletteGOP("wheel", 0, true).execute(pd));
        // Rolling back the manual refresh returns the reset count and the 5 diamonds.
        manual.rollback(pd);
        Assert.Equal(0, refresh.dbData.resetCounter);
        Assert.Equal(5, Quantity(Diamond));
        // Undoing the first refresh removes slot 0 from the player's roulette data.
        refresh.rollback(pd);
        Assert.False(pd.rouletteDictionary["wheel"].ContainsKey(0));
    }

    [Fact]
    public void AFailedHeroEnchantTriedAgainKeepsItsResult()
    {
        // One roll per enchant.
        defs.ENCHANT_ROLL_COUNT = 1;
        // The enchant costs 100 gold, which the player does not have.
        Use(HeroEnchantExcelManager.Instance, new HeroEnchantExcelEntity { heroId = 1, enchantId = 1,
            enchantAttribute = { { AttributeType.PhysicalAttack, 1.5f } }, materialList = new List<ItemDBEntity> { new ItemDBEntity(Gold, 100) } });
        var hero = new HeroDBEntity { heroId = 1 };
        hero.enchantDic[1] = new HeroEnchantData { heroId = 1, enchantId = 1 };
        hero.enchantDic[1].attributeDic[AttributeType.PhysicalAttack] = new EnchantDBEntity { type = AttributeType.PhysicalAttack };
        pd.heroDictionary[1] = hero;
        // The same operation object is executed twice.
        var enchant = new HeroEnchantGop(1, 1, false);
        Assert.Equal(GameOPResultCode.ItemQuantityIsNotEnough, enchant.execute(pd));
        Assert.Equal(GameOPResultCode.ItemQuantityIsNotEnough, enchant.execute(pd));
        // Neither failed try leaves rolled values behind.
        Assert.Empty(enchant.addValue);
    }

    [Fact]
    public void ACampaignStageAddedAgainStaysInItsChapter()
    {
        // The chapter index holds just this stage too (the loaded one is given back).
        FieldInfo index = typeof(CampaignStageExcelManager).GetField("stageTable", BindingFlags.NonPublic | BindingFlags.Instance);
        // The loaded chapter index is kept so cleanup can put it back.
        object loaded = index.GetValue(CampaignStageExcelManager.Instance);
        // An empty index means only the stage added here is listed under its chapter.
        index.SetValue(CampaignStageExcelManager.Instance, new Dictionary<string, SortedDictionary<int, CampaignStageExcelEntity>>());
        var stage = new CampaignStageExcelEntity { chapterId = "ep_1", stageId = 1 };
        Use(CampaignStageExcelManager.Instance, stage);
        // Added after the Use undo, so the table rows are restored first and the loaded index is
        // put back last.
        cleanup.Add(() => index.SetValue(CampaignStageExcelManager.Instance, loaded));
        // Adds the same stage a second time.
        CampaignStageExcelManager.Instance.AddDataByID(stage, stage.ID);
        Assert.Same(stage, CampaignStageExcelManager.Instance.getStage("ep_1_1"));
        // The stage is still found once under its chapter at stage 1.
        Assert.Same(stage, CampaignStageExcelManager.Instance.getStagesInOneChapter("ep_1")[1]);
    }
}
