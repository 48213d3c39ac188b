/*
 * Defines the messages for acquiring a guardian chest, both reporting
 * OperationCode.AquireGuardianChest. The request selects a chest by a group id and a sub id. The
 * response carries that pair back with the result code, a gain count, the items handed out and a
 * GuardianChestDBEntity record. Messages travel as strings produced by OperationBase.Serialize and
 * are rebuilt by CreateInstanceFromString, which decodes into a temporary instance and copies its
 * fields over.
 */
using System.Collections.Generic;
using System;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class AquireGuardianChestRequest : RequestBase
    {
        /// <summary>
        /// groupId and subId together pick the chest; the response carries the same pair back under
        /// the same tags, 10 and 20.
        /// </summary>
        [ProtoMember(10)]
        public int groupId;
        [ProtoMember(20)]
        public int subId;
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private AquireGuardianChestRequest() { }

        public AquireGuardianChestRequest(int groupId, int subId)
        {
            this.groupId = groupId;
            this.subId = subId;
        }

        public override byte Code
        {
            get { return (byte)OperationCode.AquireGuardianChest; }
        }

        public override string levelConstraintName
        {
            // Returns "GuardianChest", the same text the guardian chest refresh request returns.
            get { return SubSystemType.GuardianChest.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            AquireGuardianChestRequest re = new AquireGuardianChestRequest();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies the group id, sub id and page list; a null decode leaves the request unchanged.
        /// </summary>
        public override void Deserialize(string str)
        {
            AquireGuardianChestRequest re = OperationBase.Deserialize<AquireGuardianChestRequest>(str);

            if (re != null)
            {
                this.groupId = re.groupId;
                this.subId = re.subId;
                this.pageList = re.pageList;
            }
        }
    }

    [ProtoContract]
    public class AquireGuardianChestResponse : ResponseBase
    {
        /// <summary>
        /// resultCode uses tag 5, lower than every other member. Protobuf reads members by these
        /// tags, not by field order.
        /// </summary>
        [ProtoMember(5)]
        public GameOPResultCode resultCode;
        [ProtoMember(10)]
        public int groupId;
        [ProtoMember(20)]
        public int subId;
        [ProtoMember(30)]
        public int gainCount;
        [ProtoMember(40)]
        public List<ItemDBEntity> itemList = new List<ItemDBEntity>();
        [ProtoMember(50)]
        public GuardianChestDBEntity dbRecord;





        private AquireGuardianChestResponse() { }

        /// <summary>
        /// itemList and dbRecord are stored as passed, so a null itemList replaces the empty
        /// default list.
        /// </summary>
        public AquireGuardianChestResponse(GameOPResultCode resultCode, int groupId, int subId, int gainCount, List<ItemDBEntity> itemList, GuardianChestDBEntity dbRecord)
        {
            this.resultCode = resultCode;
            this.groupId = groupId;
            this.subId = subId;
            this.gainCount = gainCount;
            this.itemList = itemList;
            this.dbRecord = dbRecord;
        }
        public override byte Code
        {
            get { return (byte)OperationCode.AquireGuardianChest; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            AquireGuardianChestResponse re = new AquireGuardianChestResponse();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies all six fields from the decoded instance. If decoding yields null, nothing
        /// changes, and dbRecord stays null on a blank instance.
        /// </summary>
        public override void Deserialize(string str)
        {
            AquireGuardianChestResponse re = OperationBase.Deserialize<AquireGuardianChestResponse>(str);

            if (re != null)
            {
                this.resultCode = re.resultCode;
                this.groupId = re.groupId;
                this.subId = re.subId;
                this.gainCount = re.gainCount;
                this.itemList = re.itemList;
                this.dbRecord = re.dbRecord;
            }
        }
    }
}
