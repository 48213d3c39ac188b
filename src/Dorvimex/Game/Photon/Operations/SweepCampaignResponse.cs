/*
 * Holds the outcome data of a campaign sweep as one protobuf-net response with Code 38. It bundles
 * the result code, stage id, item lists, merchants, energy value and time, the ticket flag, the
 * sweep count and a raid boss record. CreateInstanceFromString and Deserialize decode into a
 * temporary object and copy all nine fields onto the instance when that object is non-null.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SweepCampaignResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoMember(20)]
        public string id;
        [ProtoMember(40)]
        public List<DropAndSweepItemList> realItems = new List<DropAndSweepItemList>();
        /// <summary>
        /// Defaults to true. The field is always written, so after a round trip it comes back
        /// true unless the sender set it to false.
        /// </summary>
        [ProtoMember(50, IsRequired = true)]
        public bool isUsingTicket = true;
        [ProtoMember(60)]
        public int sweepCount = 1;

        [ProtoMember(70)]
        public List<MerchantDBEntity> merchantList = new List<MerchantDBEntity>();
        [ProtoMember(80)]
        public float energy;
        [ProtoMember(90)]
        public DateTime energyTime = new DateTime();
        /// <summary>
        /// Has no initializer, so it stays null unless the sender sets it.
        /// </summary>
        [ProtoMember(100)]
        public RaidBossDBEntity raidBoss;

        SweepCampaignResponse()
        {

        }

        public SweepCampaignResponse(GameOPResultCode resultCode, string id, List<DropAndSweepItemList> realGainItems,
            List<MerchantDBEntity> merchantList, bool isUsingTicket, int sweepCount,
            float energy, DateTime energyTime, RaidBossDBEntity raidBoss)
        {
            // Every argument is stored as given. A null list argument replaces the empty
            // initializer list for that field.
            this.resultCode = resultCode;
            this.id = id;
            realItems = realGainItems;
            this.isUsingTicket = isUsingTicket;
            this.sweepCount = sweepCount;
            this.merchantList = merchantList;
            this.energy = energy;
            this.energyTime = energyTime;
            this.raidBoss = raidBoss;
        }


        public override byte Code
        {
            get { return 38; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var operation = new SweepCampaignResponse();
            operation.Deserialize(str);
            return operation;

        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<SweepCampaignResponse>(str);
            // On a null decode result nothing is copied, and all nine fields keep their current
            // values.
            if (operation != null)
            {
                resultCode = operation.resultCode;
                id = operation.id;
                realItems = operation.realItems;
                isUsingTicket = operation.isUsingTicket;
                sweepCount = operation.sweepCount;
                merchantList = operation.merchantList;
                energy = operation.energy;
                energyTime = operation.energyTime;
                raidBoss = operation.raidBoss;
            }

        }

    }
}
