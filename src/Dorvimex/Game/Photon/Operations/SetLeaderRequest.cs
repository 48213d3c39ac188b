/*
 * Sends a hero id under OperationCode.SetLeader with pageList, and SetLeaderResponse returns only
 * a result code. The private constructor plus Deserialize rebuild the request on the receiving
 * side.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SetLeaderRequest : RequestBase
    {
        /// <summary>
        /// heroId is stored as given, with no range or existence check here, so 0 or a negative id
        /// is sent unchanged.
        /// </summary>
        public SetLeaderRequest(int heroId)
        {
            this.heroId = heroId;
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override byte Code
        {
            get { return (byte) OperationCode.SetLeader; }
        }


        override public RequestBase CreateInstanceFromString(string str)
        {
            var result = new SetLeaderRequest();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<SetLeaderRequest>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<SetLeaderRequest>(str);
            // Fields are overwritten only when decoding produces an object; otherwise heroId stays
            // 0 on a fresh instance.
            if (operation != null)
            {
                heroId = operation.heroId;
                pageList = operation.pageList;
            }
        }

        private SetLeaderRequest()
        {
        }

        /// <summary>
        /// Tag 10; tag 1 belongs to the pageList backing field below.
        /// </summary>
        [ProtoMember(10)] public int heroId;
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        public override List<DorvimexTuple<string, System.DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }
    }
}
