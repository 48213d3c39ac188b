///<summary>
///給玩家監聽的全XOP資料
///</summary>

using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Linq;

namespace Dorvimex.Game.XData
{
    /// <summary>
    /// Serializable bundle of operation data for a player; getAllByInclude fills it from the
    /// manager singletons. Every list starts empty, so a category that is not gathered still
    /// serializes as an empty list rather than null.
    /// </summary>
    [ProtoContract]
    public class XWholeDatas
    {
        /// <summary>
        /// Holds the filter passed to the last getAllByInclude call and is serialized with the
        /// lists; null means every category was gathered.
        /// </summary>
        [ProtoMember(10)]
        public HashSet<Dorvimex.Game.Entity.PlayerDataType> includeTypes;

        /// <summary>
        /// Reassigned, not appended, by getAllByInclude, and de-duplicated by base key there. This
        /// includes sub operations reached through PackageMissionMain entries.
        /// </summary>
        [ProtoMember(40)]
        public List<Dorvimex.Game.XOperation.XOperationBase> xOperationBaseList = new List<Dorvimex.Game.XOperation.XOperationBase>();

        /// <summary>
        /// Filled only for collected base entries of type IncreaseRatio whose generator key
        /// resolves to a ratio record.
        /// </summary>
        [ProtoMember(50)]
        public List<Dorvimex.Game.XOperation.XOperation_Ratio> xOprationRatioList = new List<Dorvimex.Game.XOperation.XOperation_Ratio>();

        [ProtoMember(60)]
        public List<Dorvimex.Game.XOperation.XOperation_ItemDrop> xOperationItemDropList = new List<Dorvimex.Game.XOperation.XOperation_ItemDrop>();

        [ProtoMember(70)]
        public List<Dorvimex.Game.XOperation.XOperation_Exchange> xOperationExchangeList = new List<Dorvimex.Game.XOperation.XOperation_Exchange>();

        /// <summary>
        /// Filled only when announcements are included, and only with announcements whose status at
        /// the current time is Display; it is not filtered by server.
        /// </summary>
        [ProtoMember(80)]
        public List<Dorvimex.Game.XOperation.XAnnouncement> aAnnouncementList = new List<Dorvimex.Game.XOperation.XAnnouncement>();

        [ProtoMember(90)]
        public List<Dorvimex.Game.XOperation.XOperation_Daily> xOperationDailyList = new List<Dorvimex.Game.XOperation.XOperation_Daily>();

        [ProtoMember(100)]
        public List<Dorvimex.Game.XOperation.XOperation_Mission> xOperationMissionList = new List<Dorvimex.Game.XOperation.XOperation_Mission>();

        [ProtoMember(110)]
        public List<Dorvimex.Game.XOperation.XOperation_Payment> xOperationPaymentList = new List<Dorvimex.Game.XOperation.XOperation_Payment>();

        [ProtoMember(120)]
        public List<Dorvimex.Game.XOperation.XOperation_Campaign> xOperationCampaignList = new List<Dorvimex.Game.XOperation.XOperation_Campaign>();

        [ProtoMember(130)]
        public List<Dorvimex.Game.XOperation.XOperation_Gacha> xOperationGachaList = new List<Dorvimex.Game.XOperation.XOperation_Gacha>();

        [ProtoMember(140)]
        public List<Dorvimex.Game.XOperation.XOperation_Gift> xOperationGiftList = new List<Dorvimex.Game.XOperation.XOperation_Gift>();

        /// <summary>
        /// getAllByInclude never fills this; it starts empty and changes only through
        /// setServerRecord.
        /// </summary>
        [ProtoMember(150)]
        public Dictionary<int, Dorvimex.Game.Entity.XOperation_Gift_ServerRecord> serverGiftRecordTable = new Dictionary<int, Dorvimex.Game.Entity.XOperation_Gift_ServerRecord>();

        /// <summary>
        /// The leaderboard table maps a generator key to a single record, so each base adds at most
        /// one entry.
        /// </summary>
        [ProtoMember(160)]
        public List<Dorvimex.Game.XOperation.XOperation_LeaderBoard> xOperationLeaderboardList = new List<Dorvimex.Game.XOperation.XOperation_LeaderBoard>();

        /// <summary>
        /// Takes the base entry's own accumPaymentData object, not a record read from the
        /// accum-payment manager.
        /// </summary>
        [ProtoMember(170)]
        public List<Dorvimex.Game.XOperation.XOperation_AccumPayment> xOperationAccumPaymentList = new List<Dorvimex.Game.XOperation.XOperation_AccumPayment>();

        //--2016/07/26 支線任務用
        [ProtoMember(180)]
        public List<Dorvimex.Game.XOperation.XOperation_Sub> xOperationSubList = new List<Dorvimex.Game.XOperation.XOperation_Sub>();

