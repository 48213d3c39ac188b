/*
 * Carries the reply to the RefreshFarQuest operation: a result code, enemy and chest tables keyed
 * by integer, a refresh quota, the rank id and a flag saying whether sweeping is allowed. These
 * travel under protobuf tags 10 to 60. Code matches RefreshFarQuestRequest, and
 * CreateInstanceFromString rebuilds the whole set through Deserialize.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RefreshFarQuestResponse : ResponseBase
    {
        [ProtoMember(10)]
        public Game.Utilities.GameOPResultCode result;
        /// <summary>
        /// SortedDictionary keeps entries ordered by ascending integer key, so enumerating keys 3,
        /// 1, 2 yields 1, 2, 3. It starts empty and is replaced by the constructor or Deserialize.
        /// </summary>
        [ProtoMember(20)]
        public SortedDictionary<int,FarQuestEnemyDBEntity> farQuestEnemyTable = new SortedDictionary<int,FarQuestEnemyDBEntity>();
        /// <summary>
        /// Ordered by key in the same way as farQuestEnemyTable and initialized empty for a blank
        /// instance.
        /// </summary>
        [ProtoMember(30)]
        public SortedDictionary<int,FarQuestChestDBEntity> farQuestChestTable = new SortedDictionary<int,FarQuestChestDBEntity>();
        [ProtoMember(40)]
        public int refreshQuota;
        [ProtoMember(50)]
        public string farQuestRankId;
        /// <summary>
        /// Set from the constructor parameter named IsSweep, so the parameter name differs from the
        /// field it fills.
        /// </summary>
        [ProtoMember(60)]
        public bool IsAbleToSweep;

        RefreshFarQuestResponse() { }

        public RefreshFarQuestResponse(
            Dorvimex.Game.Utilities.GameOPResultCode result,
            SortedDictionary<int,FarQuestEnemyDBEntity> farQuestEnemyTable,
            SortedDictionary<int,FarQuestChestDBEntity> farQuestChestTable,
            int refreshQuota,
            string farQuestRankId,
            bool IsSweep)
        {
            this.result = result;
            this.farQuestEnemyTable = farQuestEnemyTable;
            this.farQuestChestTable = farQuestChestTable;
            this.refreshQuota = refreshQuota;
            this.farQuestRankId = farQuestRankId;
            this.IsAbleToSweep = IsSweep;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.RefreshFarQuest;
            }
        }
        public override ResponseBase CreateInstanceFromString(string str)
        {
            RefreshFarQuestResponse ret = new RefreshFarQuestResponse();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<RefreshFarQuestResponse>(this);
        }
        /// <summary>
        /// All six fields are taken from the deserialized object, with both tables kept by
        /// reference. A null result leaves every field as it was.
        /// </summary>
        public override void Deserialize(string str)
        {
            RefreshFarQuestResponse obj = OperationBase.Deserialize<RefreshFarQuestResponse>(str);
            if (obj != null)
            {
                this.result = obj.result;
                this.farQuestEnemyTable = obj.farQuestEnemyTable;
                this.farQuestChestTable = obj.farQuestChestTable;
                this.refreshQuota = obj.refreshQuota;
                this.farQuestRankId = obj.farQuestRankId;
                this.IsAbleToSweep = obj.IsAbleToSweep;
            }
        }
    }
}
