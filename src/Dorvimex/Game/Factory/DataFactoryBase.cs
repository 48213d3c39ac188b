/*
 * Builds new game records and log rows from a player's state, with one virtual method per record
 * kind. The factory is a shared instance: setInstance swaps it in and Instance reads it back. Most
 * methods only create the record, copy in the player key or a parent reference, and set starting
 * values. Storage is left to the caller or to a subclass override. The Delete methods do nothing
 * here except DeleteAllMerchantItem. Three methods also register the new record in PlayerData
 * tables. Most log builders copy the current LogTypeAndParams trigger from PlayerData, so set that
 * trigger beforehand if the row is to carry it.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Factory
{
    public abstract class DataFactoryBase
    {
        /// <summary>
        /// This is the shared factory. It is null until setInstance runs, so Instance must not be
        /// read before then.
        /// </summary>
        static DataFactoryBase _instance;

        public static DataFactoryBase Instance { get { return _instance; } }

        /// <summary>
        /// Whichever factory is passed last is what Instance returns to every caller, and passing
        /// null makes Instance null again.
        /// </summary>
        public static void setInstance(DataFactoryBase targetFactory) { _instance = targetFactory; }

        /// <summary>
        /// The base version ignores pData and returns an empty member, and an override can fill or
        /// persist it.
        /// </summary>
        public virtual MemberDBEntity createMember(PlayerData pData)
        {
            MemberDBEntity newMemberDBEntity = new MemberDBEntity();
            return newMemberDBEntity;
        }

        /// <summary>
        /// Links the new player to its member by reference and sets display defaults. The frame
        /// name is a literal, while the nickname and picture come from GameDefinitions.Instance,
        /// which must already be available.
        /// </summary>
        public virtual PlayerDBEntity createPlayer(PlayerData pData, MemberDBEntity member)
        {
            PlayerDBEntity playerDBEntity = new PlayerDBEntity();
            playerDBEntity.memberDBEntity = member;

            playerDBEntity.nickname = GameDefinitions.Instance.DEFAULT_NICKNAME;

            playerDBEntity.frameName = "DefaultFrameName";
            playerDBEntity.picName = GameDefinitions.Instance.DEFAULT_PLAYER_PIC;

            return playerDBEntity;
        }

        /// <summary>
        /// This and the other one-line builders (item, mail, campaign stage, star, arena) only set
        /// the owner reference or key and return.
        /// </summary>
        public virtual HeroDBEntity createHero(PlayerData pData, PlayerDBEntity player) { HeroDBEntity newHeroDBEntity = new HeroDBEntity(); newHeroDBEntity.player = player; return newHeroDBEntity; }

        public virtual HeroSkillDBEntity createHeroSkill(PlayerData pData, HeroDBEntity hero)
        {
            HeroSkillDBEntity newHeroSkill = new HeroSkillDBEntity();

            // The skill links to its hero only through heroKey, copied now, so it holds whatever
            // key the hero has at this moment.
            newHeroSkill.heroKey = hero.heroKey;

            return newHeroSkill;
        }

        public virtual ItemDBEntity createItem(PlayerData pData, PlayerDBEntity player) { ItemDBEntity newItemDBEntity = new ItemDBEntity(); newItemDBEntity.player = player; return newItemDBEntity; }

        public virtual HeroEquipDBEntity createEquip(PlayerData pData, HeroDBEntity hero)
        {
            HeroEquipDBEntity newEquipDBEntity = new HeroEquipDBEntity();

            newEquipDBEntity.hero = hero;

            return newEquipDBEntity;
        }

        public virtual MerchantDBEntity createMerchant(PlayerData pData, PlayerDBEntity player)
        {
            MerchantDBEntity newMerchantEntity = new MerchantDBEntity();
            newMerchantEntity.latestUpdateTime = GameDefinitions.DATETIME_MIN_VALUE;
            newMerchantEntity.player = player;
            return newMerchantEntity;
        }

        public virtual MerchantItemDBEntity createMerchantItem(PlayerData pData, MerchantDBEntity merchant)
        {
            MerchantItemDBEntity newMerchantItemEntity = new MerchantItemDBEntity();
            newMerchantItemEntity.merchant = merchant;
            return newMerchantItemEntity;
        }

        public virtual void DeleteMerchant(PlayerData pData, MerchantDBEntity merchant) { }

        /// <summary>
        /// This is the only delete that does work in the base class: it empties the merchant's
        /// itemTable in memory. Removing a single item or the merchant itself does nothing unless a
        /// subclass overrides it.
        /// </summary>
        public virtual void DeleteAllMerchantItem(PlayerData pData, MerchantDBEntity merchant) { merchant.itemTable.Clear(); }

        public virtual void DeleteMerchantItem(PlayerData pData, MerchantItemDBEntity merchantItem) { }


        public virtual GachaTimeDBEntity CreateGacha(PlayerData pData, PlayerDBEntity player)
        {
            GachaTimeDBEntity newGacha = new GachaTimeDBEntity();
            newGacha.player = player;
            return newGacha;
        }
        /// <summary>
        /// The mail is tied to its receiver by key only, so the receiving player's entity is not
        /// needed here.
        /// </summary>
        public virtual MailDBEntity createMail(PlayerData pData, int recieverKey) { MailDBEntity mailDBEntity = new MailDBEntity(); mailDBEntity.recieverKey = recieverKey; return mailDBEntity; }
        public virtual void DeleteMail(PlayerData pData, MailDBEntity mail) { }
        public virtual CampaignQuotaDBEntity createCampaignStage(PlayerData pData, PlayerDBEntity playerData) { CampaignQuotaDBEntity newRecord = new CampaignQuotaDBEntity(); newRecord.player = playerData; return newRecord; }
        public virtual StarDBEntity createStarRecord(PlayerData pData, PlayerDBEntity playerDB) { StarDBEntity newRecord = new StarDBEntity(); newRecord.playerDBEntity = playerDB; return newRecord; }
        /// <summary>
        /// Arena records store both participants as plain keys, with no player reference.
        /// </summary>
        public virtual ArenaRecordDBEntity createArenaRecord(PlayerData pData, int attackerKey, int defenderKey) { ArenaRecordDBEntity newEntity = new ArenaRecordDBEntity(); newEntity.attackerKey = attackerKey; newEntity.defenderKey = defenderKey; return newEntity; }


        public virtual MissionRecordDBEntity createMissionRecord(PlayerData pData, PlayerDBEntity playerData)
        {
            MissionRecordDBEntity newEntity = new MissionRecordDBEntity();
            // Mission records, hero teams and the later key-based records keep playerKey rather
            // than the PlayerDBEntity reference used by hero, item and merchant records.
            newEntity.playerKey = playerData.playerKey;

            return newEntity;
        }
        public virtual GuildMissionRecordDBEntity createGuildMissionRecord(GuildContainer guild)
        {
            GuildMissionRecordDBEntity newEntity = new GuildMissionRecordDBEntity();
            // Reads the key through guild.guildData, so both the guild and its guildData must be
            // set.
            newEntity.guildKey = guild.guildData.guildKey;

            return newEntity;
        }
        public virtual PlayerHistoryDBEntity createHistoryDBEntity(PlayerData pData, int playerKey)
        {
            PlayerHistoryDBEntity newEntity = new PlayerHistoryDBEntity();
            newEntity.playerKey = playerKey;
            return newEntity;
        }
        public virtual HeroTeamDBEntity createHeroTeam(PlayerData pData, PlayerDBEntity playerData)
        {
            HeroTeamDBEntity entity = new HeroTeamDBEntity();
            entity.playerKey = playerData.playerKey;
            return entity;
        }
        public virtual FarQuestEnemyDBEntity createFarQuestEnemy(PlayerData pData)
        {
            FarQuestEnemyDBEntity entity = new FarQuestEnemyDBEntity();
            return entity;
        }
        public virtual FarQuestChestDBEntity createFarQuestChest(PlayerData pData, int playerKey)
        {
            FarQuestChestDBEntity entity = new FarQuestChestDBEntity();
            entity.playerKey = playerKey;
            return entity;
        }
        public virtual VIPGiftDBEntity createVIPGiftEntity(PlayerData pData, int playerKey)
        {
            VIPGiftDBEntity entity = new VIPGiftDBEntity();
            entity.playerKey = playerKey;
            return entity;
        }
        public virtual GuildMerchantDBEntity createGuildMerchant(PlayerData pData, int playerKey, string merchantId)
        {
            GuildMerchantDBEntity entity = new GuildMerchantDBEntity();
            entity.playerKey = playerKey;
            entity.merchantId = merchantId;
            return entity;
        }

        public virtual DecorationDBEntity createDecorationData(PlayerData playerData)
        {
            DecorationDBEntity entity = new DecorationDBEntity();
            // Reads through playerData.playerDBEntity, so that must be loaded. unlockTime starts
            // at the player's registration time while the state stays NotUnlock.
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.unlockTime = playerData.playerDBEntity.registerTime;
            entity.decorationUnlock = DecorationUnlockType.NotUnlock;
            return entity;
        }

        public virtual RaidBossRecordDBEntity createRaidBossRecordData(PlayerData playerData, int bossKey, long damage, HeroTeamDBEntity heroTeam)
        {
            RaidBossRecordDBEntity entity = new RaidBossRecordDBEntity();
            entity.attackerLevel = playerData.playerDBEntity.levelData.level;
            entity.attackerNickName = playerData.playerDBEntity.nickname;
            entity.attackerKey = playerData.playerDBEntity.playerKey;
            // The attack time comes from synchronizedNowTime, the player's synchronized clock, not
            // from DateTime.Now.
            entity.attackTime = playerData.synchronizedNowTime;
            entity.bossKey = bossKey;
            entity.damage = damage;
            // A missing team is recorded as the string "0"; otherwise the team turns itself into a
            // string using playerData.
            if (heroTeam != null)
            {
                entity.usingTeamString = heroTeam.ToString(playerData);
            }
            else
            {
                entity.usingTeamString = "0";
            }
            // Every new raid record starts with reward eligibility off.
            entity.isAbleToGetReward = false;
            return entity;
        }
        public virtual GuardianChestDBEntity createGuardianChest(PlayerData playerData, int chestGroupId)
        {
            GuardianChestDBEntity entity = new GuardianChestDBEntity();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            // Charging is measured from the creation time, and the count starts at
            // GUARDIAN_CHEST_START_COUNT.
            entity.previousChargeTime = playerData.synchronizedNowTime;
            entity.chestGroupId = chestGroupId;
            entity.currentCount = GameDefinitions.Instance.GUARDIAN_CHEST_START_COUNT;
            return entity;
        }
        public virtual RouletteDBEntity createRouletteData(PlayerData playerData)
        {
            RouletteDBEntity entity = new RouletteDBEntity();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            // itemEntry starts as an empty list rather than null, so callers can add entries
            // straight away.
            entity.itemEntry = new List<RouletteDBEntity.RouletteDBEntityEntry>();
            entity.lastUpdateTime = GameDefinitions.DATETIME_MIN_VALUE;
            return entity;
        }
        public virtual XOperation_AccumPayment_Record createAccumPaymentRecord(PlayerData playerData, int xopKey, int mainId)
        {
            XOperation_AccumPayment_Record entity = new XOperation_AccumPayment_Record();
            // updateTime comes from the synchronized clock. The record is keyed by player,
            // operation key and main id.
            entity.updateTime = playerData.synchronizedNowTime;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.xopKey = xopKey;
            entity.accuMainId = mainId;
            return entity;
        }
        public virtual XOperation_Personal_Record createXOpPersonalRecord(PlayerData playerData, int xopKey)
        {
            XOperation_Personal_Record entity = new XOperation_Personal_Record();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.xopBaseKey = xopKey;
            return entity;
        }
        public virtual ChapterBonusAqurieDBEntity createChapterBonusData(PlayerData playerData, ChapterBonusExcelEntity cb, int xopId)
        {
            ChapterBonusAqurieDBEntity entity = new ChapterBonusAqurieDBEntity();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            // Copies id, chapter and required stars from the cb row into the record, and the
            // acquisition flag starts false.
            entity.chapterBonusId = cb.id;
            entity.chapterId = cb.chapterId;
            entity.requireStars = cb.requireStars;
            entity.isAqurie = false;
            entity.xopId = xopId;
            return entity;
        }

        public virtual PlayerFlagDBEntity CreatePlayerFlag(PlayerData playerData, string flagId)
        {
            PlayerFlagDBEntity entity = new PlayerFlagDBEntity();
            entity.playerFlagId = flagId;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            return entity;
        }

        public virtual SigilDBEntity CreateSigil(PlayerData pdata, int star, List<string> availableCat = null, List<string> availablePos = null, List<string> avaiablePrefix = null)
        {
            // The optional lists, which may be null, go unchanged to the SigilDBEntity
            // constructor, and that constructor decides what null means.
            SigilDBEntity entity = new SigilDBEntity(pdata.playerDBEntity.playerKey, star, availableCat, availablePos, avaiablePrefix);
            return entity;
        }

        public virtual WeightedGiftDBEntity CreateWeightedGift(PlayerData playerData, int weightedGiftId)
        {
            WeightedGiftDBEntity entity = new WeightedGiftDBEntity(playerData, weightedGiftId);
            return entity;
        }

        /// <summary>
        /// グールアカウント用
        /// </summary>
        public virtual LogDBEntity createLog()
        {
            LogDBEntity entity = new LogDBEntity();
            return entity;
        }

        public virtual LogDBEntity createLog(PlayerData pData)
        {
            LogDBEntity entity = new LogDBEntity(pData);
            return entity;
        }

        public virtual LogItemDBEntity createItemLog(PlayerData playerData, GainItemGOP gainItemGOP, ItemDBEntity before, ItemDBEntity after)
        {
            // Builds the shared fields first, then marks the row as a gain and takes item id,
            // quantity and quantity points from the gain operation.
            LogItemDBEntity entity = createItemLog(playerData, before, after);
            entity.isGain = true;
            entity.itemId = gainItemGOP.itemId;
            entity.changeQ = gainItemGOP.quantity;
            entity.changeQP = gainItemGOP.quantityPoint;
            return entity;
        }

        public virtual LogItemDBEntity createItemLog(PlayerData playerData, DeleteItemGOP deleteItemGOP, ItemDBEntity before, ItemDBEntity after)
        {
            LogItemDBEntity entity = createItemLog(playerData, before, after);
            entity.isGain = false;
            entity.itemId = deleteItemGOP.itemId;
            entity.changeQ = deleteItemGOP.quantity;
            // Deletions record no quantity-point change, so changeQP is always 0 on this path.
            entity.changeQP = 0;
            return entity;
        }

        /// <summary>
        /// アイテム増えたり減ったりしたログ、共通データだけ作る
        /// </summary>
        protected LogItemDBEntity createItemLog(PlayerData playerData, ItemDBEntity before, ItemDBEntity after)
        {
            LogItemDBEntity entity = new LogItemDBEntity();

            // operationCounter and the request fields come from playerData.logTypeAndParams, so
            // every row made after one setRequestTrigger call shares the same counter.
            // memberDBEntity and playerDBEntity must both be loaded.
            entity.operationCounter = playerData.logTypeAndParams.operationCounter;
            entity.memberKey = playerData.memberDBEntity.memberKey;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.serverId = playerData.playerDBEntity.serverId;
            // Log time is the machine's local clock via DateTime.Now, unlike the
            // synchronizedNowTime used by the game records above.
            entity.logTime = DateTime.Now;

            // Stores both snapshots. For example, a gain of 3 on an item holding 10 gives beforeQ
            // 10 and afterQ 13, which can be checked against changeQ.
            entity.beforeQ = before.quantity;
            entity.beforeQP = before.quantityPoint;
            entity.afterQ = after.quantity;
            entity.afterQP = after.quantityPoint;

            entity.requestType = playerData.logTypeAndParams.requestType;
            entity.param1 = playerData.logTypeAndParams.param1;
            entity.param2 = playerData.logTypeAndParams.param2;
            entity.param3 = playerData.logTypeAndParams.param3;
            entity.param4 = playerData.logTypeAndParams.param4;

            return entity;
        }

        public virtual LogHeroEquipDBEntity createHeroEquipLog(PlayerData playerData, HeroGetEquipGOP gop)
        {
            LogHeroEquipDBEntity entity = new LogHeroEquipDBEntity();
            // Equip logs copy only operationCounter from the trigger, not requestType or the
            // params. They read the rank from gop.hero and the item id from gop.item, so both must
            // be set.
            entity.operationCounter = playerData.logTypeAndParams.operationCounter;
            entity.memberKey = playerData.memberDBEntity.memberKey;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.serverId = playerData.playerDBEntity.serverId;
            entity.logTime = DateTime.Now;
            entity.heroId = gop.heroId;
            entity.heroRank = gop.hero.rank;
            entity.equipPos = gop.equipPos;
            entity.equipItemId = gop.item.itemId;
            return entity;
        }

        public virtual LogHeroEquipDBEntity createHeroEquipLog(PlayerData playerData, HeroCombineAndEquipGOP gop)
        {
            LogHeroEquipDBEntity entity = new LogHeroEquipDBEntity();
            // Fills the same fields as the HeroGetEquipGOP overload, read from the
            // combine-and-equip operation instead.
            entity.operationCounter = playerData.logTypeAndParams.operationCounter;
            entity.memberKey = playerData.memberDBEntity.memberKey;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.serverId = playerData.playerDBEntity.serverId;
            entity.logTime = DateTime.Now;
            entity.heroId = gop.heroId;
            entity.heroRank = gop.hero.rank;
            entity.equipPos = gop.equipPos;
            entity.equipItemId = gop.item.itemId;
            return entity;
        }


        public virtual LogHeroChangeDBEntity createHeroChangeLog(PlayerData playerData, HeroGainExpGOP gop)
        {
            // Starts from the shared fields, then records the level snapshot before and after the
            // exp gain.
            LogHeroChangeDBEntity entity = createHeroChangeLog(playerData);
            entity.changeType = HeroChangeType.ExpGain;
            entity.heroId = gop.heroId;

            entity.gainValue = gop.exp;
            // Example: a gain of 50 that takes a hero from level 3 with 40 exp to level 4 with 10
            // exp gives fromLevel 3, fromExpValue 40, toLevel 4, toExpValue 10 and gainValue 50.
            entity.fromTotalExp = gop.oldLevel.totalExp;
            entity.fromLevel = gop.oldLevel.level;
            entity.fromExpValue = gop.oldLevel.currentExp;
            entity.toTotalExp = gop.newLevel.totalExp;
            entity.toLevel = gop.newLevel.level;
            entity.toExpValue = gop.newLevel.currentExp;

            return entity;
        }

        public virtual LogHeroChangeDBEntity createHeroChangeLog(PlayerData playerData, HeroRankUpGOP gop)
        {
            LogHeroChangeDBEntity entity = createHeroChangeLog(playerData);
            entity.changeType = HeroChangeType.RankUp;
            entity.heroId = gop.heroId;

            // Rank changes reuse the level fields. fromLevel and toLevel hold the old and new
            // rank, both exp values are 0, and both total-exp fields take the hero's current exp,
            // so they are equal.
            entity.gainValue = 0;
            entity.fromTotalExp = gop.hero.exp;
            entity.fromLevel = gop.oldRank;
            entity.fromExpValue = 0;
            entity.toTotalExp = gop.hero.exp;
            entity.toLevel = gop.newRank;
            entity.toExpValue = 0;

            return entity;
        }

        public virtual LogHeroChangeDBEntity createHeroChangeLog(PlayerData playerData, HeroStarUpGOP gop)
        {
            LogHeroChangeDBEntity entity = createHeroChangeLog(playerData);
            entity.changeType = HeroChangeType.StarUp;
            entity.heroId = gop.heroId;

            // Star changes follow the rank-up layout, with fromLevel and toLevel holding the old
            // and new star counts.
            entity.gainValue = 0;
            entity.fromTotalExp = gop.hero.exp;
            entity.fromLevel = gop.oldStar;
            entity.fromExpValue = 0;
            entity.toTotalExp = gop.hero.exp;
            entity.toLevel = gop.newStar;
            entity.toExpValue = 0;

            return entity;
        }

        /// <summary>
        /// ヒーローが増えたり減ったりしたログ、共通データだけ作る
        /// </summary>
        protected LogHeroChangeDBEntity createHeroChangeLog(PlayerData playerData)
        {
            LogHeroChangeDBEntity entity = new LogHeroChangeDBEntity();

            // Holds the common fields for every hero change row, and each caller then sets the
            // change type, hero and value fields.
            entity.operationCounter = playerData.logTypeAndParams.operationCounter;
            entity.memberKey = playerData.memberDBEntity.memberKey;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.serverId = playerData.playerDBEntity.serverId;
            entity.logTime = DateTime.Now;

            entity.requestType = playerData.logTypeAndParams.requestType;
            entity.param1 = playerData.logTypeAndParams.param1;
            entity.param2 = playerData.logTypeAndParams.param2;
            entity.param3 = playerData.logTypeAndParams.param3;
            entity.param4 = playerData.logTypeAndParams.param4;

            return entity;
        }

        // リアルゲーム用。ローカルでは呼ばれない
        public virtual void deleteItemLog(PlayerData pData, LogItemDBEntity itemLog)
        {
        }

        public virtual LogPlayerExpDBEntity createLogPlayerExp(PlayerData playerData, PlayerGainExpGOP gop)
        {
            LogPlayerExpDBEntity entity = new LogPlayerExpDBEntity();

            // Player exp logs build the shared fields inline and copy the full trigger, the same
            // as the item and hero change logs.
            entity.operationCounter = playerData.logTypeAndParams.operationCounter;
            entity.memberKey = playerData.memberDBEntity.memberKey;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.serverId = playerData.playerDBEntity.serverId;
            entity.logTime = DateTime.Now;

            // Uses the same before/after layout as the hero exp log, taken from the player's old
            // and new level.
            entity.gainValue = gop.exp;
            entity.fromTotalExp = gop.oldLevel.totalExp;
            entity.fromLevel = gop.oldLevel.level;
            entity.fromExpValue = gop.oldLevel.currentExp;
            entity.toTotalExp = gop.newLevel.totalExp;
            entity.toLevel = gop.newLevel.level;
            entity.toExpValue = gop.newLevel.currentExp;

            entity.requestType = playerData.logTypeAndParams.requestType;
            entity.param1 = playerData.logTypeAndParams.param1;
            entity.param2 = playerData.logTypeAndParams.param2;
            entity.param3 = playerData.logTypeAndParams.param3;
            entity.param4 = playerData.logTypeAndParams.param4;

            return entity;
        }

        public virtual LogPaymentDBEntity createLogPayment(PlayerData playerData)
        {
            LogPaymentDBEntity entity = new LogPaymentDBEntity();
            // Payment and campaign logs carry only identity and time. No trigger data is copied,
            // and the caller fills everything else.
            entity.memberKey = playerData.memberDBEntity.memberKey;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.serverId = playerData.playerDBEntity.serverId;
            entity.logTime = DateTime.Now;

            return entity;
        }

        public virtual LogCampaignDBEntity createLogCampaign(PlayerData playerData)
        {
            LogCampaignDBEntity entity = new LogCampaignDBEntity();
            entity.memberKey = playerData.memberDBEntity.memberKey;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.serverId = playerData.playerDBEntity.serverId;
            entity.logTime = DateTime.Now;

            return entity;
        }

        public virtual XOperation_Exchange_Record createXOperationExchangeRecord(PlayerData playerData, int exchangeKey, int xopKey)
        {
            XOperation_Exchange_Record entity = new XOperation_Exchange_Record();
            entity.exchangeKey = exchangeKey;
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.xopBaseKey = xopKey;

            // Creates the inner table for this operation the first time the operation is seen.
            if (!playerData.exchangeRecordTable.ContainsKey(xopKey))
            {
                playerData.exchangeRecordTable.Add(xopKey, new Dictionary<int, XOperation_Exchange_Record>());
            }

            // Only the first record for an operation and exchange pair is stored. For example, a
            // second call with xopKey 5 and exchangeKey 3 returns a new record while the table
            // keeps the first one.
            if (!playerData.exchangeRecordTable[xopKey].ContainsKey(exchangeKey))
            {
                playerData.exchangeRecordTable[xopKey].Add(exchangeKey, entity);
            }

            return entity;
        }

        public virtual XOperation_Daily_Record createXOperationDailyRecord(PlayerData playerData, int xOpKey)
        {
            XOperation_Daily_Record entity = new XOperation_Daily_Record();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.dailyBaseKey = xOpKey;
            entity.currentDays = 0;
            entity.isTodaySignIn = false;
            // Adds the record to dailyRecordTable without first checking for the key, so call this
            // only when no record exists yet for xOpKey.
            playerData.dailyRecordTable.Add(xOpKey, entity);

            return entity;
        }

        public virtual XOperation_Payment_Record createXOpPaymentRecord(PlayerData playerData, int xOpKey)
        {
            XOperation_Payment_Record entity = new XOperation_Payment_Record();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.paymentBaseKey = xOpKey;
            // Payment records start with zero days, zero payment and the bonus not taken. Unlike
            // the daily record, they are not added to any PlayerData table.
            entity.currentDays = 0;
            entity.isBonusGet = false;
            entity.todayPaymentValue = 0;

            return entity;
        }

        public virtual ExceptionExchangeDBEntity createExceptionExchangeData(PlayerData playerData, int mainId)
        {
            ExceptionExchangeDBEntity entity = new ExceptionExchangeDBEntity();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.mainId = mainId;
            entity.gainItemsRule = new List<ExceptionExchangeItemEntry>();
            // Like the daily record, this is added to exExchangeTable with no existence check, so
            // mainId must not already be present.
            playerData.exExchangeTable.Add(mainId, entity);

            return entity;
        }

        public virtual PeriodBonusDBEntity createPeriodBonusDBEntity(PlayerData playerData, string periodId)
        {
            PeriodBonusDBEntity entity = new PeriodBonusDBEntity();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.periodId = periodId;
            // A new period bonus starts as not yet acquired today.
            entity.isAquireToday = false;

            return entity;
        }

        /// <summary>
        /// The base version ignores serverId and giftId and returns a fresh record stamped with the
        /// current time, without looking up an existing one.
        /// </summary>
        public virtual XOperation_Gift_ServerRecord getOrCreateServerGiftRecord(int serverId, int giftId)
        {
            XOperation_Gift_ServerRecord entity = new XOperation_Gift_ServerRecord();
            entity.prevUpdateTime = DateTime.Now;

            return entity;
        }

        public virtual XOperation_Gift_PersonalRecord createPersonalGiftRecord(PlayerData playerData, int giftId)
        {
            XOperation_Gift_PersonalRecord entity = new XOperation_Gift_PersonalRecord();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.giftId = giftId;
            entity.prevUpdateTime = DateTime.Now;
            return entity;
        }

        public virtual LogHeroUsageDBEntity createHeroUsageRecord(PlayerData pdata, int heroId, string opName, string stageId = null)
        {
            // Captures the player's highestMonsterLevel at the moment of use. stageId stays null
            // when the caller gives none.
            LogHeroUsageDBEntity entity = new LogHeroUsageDBEntity(pdata.playerDBEntity.playerKey, pdata.playerDBEntity.serverId, heroId, opName, pdata.playerDBEntity.highestMonsterLevel, stageId);
            return entity;
        }

        public virtual LogRealPVPSeasonDBEntity createRealPVPSeasonRecord(int season, PlayerDBEntity playerDBEntity)
        {
            LogRealPVPSeasonDBEntity entity = new LogRealPVPSeasonDBEntity(season, playerDBEntity);
            return entity;
        }

        public virtual XOperation_WeightedGiftRecord createXOPerationWeightedGiftRecord(int xOpKey, PlayerData playerData)
        {
            XOperation_WeightedGiftRecord entity = new XOperation_WeightedGiftRecord();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.xOp_key = xOpKey;
            // This record is stamped with DateTime.Now, while the puzzle bonus record below sets
            // no time.
            entity.logTime = DateTime.Now;
            return entity;
        }

        public virtual XOperation_PuzzleBonusRecord createXOperationPuzzleBonusRecord(int xOpKey, PlayerData playerData)
        {
            var entity = new XOperation_PuzzleBonusRecord();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.xOp_key = xOpKey;
            return entity;
        }
    }
}
