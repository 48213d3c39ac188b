/*
 * Defines the messages that refresh guardian chest data under OperationCode.RefreshGuardianChest.
 * The request carries no fields beyond its page list. The response carries one table of
 * GuardianChestDBEntity records keyed by int, with no result code. Both serialize through
 * OperationBase and are rebuilt by CreateInstanceFromString, which decodes into a temporary object
 * and copies its fields.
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
    public class RefreshGuardianChestRequest : RequestBase
    {
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private RefreshGuardianChestRequest() { }

        /// <summary>
        /// The request holds nothing but the page list, so this constructor stores nothing from its
        /// argument; any int builds the same request.
        /// </summary>
        public RefreshGuardianChestRequest(int dummy)
        {

        }

        public override byte Code
        {
            get { return (byte)OperationCode.RefreshGuardianChest; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.GuardianChest.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            RefreshGuardianChestRequest re = new RefreshGuardianChestRequest();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Only the page list needs copying; a null decode leaves it as it was.
        /// </summary>
        public override void Deserialize(string str)
        {
            RefreshGuardianChestRequest re = OperationBase.Deserialize<RefreshGuardianChestRequest>(str);

            if (re != null)
            {
                this.pageList = re.pageList;
            }
        }
    }

    [ProtoContract]
    public class RefreshGuardianChestResponse : ResponseBase
    {
        /// <summary>
        /// Has no initializer, so it stays null unless the constructor or Deserialize assigns it.
        /// protobuf-net writes a dictionary as repeated key-value entries under tag 20.
        /// </summary>
        [ProtoMember(20)]
        public Dictionary<int, GuardianChestDBEntity> guardianChestTable;


        private RefreshGuardianChestResponse() { }

        public RefreshGuardianChestResponse(Dictionary<int, GuardianChestDBEntity> guardianChestTable)
        {
            this.guardianChestTable = guardianChestTable;
        }
        public override byte Code
        {
            get { return (byte)OperationCode.RefreshGuardianChest; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            RefreshGuardianChestResponse re = new RefreshGuardianChestResponse();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// If decoding yields null, an instance built by CreateInstanceFromString keeps
        /// guardianChestTable null.
        /// </summary>
        public override void Deserialize(string str)
        {
            RefreshGuardianChestResponse re = OperationBase.Deserialize<RefreshGuardianChestResponse>(str);

            if (re != null)
            {
                this.guardianChestTable = re.guardianChestTable;
            }
        }
    }
}