        //--2016/08/11 決戰時間用
        [ProtoMember(190)]
        public List<Dorvimex.Game.XOperation.XOperation_RivalSeason> xOperationRivalSeasonList =  new List<Dorvimex.Game.XOperation.XOperation_RivalSeason>();

        /// <summary>
        /// Rounds are looked up by the rival season's key, not by the base's generator key.
        /// </summary>
        [ProtoMember(200)]
        public List<Dorvimex.Game.XOperation.XOperation_RivalRound> xOperationRivalRoundList = new List<Dorvimex.Game.XOperation.XOperation_RivalRound>();

        //--2016/08/15 拼圖用
        [ProtoMember(205)]
        public List<Dorvimex.Game.XOperation.XOperation_PuzzleParam> xOperation_PuzzleParamList = new List<Dorvimex.Game.XOperation.XOperation_PuzzleParam>();

        //--2016/08/18 WeightedGift用
        [ProtoMember(210)]
        public List<Dorvimex.Game.XOperation.XOperation_WeightedGift> xOperationWeightedGiftActList = new List<Dorvimex.Game.XOperation.XOperation_WeightedGift>();

        //--2017/05/15 突襲用
        [ProtoMember(220)]
        public List<Dorvimex.Game.XOperation.XOperation_RaidBoss> xOperationRaidBossList = new List<Dorvimex.Game.XOperation.XOperation_RaidBoss>();
       
        /// <summary>
        /// protobuf-net uses this parameterless constructor by default when it creates instances
        /// during deserialization.
        /// </summary>
        public XWholeDatas()
        {

        }

        /// <summary>
        /// Stores the caller's dictionary reference, so later changes the caller makes to it are
        /// visible here; passing null replaces the default empty table.
        /// </summary>
        public void setServerRecord(Dictionary<int, Dorvimex.Game.Entity.XOperation_Gift_ServerRecord> serverGiftRecordTable)
        {
            this.serverGiftRecordTable = serverGiftRecordTable;
        }

