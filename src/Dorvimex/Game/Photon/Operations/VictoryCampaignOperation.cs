/*
 * Defines the request and response for a campaign stage result, both with Code 34, and gives the
 * request the CampaignNormal level constraint. The request reports the stage id, stars, hero team
 * and win flag, plus optional raid boss damage and key, coop flags, coop player list and a log
 * object. The response returns a result code, gained items, merchants, the energy value and time,
 * and an optional raid boss record. Deserialize fills a temporary object and copies its fields
 * onto the instance only when that object is non-null.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;


namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class VictoryCampaignStageRequest : RequestBase
    {
        /// <summary>
        /// Page list under tag 1, the same slot every request in these operations uses.
        /// </summary>
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList =  new List<DorvimexTuple<string, DateTime>>();

        [ProtoMember(10)] public string id;
        [ProtoMember(30)] public int star;
        [ProtoMember(40)] public HeroTeamDBEntity heroTeam;
        [ProtoMember(50)] public bool isWin;
        /// <summary>
        /// Stored as a long although the constructor takes an int, so the constructor default of -1
        /// widens to -1L.
        /// </summary>
        [ProtoMember(60)] public long raidBossDamage;
        [ProtoMember(70)] public int raidBossKey;
        [ProtoMember(80)] public bool isCoop;
        [ProtoMember(90)] public bool isHostClient;
        /// <summary>
        /// Starts empty, but the constructor's default argument of null overwrites it. protobuf-net
        /// does not write a null list, so the receiver sees this empty initializer list instead.
        /// </summary>
        [ProtoMember(100)] public List<int> coopPlayerList =  new List<int>();
        /// <summary>
        /// Optional log payload. It is null when the constructor default is used, and it is then
        /// not written.
        /// </summary>
        [ProtoMember(110)] public LogCampaignObject logCampaignObject;

        VictoryCampaignStageRequest()
        {

        }
        /// <summary>
        /// Only the first four arguments are required. For example, new
        /// VictoryCampaignStageRequest("s1", 3, team, true) leaves raidBossDamage at -1,
        /// raidBossKey at 0, both flags false, and coopPlayerList and logCampaignObject null.
        /// </summary>
        public VictoryCampaignStageRequest(string _id, int star, HeroTeamDBEntity heroTeam, bool isWin, List<int> coopPlayerList = null , int raidBossDamage = -1, int raidBossKey = 0, bool isCoop = false, bool isHostClient = false , LogCampaignObject logCampaignObject = null)
        {
            id = _id;
            this.star = star;
            this.heroTeam = heroTeam;
            this.isWin = isWin;
            this.raidBossDamage = raidBossDamage;
            this.raidBossKey = raidBossKey;
            this.isCoop = isCoop;
            this.isHostClient = isHostClient;
            this.coopPlayerList = coopPlayerList;
            this.logCampaignObject = logCampaignObject;
        }

        public override byte Code
        {
            get { return 34; }
        }
        public override string levelConstraintName
        {
            get { return SubSystemType.CampaignNormal.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var operation = new VictoryCampaignStageRequest();
            operation.Deserialize(str);
            return operation;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<VictoryCampaignStageRequest>(str);
            // All ten payload fields plus the page list are copied back, but only when decoding
            // returns a non-null object.
            if (operation != null)
            {
                id = operation.id;
                star = operation.star;
                heroTeam = operation.heroTeam;
                isWin = operation.isWin;
                raidBossDamage = operation.raidBossDamage;
                raidBossKey = operation.raidBossKey;
                isCoop = operation.isCoop;
                isHostClient = operation.isHostClient;
                coopPlayerList = operation.coopPlayerList;
                logCampaignObject = operation.logCampaignObject;
                pageList = operation.pageList;
            }
        }
    }

    [ProtoContract]
    public class VictoryCampaignStageResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;
        [ProtoMember(20)] public string id;
        /// <summary>
        /// Gained items as ItemDBEntity records, unlike the DropAndSweepItemList entries of
        /// SweepCampaignResponse.
        /// </summary>
        [ProtoMember(40)] public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();
        [ProtoMember(50)] public List<MerchantDBEntity> merchantList = new List<MerchantDBEntity>();
        /// <summary>
        /// Null by default, and the constructor's optional raidBoss argument also defaults to null.
        /// </summary>
        [ProtoMember(60)] public RaidBossDBEntity raidBoss;
        [ProtoMember(70)] public float energy;
        [ProtoMember(80)] public DateTime energyTime = new DateTime();

        VictoryCampaignStageResponse()
        {

        }

        /// <summary>
        /// raidBoss is the only optional argument; every other argument is stored exactly as
        /// passed.
        /// </summary>
        public VictoryCampaignStageResponse(GameOPResultCode resultCode, string _id, List<ItemDBEntity> gainItemList,
            List<MerchantDBEntity> merchantList,float energy , DateTime energyTime, RaidBossDBEntity raidBoss = null)
        {
            this.resultCode = resultCode;
            id = _id;
            this.gainItemList = gainItemList;
            this.merchantList = merchantList;
            this.energy = energy;
            this.energyTime = energyTime;
            this.raidBoss = raidBoss;
        }

        public override byte Code
        {
            // Code 34, the same as VictoryCampaignStageRequest.
            get { return 34; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var operation = new VictoryCampaignStageResponse();
            operation.Deserialize(str);
            return operation;

        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<VictoryCampaignStageResponse>(str);
            // Seven fields are copied back. A null decode result leaves the instance as it was
            // built.
            if (operation != null)
            {
                resultCode = operation.resultCode;
                id = operation.id;
                gainItemList = operation.gainItemList;
                merchantList = operation.merchantList;
                energy = operation.energy;
                energyTime = operation.energyTime;
                raidBoss = operation.raidBoss;
            }

        }
    }

}
