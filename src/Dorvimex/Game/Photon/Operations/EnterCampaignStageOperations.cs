/*
 * Defines the messages for entering a campaign stage, both tagged with
 * OperationCode.EnterCampaignStage. The request carries the stage id, the hero team, a raid boss
 * key, a friend player key and two co-op flags. The response returns the result code, the stage
 * id, gained items, gold removed, an optional raid boss, energy with its timestamp and a gained
 * token. Serialization goes through OperationBase, and CreateInstanceFromString fills a blank
 * instance from a decoded copy via Deserialize.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class EnterCampaignStageRequest : RequestBase
    {
        [ProtoMember(10)]
        public string id;
        [ProtoMember(30)]
        public HeroTeamDBEntity heroTeam;
        [ProtoMember(40)]
        public int raidBossKey;
        [ProtoMember(50)]
        public int friendPlayerKey;
        [ProtoMember(60)]
        public bool isCoop;
        [ProtoMember(70)]
        public bool isHostClient;

        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private EnterCampaignStageRequest(){}

        /// <summary>
        /// The arguments take friendPlayerKey before raidBossKey, the reverse of the field order,
        /// so callers passing the two ints by position must follow this signature. For example, new
        /// EnterCampaignStageRequest(id, team, 7, 3, false, false) sets friendPlayerKey to 7 and
        /// raidBossKey to 3.
        /// </summary>
        public EnterCampaignStageRequest(string _id, HeroTeamDBEntity heroTeam,int friendPlayerKey, int raidBossKey, bool isCoop, bool isHostClient)
        {
            this.id = _id;
            this.heroTeam = heroTeam;
            this.raidBossKey = raidBossKey;
            this.friendPlayerKey = friendPlayerKey;
            this.isCoop = isCoop;
            this.isHostClient = isHostClient;
        }

        public override byte Code
        {
            get { return (byte)OperationCode.EnterCampaignStage; }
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
            EnterCampaignStageRequest re = new EnterCampaignStageRequest();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies every field from the decoded copy, including the hero team reference and the page
        /// list; a null decode leaves this request as it was.
        /// </summary>
        public override void Deserialize(string str)
        {
            EnterCampaignStageRequest re = OperationBase.Deserialize<EnterCampaignStageRequest>(str);

            if (re != null)
            {
                this.id = re.id;
                this.heroTeam = re.heroTeam;
                this.raidBossKey = re.raidBossKey;
                this.friendPlayerKey = re.friendPlayerKey;
                this.isCoop = re.isCoop;
                this.isHostClient = re.isHostClient;
                this.pageList = re.pageList;
            }
        }
    }

    [ProtoContract]
    public class EnterCampaignStageResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoMember(20)]
        public string id;
        [ProtoMember(40)]
        public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();
        [ProtoMember(50)]
        public int removeGold;
        /// <summary>
        /// Stays null unless the constructor's optional raidBoss argument is supplied or
        /// Deserialize assigns one.
        /// </summary>
        [ProtoMember(60)]
        public RaidBossDBEntity raidBoss;
        [ProtoMember(70)]
        public float energy;
        /// <summary>
        /// Starts at default(DateTime), which is DateTime.MinValue, until the constructor or
        /// Deserialize sets it.
        /// </summary>
        [ProtoMember(80)]
        public DateTime energyTime = new DateTime();
        [ProtoMember(90)]
        public ItemDBEntity gainToken;

        

        private EnterCampaignStageResponse() { }

        /// <summary>
        /// raidBoss comes last because it is the only optional parameter; leaving it out stores
        /// null. gainItemList is stored as passed, so a null argument replaces the empty default
        /// list.
        /// </summary>
        public EnterCampaignStageResponse(
            GameOPResultCode resultCode, string id, List<ItemDBEntity> gainItemList, int removeGold,
            float energy, DateTime energyTime,ItemDBEntity gainToken, RaidBossDBEntity raidBoss = null)
        {
            this.resultCode = resultCode;
            this.id = id;
            this.gainItemList = gainItemList;
            this.removeGold = removeGold;
            this.energy = energy;
            this.energyTime = energyTime;
            this.raidBoss = raidBoss;
            this.gainToken = gainToken;
        }
        public override byte Code
        {
            get { return (byte) OperationCode.EnterCampaignStage; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            EnterCampaignStageResponse re = new EnterCampaignStageResponse();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies all eight fields from the decoded copy by reference. If decoding yields null,
        /// this response keeps its prior values, such as the empty gainItemList and the MinValue
        /// energyTime.
        /// </summary>
        public override void Deserialize(string str)
        {
            EnterCampaignStageResponse re = OperationBase.Deserialize<EnterCampaignStageResponse>(str);

            if (re != null)
            {
                this.resultCode = re.resultCode;
                this.id = re.id;
                this.gainItemList = re.gainItemList;
                this.removeGold = re.removeGold;
                this.energy = re.energy;
                this.energyTime = re.energyTime;
                this.raidBoss = re.raidBoss;
                this.gainToken = re.gainToken;
            }
        }
    }
}