        /// <summary>
        /// Gathers in two passes: it first collects base entries plus their sub operations into a
        /// key-indexed dictionary, then pulls each extension category by the collected entries'
        /// generator_key. Every list except xOperationBaseList is appended to, so a second call on
        /// the same instance adds the same records again. Status is judged against DateTime.Now,
        /// which is local time.
        /// </summary>
        public void getAllByInclude(int serverId, HashSet<Dorvimex.Game.Entity.PlayerDataType> includeTypes = null)
        {
            this.includeTypes = includeTypes;

            // A null filter means every category is wanted.
            if(includeTypes==null || includeTypes.Contains(Dorvimex.Game.Entity.PlayerDataType.XO_OperationBase))
            {
                // Keyed by base key, so a base entry reached both directly and as a sub operation
                // is kept only once.
                Dictionary<int,Dorvimex.Game.XOperation.XOperationBase> resultDictionary = new Dictionary<int,Dorvimex.Game.XOperation.XOperationBase>();

                // Takes only entries that are Working or Display at the current time for the given
                // server.
                List<Dorvimex.Game.XOperation.XOperationBase> operationList = Dorvimex.Game.XOperation.XOperationBaseManager.Instance.getAllWithStatus(DateTime.Now, new HashSet<Dorvimex.Game.Utilities.XOperationStatus>() { Dorvimex.Game.Utilities.XOperationStatus.Working, Dorvimex.Game.Utilities.XOperationStatus.Display }, serverId);
                foreach(Dorvimex.Game.XOperation.XOperationBase iBase in operationList)
                {
                    // The first occurrence of a key wins; later duplicates are dropped.
                    if(!resultDictionary.ContainsKey(iBase.key))
                    {
                        resultDictionary.Add(iBase.key,iBase);
                    }

                    // Sub operations
                    if (iBase.opeationType == Dorvimex.Game.Utilities.XOpeartionType.PackageMissionMain &&
                        Dorvimex.Game.XOperation.XOperation_SubManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        // For a PackageMissionMain entry, every sub record under its generator key
                        // is added. Each sub's subXOPKey is then matched against generator_key in
                        // the manager's full list, which applies no status or server filter.
                        foreach (Dorvimex.Game.XOperation.XOperation_Sub iSub in Dorvimex.Game.XOperation.XOperation_SubManager.Instance.byOperationTable[iBase.generator_key].Values)
                        {
                            xOperationSubList.Add(iSub);

                            // Find scans the whole list for each sub and returns the first match,
                            // or null when none matches.
                            Dorvimex.Game.XOperation.XOperationBase subBase = Dorvimex.Game.XOperation.XOperationBaseManager.Instance.GetList.Find((x) => {
                                return x.generator_key == iSub.subXOPKey;
                            });

                            // When no base has that generator key, the sub record is still listed
                            // but adds no base entry.
                            if (subBase != null && !resultDictionary.ContainsKey(subBase.key))
                            {
                                resultDictionary.Add(subBase.key, subBase);
                            } 
                        }
                    }
                }

                // Replaces any previous contents of the list with the de-duplicated set.
                xOperationBaseList = resultDictionary.Values.ToList();

                // Second pass: each collected entry's generator_key is the join key into every
                // per-operation manager table below.
                foreach(Dorvimex.Game.XOperation.XOperationBase iBase in xOperationBaseList)
                {
                    if(iBase.opeationType==Dorvimex.Game.Utilities.XOpeartionType.IncreaseRatio)
                    {
                        // A ratio id with no record gives null, and the check below skips it.
                        Dorvimex.Game.XOperation.XOperation_Ratio tempRatio = Dorvimex.Core.Data.DataWithIDManager<Dorvimex.Game.XOperation.XOperation_Ratio, int>.Instance.GetDataByID(iBase.generator_key);
                        if(tempRatio !=null)
                        {
                            xOprationRatioList.Add(tempRatio);
                        }            
                    }

                    // The inner dictionary's values are all exchange records tied to this
                    // operation.
                    if(Dorvimex.Game.XOperation.XOperation_ExchangeManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        foreach(Dorvimex.Game.XOperation.XOperation_Exchange iExchange in Dorvimex.Game.XOperation.XOperation_ExchangeManager.Instance.byOperationTable[iBase.generator_key].Values)
                        {
                            xOperationExchangeList.Add(iExchange);
                        }
                    }

                    if (Dorvimex.Game.XOperation.XOperation_DailyManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        // The daily, mission and payment tables are iterated as key/value pairs,
                        // so only Value is added.
                        foreach (var iDaily in Dorvimex.Game.XOperation.XOperation_DailyManager.Instance.byOperationTable[iBase.generator_key])
                        {
                            xOperationDailyList.Add(iDaily.Value);
                        }
                    }

                    if (Dorvimex.Game.XOperation.XOperation_MissionManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        foreach (var iMission in Dorvimex.Game.XOperation.XOperation_MissionManager.Instance.byOperationTable[iBase.generator_key])
                        {
                            xOperationMissionList.Add(iMission.Value);
                        }
                    }

                    if (Dorvimex.Game.XOperation.XOperation_PaymentManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        foreach (var iPayment in Dorvimex.Game.XOperation.XOperation_PaymentManager.Instance.byOperationTable[iBase.generator_key])
                        {
                            xOperationPaymentList.Add(iPayment.Value);
                        }
                    }

                    // Campaigns have no per-operation index, so the full campaign list is scanned
                    // for each base entry and matched on xOp_key.
                    foreach (Dorvimex.Game.XOperation.XOperation_Campaign iCampaign in Dorvimex.Core.Data.DataWithIDManager<Dorvimex.Game.XOperation.XOperation_Campaign, int>.Instance.GetList)
                    {
                        if (iCampaign.xOp_key == iBase.generator_key)
                        {
                            xOperationCampaignList.Add(iCampaign);                       
                        }
                    }

                    if (Dorvimex.Game.XOperation.XOperation_GachaManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        foreach (Dorvimex.Game.XOperation.XOperation_Gacha iGacha in Dorvimex.Game.XOperation.XOperation_GachaManager.Instance.byOperationTable[iBase.generator_key].Values)
                        {
                            xOperationGachaList.Add(iGacha);
                        }
                    }

                    if (Dorvimex.Game.XOperation.XOperation_GiftManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        foreach (Dorvimex.Game.XOperation.XOperation_Gift iGift in Dorvimex.Game.XOperation.XOperation_GiftManager.Instance.byOperationTable[iBase.generator_key].Values)
                        {
                            xOperationGiftList.Add(iGift);
                        }
                    }

                    if (Dorvimex.Game.XOperation.XOperation_LeaderBoardManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        xOperationLeaderboardList.Add(Dorvimex.Game.XOperation.XOperation_LeaderBoardManager.Instance.byOperationTable[iBase.generator_key]);
                    }

                    // The item-drop table yields records directly per key, with no inner key to
                    // strip.
                    if (Dorvimex.Game.XOperation.XOperation_ItemDropManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        foreach (var iItemDrop in Dorvimex.Game.XOperation.XOperation_ItemDropManager.Instance.byOperationTable[iBase.generator_key])
                        {
                            xOperationItemDropList.Add(iItemDrop);
                        }
                    }

                    // Both conditions are needed: the manager must know the key and the base must
                    // carry its own accumPaymentData, which is the object added.
                    if (Dorvimex.Game.XOperation.XOperation_AccumPaymentManager.Instance.byOperationTable.ContainsKey(iBase.generator_key) && 
                        iBase.accumPaymentData != null)
                    {
                        xOperationAccumPaymentList.Add(iBase.accumPaymentData);
                    }

                    //--2016/08/11 決戰時間
                    if (Dorvimex.Game.XOperation.XOperation_RivalSeasonManager.Instance.byOperationTable.ContainsKey(iBase.generator_key) &&
                        iBase.rivalSeasonData != null)
                    {
                        // The season is added first, and its key then selects the rounds.
                        xOperationRivalSeasonList.Add(iBase.rivalSeasonData);

                        if(Dorvimex.Game.XOperation.XOperation_RivalRoundManager.Instance.byOperationTable.ContainsKey(iBase.rivalSeasonData.key))
                        {
                            foreach(var iRivalRound in Dorvimex.Game.XOperation.XOperation_RivalRoundManager.Instance.byOperationTable[iBase.rivalSeasonData.key].Values)
                            {
                                xOperationRivalRoundList.Add(iRivalRound);
                            }
                        }
                    }
                    
                    //--2016/08/15 拼圖
                    if (Dorvimex.Game.XOperation.XOperation_PuzzleParamManager.Instance.byOperationTable.ContainsKey(iBase.generator_key))
                    {
                        // The puzzle table holds one record per generator key.
                        xOperation_PuzzleParamList.Add(Dorvimex.Game.XOperation.XOperation_PuzzleParamManager.Instance.byOperationTable[iBase.generator_key]);
                    }

                    //--2016/08/18 WeightedGift
                    foreach (Dorvimex.Game.XOperation.XOperation_WeightedGift iWeightedGift in Dorvimex.Game.XOperation.XOperation_WeightedGiftManager.Instance.GetList)
                    {
                        // Weighted gifts are matched by scanning the manager's full list on
                        // generator_key for each base entry.
                        if (iWeightedGift.generator_key == iBase.generator_key)
                        {
                            xOperationWeightedGiftActList.Add(iWeightedGift);
                        }
                    }

                    //--2017/05/15 RaidBoss
                    if (Dorvimex.Game.XOperation.XOperation_RaidBossManager.Instance.byOperationTable.ContainsKey(iBase.generator_key) &&
                        iBase.raidBossData != null)
                    {
                        // Follows the same rule as accum payment: the raid-boss record comes from
                        // the base entry, gated by the manager's table.
                        xOperationRaidBossList.Add(iBase.raidBossData);
                    }


                }
            }
            // Announcements are gathered independently of the operation-base pass, so they can be
            // requested alone.
            if (includeTypes == null || includeTypes.Contains(Dorvimex.Game.Entity.PlayerDataType.XAnnoucement))
            {
                foreach (Dorvimex.Game.XOperation.XAnnouncement iAnnouncement in Dorvimex.Core.Data.DataWithIDManager<Dorvimex.Game.XOperation.XAnnouncement,int>.Instance.GetList)
                {
                    // Disabled and not-displayed announcements are skipped; only Display passes.
                    if (iAnnouncement.getOperationStatus(DateTime.Now) == Dorvimex.Game.Utilities.XOperationStatus.Display)
                    {
                        aAnnouncementList.Add(iAnnouncement);
                    }
                }
            }
        }

