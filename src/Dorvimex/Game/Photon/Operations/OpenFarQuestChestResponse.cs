/*
 * Carries the reply to the OpenFarQuestChest operation: a result code, the chest progress value
 * and the list of items granted. These use protobuf tags 10, 20 and 30. Code equals
 * OpenFarQuestChestRequest's code, and the string round trip follows the pattern shared by these
 * response types.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class OpenFarQuestChestResponse : ResponseBase
    {
        [ProtoMember(10)]
        public Game.Utilities.GameOPResultCode result;
        [ProtoMember(20)]
        public int farQuestChestProgress;
        /// <summary>
        /// Initialized empty so an instance made by the private constructor holds a list rather
        /// than null. Assignment from the constructor or Deserialize shares the given reference.
        /// </summary>
        [ProtoMember(30)]
        public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

        OpenFarQuestChestResponse() { }

        public OpenFarQuestChestResponse(
            Dorvimex.Game.Utilities.GameOPResultCode result,
            int farQuestChestProgress,
            List<ItemDBEntity> itemList)
        {
            this.result = result;
            this.farQuestChestProgress = farQuestChestProgress;
            this.itemList = itemList;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.OpenFarQuestChest;
            }
        }
        public override ResponseBase CreateInstanceFromString(string str)
        {
            OpenFarQuestChestResponse ret = new OpenFarQuestChestResponse();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<OpenFarQuestChestResponse>(this);
        }
        /// <summary>
        /// A null deserialization result leaves result, progress and itemList unchanged.
        /// </summary>
        public override void Deserialize(string str)
        {
            OpenFarQuestChestResponse obj = OperationBase.Deserialize<OpenFarQuestChestResponse>(str);
            if (obj != null)
            {
                this.result = obj.result;
                this.farQuestChestProgress = obj.farQuestChestProgress;
                this.itemList = obj.itemList;
            }
        }
    }
}
