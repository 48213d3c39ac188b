/*
 * Requests the leader list under OperationCode.GetLeaderList, carrying a count and pageList.
 * Serialize turns it into a string, and CreateInstanceFromString builds a blank instance through
 * the private constructor and fills it with Deserialize, which copies count and pageList from the
 * decoded object.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetLeaderListRequest : RequestBase
    {
        public GetLeaderListRequest(int count)
        {
            this.count = count;
        }

        public override string levelConstraintName
        {
            // Returns "NoConstraint", the constraint name used by most requests here apart from
            // the mail and MidasHand ones.
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override byte Code
        {
            get { return (byte) OperationCode.GetLeaderList; }
        }


        override public RequestBase CreateInstanceFromString(string str)
        {
            var result = new GetLeaderListRequest();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<GetLeaderListRequest>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<GetLeaderListRequest>(str);
            if (operation != null)
            {
                count = operation.count;
                pageList = operation.pageList;
            }
        }

        private GetLeaderListRequest()
        {
        }

        /// <summary>
        /// Stored under tag 10 and not range-checked here, so zero or negative values reach the
        /// receiver unchanged.
        /// </summary>
        [ProtoMember(10)] public int count;
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        public override List<DorvimexTuple<string, System.DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }
    }
}