        /// <summary>
        /// Turns an ignore set into an include set. For example, ignoring only XAnnoucement keeps
        /// XO_OperationBase, so the base-derived lists are filled while the announcement list stays
        /// empty.
        /// </summary>
        public void getAllByNotIgnore(int serverId, HashSet<Dorvimex.Game.Entity.PlayerDataType> ignoreTypes = null)
        {
            // A null ignore set means nothing is ignored, and passing null makes getAllByInclude
            // gather everything. An empty set gives the same data, but includeTypes then holds
            // every value instead of null.
            if (ignoreTypes == null)
            {
                getAllByInclude(serverId, null);
            }
            else
            {
                HashSet<Dorvimex.Game.Entity.PlayerDataType> tempHashSet = new HashSet<Dorvimex.Game.Entity.PlayerDataType>();

                // Enum.GetValues yields each defined PlayerDataType value, and each one not in the
                // ignore set is kept.
                foreach (Dorvimex.Game.Entity.PlayerDataType iPlayerDataType in Enum.GetValues(typeof(Dorvimex.Game.Entity.PlayerDataType)))
                {
                    if (!ignoreTypes.Contains(iPlayerDataType))
                    {
                        tempHashSet.Add(iPlayerDataType);
                    }
                }

                getAllByInclude(serverId, tempHashSet);
            }
        }
    }
}
