/*
 * Holds one player's saved game state as a Protocol Buffers contract, and answers game queries
 * from it. Most state lives in keyed tables that server updates merge into: items, heroes,
 * merchants, mail, hero teams, decorations and the operation records. Local time is tied to the
 * server by an offset: recomputeAllAfterGetDataFromServer derives it from serverTime, and
 * synchronizedNowTime adds it to the local clock for cooldown, energy and decoration timestamps.
 * Other checks read spreadsheet managers (stages, level constraints, gachas, decorations) against
 * this state, and computPlayerLevelUp reports level gains through levelUpCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    ///     當使用Protocol Buffers函式庫時，對類別進行實例化或者反實例化的話，會呼叫到Parameter-Less的Constructor
    ///     不論建構式宣告成何種Scope，都會被呼叫到，亦即無法透過宣告建構式成private類別去阻止反實例化過程中使用此建構式。
    ///     所以只能透過在此類別中宣告一個protected/internal/public到Parameter-Less的Constructor，並實作它。
    ///     如果有繼承此類別的類別，也需要實作它。
    ///     但我們的目的是要讓使用者避免直接使用此建構式來實例化物件，也只有反實例化serialize後的資料流才會使用此建構式，所以在註解中標記上已obsolete，
    ///     以提醒使用者勿直接使用。
    ///     [Obsolete("Please avoid to use this constructor anyway! Because this constructor will be called in the process of Protocol Buffer serialization!"
    ///     )]
    /// </summary>

    [ProtoContract]
    public class PlayerData
    {
        /// <summary>
        /// 真實玩家PVP記錄的最大筆數
        /// </summary>
        public const int REAL_PVP_RECORD_MAX_COUNT = 10;

        /// <summary>
        /// 玩家的會員資料
        /// </summary>
        [ProtoMember(10)] public MemberDBEntity memberDBEntity;
        /// <summary>
        /// 玩家資料
        /// </summary>
        [ProtoMember(20)] public PlayerDBEntity playerDBEntity;

        /// <summary>
        ///     道具的DICTIONARY key是itemKey
        /// </summary>
        [ProtoMember(30)] public Dictionary<int, ItemDBEntity> itemDictionary = new Dictionary<int, ItemDBEntity>();

        /// <summary>
        ///     英雄的DICTIONARY key是heroKey
        /// </summary>
        [ProtoMember(40)] public Dictionary<int, HeroDBEntity> heroDictionary = new Dictionary<int, HeroDBEntity>();

        /// <summary>
        ///     商人的DICTIONARY key是merchantID
        /// </summary>
        [ProtoMember(50)] public Dictionary<string, MerchantDBEntity> merchantDictionary = new Dictionary<string, MerchantDBEntity>();

        /// <summary>
        /// 玩家抽卡時間記錄資料(已改為所有的抽卡檔，只有requireType不為Item的抽卡檔，才會有抽卡時間記錄。
        /// Dictionary<gachaId, Dictionary<xopId, GachaTimeDBEntity>>
        /// </summary>
        [ProtoMember(60)] public Dictionary<string, Dictionary<int, GachaTimeDBEntity>> gachaDictionary =
            new Dictionary<string, Dictionary<int, GachaTimeDBEntity>>();
        /// <summary>
        /// 玩家撒幣記錄資料(已改為所有的抽卡檔，只有requireType不為Item的抽卡檔，才會有撒幣時間記錄。
        /// Dictionary<rouletteId, Dictionary<xopId, RouletteDBEntity>>
        /// </summary>
        [ProtoMember(64)] public Dictionary<string, Dictionary<int, RouletteDBEntity>> rouletteDictionary =
          new Dictionary<string, Dictionary<int, RouletteDBEntity>>();

        /// <summary>
        ///     郵件
        /// </summary>
        [ProtoMember(70)] public SortedDictionary<int, MailDBEntity> mailDictionary = new SortedDictionary<int, MailDBEntity>();

        /// <summary>
        /// checkStageProgress asks this container whether a stage is passed, passing this
        /// PlayerData along with the stage ID.
        /// </summary>
        [ProtoMember(80)] public CampaignQuotaContainer campaignQuotaContainer = new CampaignQuotaContainer();

        [ProtoMember(83)] public StarContainer starContainer = new StarContainer();

        [ProtoMember(85)] public Dictionary<int, Dictionary<int, ChapterBonusAqurieDBEntity>> chapterBonusTable =
            new Dictionary<int, Dictionary<int, ChapterBonusAqurieDBEntity>>();

        /// <summary>
        /// init clears this list.
        /// </summary>
        [ProtoMember(90)] public List<ArenaRecordDBEntity> arenaRecords = new List<ArenaRecordDBEntity>();

        //廳
        [ProtoMember(100)] public GuildContainer guildContainer = new GuildContainer();

        /// <summary>
        /// recomputeAllAfterGetDataFromServer re-adds all its records after a server refresh, and
        /// MissionCompareFunction passes it to each mission's availability check.
        /// </summary>
        [ProtoMember(120)] public MissionController missionController = new MissionController();

        /// <summary>
        /// Outer key is the team type and inner key is the team index; getHeroTeam creates missing
        /// inner tables and teams on demand, so reads can add entries.
        /// </summary>
        [ProtoMember(130)]
        public Dictionary<HeroTeamType, Dictionary<int, HeroTeamDBEntity>> heroTeamTable =
            new Dictionary<HeroTeamType, Dictionary<int, HeroTeamDBEntity>>();

        /// <summary>
        /// A SortedDictionary enumerates in ascending key order, unlike the plain Dictionary tables
        /// here.
        /// </summary>
        [ProtoMember(140)] public SortedDictionary<int, FarQuestEnemyDBEntity> farQuestEnemyTable = new SortedDictionary<int, FarQuestEnemyDBEntity>();

        [ProtoMember(150)] public SortedDictionary<int, FarQuestChestDBEntity> farQuestChestTable = new SortedDictionary<int, FarQuestChestDBEntity>();
        [ProtoMember(160)] public Dictionary<int, VIPGiftDBEntity> vipGiftTable = new Dictionary<int, VIPGiftDBEntity>();
        [ProtoMember(170)] public Dictionary<string, PlayerFlagDBEntity> flagTable = new Dictionary<string, PlayerFlagDBEntity>();

        [ProtoMember(180)] public Dictionary<int, ExceptionExchangeDBEntity> exExchangeTable = new Dictionary<int, ExceptionExchangeDBEntity>();

        /// <summary>
        /// Keyed by product id, as alreadyFirstPaid looks it up; a key's list may be null, and that
        /// lookup allows for it.
        /// </summary>
        [ProtoMember(190)] public Dictionary<string, List<LogPaymentDBEntity>> logPaymentTable = new Dictionary<string, List<LogPaymentDBEntity>>();


        [ProtoMember(191)] public Dictionary<int, GuardianChestDBEntity> guardianChestTable = new Dictionary<int, GuardianChestDBEntity>();
        /// <summary>
        /// Has no ProtoMember attribute, so it is not serialized; it starts as zero, which makes
        /// synchronizedNowTime equal local time until recomputeAllAfterGetDataFromServer sets it.
        /// </summary>
        private TimeSpan m_serverClientAdjustTime = default(TimeSpan);
        /// <summary>
        /// Server clock value carried with the data; recomputeAllAfterGetDataFromServer turns it
        /// into the server-minus-local offset.
        /// </summary>
        [ProtoMember(200)] public DateTime serverTime = default(DateTime);

        [ProtoMember(220)] public Dictionary<string, GuildMerchantDBEntity> guildMerchantList = new Dictionary<string, GuildMerchantDBEntity>();

        /// <summary>
        /// Keyed by decorationId; tryToConstructDecorationTable adds rows only for ids not yet
        /// present.
        /// </summary>
        [ProtoMember(230)] public Dictionary<int, DecorationDBEntity> decorationTable = new Dictionary<int, DecorationDBEntity>();

        [ProtoMember(240)] public Dictionary<int, Dictionary<int, XOperation_Exchange_Record>> exchangeRecordTable =
            new Dictionary<int, Dictionary<int, XOperation_Exchange_Record>>();

        [ProtoMember(250)] public Dictionary<int, XOperation_Daily_Record> dailyRecordTable = new Dictionary<int, XOperation_Daily_Record>();

        [ProtoMember(260)] public Dictionary<int, XOperation_Payment_Record> paymentRecordTable = new Dictionary<int, XOperation_Payment_Record>();

        [ProtoMember(270)] public Dictionary<int, XOperation_Gift_PersonalRecord> personalGiftRecordTable =
            new Dictionary<int, XOperation_Gift_PersonalRecord>();

        [ProtoMember(280)] public Dictionary<string, PeriodBonusDBEntity> periodBonusTable = new Dictionary<string, PeriodBonusDBEntity>();

        [ProtoMember(290)] public Dictionary<int, Dictionary<int, XOperation_AccumPayment_Record>> accumPaymentTable =
            new Dictionary<int, Dictionary<int, XOperation_AccumPayment_Record>>();

        [ProtoMember(300)] public Dictionary<int, XOperation_Personal_Record> xopPersonalRecord = new Dictionary<int, XOperation_Personal_Record>();
        [ProtoMember(310)] public MilkGiftPersonalRecordDBEntity milkGiftPersonalRecord = new MilkGiftPersonalRecordDBEntity();
        /// <summary>
        /// Keyed by a package record object rather than a payment id, so getMilkGiftDataByPaymentId
        /// must scan every pair to find one.
        /// </summary>
        [ProtoMember(320)] public Dictionary<MilkGiftPackageRecord, List<MilkGiftItemRecord>> milkGiftItemRecord = new Dictionary<MilkGiftPackageRecord, List<MilkGiftItemRecord>>();
        /// <summary>
        /// Flat list shared by all heroes; each hero's sigilDic is rebuilt from it by matching
        /// heroKey in the Refresh sigil methods.
        /// </summary>
        [ProtoMember(330)] public List<SigilDBEntity> sigilList = new List<SigilDBEntity>();
        [ProtoMember(340)] public PaymentActivityDBEntity paymentActivity = new PaymentActivityDBEntity();

        // EX抽圖鑑紀錄
        [ProtoMember(350)] public List<WeightedGiftDBEntity> weightedGiftList;
        /// <summary>
        /// addWeightedGiftRecords appends to the list under an existing key instead of replacing
        /// it.
        /// </summary>
        [ProtoMember(360)] public Dictionary<int, List<XOperation_WeightedGiftRecord>> xopWeightedGiftRecords =
                new Dictionary<int, List<XOperation_WeightedGiftRecord>>();

        /// <summary>
        /// updatePuzzleBonusRecords overwrites the whole record stored under its xOp_key.
        /// </summary>
        [ProtoMember(370)] public Dictionary<int, XOperation_PuzzleBonusRecord> xopPuzzleBonusRecords =
                new Dictionary<int, XOperation_PuzzleBonusRecord>();

        /// <summary>
        /// 新增Log需要的參數列表
        /// </summary>
        public LogTypeAndParams logTypeAndParams = new LogTypeAndParams();

        /// <summary>
        /// Has no ProtoMember attribute, so it is not serialized, and init does not touch it; it
        /// stays null until set through realPVPRecordList.
        /// </summary>
        private List<RealPVPRecordDBEntity> m_realPVPRecordList;

        //** WARNING: readonly的成員變數，將不會被Protocol Buffer的管理器所處理到。會為空物件!!!

        public DateTime synchronizedNowTime
        {
            // Example: if serverTime was 12:00:10 when the local clock read 12:00:00, the offset
            // is +10 s and this returns local now plus 10 s.
            get { return DateTime.Now.Add(serverClientAdjustTime); }
        }

        public TimeSpan serverClientAdjustTime
        {
            get { return m_serverClientAdjustTime; }
            set { m_serverClientAdjustTime = value; }
        }

        /// <summary>
        /// 真實玩家PVP記錄清單
        /// </summary>
        public List<RealPVPRecordDBEntity> realPVPRecordList
        {
            get
            {
                // A null list is returned as is with no trimming.
                if (m_realPVPRecordList != null)
                {
                    //** Recordを先に確定する必要処理
                    var realPVPRecordCount = m_realPVPRecordList.Count;
                    // Reading the property changes the list: with 13 records, RemoveRange(10, 3)
                    // drops the last three and keeps indices 0 to 9.
                    if (REAL_PVP_RECORD_MAX_COUNT < realPVPRecordCount)
                    {
                        //** Trim Records
                        m_realPVPRecordList.RemoveRange(REAL_PVP_RECORD_MAX_COUNT, realPVPRecordCount - REAL_PVP_RECORD_MAX_COUNT);
                    }
                }

                return m_realPVPRecordList;
            }
            set { m_realPVPRecordList = value; }
        }

        /// <summary>
        /// Has no ProtoMember attribute, so it is not serialized; computPlayerLevelUp invokes it
        /// with the per-level before/after pairs, the constraints to notify, and the constraints
        /// with a guide.
        /// </summary>
        public Action<Queue<DorvimexTuple<PlayerLevelExpData,PlayerLevelExpData>>, Queue<LevelConstraintExcelEntity >, Queue<LevelConstraintExcelEntity>> levelUpCallback;

        /// <summary>
        /// 反実例化使用。勿他用！
        /// </summary>
        public PlayerData()
        {
            // Starts every instance with new member and player entities and emptied core tables.
            init();
        }

        /// <summary>
        /// Returns the first pair whose key's paymentid matches, in dictionary enumeration order.
        /// </summary>
        public KeyValuePair<MilkGiftPackageRecord, List<MilkGiftItemRecord>> getMilkGiftDataByPaymentId(string paymentID)
        {
            foreach (var one in milkGiftItemRecord)
            {
                if (one.Key.paymentid == paymentID)
                {
                    return one;
                }
            }

            // With no match both Key and Value are null, so callers must test Key before use.
            return new KeyValuePair<MilkGiftPackageRecord, List<MilkGiftItemRecord>>(null, null);
        }

        /// <summary>
        /// Only the member and player entities and seven collections are reset; other tables such
        /// as rouletteDictionary, flagTable or decorationTable keep their contents.
        /// </summary>
        public void init()
        {
            memberDBEntity = new MemberDBEntity();
            playerDBEntity = new PlayerDBEntity();
            itemDictionary.Clear();
            heroDictionary.Clear();
            merchantDictionary.Clear();
            gachaDictionary.Clear();
            mailDictionary.Clear();
            arenaRecords.Clear();
            heroTeamTable.Clear();
        }

        /// <summary>
        /// 當長連線記憶留下的客戶端資料取得更新後
        /// </summary>
        public void recomputeAllAfterGetDataFromServer()
        {
            var currentDateTime           = DateTime.Now;
            // Offset is server time minus local time, positive when the server clock is ahead; it
            // must be set before anything reads synchronizedNowTime after a data load.
            serverClientAdjustTime = serverTime.Subtract(currentDateTime);
            //**任務更新
            missionController.reAddAllRecord();
            //** 查所有時間相關的開關功能
            var check = new CheckPlayerFunctionsTimeGOP();
            // Runs after the offset and the mission records are refreshed, and receives this whole
            // instance.
            check.execute(this);
        }

        public int getGoldValue()
        {
            // Gold is held as an ordinary item, so a missing gold row reads as 0.
            return getItemQuantity(GameDefinitions.Instance.ITEM_GOLD_ID);
        }

        public int getDiamondValue()
        {
            return getItemQuantity(GameDefinitions.Instance.ITEM_DIAMOND_ID);
        }

        /// <summary>
        /// Returns 0 when the item has no row, so 0 means either no row or zero stock.
        /// </summary>
        public int getItemQuantity(int itemId)
        {
            if (itemDictionary.ContainsKey(itemId))
            {
                return itemDictionary[itemId].quantity;
            }

            return 0;
        }

        /// <summary>
        /// Same lookup as getItemQuantity but returns the float quantityPoint field, 0 when the
        /// item has no row.
        /// </summary>
        public float getItemQuantityPoint(int itemId)
        {
            if (itemDictionary.ContainsKey(itemId))
            {
                return itemDictionary[itemId].quantityPoint;
            }

            return 0;
        }

        /// <summary>
        /// 取得玩家的本地存檔資料，該抽卡檔上一次的抽卡時間
        /// </summary>
        /// <param name="gachaId"></param>
        /// <param name="xopId"></param>
        /// <returns>
        /// 回傳null表示資料不存在
        /// </returns>
        public GachaTimeDBEntity getGachaTimeData(string gachaId, int xopId = 0)
        {
            // Both levels must exist; a known gachaId without the given xopId still returns null,
            // and xopId defaults to 0.
            if (gachaDictionary.ContainsKey(gachaId) && gachaDictionary[gachaId].ContainsKey(xopId))
            {
                return gachaDictionary[gachaId][xopId];
            }

            return null;
        }

        /// <summary>
        /// Merges incoming mail by key and returns how many keys were not stored before. Example:
        /// stored {1, 2}, incoming {2, 3, 4} replaces mail 2 and returns 2.
        /// </summary>
        public int addAllMail(SortedDictionary<int, MailDBEntity> newMails)
        {
            var newMailCount = 0;

            // 此新郵件有出現過保存下，沒被刪除，且也沒被收取，只是時間被更新了
            foreach (var newOne in newMails)
            {
                if (mailDictionary.ContainsKey(newOne.Key))
                {
                    // Remove then Add replaces the stored mail with the incoming object without
                    // counting it as new.
                    mailDictionary.Remove(newOne.Key);
                    mailDictionary.Add(newOne.Key, newOne.Value);
                }
                else
                {
                    newMailCount++;
                    mailDictionary.Add(newOne.Key, newOne.Value);
                }
            }

            return newMailCount;
        }

        public void deleteAllMails(List<int> deleteMails)
        {
            // Ids that are not stored are skipped, so repeated or unknown ids do nothing.
            foreach (var one in deleteMails)
            {
                if (mailDictionary.ContainsKey(one))
                {
                    mailDictionary.Remove(one);
                }
            }
        }

        /// <summary>
        /// Builds a set of every defined PlayerDataType value without reading any instance state;
        /// enum members that share a value collapse into one entry.
        /// </summary>
        public HashSet<PlayerDataType> getAllDataType()
        {
            var retSet = new HashSet<PlayerDataType>();

            foreach (var one in Enum.GetValues(typeof(PlayerDataType)))
            {
                retSet.Add((PlayerDataType) one);
            }

            return retSet;
        }

        public HeroDBEntity getOneHero(int heroId)
        {
            if (heroDictionary.ContainsKey(heroId))
            {
                return heroDictionary[heroId];
            }

            return null;
        }

        public StageProgressState checkStageProgress(string episodeId, int chapterId, int stageId)
        {
            // Looks the stage up in the campaign spreadsheet; a null result is handled by the
            // overload below.
            var stage = CampaignStageExcelManager.Instance.getStage(episodeId, chapterId, stageId);

            return checkStageProgress(stage);
        }

        public StageProgressState checkStageProgress(CampaignStageExcelEntity stage)
        {
            if (stage == null)
            {
                // An unknown stage is reported the same way as a locked one.
                return StageProgressState.OverProgress;
            }

            // The cleared check runs before the unlock check, so a passed stage reports cleared
            // even if its unlock rule would now fail.
            var isPassed = campaignQuotaContainer.checkStagePassed(stage.ID, this);

            if (isPassed)
            {
                return StageProgressState.cleared;
            }

            // A stage that is not passed but meets its unlock rule is the newest playable one.
            var valid = UtilitiesFunctions.campaignValidCheck(stage.unlock, this);

            if (valid)
            {
                return StageProgressState.Newest;
            }

            return StageProgressState.OverProgress;
        }

        /// <summary>
        /// Returns true when the team already existed and false when it had to be built; heroTeam
        /// is set in both cases, and a built team is stored before returning.
        /// </summary>
        public bool getHeroTeam(out HeroTeamDBEntity heroTeam, HeroTeamType teamType, int index = 0)
        {
            heroTeam = null;

            if (!heroTeamTable.ContainsKey(teamType))
            {
                // Adds the missing inner table here, so the lookup below cannot fail on the outer
                // key.
                heroTeamTable.Add(teamType, new Dictionary<int, HeroTeamDBEntity>());
            }

            if (!heroTeamTable[teamType].ContainsKey(index))
            {
                // New teams come from the data factory and are tagged with the requested type and
                // index.
                heroTeam = DataFactoryBase.Instance.createHeroTeam(this, playerDBEntity);
                heroTeam.heroTeamType = teamType;
                heroTeam.heroTeamIndex = index;

                // 協力戦隊のみは、第一の英雄を入れるべきの場合
                if (teamType == HeroTeamType.CoopBattle)
                {
                    // Seeds a coop team with the first hero in heroDictionary enumeration order;
                    // this needs at least one hero, since indexing an empty list throws.
                    heroTeam.heroList.Add(heroDictionary.ToList()[0].Key, new SingleHeroFightData(heroDictionary.ToList()[0].Key, 100, 0));
                }

                heroTeamTable[teamType].Add(index, heroTeam);

                return false;
            }
            else
            {
                heroTeam = heroTeamTable[teamType][index];
                return true;
            }
        }

        public bool setHeroTeam(HeroTeamType teamType, HeroTeamDBEntity heroTeam, int index = 0)
        {
            // Null or empty teams are rejected with false and nothing in the table changes.
            if (heroTeam == null || heroTeam.heroCount() <= 0)
            {
                return false;
            }

            HeroTeamDBEntity mHeroTeam = null;
            // Calling getHeroTeam makes sure the slot exists, building a default team if needed,
            // before it is written below.
            var              exist     = getHeroTeam(out mHeroTeam, teamType, index);

            // Copies the incoming team into the stored instance instead of swapping the reference,
            // so holders of the stored team see the change.
            heroTeamTable[teamType][index].absorbData(heroTeam, false);
            return true;
        }

        public TimeSpan getNextArenaRefreshOpponentCooldown()
        {
            // Example: arenaCooldown 10:00:00 with a 300 s refresh CD gives 10:05:00; at synced
            // time 10:03:00 this returns 2 minutes, and from 10:05:00 on it returns zero.
            var nextAvalibleTime = playerDBEntity.arenaCooldown.AddSeconds(GameDefinitions.Instance.ARENA_OPPONENT_REFRESH_CD);

            if (nextAvalibleTime > synchronizedNowTime)
            {
                return nextAvalibleTime.Subtract(synchronizedNowTime);
            }

            return new TimeSpan(0, 0, 0);
        }

        /// <summary>
        /// 用idList去尋找，如果有就比對是否存在，如不存在就加入；不存在就比對是否存在，如存在就刪除
        /// </summary>
        /// <param name="merchantIdList"></param>
        /// <param name="merchatTable"></param>
        public void setMerchantData(List<string> merchantIdList, Dictionary<string, MerchantDBEntity> merchatTable)
        {
            // Only the listed ids are touched: an id found in the incoming table is inserted or
            // replaced, an id missing from it is removed, and stored ids not in the list are kept.
            foreach (var id in merchantIdList)
            {
                if (merchatTable.ContainsKey(id))
                {
                    if (merchantDictionary.ContainsKey(id))
                    {
                        merchantDictionary[id] = merchatTable[id];
                    }
                    else
                    {
                        merchantDictionary.Add(id, merchatTable[id]);
                    }
                }
                else if (merchantDictionary.ContainsKey(id))
                {
                    merchantDictionary.Remove(id);
                }
            }
        }

        /// <summary>
        /// Wraps one merchant into a one-entry list and table so the bulk method always inserts or
        /// replaces it by merchantId.
        /// </summary>
        public void setMerchantData(MerchantDBEntity merchantData)
        {
            var merchantTable = new Dictionary<string, MerchantDBEntity>();
            merchantTable.Add(merchantData.merchantId, merchantData);

            var idsList = new List<string>();
            idsList.Add(merchantData.merchantId);

            setMerchantData(idsList, merchantTable);
        }

        public bool hasFlag(string flagId)
        {
            // Only the key's presence counts; the stored flag entity is not inspected.
            if (flagTable.ContainsKey(flagId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Empty virtual hook that subclasses may override.
        /// </summary>
        public virtual void saveToDatabase()
        {
        }


        public void computPlayerLevelUp(PlayerLevelExpData beforeData, PlayerLevelExpData afterData)
        {
            // Equal levels do nothing; a lower afterData level also yields no steps, so the
            // callback is not raised.
            if (beforeData.level == afterData.level) return;
            // まず全部のLevelUpを通知の準備
            Queue<DorvimexTuple<PlayerLevelExpData,PlayerLevelExpData>> levelUpQueue = new Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>>();

            Queue<LevelConstraintExcelEntity> notificationSystem  = new Queue<LevelConstraintExcelEntity>();
            Queue<LevelConstraintExcelEntity> guideSystem         = new Queue<LevelConstraintExcelEntity>();
            
            // One step per level gained: going from level 3 to 6 gives the steps 3 to 4, 4 to 5
            // and 5 to 6.
            for (int i = beforeData.level; i < afterData.level; i++)
            {
                //先由EXCEL資料取出升級必備的總經驗，做出全部物件
                var beforeLevelExcelData = PlayerLevelExcelManager.Instance.GetDataByID(i);
                var afterLevelExcelData = PlayerLevelExcelManager.Instance.GetDataByID(i+1);


                // A step whose level row is missing on either side is skipped and adds nothing to
                // any queue.
                if (beforeLevelExcelData != null && afterLevelExcelData != null)
                {
                    // Builds throwaway PlayerDBEntity objects with exp set to each row's total, so
                    // their levelData gives the level data at the step's start and end.
                    var beforeData1 = new PlayerDBEntity() {exp = beforeLevelExcelData.totalExp};

                    var beforeData2 = beforeData1.levelData;
                    var afterData1 = new PlayerDBEntity() {exp = afterLevelExcelData.totalExp};
                    var afterData2 = afterData1.levelData;

                    levelUpQueue.Enqueue(new DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>(beforeData2,afterData2));

                    
                    // 已經升到該等級的LevelUp通知
                    foreach (var e in LevelConstraintExcelManager.Instance.GetList)
                    {
                        // Matches constraints needing exactly the level just reached (i + 1); one
                        // constraint can join both the notify and the guide queues.
                        if (e.levelRequire == i + 1)
                        {
                            if (e.isNotifyEvent)
                            {
                                notificationSystem.Enqueue(e);
                            }
                            if (e.isDisplayGuide)
                            {
                                guideSystem.Enqueue(e);
                            }
                        }
                    }
                }
            }
            // Raises the callback only when at least one step was built, and the null-conditional
            // call skips it when nobody has subscribed.
            if (levelUpQueue.Count > 0)
            {
                //通知！
                levelUpCallback?.Invoke(levelUpQueue, notificationSystem, guideSystem);
            }
        }

        public int getSubSystemAvalibleLevel(SubSystemType systemType)
        {
            // The enum member's name is used as the constraint id.
            return getSubSystemAvalibleLevel(systemType.ToString());
        }

        public int getSubSystemAvalibleLevel(string name)
        {
            // Returns the constraint's required level, or 0 when the spreadsheet has no row for
            // the name.
            var constraint = LevelConstraintExcelManager.Instance.GetDataByID(name);
            if (constraint != null)
            {
                return constraint.levelRequire;
            }

            return 0;
        }

        public bool isSubSystemAvalible(string name)
        {
            // The player's current level is read from levelData before the constraint is looked
            // up.
            var playerLevel = playerDBEntity.levelData.level;
            var constraint = LevelConstraintExcelManager.Instance.GetDataByID(name);
            if (constraint != null)
            {
                // A mode other than Enable blocks the system at any level; with Enable, the player
                // level must reach levelRequire. A name with no constraint row counts as
                // available.
                if (constraint.enableMode != SubSystemEnableType.Enable)
                {
                    return false;
                }
                else if (constraint.levelRequire <= playerLevel)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        public bool isSubSystemAvalible(SubSystemType systemType)
        {
            return isSubSystemAvalible(systemType.ToString());
        }

        public SubSystemEnableType getSubSystemEnableType(string name)
        {
            var constraint = LevelConstraintExcelManager.Instance.GetDataByID(name);
            if (constraint != null)
            {
                return constraint.enableMode;
            }

            // A missing constraint reads as DisableAndDisappear here, while isSubSystemAvalible
            // treats the same case as available.
            return SubSystemEnableType.DisableAndDisappear;
        }

        public TimeSpan GetTimeToRestoreFullEnergy()
        {
            var    maximumEnergy  = playerDBEntity.levelData.playerLevelData.maximumEnergy;
            float  currentEnergy  = playerDBEntity.currentEnergy;
            var    energyTime     = playerDBEntity.energyTime;
            var    nowTime        = synchronizedNowTime;
            
            // Full time is energyTime plus the missing energy times the seconds per point.
            // Example: max 60, current 50, 300 s per point, energyTime 10:00 gives 10:50; at
            // synced 10:20 this returns 30 minutes.
            var timeNeed  = energyTime.AddSeconds(( maximumEnergy- currentEnergy) * GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY) - nowTime;
            // Energy already full, or a full time already past, gives zero instead of a negative
            // span.
            if (timeNeed.TotalSeconds <= 0) return new TimeSpan(0);
            return timeNeed;

        }

        /// <summary>
        /// 憎加或修改某個排行的數值
        /// </summary>
        /// <param name="rankType"></param>
        /// <param name="valueAfter">新數值</param>
        public virtual void addOrModifyRankValue(LeaderBoardType rankType, int valueAfter)
        {
            // Virtual so subclasses can extend it; the base only stores the value on
            // playerDBEntity.
            playerDBEntity.setRankingValue(rankType, valueAfter);
        }

        public void refreshGacha()
        {
            var gachaList = GachaExcelManager.Instance.GetList;
            
            foreach (var gacha in gachaList)
            {
                // Only gachas marked AlwaysEnable are checked, each with xop id 0.
                if (gacha.enableRule == GachaEnableMode.AlwaysEnable)
                {
                    var check = new CheckGachaModeGOP(gacha.id, 0);
                    check.execute(this);
                }
            }
            
            
        }

        public void tryToConstructDecorationTable()
        {
            var list = DecorationExcelManager.Instance.GetList;
            foreach (var excel in list)
            {
                // Adds rows only for decorations not yet stored and not marked Hide, so repeat
                // calls add no duplicates and never change existing rows.
                if (!decorationTable.ContainsKey(excel.id) && excel.startingStatus != DecorationStartingType.Hide)
                {
                    var newEntity = DataFactoryBase.Instance.createDecorationData(this);
                    newEntity.decorationId = excel.id;
                    // StartOpen and Locked both stamp the synced time but differ in unlock state;
                    // any other starting status keeps the factory defaults without a time.
                    if (excel.startingStatus == DecorationStartingType.StartOpen)
                    {
                        newEntity.decorationUnlock = DecorationUnlockType.StartUnlock;
                        newEntity.unlockTime       = synchronizedNowTime;
                    }
                    else if (excel.startingStatus == DecorationStartingType.Locked)
                    {
                        newEntity.decorationUnlock = DecorationUnlockType.NotUnlock;
                        newEntity.unlockTime = synchronizedNowTime;
                    }
                    decorationTable.Add(newEntity.decorationId,newEntity);
                }
            }
        }

        /// <summary>
        /// Empty virtual hook that subclasses may override.
        /// </summary>
        public virtual void onLevelUp()
        {
        }

        public int GetExMerchantID()
        {
            // プレイヤーKEY%5 + 1 %はモジュロ演算
            if (playerDBEntity == null)
            {
                // With no player entity the id falls back to 1.
                return 1;
            }
            // For non-negative keys the result is 1 to 5: key 12 gives 12 % 5 + 1 = 3.
            return playerDBEntity.playerKey % 5 + 1;
        }

        public bool alreadyFirstPaid(string productId)
        {
            // True as soon as any log for the product has isMeanfulForFirstPayment; a missing key
            // or a null list gives false.
            if (logPaymentTable.ContainsKey(productId))
            {
                if (logPaymentTable[productId] != null)
                {
                    foreach (var one in logPaymentTable[productId])
                    {
                        if (one.isMeanfulForFirstPayment)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public int getTotalStar()
        {
            // Uses the indexer directly, so a missing star item throws KeyNotFoundException
            // instead of returning 0 like getItemQuantity.
            return itemDictionary[GameDefinitions.Instance.ITEM_STAR_ID].quantity;
        }

        /// <summary>
        /// 由於任務的UI排序，有五種，數字愈小，愈前面。1.已完成未領 2.進行中，已有完成進度 3.進行中 4.不可領取且未完成 5.已不可完成
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int MissionCompareFunction(MissionRecordDBEntity x, MissionRecordDBEntity y)
        {
            //四种状况都要(1)可受求，已完成，但没领(2)可受理中，有完成部分进度(3)可受理中没有进度，(4) 不可受理且没有进度(5) 不可受理且牵涉到高级月俸
            var sortPriorityX = 0;
            var sortPriorityY = 0;
            // Priorities by code: unavailable 4, finished with the high monthly card 5, other
            // finished 2, unfinished with progress at or over target 1, otherwise 3; availability
            // is tested first, so an unavailable finished mission still gets 4.
            if (!x.excelData.checkAvalible(this, missionController, false, x.xopId))
            {
                sortPriorityX = 4;
            }
            else if (x.isFinished)
            {
                if (x.isHighMonthlyCardFinished)
                {
                    sortPriorityX = 5;
                }
                else
                {
                    sortPriorityX = 2;
                }
            }
            else
            {
                var currentProgress = x.getCurrentProgress(this);
                // item1 is compared against item2; reaching it marks the mission as ready to
                // claim.
                if (currentProgress.item1 >= currentProgress.item2)
                {
                    sortPriorityX = 1;
                }
                else
                {
                    sortPriorityX = 3;
                }
            }

            // Same ranking as for x, applied to y.
            if (!y.excelData.checkAvalible(this, missionController, false, y.xopId))
            {
                sortPriorityY = 4;
            }
            else if (y.isFinished)
            {
                if (y.isHighMonthlyCardFinished)
                {
                    sortPriorityY = 5;
                }
                else
                {
                    sortPriorityY = 2;
                }
            }
            else
            {
                var currentProgress = y.getCurrentProgress(this);
                if (currentProgress.item1 >= currentProgress.item2)
                {
                    sortPriorityY = 1;
                }
                else
                {
                    sortPriorityY = 3;
                }
            }


            // Lower priority sorts first and ties fall back to ascending missionId. Example: x
            // finished (2), y at progress 3 of 5 (3) gives a negative result, so x comes first.
            if (sortPriorityX == sortPriorityY)
            {
                return x.missionId.CompareTo(y.missionId);
            }
            else
            {
                return sortPriorityX.CompareTo(sortPriorityY);
            }
        }

        public void RefreshAllSigilDataOnHero()
        {
            foreach (var hero in heroDictionary.Values)
            {
                // Each hero's sigilDic is replaced with an empty dictionary before equipping, so
                // sigils no longer in sigilList are dropped.
                hero.sigilDic = new Dictionary<string, SigilDBEntity>();
                // Sigils with a null heroKey are unequipped and match no hero.
                List<SigilDBEntity> SigilList = sigilList.FindAll(s => (s.heroKey ?? 0) == hero.heroKey && s.heroKey != null);
                if (SigilList != null)
                {
                    foreach (var sigil in SigilList)
                    {
                        hero.EquipSigil(sigil, true);
                    }
                }
            }
        }

        public void RefreshSigilDataOnHero(int heroKey)
        {
            // First throws InvalidOperationException when no hero has this key.
            HeroDBEntity hero = heroDictionary.Values.First(h => h.heroKey == heroKey);
            hero.sigilDic = new Dictionary<string, SigilDBEntity>();
            List<SigilDBEntity> SigilList = sigilList.FindAll(s => (s.heroKey ?? 0) == heroKey && s.heroKey != null);
            if (SigilList != null)
            {
                foreach (var sigil in SigilList)
                {
                    hero.EquipSigil(sigil, true);
                }
            }
        }

        // 統合ーガシャ_EXガチャの仕組み場合賞賜の豪華版の部分。先玩家端に結果参照
        public void addWeightedGiftRecords(Dictionary<int, List<XOperation_WeightedGiftRecord>> newWeightedGiftRecords)
        {
            // A null argument is ignored.
            if (newWeightedGiftRecords != null)
            {
                foreach (var kvpair in newWeightedGiftRecords)
                {
                    if (xopWeightedGiftRecords.ContainsKey(kvpair.Key))
                    {
                        xopWeightedGiftRecords[kvpair.Key].AddRange(kvpair.Value);
                    }
                    else
                    {
                        // A new key stores the caller's list object itself, so later appends under
                        // this key also change that list.
                        xopWeightedGiftRecords.Add(kvpair.Key, kvpair.Value);
                    }
                }
            }
        }

        public void updatePuzzleBonusRecords(XOperation_PuzzleBonusRecord newRecord)
        {
            if (newRecord != null)
            {
                // A null record is ignored; otherwise it inserts or replaces under its xOp_key.
                xopPuzzleBonusRecords[newRecord.xOp_key] = newRecord;
            }
        }
    }
}
