/*
 * Represents one scheduled in-game operation row. The server list and the two time windows are
 * stored as strings and exposed as parsed objects, which are cached in unmapped fields.
 * Descriptive settings and player constraints are read through the linked generator record, so
 * that navigation must be loaded before those properties are used. getOperationStatus combines the
 * enable flag, the player constraints and the two time judgers into one status. The type-specific
 * extension properties lazily fetch detail data from singleton managers keyed by generator_key,
 * and resetAll drops the cached judgers so they are rebuilt from their strings on the next read.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_operation_base")]
    [ProtoContract]
    public class XOperationBase : DateTimeEventDataWithID<int>
    {
        /// <summary>
        /// Parsed form of serverKeys; it is built on the first read of serverKeyList and replaced
        /// by that property's setter.
        /// </summary>
        [NotMapped]
        private List<int> _serverKeyList;
        /// <summary>
        /// Cached parses of strWorkingTimeJudger and strDisplayTimeJudger; a null value makes the
        /// next getter call convert the string again, which is what resetAll relies on.
        /// </summary>
        [NotMapped]
        private DateTimeJudger _workingTimeJudger;
        [NotMapped]
        private DateTimeJudger _displayTimeJudger;

        /// <summary>
        /// Per-type extension caches. Each stays null until the matching property below is read for
        /// an operation of the right type. Collection caches then keep an empty collection when the
        /// manager has no entry, while single-object caches stay null and are looked up again.
        /// </summary>
        [NotMapped]
        private XOperation_Ratio _ratioExtend;

        [NotMapped]
        private List<XOperation_ItemDrop> _itemDropExtendList;

        [NotMapped]
        private List<XOperation_Exchange> _exchangeExtendList;

        [NotMapped]
        private SortedDictionary<int, XOperation_Daily> _dailyExtendTable;

        [NotMapped]
        private List<XOperation_Mission> _missionExtendList;

        [NotMapped]
        private SortedDictionary<int, XOperation_Payment> _paymentExtendTable;

        [NotMapped]
        private XOperation_Campaign _campaignExtend;

        [NotMapped]
        private List<XOperation_Gacha> _gachaExtendList;

        [NotMapped]
        private Dictionary<int, XOperation_Gift> _giftExtendTable;

        [NotMapped]
        private XOperation_LeaderBoard _leaderBoardData;

        
        [NotMapped]
        private XOperation_AccumPayment _accumPaymentData;

        [NotMapped]
        private XOperation_RivalSeason _rivalSeasonData;

        [NotMapped]
        private Dictionary<int, XOperation_Sub> _subTable;

        [NotMapped]
        private XOperation_RaidBoss _raidBossData;

        /// <summary>
        /// Guards the construction of _serverKeyList inside the serverKeyList getter.
        /// </summary>
        [NotMapped]
        private object m_serverKeyListLock = new object();
        /// <summary>
        /// Void constructor for Generics
        /// </summary>
        public XOperationBase()
        {

        }

        /// <summary>
        /// actrual constructor
        /// </summary>
        public XOperationBase(
            int generator_key,
            List<int> serverKeyList,
            DateTimeJudger workingTimeJudger,
            DateTimeJudger displayTimeJudger)
        {
            this.generator_key = generator_key;
            // Assigning through the properties also fills the serverKeys and judger string
            // columns, so the new entity carries its serialized forms.
            this.serverKeyList = serverKeyList;
            this.workingTimeJudger = workingTimeJudger;
            this.displayTimeJudger = displayTimeJudger;

            // New operations built here start enabled; the parameterless constructor leaves
            // isEnable at its default of false.
            isEnable = true;
        }

        #region DB Structure
        /// <summary>
        /// Maps the base class identifier onto the database key column.
        /// </summary>
        public override int ID
        {
            get { return this.key; }
        }


        [Key]
        [ProtoMember(10)]
        public int key { get; set; }

        /// <summary>
        /// Navigation to the generator row; the forwarding properties below and
        /// isAbleToGenerateNextEvent read through it, so it must be loaded first.
        /// </summary>
        [ProtoMember(12)]
        [ForeignKey("generator_key")]
        public XOperationGenerator xOperationGenerator { get; set; }

        [Required]
        [ProtoMember(13)]
        public int generator_key { get; set; }

        /// <summary>
        /// Colon-separated server ids, for example "1:5:9"; "0" is the marker that IsServerInclude
        /// treats as every server.
        /// </summary>
        [ProtoMember(15)]
        public string serverKeys { get; set; }

        [NotMapped]
        public List<int> serverKeyList
        {
            get
            {
                if (_serverKeyList == null)
                {
                    lock (m_serverKeyListLock)
                    {
                        // The cache is set to an empty list before parsing, so a null serverKeys
                        // yields an empty list, which IsServerInclude also treats as all servers.
                        _serverKeyList = new List<int>();
                        if (serverKeys != null)
                        {
                            var idStrs = serverKeys.Split(new char[] { ':' });
                            foreach (var idStr in idStrs)
                            {
                                // Any segment that is not an integer, including an empty one from
                                // a leading, trailing or doubled colon, makes int.Parse throw a
                                // FormatException.
                                var i = int.Parse(idStr);
                                _serverKeyList.Add(i);
                            }
                        }
                    }
                }
                return _serverKeyList;
            }
            set
            {
                // Null or empty input is normalised to the single id 0, the all-servers marker, in
                // both the string and the cached list.
                if (value == null || value.Count == 0)
                {
                    serverKeys = "0";
                    _serverKeyList = new List<int>() { 0 };
                }
                else
                {
                    // Example: [1, 5, 9] becomes "1:5:9". The caller's list object itself becomes
                    // the cache, so later changes to it show up in serverKeyList but not in
                    // serverKeys.
                    serverKeys = value
                        .Select<int, string>((s) => s.ToString())
                        .Aggregate((a, b) => a + ":" + b);
                    _serverKeyList = value;
                }
            }
        }

        /// <summary>
        /// Returns true when there is no server restriction (a null or empty list, or one
        /// containing 0), otherwise only for a listed id; for example, keys "3:4" accept server 4
        /// but reject servers 0 and 5.
        /// </summary>
        public bool IsServerInclude(int serverId)
        {
            if (serverKeyList == null ||
                serverKeyList.Count == 0 ||
                serverKeyList.Contains(0))
                return true;
            return serverKeyList.Contains(serverId);
        }

        /// <summary>
        /// Serialized form of workingTimeJudger; it is parsed by DateTimeJudger.convert and written
        /// with DateTimeJudger.ToString.
        /// </summary>
        [Required]
        [StringLength(1000)]
        [ProtoMember(70)]
        public string strWorkingTimeJudger { get; set; }
        [NotMapped]
        public DateTimeJudger workingTimeJudger
        {
            get
            {
                if (this._workingTimeJudger == null)
                {
                    // Setting strWorkingTimeJudger directly does not clear this cache; call
                    // resetAll afterward so the new string is parsed on the next read.
                    this._workingTimeJudger = DateTimeJudger.convert(this.strWorkingTimeJudger);
                }
                return this._workingTimeJudger;
            }
            set
            {
                if (value == null)
                {
                    // A null judger is stored as the literal "empty" because the column is
                    // required. The cache becomes null, so the next read converts that string.
                    this.strWorkingTimeJudger = "empty";
                }
                else
                {
                    this.strWorkingTimeJudger = value.ToString();
                }
                this._workingTimeJudger = value;
            }
        }

        /// <summary>
        /// Serialized form of displayTimeJudger; the getter and setter below follow the same
        /// caching and null rules as workingTimeJudger.
        /// </summary>
        [Required]
        [StringLength(1000)]
        [ProtoMember(80)]
        public string strDisplayTimeJudger { get; set; }
        [NotMapped]
        public DateTimeJudger displayTimeJudger
        {
            get
            {
                if (this._displayTimeJudger == null)
                {
                    this._displayTimeJudger = DateTimeJudger.convert(this.strDisplayTimeJudger);
                }
                return this._displayTimeJudger;
            }
            set
            {
                if (value == null)
                {
                    this.strDisplayTimeJudger = "empty";
                }
                else
                {
                    this.strDisplayTimeJudger = value.ToString();
                }
                this._displayTimeJudger = value;
            }
        }

        /// <summary>
        /// When false, getOperationStatus returns NotEnable before any constraint or time check.
        /// </summary>
        [Required]
        [ProtoMember(110)]
        public bool isEnable { get; set; }
        #endregion

        #region Extend for next version
        #region Common Properties
        /// <summary>
        /// Every property in this region forwards to the generator row, so it reflects whatever
        /// that row holds and throws a NullReferenceException if xOperationGenerator is null.
        /// </summary>
        [NotMapped]
        public int sequence { get { return this.xOperationGenerator.sequence; } }

        [NotMapped]
        public XOpeartionType opeationType { get { return this.xOperationGenerator.opeationType; } }

        [NotMapped]
        public string strName { get { return this.xOperationGenerator.strName; } }

        [NotMapped]
        public string strTime { get { return this.xOperationGenerator.strTime; } }

        [NotMapped]
        public string strDesc { get { return this.xOperationGenerator.strDesc; } }

        [NotMapped]
        public string pic { get { return this.xOperationGenerator.pic; } }

        /// <summary>
        /// Rewrites the picture path into a per-language folder. For example,
        /// "cbt2activity/banner.png" becomes "activity/en/banner.png" when Localizer.LanguageName
        /// is "en", and paths without that segment come back unchanged.
        /// </summary>
        [NotMapped]
        public string picPath { get { return this.pic.Replace("cbt2activity", "activity/" + Localizer.LanguageName); } }

        [NotMapped]
        public string leftPic { get { return this.xOperationGenerator.leftPic; } }

        /// <summary>
        /// Same language-folder rewrite as picPath, applied to leftPic.
        /// </summary>
        [NotMapped]
        public string leftPicPath { get { return this.leftPic.Replace("cbt2activity", "activity/" + Localizer.LanguageName); } }


        [NotMapped]
        public string strConstraintList { get { return this.xOperationGenerator.strConstraintList; } }

        /// <summary>
        /// Constraints a player must pass for the operation to be Working; displayConstraintList is
        /// consulted only when one of these fails.
        /// </summary>
        [NotMapped]
        public List<ConstraintExcelEntity> constraintList { get { return this.xOperationGenerator.constraintList; } }

        [NotMapped]
        public string strDisplayConstraintList { get { return this.xOperationGenerator.strDisplayConstraintList; } }

        [NotMapped]
        public List<ConstraintExcelEntity> displayConstraintList { get { return this.xOperationGenerator.displayConstraintList; } }

        [NotMapped]
        public NavigationType clickAction { get { return this.xOperationGenerator.clickAction; } }
        [NotMapped]
        public string clickActionParam { get { return this.xOperationGenerator.clickActionParam; } }

        [NotMapped]
        public bool isDisplayTime
        {
            get
            {
                return this.xOperationGenerator.isDisplayTime;
            }
        }



        /// <summary>
        /// Resolves the status in a fixed order: the enable flag, then player constraints, then the
        /// working window before the display window. A window counts as open when its judger's
        /// previous event for dt is labelled "Open".
        /// </summary>
        public XOperationStatus getOperationStatus(DateTime dt, PlayerData playerData)
        {
            if (!this.isEnable)
            {
                return XOperationStatus.NotEnable;
            }

            // Without a player the constraints cannot be checked, so an enabled operation that has
            // constraints is reported as Working whatever the time.
            if (playerData == null && this.constraintList.Count > 0)
            {
                return XOperationStatus.Working;
            }

            if (playerData != null && this.constraintList.Count > 0)
            {
                bool ok_working = true;
                // Every constraint is evaluated even after one fails; any single failure sends the
                // player to the display-only branch.
                foreach (ConstraintExcelEntity constraint in this.constraintList)
                {
                    if (!ConstraintExcelManager.Instance.isAvalible(constraint.id, playerData).IsGeneralSuccsess())
                    {
                        ok_working = false;
                    }
                }
                if (ok_working)
                {
                    // Working takes priority, so an operation inside its working window is Working
                    // even when its display window is closed.
                    if (this.workingTimeJudger.getPreviousEvent(dt).item2 == "Open")
                    {
                        return XOperationStatus.Working;
                    }
                    else if (this.displayTimeJudger.getPreviousEvent(dt).item2 == "Open")
                    {
                        return XOperationStatus.Display;
                    }
                    else
                    {
                        return XOperationStatus.NotDisplay;
                    }
                }
                else
                {
                    bool ok_display = true;
                    // An empty displayConstraintList leaves ok_display true, so a player who fails
                    // the working constraints still gets Display while the display window is open,
                    // but never Working.
                    foreach (ConstraintExcelEntity constraint in this.displayConstraintList)
                    {
                        if (!ConstraintExcelManager.Instance.isAvalible(constraint.id, playerData).IsGeneralSuccsess())
                        {
                            ok_display = false;
                        }
                    }
                    if (ok_display)
                    {
                        if (this.displayTimeJudger.getPreviousEvent(dt).item2 == "Open")
                        {
                            return XOperationStatus.Display;
                        }
                        else
                        {
                            return XOperationStatus.NotDisplay;
                        }
                    }
                    else
                    {
                        return XOperationStatus.NotDisplay;
                    }
                }
            }
            else
            {
                // With no constraints, the status comes from the time windows alone; for example,
                // a closed working window and an open display window give Display.
                if (this.workingTimeJudger.getPreviousEvent(dt).item2 == "Open")
                {
                    return XOperationStatus.Working;
                }
                else if (this.displayTimeJudger.getPreviousEvent(dt).item2 == "Open")
                {
                    return XOperationStatus.Display;
                }
                else
                {
                    return XOperationStatus.NotDisplay;
                }
            }
        }

        /// <summary>
        /// Clears only the cached time judgers; the server list and the extension caches are kept.
        /// </summary>
        public void resetAll()
        {
            _workingTimeJudger = null;
            _displayTimeJudger = null;
        }

        /// <summary>
        /// Each extension property below loads only for its matching opeationType, looks up by
        /// generator_key rather than key, and returns the still-null field for any other type.
        /// </summary>
        [NotMapped]
        public XOperation_Ratio ratioExtend
        {
            get
            {
                if (this.opeationType == XOpeartionType.IncreaseRatio && this._ratioExtend == null)
                {
                    this._ratioExtend = DataWithIDManager<XOperation_Ratio, int>.Instance.GetDataByID(generator_key);
                }
                return this._ratioExtend;
            }
        }

        [NotMapped]
        public List<XOperation_ItemDrop> itemDropExtendList
        {
            get
            {
                if (this.opeationType == XOpeartionType.CampaignItemDrops && this._itemDropExtendList == null)
                {
                    // A missing entry is cached as an empty list, so later reads skip the manager
                    // lookup.
                    if (XOperation_ItemDropManager.Instance.byOperationTable.ContainsKey(generator_key))
                    {
                        this._itemDropExtendList = XOperation_ItemDropManager.Instance.byOperationTable[generator_key];
                    }
                    else
                    {
                        this._itemDropExtendList = new List<XOperation_ItemDrop>();
                    }

                }
                return this._itemDropExtendList;
            }
        }
        [NotMapped]
        public List<XOperation_Exchange> exchangeExtendList
        {
            get
            {
                if (this.opeationType == XOpeartionType.ItemExchange && this._exchangeExtendList == null)
                {
                    if (XOperation_ExchangeManager.Instance.byOperationTable.ContainsKey(generator_key))
                    {
                        // Copies the manager's dictionary values into a new list in that
                        // dictionary's enumeration order; missionExtendList and gachaExtendList do
                        // the same.
                        this._exchangeExtendList = XOperation_ExchangeManager.Instance.byOperationTable[generator_key].Values.ToList();
                    }
                    else
                    {
                        this._exchangeExtendList = new List<XOperation_Exchange>();
                    }
                }
                return this._exchangeExtendList;
            }
        }
        [NotMapped]
        public SortedDictionary<int, XOperation_Daily> dailyExtendTable
        {
            get
            {
                if (this.opeationType == XOpeartionType.ExtraDailyBonus && this._dailyExtendTable == null)
                {
                    if (XOperation_DailyManager.Instance.byOperationTable.ContainsKey(generator_key))
                    {
                        this._dailyExtendTable = XOperation_DailyManager.Instance.byOperationTable[generator_key];
                    }
                    else
                    {
                        this._dailyExtendTable = new SortedDictionary<int, XOperation_Daily>();
                    }

                }
                return this._dailyExtendTable;
            }
        }
        [NotMapped]
        public List<XOperation_Mission> missionExtendList
        {
            get
            {
                // Both the standalone mission type and the package sub type read their missions
                // from this list.
                if (this.opeationType == XOpeartionType.ExtraMission || this.opeationType == XOpeartionType.PackageMissionSub)
                {
                    if (this._missionExtendList == null)
                    {
                        if (XOperation_MissionManager.Instance.byOperationTable.ContainsKey(generator_key))
                        {
                            this._missionExtendList = XOperation_MissionManager.Instance.byOperationTable[generator_key].Values.ToList();
                        }
                        else
                        {
                            this._missionExtendList = new List<XOperation_Mission>();
                        }
                    }
                }
                return this._missionExtendList;
            }
        }
        [NotMapped]
        public SortedDictionary<int, XOperation_Payment> paymentExtendTable
        {
            get
            {
                if (this.opeationType == XOpeartionType.PurchaseBonus && this._paymentExtendTable == null)
                {
                    if (XOperation_PaymentManager.Instance.byOperationTable.ContainsKey(generator_key))
                    {
                        this._paymentExtendTable = XOperation_PaymentManager.Instance.byOperationTable[generator_key];
                    }
                    else
                    {
                        this._paymentExtendTable = new SortedDictionary<int, XOperation_Payment>();
                    }

                }
                return this._paymentExtendTable;
            }
        }
        [NotMapped]
        public XOperation_Campaign campaignExtend
        {
            get
            {
                if (this.opeationType == XOpeartionType.ExtraCampaign && this._campaignExtend == null)
                {
                    this._campaignExtend = DataWithIDManager<XOperation_Campaign, int>.Instance.GetDataByID(generator_key);
                }
                return this._campaignExtend;
            }
        }
        [NotMapped]
        public List<XOperation_Gacha> gachaExtendList
        {
            get
            {
                // Gacha and roulette operations share the same gacha detail source.
                if (this.opeationType == XOpeartionType.ExtraGacha || this.opeationType == XOpeartionType.ExtraRoulette)
                {
                    if (this._gachaExtendList == null)
                    {
                        if (XOperation_GachaManager.Instance.byOperationTable.ContainsKey(generator_key))
                        {
                            this._gachaExtendList = XOperation_GachaManager.Instance.byOperationTable[generator_key].Values.ToList();
                        }
                        else
                        {
                            this._gachaExtendList = new List<XOperation_Gacha>();
                        }
                    }
                }
                return this._gachaExtendList;
            }
        }
        [NotMapped]
        public Dictionary<int, XOperation_Gift> giftExtendTable
        {
            get
            {
                // The three buyable types share one gift table taken from the gift manager.
                if (this.opeationType == XOpeartionType.BuyableGift || this.opeationType == XOpeartionType.BuyableLevel || this.opeationType == XOpeartionType.BuyableMonth)
                {
                    if (this._giftExtendTable == null)
                    {
                        if (XOperation_GiftManager.Instance.byOperationTable.ContainsKey(generator_key))
                        {
                            this._giftExtendTable = XOperation_GiftManager.Instance.byOperationTable[generator_key];
                        }
                        else
                        {
                            this._giftExtendTable = new Dictionary<int, XOperation_Gift>();
                        }
                    }
                }
                return this._giftExtendTable;
            }
        }
        [NotMapped]
        public XOperation_LeaderBoard leaderBoardData
        {
            get
            {
                if (this.opeationType == XOpeartionType.LeaderBoard || this.opeationType == XOpeartionType.WeightedGift)
                {
                    if (this._leaderBoardData == null)
                    {
                        // Unlike the collection properties, a missing entry leaves this cache
                        // null, so each read checks the manager again and callers must handle
                        // null. accumPaymentData, rivalSeasonData and raidBossData behave the same
                        // way.
                        if (XOperation_LeaderBoardManager.Instance.byOperationTable.ContainsKey(generator_key))
                        {
                            this._leaderBoardData = XOperation_LeaderBoardManager.Instance.byOperationTable[generator_key];
                        }
                    }
                }
                return this._leaderBoardData;
            }
        }
        
        [NotMapped]
        public XOperation_AccumPayment accumPaymentData
        {
            get
            {
                if (this.opeationType == XOpeartionType.AccumPayment && this._accumPaymentData == null)
                {                    
                    if (XOperation_AccumPaymentManager.Instance.byOperationTable.ContainsKey(generator_key))
                    {
                        this._accumPaymentData = XOperation_AccumPaymentManager.Instance.byOperationTable[generator_key];
                    }            
                }
                return this._accumPaymentData;
            }
        }

        [NotMapped]
        public XOperation_RivalSeason rivalSeasonData
        {
            get
            {
                if (this.opeationType == XOpeartionType.RivalSeason && this._rivalSeasonData == null)
                {
                    if (XOperation_RivalSeasonManager.Instance.byOperationTable.ContainsKey(generator_key))
                    {
                        this._rivalSeasonData = XOperation_RivalSeasonManager.Instance.byOperationTable[generator_key];
                    }
                }
                return this._rivalSeasonData;
            }
        }


        [NotMapped]
        public Dictionary<int, XOperation_Sub> subTable
        {
            get
            {
                // Only the package main type loads sub entries; a missing entry becomes an empty
                // table.
                if (this.opeationType == XOpeartionType.PackageMissionMain && this._subTable == null)
                {
                    if (XOperation_SubManager.Instance.byOperationTable.ContainsKey(generator_key))
                    {
                        this._subTable = XOperation_SubManager.Instance.byOperationTable[generator_key];
                    }
                    else
                    {
                        this._subTable = new Dictionary<int, XOperation_Sub>();
                    }

                }
                return this._subTable;
            }
        }

        [NotMapped]
        public XOperation_RaidBoss raidBossData
        {
            get
            {
                if (this.opeationType == XOpeartionType.RaidBoss && this._raidBossData == null)
                {
                    if (XOperation_RaidBossManager.Instance.byOperationTable.ContainsKey(generator_key))
                    {
                        this._raidBossData = XOperation_RaidBossManager.Instance.byOperationTable[generator_key];
                    }
                }
                return this._raidBossData;
            }
        }
        #endregion // end of common properties

        /// <summary>
        /// True when the generator defines any working constraint, which means getOperationStatus
        /// depends on the player passed in.
        /// </summary>
        public bool isPlayerConstraint
        {
            get
            {
                if (this.constraintList.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }



        // 以最後一個 xop 有效區間結算時間
        public bool isAbleToGenerateNextEvent(DateTime nowTime)
        {
            // Generators of type AllTime, or left at the enum's default value, never report that a
            // next event can be generated.
            if (this.xOperationGenerator.generatorType == XOpGeneratorType.AllTime || this.xOperationGenerator.generatorType == default(XOpGeneratorType))
                return false;
            // Requires a first display entry with at least two events; this check also keeps
            // XopDisableTime from reading a null or empty list.
            if (this.displayTimeJudger.list == null || this.displayTimeJudger.list.Count == 0 || this.displayTimeJudger.list[0].eventList.Count < 2)
                return false;
            return nowTime > this.XopDisableTime;
        }

        /// <summary>
        /// Start time of the last event in the first display entry, plus the generator's restDays.
        /// For example, a last event starting on the 10th with restDays 3 gives the 13th at the
        /// same time of day.
        /// </summary>
        public DateTime XopDisableTime
        {
            get
            {
                return this.displayTimeJudger.list[0].eventList.Last().startTime.AddDays(this.xOperationGenerator.restDays);
            }
        }
        #endregion
    }
}
