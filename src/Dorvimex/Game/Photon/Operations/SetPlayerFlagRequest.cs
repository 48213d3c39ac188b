/*
 * Sends a flag id string under OperationCode.SetPlayerFlag together with pageList, using the
 * "NoConstraint" constraint name. SetPlayerFlagResponse carries back a result code.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SetPlayerFlagRequest : RequestBase
    {
        /// <summary>
        /// Stores the id as passed, including null or empty strings; only the blank instance made
        /// through the private constructor starts with string.Empty.
        /// </summary>
        public SetPlayerFlagRequest(string flagId)
        {
            this.flagId = flagId;
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override byte Code
        {
            get { return (byte) OperationCode.SetPlayerFlag; }
        }


        override public RequestBase CreateInstanceFromString(string str)
        {
            var result = new SetPlayerFlagRequest();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<SetPlayerFlagRequest>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<SetPlayerFlagRequest>(str);
            // A null decode keeps flagId and pageList, so a fresh instance reports an empty flag
            // id rather than null.
            if (operation != null)
            {
                flagId = operation.flagId;
                pageList = operation.pageList;
            }
        }

        private SetPlayerFlagRequest()
        {
        }

        /// <summary>
        /// Tag 10, with pageList at tag 1.
        /// </summary>
        [ProtoMember(10)] public string flagId = string.Empty;
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        public override List<DorvimexTuple<string, System.DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }
    }
}
